/*
 * Builds the pre-match panel for the league stored in GameData and handles leaving it. In runs
 * InitData first, which reads the league, picks the title, background and icon sprites, starts
 * loading the sport icon, fills five item slots from the static tables and clears the consumable
 * selection. InitialText then sets the item title and the coin label, and only after that does
 * base.In run. The Return button and Escape both leave the panel. Challenge asks for confirmation
 * first and routes through ShowHome, while every other league goes home at once.
 */
using UnityEngine;
using GalleTec;

public class RightPanel_GameReady : GamePanel {

    /// <summary>
    /// Set in InitData and read by Update and OnClickFunction, so the exit behaviour follows the
    /// league current when the panel last opened.
    /// </summary>
    public CommonDefine.GameSportLeague mSportLeague;
    public UISprite EarthIcon_Sprite;
    public UISprite MainIconBg_Sprite;
    public UITexture MainSprotType_Texture;
    public UISprite TopBarBg_Sprite;
    public UISprite TopBarTitle_Sprite;
    public GameObject Return_Btn;
    public GameObject Info_Btn;
    public UILabel ItemListTitle_Label;
    public UILabel Coin_Label;
    /// <summary>
    /// InitialText shows this value through SetCoin; no code in this class assigns it.
    /// </summary>
    public int TotalCoin;
    /// <summary>
    /// InitData reads indexes 0 to 4, so every slot must be filled and each must carry an
    /// ItemControl.
    /// </summary>
    public GameObject[] Item_obj = new GameObject[5];

    void Start()
    {
        UIEventListener.Get(Return_Btn).onClick += OnClickFunction;
    }

