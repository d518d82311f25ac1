/*
 * Shows the player's tournament level rising. In draws the previous level's badge, and
 * ResetMaterial switches the badge and label to the current level. The background tap is disabled
 * until the entry transition finishes, and entry also clears the share flag and toasts tournament
 * missions already met. Sharing logs in to Facebook if needed, posts a feed, reports it to the
 * server, then applies the returned gift points and closes. Once shared, the share and reward
 * buttons only close the panel.
 */
using MiniJSON;
using GalleTec;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopPanel_GradeUpShow : GamePanel
{
    public UISprite Grade_Sprite;

    public UILabel Grade_Label;

    public GameObject Bg_btn;

    public GameObject FbShare_btn;

    public UILabel FbShare_Label;

    public GameObject RewardList_btn;

    public UILabel RewardTitle_Label;

    public UISprite RewardKind_Sprite;

    public UILabel RewardAmount_Label;

    public PopPanel_FbReward mPopFbReward;

    public UILabel tap_Label;

    private bool isDone;

    private void Start()
    {
        UIEventListener.Get(Bg_btn).onClick += OnClickFunction;
        UIEventListener.Get(FbShare_btn).onClick += OnClickFunction;
        UIEventListener.Get(RewardList_btn).onClick += OnClickFunction;
    }

    private void Update()
    {
    }

    public override void In(UnityAction action = null)
    {
        // Disabled here and re-enabled in OnIn, so a tap during the entry transition cannot close
        // the popup.
        Bg_btn.GetComponent<BoxCollider>().enabled = false;
        string @string = Localization.GetString("Common", "integral_level_" + (AccountManager.Instance.TournamentLevel - 1));
        // Starts on the previous level: with TournamentLevel 5 this shows "Qualifying_4" until
        // ResetMaterial sets "Qualifying_5".
        Grade_Sprite.spriteName = "Qualifying_" + (AccountManager.Instance.TournamentLevel - 1);
        FbShare_Label.text = Localization.GetString("Share", "btn_share");
        RewardTitle_Label.text = Localization.GetString("Share", "share_reward_title");
        tap_Label.text = Localization.GetString("Common", "tap_tip");
        base.In(action);
    }

    protected override void OnIn()
    {
        // Resets the shared flag each time the panel is shown, so the share and reward buttons
        // work again for this level-up.
        mPopFbReward.isAlreadyShared = false;
        Bg_btn.GetComponent<BoxCollider>().enabled = true;
        CheckMissionToast();
    }

    public void ResetMaterial()
    {
        // The label joins the localized "level" text and the name of the current level with two
        // spaces.
        Grade_Sprite.spriteName = "Qualifying_" + AccountManager.Instance.TournamentLevel;
        Grade_Label.text = Localization.GetString("Common", "level") + "  " + Localization.GetString("Common", "integral_level_" + AccountManager.Instance.TournamentLevel);
    }

    public void OnClickFunction(GameObject btn)
    {
        if (btn == Bg_btn)
        {
            // A tap closes at once with no animation skip; keeping the collider off during entry
            // is what stops early taps.
            ClosePopup();
        }
        else if (btn == FbShare_btn)
        {
            if (!mPopFbReward.isAlreadyShared)
            {
                FBAPI.FBLoginInfo fBLoginInfo = FBAPI.GetFBLoginInfo();
                if (fBLoginInfo.isLoggedIn)
                {
                    FacebookShare();
                    return;
                }
                // When not logged in, the confirm callback of this message logs in and then
                // shares.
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
        else if (btn == RewardList_btn)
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

    private void FacebookShare(string url = null)
    {
        FBAPI.FeedContent feedContent = new FBAPI.FeedContent();
        feedContent.link = new Uri("http://www.gamestudio.example/LTS/DownloadV1");
        feedContent.linkName = "Wahaha!!!!!!!GradeUP";
        // Login is requested again before posting, and the post is made from its callback. The url
        // parameter is not read.
        FacebookManager.Instance().FacebookLogin(delegate
        {
            FBAPI.FeedShare(feedContent, OnFacebookShare, null);
        });
    }

    private void OnFacebookShare(bool isSuccess, object userData = null)
    {
        FBAPI.FeedInfo feedInfo = FBAPI.GetFeedInfo();
        // A successful post is reported to the server, a cancelled one is ignored, and other
        // failures show a generic error.
        if (isSuccess)
        {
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
            // Parses the JSON reply and passes the "b17" value to SetGiftPoint; on failure the
            // panel stays open.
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
        foreach (CSApi.Task task3 in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task3.missionID)
            {
                case 37:
                case 38:
                case 39:
                    // These missions compare the current tournament score directly with
                    // complete_Point instead of using reach_Point plus one: a score of 1200
                    // against 1000 toasts if the mission is unclaimed.
                    if (task3.isReceive == 0 && AccountManager.Instance.TournamentScore >= task3.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task3.missionID);
                    }
                    break;
            }
        }
        foreach (CSApi.Task task2 in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (task2.missionID)
            {
                case 37:
                case 38:
                case 39:
                    if (task2.isReceive == 0 && AccountManager.Instance.TournamentScore >= task2.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task2.missionID);
                    }
                    break;
            }
        }
        // Requests daily task info with no callbacks once both lists have been checked.
        CSApi.Instance.DailyTasksInfo(null, null);
    }
}
