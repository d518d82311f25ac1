/*
 * Shows the claimed login bonus: In fills the labels and icon from the last login bonus returned
 * by CSApi before opening, and the confirm button closes this popup and the login reward panel,
 * then refreshes the lobby's top info.
 */
using GalleTec;
using UnityEngine;
using UnityEngine.Events;

public class PopPanel_LoginRewardConfirm : GamePanel
{
    public GameObject confirm_Obj;
    public UISprite icon_Sprite;
    public UISprite sportType_Sprite;
    public UISprite grade_Sprite;
    public UITexture icon_Texture;
    public UILabel title_Label;
    public UILabel amount_Label;
    public UILabel content_Label;
    public UILabel confirm_Label;
    public GamePanel loginPanel;

    /// <summary>
    /// Matches the [FFF478] coin tag used by RewardItem and the mail list, since 255, 244 and 120
    /// are FF, F4 and 78 in hex.
    /// </summary>
    Color coinColor = new Color(255f/255f, 244f/255f, 120f/255f, 255f/255f);
    /// <summary>
    /// Likewise 86, 255 and 201 give the [56FFC9] gem tag.
    /// </summary>
    Color gemColor  = new Color(86f/255f, 255f/255f, 201f/255f, 255f/255f);

    void Start()
    {
        UIEventListener.Get(confirm_Obj).onClick += OnClickFunction;
    }

    public override void In(UnityAction action)
    {
        SetLanguage();
        SetInfo();
        base.In(action);
    }

    private void SetLanguage()
    {
        title_Label.text	= Localization.GetString("LoginReward", "reward_get_ok");
        confirm_Label.text	= Localization.GetString("Common", "confirm");
    }

    private void SetInfo()
    {
        CSApi.LoginBonus info   = CSApi.Instance.GetGetLoginBonus();

        // Visibility follows the numeric type: types up to 2 use the sprite, 3 and above the
        // texture, and only type 4 shows the sport and grade frames; the amount label is always
        // shown here.
        icon_Sprite.gameObject.SetActive(info.type <= 2);
        icon_Texture.gameObject.SetActive(info.type >= 3);
        amount_Label.gameObject.SetActive(true);

        sportType_Sprite.gameObject.SetActive(info.type == 4);
        grade_Sprite.gameObject.SetActive(info.type == 4);

        string content  = string.Empty;

        switch ((RewardType)info.type)
        {
            case RewardType.Gold:
                // N0 adds group separators with no decimals, e.g. 12345 gives 12,345 under an
                // English culture.
                amount_Label.text   = info.giveAmount.ToString("N0");
                amount_Label.color  = coinColor;
                icon_Sprite.spriteName  = "ICON_coin";
                content             = Localization.GetString("Common", "coin") + info.giveAmount.ToString("N0");
                break;

            case RewardType.Cash:
                amount_Label.text   = info.giveAmount.ToString("N0");
                amount_Label.color  = gemColor;
                icon_Sprite.spriteName  = "ICON_crystal";
                content             = Localization.GetString("Common", "gem") + info.giveAmount.ToString("N0");
                break;

            case RewardType.Certificate:
                amount_Label.text   = info.giveAmount.ToString("N0");
                amount_Label.color  = Color.white;
                icon_Texture.mainTexture    = GameCharacterResources.Instance.GetCertificateTexture(info.itemID);
                icon_Texture.MakePixelPerfect();
                // MakePixelPerfect first sizes the texture to its native pixels and the scale is
                // applied after it, so certificates show at half size and equipment at full size.
                icon_Texture.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                content                 = Localization.GetString("Common", "material_enchant") + info.giveAmount.ToString("N0");
                break;

            case RewardType.Equip:
                amount_Label.text   = info.giveAmount.ToString("N0");
                amount_Label.color  = Color.white;
                icon_Texture.mainTexture    = EquipmentResources.Instance.GetImageTexture(info.itemID);
                icon_Texture.MakePixelPerfect();
                icon_Texture.transform.localScale = new Vector3(1f, 1f, 1f);
                CommonDefine.Game type      = (CommonDefine.Game)info.sportType;
                sportType_Sprite.spriteName = "Icon_s_" + type.ToString();
                grade_Sprite.spriteName     = "SE_frame_" + info.quality.ToString();
                // Equipment content is only the localized item name, without the amount.
                content                     = Localization.GetString("EquipName", "equipname_" + info.itemID.ToString());
                break;
        }

        content_Label.text  = content;
    }

    private void OnClickFunction(GameObject obj)
    {
        if (obj == confirm_Obj)
        {
            GamePanelManager.Instance.ClosePopup(this);
            // The login panel is closed through the stored reference, so this one click ends the
            // whole login reward flow.
            GamePanelManager.Instance.ClosePopup(loginPanel);
            MainLobby.Instance.UpdateTopInfo();
        }
    }
}