    void Update()
    {
        // Escape acts only when the current panel has focus and no tutorial is running; it then
        // does the same as the Return button.
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPanel.isFocus && !MainLobby.Instance.IsTeaching)
        {
            if (mSportLeague == CommonDefine.GameSportLeague.Challenge) {
                GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "game_challenge"), Localization.GetString("GameMode", "challenge_exit"), ShowHome, null);
            }else if (mSportLeague == CommonDefine.GameSportLeague.Friend)
            {
                MainLobby.Instance.ShowHome();
            }
            else
                MainLobby.Instance.ShowHome();
        }
    }

    protected override void OnIn()
    {
        // Shows tutorial 500 whenever tutorial 400 is not recorded as complete.
        if (!MainLobby.Instance.HasCompleteTutorial(400))
        {
            MainLobby.Instance.ShowTutorial(500);
        }
    }

    protected override void OnOut()
    {
        
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Data and text are set before base.In, so sprites, item slots and labels are already
        // current when the base panel entry logic runs.
        InitData();
        InitialText();
        base.In(action);
    }

    public void InitialText()
    {
        ItemListTitle_Label.text = GalleTec.Localization.GetString("GameMode", "integral_item_title");
        SetCoin(TotalCoin);
    }

    public void SetCoin(int mcost)
    {
        Coin_Label.text = mcost.ToString();
    }

    public void InitData()
    {
        mSportLeague = GameData.Instance.CurrentSportLeague;
        switch (mSportLeague)
        {
            case CommonDefine.GameSportLeague.Tournament:
                // The title sprite name joins the league prefix to the language code, so the atlas
                // needs one sprite per language. MakePixelPerfect resizes the widget to the width
                // of the chosen word.
                TopBarTitle_Sprite.spriteName = "Home_Ranked_word_" + GalleTec.Localization.GetLanguage();
                TopBarTitle_Sprite.MakePixelPerfect();
                TopBarBg_Sprite.spriteName = "Ranked_title_bottom";
                // The earth icon is shown only for Tournament; Challenge and Friend hide it.
                EarthIcon_Sprite.gameObject.SetActive(true);
                MainIconBg_Sprite.spriteName = "Ranked_title_ICON";
                break;
            case CommonDefine.GameSportLeague.Challenge:
                TopBarTitle_Sprite.spriteName = "Home_challenge_word_" + GalleTec.Localization.GetLanguage();
                TopBarTitle_Sprite.MakePixelPerfect();
                TopBarBg_Sprite.spriteName = "challenge_title_bottom";
                EarthIcon_Sprite.gameObject.SetActive(false);
                MainIconBg_Sprite.spriteName = "challenge_title_ICON";
                break;
            case CommonDefine.GameSportLeague.Friend:
                TopBarTitle_Sprite.spriteName = "Home_friend_word_" + GalleTec.Localization.GetLanguage();
                TopBarTitle_Sprite.MakePixelPerfect();
                TopBarBg_Sprite.spriteName = "friendship_title_bottom";
                EarthIcon_Sprite.gameObject.SetActive(false);
                MainIconBg_Sprite.spriteName = "friendship_title_ICON";
                break;
        }
        // The icon is looked up by the numeric value of the current game, so game value 3 loads
        // the icon named "3".
        StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(MainSprotType_Texture, ((int)GameData.Instance.CurrentGame).ToString(), null));
        // Slot 0 holds the sport item, and the game's int value indexes both sport tables. Value
        // 2, for example, gives key "3202", so the lookups are "itemname_3202" and
        // "itemdesc_3202". Values must lie in 0..15.
        Item_obj[0].GetComponent<ItemControl>().SetItemInfo(4, Items_SprotSpriteName[(int)GameData.Instance.CurrentGame], Localization.GetString("ItemName", "itemname_" + Items_SportKey[(int)GameData.Instance.CurrentGame]), Localization.GetString("ItemDesc", "itemdesc_" + Items_SportKey[(int)GameData.Instance.CurrentGame]));
        // Slots 1 to 4 take the shared items in table order, passing 0, 1, 3 and 10 as the first
        // argument. Slot 2, for example, uses index 1, which is sprite "match_item1" with key
        // "3002".
        Item_obj[1].GetComponent<ItemControl>().SetItemInfo(0, Items_SpriteName[0], Localization.GetString("ItemName", "itemname_" + Items_Key[0]), Localization.GetString("ItemDesc", "itemdesc_" + Items_Key[0]));
        Item_obj[2].GetComponent<ItemControl>().SetItemInfo(1, Items_SpriteName[1], Localization.GetString("ItemName", "itemname_" + Items_Key[1]), Localization.GetString("ItemDesc", "itemdesc_" + Items_Key[1]));
        Item_obj[3].GetComponent<ItemControl>().SetItemInfo(3, Items_SpriteName[2], Localization.GetString("ItemName", "itemname_" + Items_Key[2]), Localization.GetString("ItemDesc", "itemdesc_" + Items_Key[2]));
        Item_obj[4].GetComponent<ItemControl>().SetItemInfo(10, Items_SpriteName[3], Localization.GetString("ItemName", "itemname_" + Items_Key[3]), Localization.GetString("ItemDesc", "itemdesc_" + Items_Key[3]));
        // The selection is cleared after the slots are refilled, so no earlier choice carries over
        // into this match.
        ConsumeItemManager.Instance.ClearSelected();
    }

    public void OnClickFunction(GameObject mbtn)
    {
        // Start registers only Return_Btn with this handler.
        if (mbtn == Return_Btn) {
            if (mSportLeague == CommonDefine.GameSportLeague.Challenge)
            {
                GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "game_challenge"), Localization.GetString("GameMode", "challenge_exit"), ShowHome, null);
            }
            else if(mSportLeague == CommonDefine.GameSportLeague.Friend)
            {
                MainLobby.Instance.ShowHome();
            }
            else
                MainLobby.Instance.ShowHome();
        }
    }

    public void ShowHome()
    {
        // Clears the challenge flag, returns home and then unlocks the bottom buttons. This is the
        // confirm callback for leaving a Challenge.
        MainLobby.Instance.inChallenge = false;
        MainLobby.Instance.ShowHome();
        MainLobby.Instance.isBotButtonLock = false;
    }

    /// <summary>
    /// Items_SpriteName and Items_Key are parallel, so the same index pairs a sprite with its
    /// localization key.
    /// </summary>
    public static string[] Items_SpriteName = { "match_item3", "match_item1", "match_item2", "match_item4" };

    public static string[] Items_Key = { "3001", "3002", "3004", "3006" };

    /// <summary>
    /// Indexed by (int)GameData.Instance.CurrentGame; both tables have 16 entries and must stay
    /// parallel.
    /// </summary>
    public static string[] Items_SprotSpriteName = { "match_item_basketball", "match_item_Bowling", "match_item_shooting", "match_item_Darts", "match_item_乒乓", "match_item_baseball", "match_item_足球", "match_item_跨欄", "match_item_滑冰", "match_item_拳擊", "match_item_Golf", "match_item_football", "match_item_網球", "match_item_Archery", "match_item_滑雪", "match_item_冰壺" };
    public static string[] Items_SportKey = { "3200", "3201", "3202", "3203", "3204", "3205", "3206", "3207", "3208", "3209", "3210", "3211", "3212", "3213", "3214", "3215" };
}
