/*
 * Drives the lobby's left-hand panel, which shows the player's current character, rank, sport icon
 * and equipment, and offers three quick-select buttons. In and InitialData fill the display when
 * the panel opens, and OnIn then picks the next unfinished tutorial step or, once step 800 is
 * done, the login reward and star-rating prompt. OnChanged and CheckState switch the layout
 * between the menu and the ready screens, and they call SetLeftInfo to refresh everything for one
 * sport index. Start registers the panel's objects as tutorial targets and hooks up the button
 * clicks. State shared across calls lives in MainLobby (MainSportType, FastSelectIndex) and in the
 * PlayerPrefs key "NewStarRating".
 */
using UnityEngine;

public class LeftPanel_Lobby : GamePanel {
    public GameObject FastChara_btn;
    public UITexture CharaHead_Texture;
    public GameObject FastEquip_btn;
    public ChestEquipControl mEquipControl;
    public GameObject FastSport_btn;
    public UISprite SportLeague_Sprite;
    public GameObject Banner_obj;
    public GameObject Talk_obj;
    public GameObject NameInfo_obj;
    public UILabel CharName_Label;
    public UISprite GradeLevel_Sprite;
    public UITexture Caracter_Texture;
    public GameObject item_Obj;
    public GameObject start_Obj;
    public GameObject time_Obj;
    public GameObject chest_Obj;
    public GameObject unlock_Obj;
    public GameObject touch_Obj;
    public GameObject ChallengeBegin_Obj;
    public GameObject Match_Obj;
    public GameObject PkCount;

    /// <summary>
    /// Re-applies the layout for whichever panel the manager now reports before the base handler
    /// runs.
    /// </summary>
    public override void OnChanged()
    {
        CheckState(GamePanelManager.Instance.CurrentPanel.type);
        base.OnChanged();
    }

    void Update() 
    {

    }

    protected override void OnIn()
    {
        // The touch object is shown only while MainLobby reports teaching mode.
        touch_Obj.SetActive(MainLobby.Instance.IsTeaching);

        // Step 800 is tested first, so once it is complete none of the lower steps are checked,
        // even if they are unfinished. Otherwise the first unfinished step among 300, 400, 600,
        // 700 and 800 is logged and shown.
        if (MainLobby.Instance.HasCompleteTutorial(800)) // 教學關開完
        {
            // 檢查是否有觸發每日登入獎勵
            CheckLoginReward();
            // 當不是第一次玩=>提示星等評價
            if (AccountManager.Instance.TournamentLevel == 2)
            {
                // The stored value is 0 before any reply, then 1 and later 2. The rating request
                // is sent only while it is 0 or 1.
                int reply = PlayerPrefs.GetInt("NewStarRating", 0);
                if (reply <= 1)
                {
                    GalleTec.API.NewStarRating(1,
                                               AccountManager.Instance.BillingIdentity,
                                               AccountManager.Instance.UID,
                                               OnNewStarRating,
                                               0);
                }
            }
        }
        else if (!MainLobby.Instance.HasCompleteTutorial(300))
        {
            // 300 教學
            GalleTec.API.EventLog("MISSION", new string[3] { "0", "0", "300" });
            MainLobby.Instance.ShowTutorial(300);
        }
        else if (!MainLobby.Instance.HasCompleteTutorial(400))
        {
            GalleTec.API.EventLog("MISSION", new string[3] { "0", "0", "400" });
            // A tournament status of 2 or more shows step 500 in place of 400. Step 500's targets
            // are registered in Start.
            if (MainLobby.Instance.TournamentStatus <= 1)
            {
                MainLobby.Instance.ShowTutorial(400);
            }
            else
            {
                MainLobby.Instance.ShowTutorial(500);
            }
        }
        else if (!MainLobby.Instance.HasCompleteTutorial(600))
        {
            // With a status above 1, the 600 event is logged but no tutorial is shown.
            GalleTec.API.EventLog("MISSION", new string[3] { "0", "0", "600" });
            if (MainLobby.Instance.TournamentStatus <= 1)
            {
                MainLobby.Instance.ShowTutorial(600);
            }
        }
        else if (!MainLobby.Instance.HasCompleteTutorial(700))
        {
            // On the ChallengeReady panel, step 700 is neither logged nor shown.
            if (GamePanelManager.Instance.CurrentPanel.type == GamePanelType.ChallengeReady)
            {
            }
            else
            {
                GalleTec.API.EventLog("MISSION", new string[3] { "0", "0", "700" });
                MainLobby.Instance.ShowTutorial(700);
            }
        }
        else if (!MainLobby.Instance.HasCompleteTutorial(800))
        {
            GalleTec.API.EventLog("MISSION", new string[3] { "0", "0", "800" });
            MainLobby.Instance.ShowTutorial(800);
        }


        // Runs after every tutorial branch, so the layout matches the current panel whichever
        // branch was taken.
        CheckState(GamePanelManager.Instance.CurrentPanel.type);
    }

