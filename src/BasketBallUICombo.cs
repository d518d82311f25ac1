/*
 * Fills the goal popup. Both Play overloads activate the object and write the score gain to every
 * score label. They set the combo labels to a count such as "3 Combo", or to empty in the overload
 * without combo. They then play the fever animation and show or hide the lucky marker.
 */
using UnityEngine;
using GalleTec;

public class BasketBallUICombo : MonoBehaviour
{
    public UILabel[] scoreLabels;
    public UILabel[] comboLabels;
    public string[] feverAnimations;

    public GameObject LuckyObj;
    public UISprite spriteLucky;
    public AudioClip audioLucky1;
    public AudioClip audioLucky2;

    public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
    {
        // Activating a deactivated object first lets the Animation on it play.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // score
        string scoreText = score.ToString(); 
        foreach(var label in scoreLabels)
        {
            label.text = scoreText;
        }

        // combo
        string comboText = ComboText(combo);
        foreach (var label in comboLabels)
        {
            label.text = comboText;
        }

        // fever 
        PlayAnimation(fever);

        PlayLucky(luckyType);
    }
    public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // score
        string scoreText = score.ToString(); 
        foreach(var label in scoreLabels)
        {
            label.text = scoreText;
        }

        // combo
        string comboText = string.Empty; 
        foreach (var label in comboLabels)
        {
            label.text = comboText;
        }

        // fever 
        PlayAnimation(fever);
        PlayLucky(luckyType);
    }

    void PlayAnimation(int fever)
    {
        GetComponent<Animation>().Stop();
        // The fever level indexes feverAnimations directly, so the array needs an entry for each
        // level the caller can pass.
        GetComponent<Animation>().Play(feverAnimations[fever]);
    }

    string ComboText(int combo)
    {
        return combo.ToString() + " Combo";
    }

    //goal 성공시 Lucky  그림이 나타나는걸로 수정
	void PlayLucky(LuckySystem.LuckyType luckyType)
	{
        // Hidden for None and shown for any other type; only TypeA and TypeB have a sound, each
        // its own clip.
        LuckyObj.SetActive(LuckySystem.LuckyType.None != luckyType);
        if(luckyType == LuckySystem.LuckyType.TypeA)
		{
            AudioManager.Instance.PlayAudioClip(audioLucky1);
		}
        else if(luckyType == LuckySystem.LuckyType.TypeB)
        {
			AudioManager.Instance.PlayAudioClip(audioLucky2);
        }
    }
}
