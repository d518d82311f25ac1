/*
 * Runs a level-up popup with up to three stages: Center1 shows the new level and bonus values, and
 * Center2 and Center3 show a character unlocked at this level. In resets state and fills the
 * labels, and OnIn starts the first animation. Update keeps the share-reward labels current and,
 * once a roll flag is set, switches a bonus label to its new value. Background clicks move to the
 * next stage or close the popup. The share buttons run a login, share and reward chain whose
 * server reply updates gift points, and closing the popup loads the main menu scene.
 */
using UnityEngine;
using System.Collections.Generic;
using CSProtocol;

public class PopPanel_LevelUpShow : GamePanel
{


    public int Status;

    public SimplePlayerControl mPlayerhead;

    public GameObject Center1;
    public UILabel Lv_Label;
    public UILabel Skill1Title_Label;
    public UILabel Skill1Effect_Label;
    public UILabel Skill2Title_Label;
    public UILabel Skill2Effect_Label;
    public UILabel Skill3Title_Label;
    public UILabel Skill3Effect_Label;
    public UILabel TipUp_Label;
    public GameObject Facebook_btn1;
    public UILabel Fb1_Label;
    public GameObject RewardList_btn1;
    public UILabel Reward1_Label;
    public UILabel RewardAmound1_Label;
    public UISprite RewardType1_Sprite;
    public UILabel Tap_Label1;
    public GameObject Bg_btn1;


    public GameObject Center2;
    public UITexture CardChar_Texture;
    /// <summary>
    /// Set only by CheckUnLock, which clears it first, so it reflects only the current level.
    /// </summary>
    public bool isUnLockCharacter;


    public GameObject Center3;
    public UITexture CardChar3_Texture;
    public UITexture BigChar3_Texture;
    public UILabel CharName_Label;
    public GameObject Bg_btn3;
    public GameObject Facebook_btn3;
    public UILabel Fb3_Label;
    public GameObject RewardList_btn3;
    public UILabel Reward3_Label;
    public UILabel RewardAmound3_Label;
    public UISprite RewardType3_Sprite;
    public UILabel Tap_Label3;
    /// <summary>
    /// Character found by CheckUnLock. If several characters match, the last one in the list is
    /// kept, because the loop does not stop at the first match.
    /// </summary>
    private CSApi.Character mUnLockChar;

    public PopPanel_FbReward mPopFbReward;

    public UILabel Tip1_Label;
    public UILabel Tip2_Label;
    // 升級動畫

    public ParticleSystem[] mparticle = new ParticleSystem[2];
    public BGAPlayer mBgmPlayer;

    /// <summary>
    /// All six buttons use one handler, which tells them apart by comparing the clicked object.
    /// </summary>
    void Start() {
        UIEventListener.Get(Bg_btn3).onClick += OnClickFunction;
        UIEventListener.Get(Bg_btn1).onClick += OnClickFunction;
        UIEventListener.Get(Facebook_btn1).onClick += OnClickFunction;
        UIEventListener.Get(RewardList_btn1).onClick += OnClickFunction;
        UIEventListener.Get(Facebook_btn3).onClick += OnClickFunction;
        UIEventListener.Get(RewardList_btn3).onClick += OnClickFunction;
        isLerp1 = false;
        isLerp2 = false;
        isLerp3 = false;
    }
    /// <summary>
    /// Roll flags. Each is set by its ShowSkillN_Roll method and makes Update rewrite that bonus
    /// label every frame; Start and In clear them.
    /// </summary>
    public bool isLerp1;
    public bool isLerp2;
    public bool isLerp3;