    /// <summary>
    /// Advances the stored rating state: a stored 1 becomes 2, and any other value becomes 1. A
    /// successful call whose server status is 1 forces the value to 2, which stops further prompts.
    /// </summary>
    private void OnNewStarRating(bool isSuccess, System.Object userData)
    {
        int state = 1;

        if (PlayerPrefs.GetInt("NewStarRating") == 1)
        {
            state = 2;
        }

        PlayerPrefs.SetInt("NewStarRating", state);

        if (isSuccess)
        {
            GalleTec.API.NewStarRatingInfo reply = GalleTec.API.GetNewStarRatingInfo();
            if (reply.status == 1)
            {
                PlayerPrefs.SetInt("NewStarRating", 2);
            }
        }
    }

    protected override void OnOut()
    {
        // 解決 minserver load 不到圖形一直白色一張大方型圖片
        CharaHead_Texture.mainTexture = null;
        // Both textures are assigned again by ChangeTexture and InitialData the next time In runs.
        Caracter_Texture.mainTexture = null;
    }

    public override void OnFocused()
    {
        // The first-challenge flag is cleared only when a prompt is actually sent. If the stored
        // state is already 2, the flag stays set.
        if (AccountManager.Instance.IsFirstChallenge)
        {
            int reply = PlayerPrefs.GetInt("NewStarRating", 0);
            if (reply <= 1)
            {
                GalleTec.API.NewStarRating(1,
                                           AccountManager.Instance.BillingIdentity,
                                           AccountManager.Instance.UID,
                                           OnNewStarRating,
                                           0);

                AccountManager.Instance.IsFirstChallenge = false;
            }
        }

        touch_Obj.SetActive(MainLobby.Instance.IsTeaching);

        // Resets all three quick buttons to the unselected look.
        SetBackgrounColor(FastChara_btn, false);
        SetBackgrounColor(FastEquip_btn, false);
        SetBackgrounColor(FastSport_btn, false);
    }

