/*
 * Fills one row of the reward list: the single widget group for the reward Type is enabled, then
 * the name is localized from a table chosen by CheckConstkey and the amount is written with an "x
 * " prefix for item-like types.
 */
using UnityEngine;

public class RollRewardListControl : MonoBehaviour
{
    public UILabel Name_Label;
    public UILabel Amount_Label;

    public GameObject Coin_obj;
    public UILabel Coin_Label;
    public GameObject Gem_obj;
    public UILabel Gem_Label;
    public GameObject Card_obj;
    public UILabel Card_Label;
    public UITexture Card_Texture;
    public GameObject Equip_obj;
    public GameObject Chest_obj;
    public UISprite Chest_Sprite;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetRewardList(CSApi.RouletteTypeInfo minfo)
    {
        // All five groups are hidden first. For a Type outside 1..5 none is shown, though the name
        // and amount labels are still set.
        Coin_obj.SetActive(false);
        Gem_obj.SetActive(false);
        Card_obj.SetActive(false);
        Equip_obj.SetActive(false);
        Chest_obj.SetActive(false);
        switch (minfo.Type)
        {
            case 1:
                Coin_obj.SetActive(true);
                Coin_Label.text = minfo.GiveAmount.ToString();
                break;
            case 2:
                Gem_obj.SetActive(true);
                Gem_Label.text = minfo.GiveAmount.ToString();
                break;
            case 3:
                Card_obj.SetActive(true);
                // This card label puts two spaces after the "x".
                Card_Label.text = "x  " + minfo.GiveAmount.ToString();
                Card_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(minfo.Item);
                break;
            case 4:
                Equip_obj.SetActive(true);
                break;
            case 5:
                Chest_Sprite.spriteName = minfo.BonusIcon;
                Chest_obj.SetActive(true);
                break;
        }
        // The table comes from the Type and the key from ADBonusName. Types 1 and 2 use Common, 3
        // uses ItemName and 5 uses Box; 4 and any other value fall back to Common.
        Name_Label.text = GalleTec.Localization.GetString(CheckConstkey(minfo.Type), minfo.ADBonusName);
        string stickDo = string.Empty;
        // Types 3 and up get the prefix, so type 3 with amount 2 shows "x 2" and type 1 with
        // amount 500 shows "500".
        if (minfo.Type > 2)
            stickDo = "x ";
        Amount_Label.text = stickDo + minfo.GiveAmount.ToString();
    }


    string CheckConstkey(int type)
    {
        switch(type)
        {
            case 1:
            case 2:
                return "Common";
            case 3:
                return "ItemName";
            case 5:
                return "Box";
            default:
                return "Common";
        }

    }

}