    void Update() {
        // The reward icon and amount are re-read every frame, so they follow CurrentShareReward
        // after a share changes it. A gift ID of 13 picks the crystal icon and any other ID the
        // coin icon. These lines also replace, on the first frame, the title text that InitialText
        // puts in the reward labels.
        RewardType1_Sprite.spriteName = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).giftID == 13 ? "ICON_crystal" : "ICON_coin";
        RewardType3_Sprite.spriteName = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).giftID == 13 ? "ICON_crystal" : "ICON_coin";
        Reward1_Label.text = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).amount.ToString();
        Reward3_Label.text = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).amount.ToString();
        if (isLerp1) {
            // At level 1 the label keeps the first bonus entry, the same value InitialText shows.
            // At any other level it switches to the second entry; for example, level 5 shows
            // userBonusInfos[1].balloonBonus.
            if (AccountManager.Instance.Level == 1)
                Skill1Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].balloonBonus.ToString() + "%";
            else
                Skill1Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].balloonBonus.ToString() + "%";
        }
        if (isLerp2) {
            if (AccountManager.Instance.Level == 1)
                Skill2Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].boxBonus.ToString() + "%";
            else
                Skill2Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].boxBonus.ToString() + "%";
        }
        if (isLerp3) {
            if (AccountManager.Instance.Level == 1)
                Skill3Effect_Label.text = "-" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].timeBonus.ToString() + " s";
            else
                Skill3Effect_Label.text = "-" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].timeBonus.ToString() + " s";
        }
    }

    /// <summary>
    /// Clears the roll flags so the bonus labels start again from the base values, then fills the
    /// texts and starts the music. base.In runs last, after the labels are ready.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction maction = null) {
        isLerp1 = false;
        isLerp2 = false;
        isLerp3 = false;
        Tap_Label1.text = GalleTec.Localization.GetString("Common", "tap_tip");
        Tap_Label3.text = GalleTec.Localization.GetString("Common", "tap_tip");
        mPlayerhead.SetPlayerInfo(AccountManager.Instance.ProfileUrl);
        Lv_Label.text = "LV " + AccountManager.Instance.Level.ToString();
        InitialText();
        CSApi.Instance.AvatarInfo(OnAvatarInfo,null);
        mBgmPlayer.Play();
        base.In(maction);
    }

    /// <summary>
    /// The effect labels start at the first entry of the bonus list; Update moves them to the
    /// second entry once the roll flags are set.
    /// </summary>
    public void InitialText() {
        Skill1Title_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_9");
        Skill2Title_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_10");
        Skill3Title_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_11");

        Skill1Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].balloonBonus.ToString() + "%";
        Skill2Effect_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].boxBonus.ToString() + "%";
        Skill3Effect_Label.text = "-" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].timeBonus.ToString() + " s";
        TipUp_Label.text = GalleTec.Localization.GetString("Common", "userlvup_tip_2");
        Tap_Label1.text = GalleTec.Localization.GetString("Common", "tap_tip");
        Tap_Label3.text = GalleTec.Localization.GetString("Common", "tap_tip");
        Fb1_Label.text = GalleTec.Localization.GetString("Share", "btn_share");
        Fb3_Label.text = GalleTec.Localization.GetString("Share", "btn_share");
        Reward1_Label.text = GalleTec.Localization.GetString("Share", "share_reward_title");
        Reward3_Label.text = GalleTec.Localization.GetString("Share", "share_reward_title");

        Tip1_Label.text = GalleTec.Localization.GetString("Common", "userlvup_char_desc");
        Tip2_Label.text = GalleTec.Localization.GetString("Common", "userlvup_char_tip");
    }
    /// <summary>
    /// Clears the share flag on every entry, so the share and reward buttons offer a share again
    /// instead of closing the popup. Then shows toasts for finished missions.
    /// </summary>
    protected override void OnIn() {
        {
            Status = 1;
            Center1.GetComponent<Animation>().Play("levelupcenter1");
            mPopFbReward.isAlreadyShared = false;
            CheckMissionToast();
        }
    }

    /// <summary>
    /// Every way of closing this popup ends with a switch to the main menu scene.
    /// </summary>
    protected override void OnOut() {
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
    }
    /// <summary>
    /// Starts the value change for one bonus label and tints it with a fixed color; the text itself
    /// changes in Update.
    /// </summary>
    public void ShowSkill1_Roll() {
        isLerp1 = true;
        Skill1Effect_Label.color = new Color(0.4862745f, 1f, 0.40392157f);
    }
    public void ShowSkill2_Roll() {
        isLerp2 = true;
        Skill2Effect_Label.color = new Color(0.4862745f, 1f, 0.40392157f);
    }
    public void ShowSkill3_Roll() {
        isLerp3 = true;
        Skill3Effect_Label.color = new Color(0.4862745f, 1f, 0.40392157f);
    }
    private void OnAvatarInfo(bool isSuccess, object mobj) {
        if (isSuccess) {
        }
    }
    /// <summary>
    /// Decides whether the Center1 background click moves on to the unlock stages. It looks for a
    /// character whose unlock level equals the current level and that is not the character selected
    /// for the current game, then loads that character's card, full-size art and localized name.
    /// The flag is cleared first, so a level with no match closes the popup instead.
    /// </summary>
    public void CheckUnLock() {

        Facebook_btn1.SetActive(true);
        RewardList_btn1.SetActive(true);
        isUnLockCharacter = false;

        foreach (CSApi.Character c in CSApi.Instance.GetCharacterInfo().characters) {
            if (AccountManager.Instance.Level == c.unlockLevel && c.id != CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id) {
                
                isUnLockCharacter = true;
                mUnLockChar = c;
                CardChar_Texture.mainTexture = GameCharacterResources.Instance.GetCardTexture(mUnLockChar.id);
                CardChar3_Texture.mainTexture = GameCharacterResources.Instance.GetCardTexture(mUnLockChar.id);                
                BigChar3_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(mUnLockChar.id);

                CharName_Label.text = GalleTec.Localization.GetString("CharName", "char_" + mUnLockChar.id);
            }
        }
    }

    /// <summary>
    /// Swaps the unlock-card stage for the full-character stage and plays that stage's animation.
    /// </summary>
    public void PlayCenter3Ani() {
        Center2.SetActive(false);
        Center3.SetActive(true);
        Center3.GetComponent<Animation>().Play("levelupcenter3");
    }

    /// <summary>
    /// Bg_btn1 opens the unlock card when a character was unlocked and otherwise closes the popup;
    /// Bg_btn3 always closes it. The share and reward buttons act only until a share succeeds, and
    /// after that they close the popup.
    /// </summary>
    void OnClickFunction(GameObject btn) {
        if (btn == Bg_btn1) {
            if (isUnLockCharacter) {
                Center1.SetActive(false);
                Center2.SetActive(true);
                Center2.GetComponent<Animation>().Play("levelupcenter2");
            }
            else {
                GamePanelManager.Instance.ClosePopup(this);
            }
        }
        else if (btn == Bg_btn3) {
            GamePanelManager.Instance.ClosePopup(this);
        }
        else if (btn == RewardList_btn1 || btn == RewardList_btn3) {
            if (!mPopFbReward.isAlreadyShared) {
                GamePanelManager.Instance.PlayPopup(mPopFbReward);
            }
            else {
                ClosePopup();
            }
        }
        else if (btn == Facebook_btn1 || btn == Facebook_btn3) {
            
            if (!mPopFbReward.isAlreadyShared) {
                // If the player is already logged in, the share starts at once. Otherwise a
                // message asks the player to log in, and its confirm action logs in and then
                // shares.
                GalleTec.FBAPI.FBLoginInfo info = GalleTec.FBAPI.GetFBLoginInfo();
                if (info.isLoggedIn) {
                    FacebookShare(null);
                }
                else {
                    GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Share", "btn_share"), GalleTec.Localization.GetString("Common", "fb_login"),
                        () => {
                            FacebookManager.Instance().FacebookLogin(() => { 
                                FacebookShare(null); });
                        },
                        null);
                }
            }
            else {
                ClosePopup();
            }
        }
    }
	
	#region 臉書分享
	/// <summary>
	/// Builds the feed post and runs the share inside a login callback, so the share always follows
	/// a login step, even when this method is called directly.
	/// </summary>
	private void FacebookShare(string url = null) {
		
		GalleTec.FBAPI.FeedContent content = new GalleTec.FBAPI.FeedContent();
		content.link = new System.Uri("http://www.sportsgame.example/LTS/DownloadV1");
		content.linkName = "Wahaha!!!!!!!LEVELUP";
		FacebookManager.Instance().FacebookLogin(() => {
            GalleTec.FBAPI.FeedShare(content, OnFacebookShare); });
	}

    /// <summary>
    /// A successful post is reported to the server to claim the reward. A failure shows a generic
    /// error unless the player cancelled the share dialog.
    /// </summary>
    private void OnFacebookShare(bool isSuccess, object userData = null) {
        GalleTec.FBAPI.FeedInfo info = GalleTec.FBAPI.GetFeedInfo();
        if (isSuccess) {
            CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
        }
        else {
            if (!info.isCancelled)
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"), GalleTec.Localization.GetString("Common", "MessageBox_Error_Common"));

        }
    }
	
	/// <summary>
	/// The reply is a JSON object whose b17 value is passed to SetGiftPoint. The share reward is
	/// advanced before the gift points are set, and then the popup closes. On failure nothing
	/// happens and the popup stays open.
	/// </summary>
	private void OnBoastToFriend(bool isSuccess, int errorCode, string responseData) {
		if (isSuccess) {
            Dictionary<string, object> r = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);//USTxn	b17	分享送點數
            int giftpoint = System.Convert.ToInt32(r["b17"]);
            int level = System.Convert.ToInt32(r["b16"]);
            AccountManager.Instance.UpdateShareReward();   
            AccountManager.Instance.SetGiftPoint(giftpoint);
            ClosePopup();
		}
	}
	#endregion
    /// <summary>
    /// Shows a mission toast for each daily task and achievement with ID 59 to 62 that is reached
    /// but not yet claimed. For example, a task at 3 of 3 with isReceive 0 gets a toast, but one at
    /// 2 of 3 does not. Afterwards the daily task info is requested again without a callback.
    /// </summary>
    private void CheckMissionToast() {
        foreach (CSApi.Task _task in CSApi.Instance.GetDailyTaskInfo().mTask) {
            switch (_task.missionID) {
                case 59:
                case 60:
                case 61:
                case 62:
                    if (_task.isReceive == 0 && _task.complete_Point == _task.reach_Point) {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
            }
        }
        foreach (CSApi.Task _task in CSApi.Instance.GetDailyTaskInfo().mAchievement) {
            switch (_task.missionID) {
                case 59:
                case 60:
                case 61:
                case 62:
                    if (_task.isReceive == 0 && _task.complete_Point == _task.reach_Point) {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
            }
        }
        CSApi.Instance.DailyTasksInfo(null, null);
    }
}
