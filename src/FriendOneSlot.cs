/*
 * Shows one game friend as a list row: name, rank points, grade sprite, challenge count, win
 * percentage, profile picture, country flag and a gift button. SetInfo copies the fields it needs
 * from a GameFriendInfo, fills the labels, then starts the profile download and the flag load. The
 * row's state also decides the gift button's sprites and whether a SendMoney click handler is
 * attached. A click sends the gift for the stored uid, and a successful reply switches the button
 * to its inactive look and detaches the handler.
 */
using UnityEngine;
using GalleTec;

public class FriendOneSlot : MonoBehaviour 
{
    #region Constants 
    /// <summary>
    /// Seconds added to m_fVisiableTime before IsLoadProfileTime reports true.
    /// </summary>
    private const float profileLoadDelay = 1f;
    private const float flagLoadDelay = 1f;
	#endregion

	#region Public Variables
	public UITexture profile_Texture;
    public UITexture country_Texture;

	public UISprite grade_Sprite;
	public UILabel name_Label;
	public UILabel rankPoint_Label;

	public UILabel challenge_Label;
	public UILabel winRate_Label;

    public UILabel sendbtn_Label;

    public UISprite buttonBack_Sprite;
    public UISprite ButtonIcon_Sprite;
    public GameObject send_Button;
	#endregion    

    #region Private Variables;
    /// <summary>
    /// Set by SetInfo and read by SendMoney as the gift target.
    /// </summary>
    private string uid = string.Empty;
    private string m_profileUrl;
    private string m_country;
    private bool m_isLoadProfile;
    private bool m_isVisiable;
    private float m_fVisiableTime;
    private bool m_isLoadingFlag;

    /// <summary>
    /// True while this friend can be sent a gift; OnSendCallBack clears it after a successful send.
    /// </summary>
    private bool m_IsReceiveStamina;

    private bool IsLoadProfileTime
    {
        get
        {
            // Strict comparison: with m_fVisiableTime at 10, this is true only once
            // TimeHelper.realtimeSinceStartup exceeds 11.
            return m_fVisiableTime + profileLoadDelay < TimeHelper.realtimeSinceStartup;
        }
    }

    private bool IsLoadFlagTime
    {
        get
        {
            return m_fVisiableTime + flagLoadDelay < TimeHelper.realtimeSinceStartup;
        }
    }
    #endregion

    #region Unity Function

    private void Start()
    {
        
    }

    public void Update()
    {
        
	}
    #endregion

	#region Public Functions
	/// <summary>
	/// Expects a non-null info and can be called again on the same row, since every field and the
	/// click handler are reassigned.
	/// </summary>
	public void SetInfo(GameFriendInfo info)
	{
        name_Label.text = info.Name;
		rankPoint_Label.text = info.RankScore.ToString();
		m_profileUrl = info.ProfileURL;
        m_country = info.Country;
        uid = info.UID;
        m_IsReceiveStamina = info.IsReceiveStamina;
        sendbtn_Label.text = Localization.GetString("Friend", "btn_gift");

		UpdateRank(info);
        SetWinningRate(info.ChallengeWin, info.ChallengeLose);
        // Must run after m_profileUrl and m_country are assigned above, because UpdateProfile
        // reads both.
        UpdateProfile();

        // Detaching first means a row refilled many times holds at most one SendMoney handler.
        // Removing a handler that was never attached does nothing.
        UIEventListener.Get(send_Button).onClick -= SendMoney;
        if (m_IsReceiveStamina)
        {
            buttonBack_Sprite.spriteName = "Friends_BTN1_G";
            ButtonIcon_Sprite.spriteName = "Friends_BTN_ICON2";
            UIEventListener.Get(send_Button).onClick += SendMoney;
        }
        else
        {
            buttonBack_Sprite.spriteName = "Friends_BTN4_N";
            ButtonIcon_Sprite.spriteName = "Friends_BTN_ICON2G";
        }
    }
    #endregion

