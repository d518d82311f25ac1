/*
 * Shows a character's rank-up. SetGradeData loads the character and shows the grade from before
 * the upgrade. SetNewGrade then switches the particles, grade badge and three skill slots to the
 * new rank, so SetGradeData must run first because SetNewGrade reads the mChar it stores. On entry
 * the panel toasts nearly finished missions, and every frame it mirrors the current share reward.
 * Sharing logs in to Facebook if needed, posts a feed, then reports the share through
 * BoastToFriend; a successful reply updates gift points and closes the panel.
 */
using MiniJSON;
using GalleTec;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopPanel_CharGradeUp : GamePanel
{
    public GameObject facebook_btn;

    public UILabel facebookTitle_Label;

    public GameObject reward_btn;

    public UILabel rewardtitle_Label;

    public UILabel rewardcount_Label;

    public UISprite rewardkind_Sprite;

    public GameObject bg_btn;

    public UILabel BigTitle;

    public UITexture MainChar_Texture;

    public UISprite mGrade_Sprite;

    public UILabel Tap_Label;

    public ParticleSystem[] mParticle = new ParticleSystem[2];

    public UISprite[] Skill = new UISprite[3];

    public GameObject[] SkillLock_obj = new GameObject[3];

    public UILabel[] SkillEffect_Label = new UILabel[3];

    public UILabel[] New_Label = new UILabel[3];

    public PopPanel_FbReward mPopFbReward;

    /// <summary>
    /// Character chosen by SetGradeData; SetNewGrade and CheckMissionToast both read its rank, and
    /// SetNewGrade also reads its skills.
    /// </summary>
    private CSApi.Character mChar;

    private void Start()
    {
        // All three buttons share one handler, which tells them apart by comparing the clicked
        // object with each field.
        UIEventListener.Get(bg_btn).onClick += OnClickFunction;
        UIEventListener.Get(facebook_btn).onClick += OnClickFunction;
        UIEventListener.Get(reward_btn).onClick += OnClickFunction;
    }

    public override void In(UnityAction action = null)
    {
        facebookTitle_Label.text = Localization.GetString("Share", "btn_share");
        rewardtitle_Label.text = Localization.GetString("Share", "share_reward_title");
        BigTitle.text = Localization.GetString("CharRoom", "char_classup");
        Tap_Label.text = Localization.GetString("Common", "tap_tip");
        base.In(action);
    }

    protected override void OnIn()
    {
        CheckMissionToast();
    }

    protected override void OnOut()
    {
        Resources.UnloadUnusedAssets();
    }

    private void Update()
    {
        // Runs every frame so the icon and amount follow whatever share reward is current; gift ID
        // 13 shows the crystal icon, every other ID the coin icon.
        rewardkind_Sprite.spriteName = ((AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).giftID != 13) ? "ICON_coin" : "ICON_crystal");
        rewardcount_Label.text = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward).amount.ToString();
    }

    public void SetGradeData(int id)
    {
        // A linear scan over all characters: if several share the id the last one wins, and if
        // none matches, mChar keeps whatever it held before.
        foreach (CSApi.Character character in CSApi.Instance.GetCharacterInfo().characters)
        {
            if (character.id == id)
            {
                mChar = character;
            }
        }
        foreach (ParticleSystem obj in this.mParticle)
        {
            ParticleSystem.MainModule main = obj.main;
            main.startColor = new Color(0.79607844f, 0.9647059f, 1f, 1f);
        }
        MainChar_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(id);
        // Shows the grade before the upgrade: at rank 3 this sets "CharacterGrade_2", and
        // SetNewGrade later sets "CharacterGrade_3".
        mGrade_Sprite.spriteName = "CharacterGrade_" + (mChar.rank - 1);
    }

    public void SetNewGrade()
    {
        foreach (ParticleSystem obj in this.mParticle)
        {
            ParticleSystem.MainModule main = obj.main;
            main.startColor = new Color(1f, 0.99607843f, 0.73333335f, 1f);
        }
        mGrade_Sprite.spriteName = "CharacterGrade_" + mChar.rank;
        for (int i = 0; i < Skill.Length; i++)
        {
            // Icons always come from skill row 4, so each slot shows its final skill even while
            // the current rank has not unlocked it.
            Skill[i].spriteName = "skill_" + mChar.skills[4][i].type;
            // Lock state and effect come from the row for the current rank; a type of -1 marks a
            // slot still locked, which shows the lock and hides both labels.
            if (mChar.skills[mChar.rank][i].type == -1)
            {
                SkillLock_obj[i].SetActive(true);
                New_Label[i].gameObject.SetActive(false);
                SkillEffect_Label[i].gameObject.SetActive(false);
                continue;
            }
            // The "new" badge appears only on skills whose unlock level equals the rank just
            // reached, for example unlockLevel 2 at rank 2.
            if (mChar.skills[mChar.rank][i].unlockLevel == mChar.rank)
            {
                New_Label[i].gameObject.SetActive(true);
            }
            else
            {
                New_Label[i].gameObject.SetActive(false);
            }
            SkillEffect_Label[i].gameObject.SetActive(true);
            SkillEffect_Label[i].text = mChar.skills[mChar.rank][i].effect + "%";
            SkillLock_obj[i].SetActive(false);
        }
    }

    public void OnClickFunction(GameObject btn)
    {
        if (btn == bg_btn)
        {
            // A tap while the show animation plays jumps it to its last frame; only a tap after it
            // has stopped closes the popup.
            if (base.gameObject.GetComponent<Animation>().isPlaying)
            {
                base.gameObject.GetComponent<Animation>()["chargradeupshow"].normalizedTime = 1f;
            }
            else
            {
                ClosePopup();
            }
        }
        else if (btn == facebook_btn)
        {
            if (!mPopFbReward.isAlreadyShared)
            {
                FBAPI.FBLoginInfo fBLoginInfo = FBAPI.GetFBLoginInfo();
                // When not logged in, a message box asks first, and its confirm callback logs in
                // and only then calls FacebookShare.
                if (fBLoginInfo.isLoggedIn)
                {
                    FacebookShare();
                    return;
                }
                GamePanelManager.Instance.PlayMessage(Localization.GetString("Share", "btn_share"), Localization.GetString("Common", "fb_login"), delegate
                {
                    FacebookManager.Instance().FacebookLogin(delegate
                    {
                        FacebookShare();
                    });
                }, null);
            }
            else
            {
                ClosePopup();
            }
        }
        else if (btn == reward_btn)
        {
            if (!mPopFbReward.isAlreadyShared)
            {
                GamePanelManager.Instance.PlayPopup(mPopFbReward);
            }
            else
            {
                ClosePopup();
            }
        }
    }

    /// <summary>
    /// FacebookLogin is called again even when already logged in, and the feed is posted from
    /// inside its callback. The url parameter is not read.
    /// </summary>
    private void FacebookShare(string url = null)
    {
        FBAPI.FeedContent feedContent = new FBAPI.FeedContent();
        feedContent.link = new Uri("http://www.gamestudio.example/LTS/DownloadV1");
        feedContent.linkName = "Wahaha!!!!!!!charLEVELUP";
        FacebookManager.Instance().FacebookLogin(delegate
        {
            FBAPI.FeedShare(feedContent, OnFacebookShare, null);
        });
    }

    private void OnFacebookShare(bool isSuccess, object userData = null)
    {
        FBAPI.FeedInfo feedInfo = FBAPI.GetFeedInfo();
        if (isSuccess)
        {
            // A successful post is reported to the server with an empty string; a cancelled post
            // is ignored, and any other failure shows a generic error message.
            CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
        }
        else if (!feedInfo.isCancelled)
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Common", "MessageBox_Error_Common"));
        }
    }

    private void OnBoastToFriend(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess)
        {
            // The reply is parsed as a JSON object, and its "b17" value is passed to SetGiftPoint
            // after the share reward is refreshed. On failure nothing happens and the panel stays
            // open.
            Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(responseData);
            int num = Convert.ToInt32(dictionary["b17"]);
            int num2 = Convert.ToInt32(dictionary["b16"]);
            AccountManager.Instance.UpdateShareReward();
            AccountManager.Instance.SetGiftPoint(num);
            ClosePopup();
        }
    }

    private void CheckMissionToast()
    {
        // A toast fires when the mission is unclaimed (isReceive 0) and one more point would
        // complete it: a reach of 2 out of 3 gives 2 + 1 >= 3. Missions 57 and 58 also need the
        // character at rank 4.
        foreach (CSApi.Task task3 in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task3.missionID)
            {
                case 54:
                case 55:
                case 56:
                    if (task3.isReceive == 0 && task3.reach_Point + 1 >= task3.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task3.missionID);
                    }
                    break;
                case 57:
                case 58:
                    if (task3.isReceive == 0 && mChar.rank == 4 && task3.reach_Point + 1 >= task3.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task3.missionID);
                    }
                    break;
            }
        }
        // Achievements are checked with the same rules as daily tasks, so a mission ID present in
        // both lists can toast twice.
        foreach (CSApi.Task task2 in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (task2.missionID)
            {
                case 54:
                case 55:
                case 56:
                    if (task2.isReceive == 0 && task2.reach_Point + 1 >= task2.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task2.missionID);
                    }
                    break;
                case 57:
                case 58:
                    if (task2.isReceive == 0 && mChar.rank == 4 && task2.reach_Point + 1 >= task2.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task2.missionID);
                    }
                    break;
            }
        }
        // Requests daily task info with no callbacks; the checks above used the data read before
        // this request.
        CSApi.Instance.DailyTasksInfo(null, null);
    }
}
