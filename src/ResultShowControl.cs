/*
 * Holds inspector references to the money, experience, score-bonus and total-score widgets of a
 * result display. Start and Update are empty, so the component sets no values of its own. Anything
 * these labels, sprites and bar objects show must be written through the public fields.
 */
using UnityEngine;

public class ResultShowControl : MonoBehaviour 
{

    public GameObject MoneyBar_obj;
    public GameObject MoneyBonus_obj;
    public UILabel MoneyBarTitle_Label;
    public UILabel MoneyBouns_Label;
    public UILabel MoneyGain_Label;


    public GameObject ExpBar_obj;
    public GameObject ExpBouns_obj;
    public UILabel ExpBarTitle_Label;
    public UILabel ExpBouns_Label;
    public UILabel LV_Label;
    public UISprite Exp_Filled;
    public UILabel Exp_Label;
    public UILabel ExpMax_Label;
    public UILabel ExpNow_Label;
    public GameObject ExpGain_obj;
    public UILabel ExpGain_Label;

    public GameObject ScoreBar_obj;
    public UILabel ScoreTitle_Label;

    public GameObject CharacterBouns_obj;
    public UILabel CharacterBouns_Label;

    public GameObject EquipmentBouns_obj;
    public UILabel EquipmentBouns_Label;

    public GameObject SkillBouns_obj;
    public UILabel SkillBouns_Label;

    public UILabel TotalBonusTitle_Label;
    public UILabel TotalBonusNum_Label;

    public GameObject TotalScore_obj;
    public UILabel TotalScoreTitle_Label;
    public UILabel TotalScoreNum_Label;
    

    void Start () 
    {}

    void Update () 
    {
    
    }
}