    #region Private Functions

    private void UpdateRank(GameFriendInfo info)
    {
        // For example, RankLevel 3 selects the sprite "Qualifying_3".
        grade_Sprite.spriteName = "Qualifying_" + info.RankLevel.ToString();
    }

    private void UpdateProfile()
    {
        // A null or empty URL skips the download, so profile_Texture keeps whatever it showed
        // before.
        if (!string.IsNullOrEmpty(m_profileUrl))
        {
            WWWManager.Instance.LoadWWWAsync(m_profileUrl, ProfileLoadComplete);
            m_isLoadProfile = true;
        }
        if (m_isVisiable && !m_isLoadingFlag && IsLoadFlagTime && !string.IsNullOrEmpty(m_country))
        {

        }
        m_isLoadingFlag = true;
        // The flag load runs as a coroutine on this component. Its callback activates the flag
        // texture object once the load reports back.
        StartCoroutine(AssetBundleManager.Instance.LoadFlag(country_Texture, m_country, delegate{
            SetGameObject(country_Texture.gameObject, true);
        }));
    }

    private void SendMoney(GameObject go)
    {
        CSApi.Instance.SendGift(uid, OnSendCallBack);
    }

   #endregion

    #region UI Functions
    private void SetWinningRate(int win, int lose)
	{
		int total_battle = win + lose;
		// A friend with no battles gets 0, which avoids dividing by zero. With 2 wins and 1 loss,
		// total is 3 and rate is 66.67, shown as 66 because the int cast truncates.
		float rate = total_battle > 0 ? ((float)win / (float)total_battle) * 100f : 0f;
		
		challenge_Label.text = Localization.GetString("Friend", "friend_wincount", total_battle);
		winRate_Label.text = Localization.GetString("Friend", "friend_winpercent", (int)rate);
	}

    private void SetGameObject(GameObject obj, bool isOn)
    {
        obj.SetActive(isOn);
    }

    #endregion

    #region CallBack
    private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // A failed download, or one for a friend the pooled row no longer shows, leaves the
        // profile texture object as it was.
        if (!WWWManager.IsSuccessWWWObject(wwwObject) || wwwObject.url != m_profileUrl)
        {
            return;
        }
        profile_Texture.gameObject.SetActive(true);
        profile_Texture.mainTexture = wwwObject.Texture;
    }

    private void OnSendCallBack(bool isSuccess, int errorCode, string responseData)
    {
        // On failure the button keeps its sprites and handler, so the user can press it again.
        if (!isSuccess)
        {
            return;
        }

        GamePanelManager.Instance.PlayMessage(Localization.GetString("Friend", "btn_gift"), Localization.GetString("Friend", "invite_giftsend_ok"));
        // Leaves the button in the same state as SetInfo's non-receiving branch.
        m_IsReceiveStamina = false;
        buttonBack_Sprite.spriteName = "Friends_BTN4_N";
        ButtonIcon_Sprite.spriteName = "Friends_BTN_ICON2G";
        UIEventListener.Get(send_Button).onClick -= SendMoney;
    }

    /// <summary>
    /// Scans both the daily tasks and the achievements for mission IDs 31, 32, 33 and 12. It shows
    /// a toast for each one whose complete_Point is exactly one above reach_Point, for example
    /// complete 5 and reach 4. It then requests daily task info again with null callbacks.
    /// </summary>
    private void CheckMissionToast()
    {
        foreach (CSApi.Task task in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task.missionID)
            {
                case 31:
                case 32:
                case 33:
                case 12:
                    if (task.complete_Point - task.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
            }
        }

        foreach (CSApi.Task achieve in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (achieve.missionID)
            {
                case 31:
                case 32:
                case 33:
                case 12:
                    if (achieve.complete_Point - achieve.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, achieve.missionID);
                    }
                    break;
            }
        }

        CSApi.Instance.DailyTasksInfo(null, null);
    }
    #endregion
}
