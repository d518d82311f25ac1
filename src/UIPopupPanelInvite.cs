/*
 * Shows the friend invite popup: the list of invite reward tiers, the number of friends invited
 * and an invite button. OnIn spawns one pooled reward slot per entry in
 * AccountManager.InviteRewards, updates the invite count, may show a one-time tutorial and sets
 * the localized labels. When not logged in, the button offers a login and afterwards refreshes the
 * labels and any active ranking panel. When logged in, it asks the server first, sends an app
 * request, and reports how many recipients were picked. InviteFriendCallback writes the returned
 * values into AccountManager and SocialPetInfoManager and refreshes the slots; OnOut returns the
 * slots to the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelInvite : UIPopupPanel
{
    /// <summary>
    /// Restarted with Out then In after a login, only if its object is active.
    /// </summary>
    public UIPopupPanel uiPopupPanelRank;           // 랭킹

    public UILabel labelInviteNum;                  // 초대한 친구 수
    public UIGrid uiGrid;                           // 보상 리스트 UI 그리드
    public UIScrollView scrollView;                 // 스크롤바

    public UILabel title_Label;                     // 상단의 타이틀

    public UILabel invite_count_Label;              // 초대한 친구 수

    public GameObject fb_Button;                    // 페이스북 초대 버튼
    public UILabel fb_Label;                        // 페이스북 초대 버튼 텍스트

    public UILabel reward_Label;                    // 미션 달성시 보상 텍스트
    public UILabel invite_Label;                    // 친구 초대 텍스트

    public GameObject reward_Obj;                   // 보상 정보 오브젝트

    public UILabel label_description;

    public UILabel label_st_count;
    public UILabel label_coin_count;

    int maxInviteCount = 30;
    /// <summary>
    /// Every spawned reward slot, refreshed by UpdateInviteCnt and despawned by OnOut.
    /// </summary>
    List<GameObject> m_InviteInfolist = new List<GameObject>();                     // 초대 보상 정보 리스트

    protected override void OnIn(bool isFirstCall)
    {
        scrollView.ResetPosition();


        AccountManager.InviteReward[] rewards = AccountManager.Instance.InviteRewards;

        for (int index = 0; index < rewards.Length; index++)
        {
            MakeRewardInfo(index, rewards[index]);
        }

        GalleTec.Utilities.DebugLog("OnIn");

        // Reset again after the slots are added, so the scroll view starts at the top of its new
        // content.
        scrollView.ResetPosition();

        UpdateInviteCnt();

        PlayInvite_Tutorial();

		LanguageCheck();
    }

    protected override void OnOut()
    {
        foreach (var temp in m_InviteInfolist)
        {
            // Renamed before despawn; MakeRewardInfo renames the slot to its index when it is used
            // again.
            temp.name = "none";
            PoolManager.Instance.Despawn("InviteReward", temp);
        }

        GalleTec.Utilities.DebugLog("out");

        m_InviteInfolist.Clear();
    }

    void PlayInvite_Tutorial()
    {
        // Shown only when tutorial 500 is not done and tutorial 100 is; marking 500 done
        // afterwards keeps it from showing again. Its text key is "501".
        if (AccountManager.Instance.HasCompletedTutorial(500) == false
           && AccountManager.Instance.HasCompletedTutorial(100) == true)
        {
            string szText = GalleTec.Localization.GetString("Tutorial", (500 + 1).ToString());
            Tutorial tutorial = new Tutorial(this.transform, szText, Vector2.zero, Vector2.zero, false, false);
            Dictionary<int, Tutorial> listTutorial = new Dictionary<int, Tutorial>();
            listTutorial.Add(0, tutorial);

            TutorialManagerCles.Instance().SetTutorial(listTutorial);
            TutorialManagerCles.Instance().ShowTutorial(true);

            AccountManager.Instance.UpdateTutorial(500);
        }
    }

    void Start()
    {
        // Click handler registered once in Start.
        UIEventListener.Get(fb_Button).onClick += OnFBButton;
    }

	// 언어별 텍스트 체크
	private void LanguageCheck()
	{
		label_description.text = GalleTec.Localization.GetString("Invite", "invite_banner_desc");
		label_st_count.text = GalleTec.Localization.GetString("Invite", "invite_banner_1");
		label_coin_count.text = GalleTec.Localization.GetString("Invite", "invite_banner_100");

		// 상단타이틀
		title_Label.text = GalleTec.Localization.GetString("Invite", "title");
		
		// 초대한 친구수
		invite_count_Label.text = GalleTec.Localization.GetString("Invite", "invite_count");
		
		// 친구 추천
		GalleTec.FBAPI.FBLoginInfo fbLoginInfo = GalleTec.FBAPI.GetFBLoginInfo();

		// Button text follows the login state at the time of the call; UpdateRanking calls this
		// again after a login so the text switches.
		if (fbLoginInfo.isLoggedIn == true)
		{
			fb_Label.text = GalleTec.Localization.GetString("Invite", "fb_invite");
		}
		else
		{
			fb_Label.text = GalleTec.Localization.GetString("Invite", "fb_login");
		}
		
		// 미션 달성시 보상
		reward_Label.text = GalleTec.Localization.GetString("Invite", "mission_invite");
		
		// 친구 초대
		invite_Label.text = GalleTec.Localization.GetString("Invite", "invite_count");
	}

    private void OnFBButton(GameObject go)
    {
        // 페이스북에 로그인 되었는지 확인
        GalleTec.FBAPI.FBLoginInfo fbLoginInfo = GalleTec.FBAPI.GetFBLoginInfo();

        if (fbLoginInfo.isLoggedIn == true)
        {
            // The server check comes first; the app request is sent only if the check succeeds,
            // and a failure ends quietly.
            CSApi.Instance.CheckRecommendToFriend(OnCheckRecommendToFriend);
        }
        else
        {
            // 페이스북 로그인 진행
            MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Message", "fb_login"),
                () =>
                {
                    // After the login completes, UpdateRanking refreshes the labels and the
                    // ranking panel.
                    FacebookManager.Instance().FacebookLogin(UpdateRanking);
                });
        }
    }
    private void OnCheckRecommendToFriend(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        GalleTec.FBAPI.AppRequest(new GalleTec.FBAPI.FBAppRequestContent() { message = GalleTec.Localization.GetString("Share", "invite_fb_friend"), title = GalleTec.Localization.GetString("Common", "game_name")}, OnAppRequest);
    }

    // 초대
    void OnAppRequest(bool isSuccess ,object userData)
    {
        // The recipient count is the length of toIDs; a successful request with no recipients does
        // nothing.
        GalleTec.FBAPI.FBAppRequestInfo requestInfo = GalleTec.FBAPI.GetFBAppRequestInfo();

        if (isSuccess == true)
        {
            requestInfo = GalleTec.FBAPI.GetFBAppRequestInfo();

            if (requestInfo.toIDs != null && requestInfo.toIDs.Length > 0)
            {
                int nSelectedCnt = requestInfo.toIDs != null ? requestInfo.toIDs.Length : 0;

                if (nSelectedCnt > 0)
                {
                    // The loading indicator stays up until InviteFriendCallback stops it.
                    NetworkLoading.Play();
                    CSApi.Instance.RecommendToFriend(nSelectedCnt, InviteFriendCallback);
                }
            }
        }
        else
        {
            // Only a failed request shows the common error.
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"));
        }
    }

    private void UpdateRanking()
    {
		LanguageCheck();
        if (null != uiPopupPanelRank)
        {
            if (uiPopupPanelRank.gameObject.activeSelf)
            {
                uiPopupPanelRank.Out();
                uiPopupPanelRank.In();
            }
        }
    }
    /// <summary>
    /// On failure it only stops the loading indicator; on success every value read from the JSON
    /// response is stored.
    /// </summary>
    private void InviteFriendCallback(bool isSuccess, int errorCode, string responseData)
    {
        NetworkLoading.Stop();

        if (isSuccess == false)
            return;

        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(responseData);

        int today_invite_coin = Convert.ToInt32(data["b17"]);
        int league_exp = Convert.ToInt32(data["b16"]);
        int recommend_count = Convert.ToInt32(data["a26"]);
        int recommend_count_for_league = Convert.ToInt32(data["b84"]);
        int stamina = Convert.ToInt32(data["b09"]);

        AccountManager.Instance.SetGiftPoint(today_invite_coin);
        AccountManager.Instance.SetRecommendCount(recommend_count);
        AccountManager.Instance.SetStamina(stamina);

		AccountManager.Instance.SetRecommendCountForLeague(recommend_count_for_league);
		SocialPetInfoManager.Instance.SetSocialPetExp(league_exp);

        // 초대 팝업 알림
        if (recommend_count > 0
            && recommend_count <= 40
            && recommend_count % 10 == 0)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "Invite_Reward"));
        }

        // Slots are refreshed after the new recommend count is stored, so they see the updated
        // value.
        UpdateInviteCnt();
        GalleTec.Utilities.DebugLog("UpdateInviteCnt1");
    }

    /// <summary>
    /// Each slot is stacked 140 units lower than the one before; index 3 is placed at y = -420,
    /// with x and z taken from the template.
    /// </summary>
    private void MakeRewardInfo(int index, AccountManager.InviteReward reward)
    {
        GameObject createObj = PoolManager.Instance.Spawn("InviteReward", reward_Obj);
        createObj.transform.parent = uiGrid.transform;
        createObj.name = index.ToString();

        createObj.transform.localPosition = reward_Obj.transform.localPosition;
        createObj.transform.localScale = reward_Obj.transform.localScale;
        createObj.transform.localRotation = reward_Obj.transform.localRotation;

        Vector3 localPos = createObj.transform.localPosition;
        createObj.transform.localPosition = new Vector3(localPos.x,
                                                        -140 * index,
                                                        localPos.z);
        InviteRewardSlot rewardInfo = createObj.GetComponent<InviteRewardSlot>();
        rewardInfo.Play(reward.friendCount, reward.cash, reward.gameMoney, reward.stamina);

        // Activated after Play has filled the slot with the tier's values.
        createObj.SetActive(true);

        m_InviteInfolist.Add(createObj);
    }

    /// <summary>
    /// Shows the account's recommend count with "N0", so 1234 reads "1,234" in en-US, and passes
    /// the same count to every reward slot.
    /// </summary>
    private void UpdateInviteCnt()
    {
        GalleTec.Utilities.DebugLog("UpdateInviteCnt0");
        int nEligibleCount = AccountManager.Instance.RecommendCount;
        int remain = maxInviteCount + 10 - nEligibleCount;

        labelInviteNum.text = AccountManager.Instance.RecommendCount.ToString("N0");

        foreach (var temp in m_InviteInfolist)
        {
            InviteRewardSlot script = temp.GetComponent<InviteRewardSlot>();
            script.UpdateCount(nEligibleCount);
        }
    }
}
