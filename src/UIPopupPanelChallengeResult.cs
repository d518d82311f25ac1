using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelChallengeResult : UIPopupPanel {
	// Inspector
    public Animation inAnimationObject;
    public string defaultAnimation;
    public string newRecordAnimation;
    public GameObject btnOk;
    public UILabel ok_Lebel;
    public GameObject btnShare;
    public GameObject shareGuide_Obj;
    public AudioClip inAudioClip;
    public TournamentResultReward tournamentResultReward;
    public TournamentResultLevel tournamentResultLevel;
    public ChallengeResultPlayerInfo myResultPlayerInfo;
    public ChallengeResultPlayerInfo friendResultPlayerInfo;
    public GameSystemBase gameSystemBase;
    public AudioClip[] newRecordAudioClips;
    public PanelActiveAudio newRecordActiveAudio;
    public UISprite result_Sprite;

    public const string strRewardImgCash = "IconReward_Diamond";
    public const string strRewardImgGameMoney = "IconGold";

    public UILabel title_Label;
    public UILabel[] bonus_Labels;
    public UILabel share_Label;
    public UILabel getCoin_Label;
    public UILabel getEXP_Label;
    public UILabel wait_Label;
    public UILabel bonus_Label;
    public GameObject win_Obj;
    public Animation[] light_Anims;
    public Animation spotlight_Animations;


    // private
    bool m_isChallengeAccept = false;
    bool m_isChallengeMission = false;

    public GameObject ShareBtnRect;
    public GameObject FbShare;
    public GameObject TwShare;
    public bool isShareRectShow;
    public int nowClickBtn;
    
    public GameObject btnreward;
    public UILabel rewardAmount_Label;
    public UISprite reward_Sprite;
    public UIPopupPanelShareReward uiPopupPanelShareReward;

    void Awake()
    {
        UIEventListener.Get(btnOk).onClick += OnClickFunction;
        UIEventListener.Get(btnShare).onClick += OnClickFunction;
        UIEventListener.Get(btnreward).onClick += OnClickFunction;
                
    }

    void OnEnable()
    {
        TwitterSNSAgent.OnMessagePosted += OnTwitterMessagePosted;
        TwitterSNSAgent.OnFailedToPostMessage += OnTwitterFailedToPostMessage;
    }

    void OnDisable()
    {
        TwitterSNSAgent.OnMessagePosted -= OnTwitterMessagePosted;
        TwitterSNSAgent.OnFailedToPostMessage -= OnTwitterFailedToPostMessage;
    }

    override protected void OnUpdate()
    {
        // back key
#if UNITY_EDITOR || UNITY_ANDROID || UNITY_WP8 || UNITY_WP8_1
        if (!UIPopupPanelManager.IsActiveInputDefence && Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIPopupPanelManager.nowPanel == (UIPopupPanel)this)
            {
                NextState(false);
            }
        }
#endif
    }

    override protected void OnIn(bool isFirstCall)
    {
        isShareRectShow = false;
        SetShareBtnRect(isShareRectShow);

        btnShare.SetActive(true);
        btnreward.SetActive(true);
        btnOk.transform.localPosition = new Vector3(-311, -481, 0);

        m_isChallengeAccept = CommonDefine.ChallengeType.Accept == ChallengeManager.Instance.PlayCahllengeInfo.Type;
        m_isChallengeMission = CommonDefine.ChallengeType.Mission == ChallengeManager.Instance.PlayCahllengeInfo.Type;


        InitRewardAndLevel();
        InitNewRecord();
        InitPlayerInfo();
        InitWinAndLose();
        InitResultButton();
        
        // for Localization
        bool isNewRecord = AccountManager.Instance.IsLastGameSportWeeklyBestScoreNewRecord(GameData.Instance.CurrentGame);
        LanguageCheck(isNewRecord);

        SetReward();

        SendChallengeMsgOk();
    }

    void LanguageCheck(bool isNewRecord)
    {
        if(isNewRecord)
            title_Label.text = GalleTec.Localization.GetString("Result", "new_record");
        else 
            title_Label.text = GalleTec.Localization.GetString("Result", "record");

        GalleTec.Localization.UpdateLabels(bonus_Labels, "Common", "bonus_score");
        getEXP_Label.text = GalleTec.Localization.GetString("Result", "get_exp");
        getCoin_Label.text = GalleTec.Localization.GetString("Result", "get_coin");
        share_Label.text = GalleTec.Localization.GetString("Result", "share");
        wait_Label.text = GalleTec.Localization.GetString("Rank", "vs_progress");
        ok_Lebel.text = GalleTec.Localization.GetString("Result", "btn_back");
        bonus_Label.text = GalleTec.Localization.GetString("Common", "bonus_gift_point");
    }

    void InitRewardAndLevel()
    {
        // item
        GameCharacter character = GameCharacterManager.Instance.GetCurrentGameCharacter();
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        int characterID = character == null ? -1 : character.CharacterID;
        int equipmentID = equipment == null ? -1 : equipment.EquipmentID;

        // check CoinUP
        ConsumeItemManager.ConsumeItemType[] consumeItemTypes = ConsumeItemManager.Instance.GetCurrentGameSuperItems();
        bool isConsumeCoinUp = false;

        foreach (ConsumeItemManager.ConsumeItemType item in consumeItemTypes)
        {
            if (item == ConsumeItemManager.ConsumeItemType.CoinUp)
            {
                isConsumeCoinUp = true;
                break;
            }
        }

        tournamentResultReward.Play(gameSystemBase.ScoreGameMoney, gameSystemBase.GameMoney, gameSystemBase.TotalGameMoney, characterID, equipmentID, isConsumeCoinUp);

        //////////////////////////////////////////////////////////////////////
        // exp
        bool isConsumeExpUp = false;
        foreach (ConsumeItemManager.ConsumeItemType item in consumeItemTypes)
        {
            if (item == ConsumeItemManager.ConsumeItemType.ExpUp)
            {
                isConsumeExpUp = true;
                break;
            }
        }

        float bonusExp = Mathf.Max(0, AccountManager.Instance.Exp01 - GameData.Instance.LastGameExp);
        tournamentResultLevel.Play(AccountManager.Instance.Level, AccountManager.Instance.Exp01, bonusExp, characterID, equipmentID, isConsumeExpUp);
    }

    void InitNewRecord()
    {
        bool isNewRecord = AccountManager.Instance.IsLastGameSportWeeklyBestScoreNewRecord(GameData.Instance.CurrentGame);
        newRecordActiveAudio.enabled = isNewRecord;

        // 애니메이션 플레이
        PlayInAnimation(isNewRecord);

        // play new record audio
        if (isNewRecord && newRecordAudioClips != null && newRecordAudioClips.Length > 0)
            AudioManager.Instance.PlayAudioClip(newRecordAudioClips[UnityEngine.Random.Range(0, newRecordAudioClips.Length)]);

        // spot light 
        if(isNewRecord){
            spotlight_Animations.gameObject.SetActive(true);
            spotlight_Animations.Play("Result_Idle"); 
            for (int i = 0; i < light_Anims.Length; i++)
            {
                light_Anims[i].Play("SpinLight_On");
            }
        }
        else{
            spotlight_Animations.gameObject.SetActive(false); 
            for (int i = 0; i < light_Anims.Length; i++)
            {
                light_Anims[i].Play("SpinLight_Idle");
            }
        }

        // bgm
        AudioManager.Instance.PlayAudioClip(inAudioClip, false, false);
    }

    void InitPlayerInfo()
    {
        ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
        CommonDefine.Game nowGame = GameData.Instance.CurrentGame;


        if (m_isChallengeMission)
        {
            // Npc 정보
            MissionChallengeInfo missionChallengeInfo = ChallengeManager.Instance.GetMissionChallengeInfo(challengeInfo.ID);
            friendResultPlayerInfo.PlayNpc(missionChallengeInfo.NpcName, challengeInfo.FromCharId, challengeInfo.FromEquipId, (int)challengeInfo.FromScore);
        }
        else {
            // 플레이 친구 정보

            GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(challengeInfo.PlayerUID);
            friendResultPlayerInfo.PlayFriend(friendInfo.Name, challengeInfo.FromCharId, challengeInfo.FromEquipId, (int)challengeInfo.FromScore, friendInfo.ProfileURL, m_isChallengeAccept);
            
        }

        myResultPlayerInfo.Play(AccountManager.Instance.Name, GameCharacterManager.Instance.GetCurrentCharacterID(nowGame), EquipmentManager.Instance.GetCurrentEquipmentID(nowGame), (int)GameData.Instance.LastGameScore, gameSystemBase.ResultScoreBonus, AccountManager.Instance.ProfileUrl);
    }

    void InitWinAndLose()
    {
        result_Sprite.gameObject.SetActive(false);
        win_Obj.SetActive(false);

        bool isPlayerVSFriend = m_isChallengeAccept || m_isChallengeMission;

        if (!isPlayerVSFriend) return;

        result_Sprite.gameObject.SetActive(true);

        // Final Scene - Win/Lose
        // if win
        if (GameData.Instance.IsChallengeWin)
        {
            win_Obj.SetActive(true);
            
            result_Sprite.spriteName = "Challenge-Final_Win";

            if (m_isChallengeMission)
            {
                MissionChallengeInfo missionInfo = ChallengeManager.Instance.GetMissionChallengeInfo(ChallengeManager.Instance.PlayCahllengeInfo.ID);
            }

        }
        else // if lose
        {
            win_Obj.SetActive(true);
            btnShare.SetActive(false);
            btnreward.SetActive(false);
            btnOk.transform.localPosition = new Vector3(-311,-481,0);
            result_Sprite.spriteName = "Challenge-Final_Lose";
        }
    }

    void InitResultButton()
    {
    }

    void PlayInAnimation(bool isNewRecord)
    {
        string animationName = isNewRecord ? newRecordAnimation : defaultAnimation;

        if (!string.IsNullOrEmpty(animationName))
        {
            inAnimationObject.Play(animationName);
        }
    }
    
    void NextState(bool isRestart)
    {
        if (isRestart)
            Mainmenu.NextMenuType = Mainmenu.MenuType.Character;
        
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
    }

    void CheckReceiveChallengeOnOff(string uId)
    {
        CSApi.Instance.CheckReceiveChallengeOnOff(uId, CheckReceiveChallengeOnOffCallback);
    }

    public void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }
        
        var decodedObject = (Dictionary<string, object>)Json.Deserialize(responseData);
        
        bool isReceiveOnOff = System.Convert.ToBoolean(decodedObject["v11"]);
        if (isReceiveOnOff)
        {
            ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
            ChallengeManager.Instance.SetChallengeInfo(challengeInfo.PlayerUID, CommonDefine.ChallengeType.ReChallenge, challengeInfo.ID, challengeInfo.SportType);
            NextState(true);
        }
        else {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
        }
    }

    void SendChallengeMsgOk()
    {
        ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
        CSApi.Instance.CheckReceiveStaminaOnOff(challengeInfo.PlayerUID, CheckReceiveStaminaOnOffCallback);
    }

    void SendChallengeMsgCancel()
    {
        NextState(false);
    }

    void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }
    }

    void SendChallengePushMsg()
    {
    }


    void SendChallengeWinPushMsg()
    {
        if (!m_isChallengeMission)
        {
            string titleMsg = GalleTec.Localization.GetString("Original", "KakaoMessage_PushTitleChallengeWin");
            string pushMsg = GalleTec.Localization.GetString("Original", "KakaoMessage_PushChallengeWin", AccountManager.Instance.Name);
            ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
            GCMManager.PushToPeerSetup(challengeInfo.PlayerUID, titleMsg, pushMsg, CommonDefine.GCMPushType.Ranking);
        }
    }

    void GenerateImage()
    {
        // new Image Api
        if (!m_isChallengeAccept)
        {
            CSApi.Instance.ChooseSocialWallpaper(AccountManager.Instance.UID, AccountManager.Instance.TOKEN
                                                                                    , GameData.Instance.CurrentGame
                                                                                    , GameCharacterManager.Instance.GetCurrentGameCharacter().CharacterID
                                                                                    , CheerySportsCommon.eSocialWallpaperType.eSocialWallpaperType_ChallengePush
                                                                                    , OnGenerateImage);
        }
        else
        {
            CSApi.Instance.ChooseSocialWallpaper(AccountManager.Instance.UID, AccountManager.Instance.TOKEN
                                                                                    , GameData.Instance.CurrentGame
                                                                                    , GameCharacterManager.Instance.GetCurrentGameCharacter().CharacterID
                                                                                    , CheerySportsCommon.eSocialWallpaperType.eSocialWallpaperType_ChallengeWin
                                                                                    , OnGenerateImage);
        }

    }

    void OnGenerateImage(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }

        var decodedObject = (Dictionary<string, object>)Json.Deserialize(responseData);
        string imageUrl = System.Convert.ToString(decodedObject["a96"]);

        // twitter or faceook click
        if (nowClickBtn == 1)
        {
            FacebookShare(imageUrl);
        }
        else {
            TwitterShare(imageUrl);
        }

        // btn status init
        SetReward();
    }

    void TwitterShare(string url)
    {
        string task = GalleTec.Localization.GetString("Share", "share_fb_score"
                                                       , AccountManager.Instance.Name
                                                       , ((int)AccountManager.Instance.GetSportWeeklyBestScore(GameData.Instance.CurrentGame)).ToString("N0"));
        TwitterSNS.Instance().PostMessage(task, url);
    }

    void FacebookShare(string url)
    {
        string task = string.Empty;
        CommonDefine.Game nowGame = GameData.Instance.CurrentGame;
        string nowGameName = GalleTec.Localization.GetString("SportMenu", nowGame.ToString());
        ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(challengeInfo.PlayerUID);

        GalleTec.FBAPI.FeedContent shareInfo = new GalleTec.FBAPI.FeedContent();
        shareInfo.link = new System.Uri("http://www.download.example/LTS/DownloadV1");

        if (!m_isChallengeAccept)
        {
            task = GalleTec.Localization.GetString("Share", "share_fb_challenge", AccountManager.Instance.Name, System.Convert.ToInt32(GameData.Instance.LastGameScore).ToString("N0"), friendInfo.Name);
            shareInfo.linkName = GalleTec.Localization.GetString("Share", "share_fb_challenge_title", AccountManager.Instance.Name, friendInfo.Name);
        }
        else
        {
            task = GalleTec.Localization.GetString("Share", "share_fb_challenge_win", AccountManager.Instance.Name, System.Convert.ToInt32(GameData.Instance.LastGameScore).ToString("N0"), friendInfo.Name);
            shareInfo.linkName = GalleTec.Localization.GetString("Share", "share_fb_challengewin_title", AccountManager.Instance.Name, friendInfo.Name);
        }

        shareInfo.picture = new System.Uri(url);
        shareInfo.linkDescription = task;

        FacebookManager.Instance().FacebookLogin(() =>
        {
            GalleTec.FBAPI.FeedShare(shareInfo, OnFacebookShare);
        });
    }

    void OnFacebookShare(bool isSuccess, object userData = null)
    {
        GalleTec.FBAPI.FeedInfo fetchedFeedInfo = GalleTec.FBAPI.GetFeedInfo();

        if (isSuccess)
        {
            CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
        }
        else if (!fetchedFeedInfo.isCancelled)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"), null);
        }
    }

    void OnTwitterMessagePosted()
    {
        CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
    }

    void OnTwitterFailedToPostMessage(string error)
    {
        GalleTec.Utilities.DebugLog(error);
        MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"), null);
    }

    void OnBoastToFriend(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }
        
        var decodedObject = (Dictionary<string, object>)Json.Deserialize(responseData);
        int giftPoint = System.Convert.ToInt32(decodedObject["b17"]);
        int socialPetExp = System.Convert.ToInt32(decodedObject["b16"]);
        AccountManager.Instance.UpdateShareReward();
        AccountManager.Instance.SetGiftPoint(giftPoint);
        SocialPetInfoManager.Instance.SetSocialPetExp(socialPetExp);
        NextState(false);
    }

    void SetShareBtnRect(bool value)
    {
        CocosAction.RunAction(ShareBtnRect, CCSequence.Create(CCEaseBackOut.Create(CCScaleTo.Create(ShareBtnRect, 0.3f, System.Convert.ToInt32(value)))));
        isShareRectShow = !isShareRectShow;
    }

    void OnClickFunction(GameObject go)
    {
        if (btnShare == go)
        {
            // Share
            GalleTec.Utilities.DebugLog("FbShare");
            nowClickBtn = 1;

            // Login Check
            GalleTec.FBAPI.FBLoginInfo loginInfo = GalleTec.FBAPI.GetFBLoginInfo();

            if (loginInfo.isLoggedIn)
            {
                GenerateImage();
            }

            else
            {
                MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Message", "fb_login"), () =>
                {
                    FacebookManager.Instance().FacebookLogin(GenerateImage);
                }, null);
            }
        }
        else if (btnOk == go)
        {
            GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
            NextState(false);
        }
        else if(FbShare == go)
        {
            // Share
            GalleTec.Utilities.DebugLog("FbShare");
            nowClickBtn = 1;

            // Login Check
            GalleTec.FBAPI.FBLoginInfo loginInfo = GalleTec.FBAPI.GetFBLoginInfo();

            if (loginInfo.isLoggedIn)
            {
                GenerateImage();
            }

            else
            {
                MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Message", "fb_login"), () =>
                {
                    FacebookManager.Instance().FacebookLogin(GenerateImage);
                }, null);
            }
        }
        else if(TwShare == go)
        {
            // Share
            GalleTec.Utilities.DebugLog("TwShare");
            nowClickBtn = 2;

            GenerateImage();
        }
        // share info
        else if (btnreward == go)
        {
            GalleTec.Utilities.DebugLog("btnShare_Info");
            UIPopupPanelManager.PlayPopup(uiPopupPanelShareReward);
        }

    }

    #region New Reward Image
    void SetReward()
    {   
        Color Gold = new Color(0.56862745f, 1f, 0.44313726f, 1);
        Color Gem = new Color(0.34509805f, 1f, 0.9490196f, 1);

        AccountManager.ShareReward shareReward = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward);

        rewardAmount_Label.color = (shareReward.giftID == (int)CommonDefine.GiftItemID.Cash) ? Gem : Gold;
        rewardAmount_Label.text = shareReward.amount.ToString("N0");

        reward_Sprite.spriteName = (shareReward.giftID == (int)CommonDefine.GiftItemID.Cash) ? "share_reward_icon2" : "share_reward_icon";

    }
    #endregion
}