    void Start()
    {
        // 500教學
        TutorialObj obj1 = new TutorialObj(FastChara_btn.GetComponent<TutorialPanel>(), null);
        TutorialObj obj2 = new TutorialObj(FastEquip_btn.GetComponent<TutorialPanel>(), null);
        TutorialObj obj3 = new TutorialObj(item_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj4 = new TutorialObj(time_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj5 = new TutorialObj(start_Obj.GetComponent<TutorialPanel>(), null);
        // The step 500 targets are the quick buttons plus the item, time and start objects.
        MainLobby.Instance.SetTutorialObj(500, new TutorialObj[] { obj1, obj2, obj3, obj4, obj5 });

        // 600教學
        TutorialObj obj6 = new TutorialObj(chest_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj7 = new TutorialObj(unlock_Obj.GetComponent<TutorialPanel>(), null);
        // unlock_Obj is registered twice, so step 600 holds three entries for two objects.
        TutorialObj obj8 = new TutorialObj(unlock_Obj.GetComponent<TutorialPanel>(), null);
        MainLobby.Instance.SetTutorialObj(600, new TutorialObj[] { obj6, obj7, obj8 });

        // 700教學
        TutorialObj obj9 = new TutorialObj(ChallengeBegin_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj10 = new TutorialObj(Match_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj11 = new TutorialObj(start_Obj.GetComponent<TutorialPanel>(), null);
        TutorialObj obj12 = new TutorialObj(time_Obj.GetComponent<TutorialPanel>(), null);
        MainLobby.Instance.SetTutorialObj(700, new TutorialObj[] { obj9, obj10, obj11, obj12 });

        // 800教學
        
        TutorialObj obj13 = new TutorialObj(PkCount.GetComponent<TutorialPanel>(), null);
        TutorialObj obj14 = new TutorialObj(ChallengeBegin_Obj.GetComponent<TutorialPanel>(), null);
        MainLobby.Instance.SetTutorialObj(800, new TutorialObj[] { obj13, obj14 });

        // All three quick buttons share one click handler, which tells them apart by reference.
        UIEventListener.Get(FastChara_btn).onClick += OnClickFunction;
        UIEventListener.Get(FastEquip_btn).onClick += OnClickFunction;
        UIEventListener.Get(FastSport_btn).onClick += OnClickFunction;
    }

    public override void In(UnityEngine.Events.UnityAction action)
    {
        int currentCharaID = 0;
        CSApi.Character currentChara = new CSApi.Character();
        string CurrentCname = string.Empty;

        // Keeps the last unlocked character in list order as the fallback. With characters 1 and 3
        // unlocked, character 3 is chosen. If none is unlocked, the id stays 0 and a default
        // Character is used.
        foreach (CSApi.Character Chara in CSApi.Instance.GetCharacterInfo().characters)
        {
            if (Chara.isUnlocked)
            {
                CurrentCname = GalleTec.Localization.GetString("CharName", Chara.name);
                currentCharaID = Chara.id;
                currentChara = Chara;
            }
        }

        // The saved current character for the active game is used only when this is not the first
        // login, haveChara is set and that slot is non-null. Every other case uses the fallback.
        if (!AccountManager.Instance.IsFirstLogin)
        {
            if (MainLobby.Instance.haveChara)
            {
                if (CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame] != null)
                {
                    ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id));

                    CharName_Label.text = GalleTec.Localization.GetString("CharName", CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].name);
                    
                    InitialData(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame]);
                }
                else
                {
                    ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(currentCharaID));

                    InitialData(currentChara);

                    CharName_Label.text = CurrentCname;
                }
            }
            else
            {
                InitialData(currentChara);
            
                ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(currentCharaID));

                CharName_Label.text = CurrentCname;
            }
        }
        else
        {
            InitialData(currentChara);

            ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(currentCharaID));

            CharName_Label.text = CurrentCname;
        }

        SetBackgrounColor(FastChara_btn, false);
        SetBackgrounColor(FastEquip_btn, false);
        SetBackgrounColor(FastSport_btn, false);

        CheckShowLobbyBanners();

        // The base transition runs after the display and banners are set up.
        base.In(action);
    }

    private void ChangeTexture(Texture2D tex)
    {
        // A null texture leaves the previous image in place, which after OnOut is no image at all.
        if (tex != null)
        {
            Caracter_Texture.mainTexture = tex;
        }
    }

    void InitialData(CSApi.Character minfo)
    {
        // -99 marks an unset sport type and is replaced by the active game's index. Any value
        // already set is kept.
        MainLobby.Instance.MainSportType = (MainLobby.Instance.MainSportType != -99)
                                           ?
                                           MainLobby.Instance.MainSportType
                                           :
                                           (int) GameData.Instance.CurrentGame;

        // The sprite name is built from the rank, so rank 3 gives "CharacterGrade_3".
        GradeLevel_Sprite.spriteName = "CharacterGrade_" + minfo.rank;
        SportLeague_Sprite.spriteName = "Icon_s_" + GameData.Instance.CurrentGame.ToString();
        CharaHead_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(minfo.id);

        // The null check and the equipment shown both use the CurrentGame slot.
        if (CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame] != null)
        {
            mEquipControl.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame]);
        }
        else
        {
            // Falls back to the first equipment listed for the active game.
            mEquipControl.SetEquipInfo(CSApi.Instance.GetEquipmentInfo().equipments[(int)GameData.Instance.CurrentGame][0]);
        }
    }

    public void SetLeftInfo(int sportType)
    {
        // sportType serves as the index into the current character and equipment arrays and as a
        // CommonDefine.Game value for the icon.
        MainLobby.Instance.MainSportType = sportType;

        CSApi.Character mInfo = CSApi.Instance.GetCurrentInfo().currentChar[sportType];
        CSApi.Equipment EquimentInfo = CSApi.Instance.GetCurrentInfo().currentEquip[sportType];

        ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(mInfo.id));

        GradeLevel_Sprite.spriteName = "CharacterGrade_" + mInfo.rank;
        SportLeague_Sprite.spriteName = "Icon_s_" + ((CommonDefine.Game)(sportType)).ToString();
        CharaHead_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(mInfo.id);
        // The name key is built from the id, so id 5 looks up "char_5".
        CharName_Label.text = GalleTec.Localization.GetString("CharName", "char_" + mInfo.id);
        mEquipControl.SetEquipInfo(EquimentInfo);
    }

    //Do when State Changed
    private void CheckState(GamePanelType mtype)
    {
        // Ready-type panels hide the sport button, banner and talk object and set the name block
        // to y 480. Menu shows the sport button again, re-checks the banners and uses y 635. Any
        // other panel type leaves the layout untouched.
        switch(mtype)
        {
            case GamePanelType.ChallengeReady:
            case GamePanelType.Ready:
            case GamePanelType.CompetitionReady:
                SetLeftInfo((int)GameData.Instance.CurrentGame);
                FastSport_btn.SetActive(false);
                Banner_obj.SetActive(false);
                Talk_obj.SetActive(false);
                NameInfo_obj.transform.localPosition = new Vector2(NameInfo_obj.transform.localPosition.x, 480f);
                // 裝備 可能太慢了 跑來跑去
                mEquipControl.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[
                                           (int)GameData.Instance.CurrentGame]);
                CharaHead_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(
                                                CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
                break;

            case GamePanelType.Menu:
                FastSport_btn.SetActive(true);
                CheckShowLobbyBanners();
                NameInfo_obj.transform.localPosition = new Vector2(NameInfo_obj.transform.localPosition.x, 635f);
                break;
        }
    }

    void CheckShowLobbyBanners()
    {
        // The banner view is shown only when at least one banner exists. It is configured with a
        // scroll value and two pool keys before ShowBanners is called.
        if (CSApi.Instance.GetBannerInfos().bannerInfos.Length > 0)
        {
            Banner_obj.SetActive(true);
            Banner_obj.GetComponent<BannerScrollView>()
                      .SetPageScrollValue(25f)
                      .SetPoolManagerBannerKey("LobbyBanner")
                      .SetPoolManagerPageKey("LobbyPage");
            Banner_obj.GetComponent<BannerScrollView>().ShowBanners();
        }
        else
        {
            Banner_obj.SetActive(false);
        }
    }

    void OnClickFunction(GameObject btn)
    {
        if (btn == FastChara_btn)
        {
            // Indices 1, 2 and 3 stand for the character, equipment and sport quick buttons, and
            // MainLobby reads them when ShowFastSelect runs.
            MainLobby.Instance.FastSelectIndex = 1;
            MainLobby.Instance.ShowFastSelect();
        }
        else if (btn == FastEquip_btn)
        {
            MainLobby.Instance.FastSelectIndex = 2;
            MainLobby.Instance.ShowFastSelect();
        }
        else if (btn == FastSport_btn)
        {
            MainLobby.Instance.FastSelectIndex = 3;
            MainLobby.Instance.ShowFastSelect();
        }

        // The highlight is recomputed from the stored index, so a click that matches no button
        // leaves the previous selection highlighted.
        SetBackgrounColor(FastChara_btn, (MainLobby.Instance.FastSelectIndex == 1));
        SetBackgrounColor(FastEquip_btn, (MainLobby.Instance.FastSelectIndex == 2));
        SetBackgrounColor(FastSport_btn, (MainLobby.Instance.FastSelectIndex == 3));
    }

    void SetBackgrounColor(GameObject obj, bool isOn)
    {
        // Needs a child named "Bg_Sprite" with a UISprite under each button.
        UISprite m = obj.transform.FindChild("Bg_Sprite").gameObject.GetComponent<UISprite>();
        m.spriteName = (isOn) ? "Home_Quickmenu_select_Y" : "Home_Quickmenu_select_N";

        Color tmp = m.color;
        // A selected button gets the "Y" sprite at full alpha, and an unselected one gets the "N"
        // sprite at half alpha.
        tmp.a = (isOn) ? 1f : 0.5f;
        m.color = tmp;
    }

    void CheckLoginReward()
    {
        CSApi.RouletteAllInfo info = CSApi.Instance.GetRouletteInfo();

        // The roulette popup needs both the server's ShowRoulette flag and a completed step 800.
        // OnIn calls this only after 800 is complete, so the second condition matters only for
        // other callers.
        if (info.ShowRoulette && MainLobby.Instance.HasCompleteTutorial(800))
        {
            MainLobby.Instance.ShowPopDailyRollBonus();
        }
    }
}
