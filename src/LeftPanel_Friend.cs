/*
 * Runs the friends panel, which has two tabs. The invite tab lists invite reward slots and the
 * invite count. The list tab fills a grid with FriendOneSlot rows, but only when Facebook is
 * logged in. All slots come from the "FriendList" and "InviteReward" pools and are tracked in two
 * lists so Reset can despawn them. Reset runs from In, SetRewardInfo and every SetTabState call,
 * so any tab switch clears both kinds of slot before one is rebuilt. The censorship flag hides the
 * Facebook invite elements and stops the login popup. An invite goes from a server check, to a
 * Facebook app request, to RecommendToFriend, and then refreshes the rewards and count.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Facebook.Unity;
using static Title;
using GalleTec;

public class LeftPanel_Friend : GamePanel 
{
    /// <summary>
    /// Static, so every instance of this panel shares one list of spawned friend rows.
    /// </summary>
    public static List<GameObject> m_slotObjects = new List<GameObject>();

    private List<GameObject> m_slotRewardObjects = new List<GameObject>();

    #region public variables
    public GameObject FriendListMain_obj;
    public GameObject FriendInviteMain_obj;
    public GameObject FriendInvite_Btn;
    public GameObject FriendList_Btn;
    public GameObject FBLogin_Btn;

    public UILabel FriendInvite_Label;
	public UILabel FriendList_Label;
    public UILabel FBLoginTip_Label;
    public UILabel FBLoginStep1_Label;
    public UILabel FBLoginStep2_Label;
    public UILabel FBLoginBtn_Label;
    public UILabel FbLoginBtn_Label;

    public PopPanel_FirstIn mPopFirstIn;

    public UIGrid FriendList_Grid;
    public GameObject FriendListSlot_obj;
    public GameObject reward_Obj;

    public GameObject openLoginFBTip;
    public GameObject facebookInvite_Obj;
    public GameObject inviteIcon_Obj;
    public GameObject listIcon_Obj;

    public UILabel inviteCount_Label;
    public UILabel TopInfo_Label;
    public UILabel InviteTitle_Label;
    public UILabel InviteCountTitle_Label;
    #endregion

    #region private variables
    Dictionary<string, KaKaoFriendInfo> m_dictKakaoAppFriends = new Dictionary<string, KaKaoFriendInfo>();
    #endregion

    #region Unity Function
    private void Update()
    {
        // Escape only goes back to the home screen while the current panel has focus, and then
        // selects bottom bar button 0.
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPanel.isFocus)
        {
            MainLobby.Instance.ShowHome();			
			MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(0);
        }
    }

    private void Awake()
    {
        // All four buttons share one handler, which tells them apart by comparing the clicked
        // object.
        UIEventListener.Get(FriendInvite_Btn).onClick += OnClickFunction;
        UIEventListener.Get(FriendList_Btn).onClick += OnClickFunction;
        UIEventListener.Get(facebookInvite_Obj).onClick += OnClickFunction;
        UIEventListener.Get(FBLogin_Btn).onClick += OnClickFunction;
    }

    public override void In(UnityAction action = null)
    {
        Reset();
        // "N0" adds thousands separators for the current culture, for example 1234 becomes "1,234"
        // in en-US.
        inviteCount_Label.text = AccountManager.Instance.RecommendCount.ToString("N0");
        InitialText();
        FriendListMain_obj.SetActive(false);
        FriendInviteMain_obj.SetActive(true);
        // SetRewardInfo must stay after both SetTabState calls. Each of those calls Reset, which
        // would despawn reward slots built earlier.
        SetTabState(FriendInvite_Btn, true);
        SetTabState(FriendList_Btn, false);
        facebookInvite_Obj.SetActive(!AccountManager.Instance.IsCensorship);
        TopInfo_Label.gameObject.SetActive(!AccountManager.Instance.IsCensorship);
        inviteIcon_Obj.SetActive(!AccountManager.Instance.IsCensorship);
        listIcon_Obj.SetActive(!AccountManager.Instance.IsCensorship);
        SetRewardInfo();
        base.In(action);
    }
    #endregion

    #region UI Functions

    private void InitialText()
    {
        InviteTitle_Label.text = Localization.GetString("Friend", "invite_mission_reward");
        InviteCountTitle_Label.text = Localization.GetString("Friend", "invite_count");
        FriendInvite_Label.text = Localization.GetString("Friend", "invite_page_title");
        FriendList_Label.text = Localization.GetString("Friend", "friend_page_title");
        FBLoginTip_Label.text = Localization.GetString("Friend", "login_banner_1");
        FBLoginStep1_Label.text = Localization.GetString("Friend", "login_banner_2");
        FBLoginStep2_Label.text = Localization.GetString("Friend", "login_banner_3");

        FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
        // Both login button labels get the same text, chosen by the Facebook login state.
        if (!loginInfo.isLoggedIn)
        {
            FBLoginBtn_Label.text = Localization.GetString("Friend", "btn_login");
            FbLoginBtn_Label.text = Localization.GetString("Friend", "btn_login");
        }
        else
        {
            FBLoginBtn_Label.text = Localization.GetString("Friend", "btn_fb_login");
            FbLoginBtn_Label.text = Localization.GetString("Friend", "btn_fb_login");
        }
        TopInfo_Label.text = Localization.GetString("Friend", "friend_tip_2");
    }

    protected override void OnIn()
    {
        FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
        // The first-visit login popup appears only when the user is logged out and censorship is
        // off.
        if (!loginInfo.isLoggedIn && !AccountManager.Instance.IsCensorship)
        {
			GamePanelManager.Instance.PlayPopup(mPopFirstIn);
        }
    }

    private void SetRewardInfo()
    {
        Reset();
        CSApi.InviteRewardInfo rewardInfo = CSApi.Instance.GetInviteRewardInfo();

        // Reset above runs first, so calling this again replaces the reward slots instead of
        // adding more.
        for (int i = 0; i < rewardInfo.inviteRewards.Length; i++)
        {
            MakeRewardSlot(i, rewardInfo.inviteRewards[i]);
        }
    }

    private void SetFriendInfo()
    {		
        // Rows get consecutive ranks in the order FriendManager returns the friends.
        int ranking = 0;
        foreach (var info in FriendManager.Instance.GetGameFriendInfos())
        {
            MakeFriendSlot(ranking, info.UID , 0);
            ranking++;
        }
        FriendList_Grid.Reposition();
    }

    private void MakeRewardSlot(int index, CSApi.InviteReward info)
    {
        GameObject pref = PoolManager.Instance.Spawn("InviteReward", reward_Obj);
        pref.transform.parent = reward_Obj.transform.parent;
        pref.transform.localScale = new Vector3(1f, 1f, 1f);
        // Stacks reward slots 150 units apart going down; index 2 sits at y = -300.
        pref.transform.localPosition = new Vector3(0f, index * -150, 0f);

        InviteSlot slot = pref.GetComponent<InviteSlot>();
        slot.SetInfo(info);
        pref.SetActive(true);

        m_slotRewardObjects.Add(pref);
    }

    private void MakeFriendSlot(int rank, string uId , int challengeId )
    {
        GameObject pref = PoolManager.Instance.Spawn("FriendList", FriendListSlot_obj);
        pref.transform.parent = FriendList_Grid.transform;
        pref.transform.localPosition = FriendListSlot_obj.transform.localPosition;
        pref.transform.localScale = FriendListSlot_obj.transform.localScale;
        pref.transform.localRotation = FriendListSlot_obj.transform.localRotation;
        // Zero-padding keeps the names in rank order when compared as strings. Rank 7 becomes
        // "00007", which sorts before "00012".
        pref.name = string.Format("{0:00000}", rank);
        pref.SetActive(true);
        // Looks the friend up again by UID and passes the result straight to SetInfo, which needs
        // it to be non-null.
        GameFriendInfo info = FriendManager.Instance.GetGameFriend(uId);
        FriendOneSlot gameInfo = pref.GetComponent<FriendOneSlot>();
        gameInfo.SetInfo(info);
        m_slotObjects.Add(pref);
        FriendList_Grid.Reposition();
    }

    private void Reset()
    {
        foreach (var info in m_slotObjects)
        {
            PoolManager.Instance.Despawn("FriendList", info);
        }
        m_slotObjects.Clear();

        foreach (var info in m_slotRewardObjects)
        {
            PoolManager.Instance.Despawn("InviteReward", info);
        }
        m_slotRewardObjects.Clear();
    }
    #endregion

    #region CallBack
    private void OnClickFunction(GameObject btn)
    {
        if (btn == FriendInvite_Btn)
        {
            FriendListMain_obj.SetActive(false);
            FriendInviteMain_obj.SetActive(true);
            SetTabState(FriendInvite_Btn, true);
            SetTabState(FriendList_Btn, false);
            // As in In, the rewards are rebuilt after the SetTabState calls have reset everything.
            SetRewardInfo();
        }
        else if (btn == FriendList_Btn)
        {
            FriendListMain_obj.SetActive(true);
            FriendInviteMain_obj.SetActive(false);
            SetTabState(FriendInvite_Btn, false);
            SetTabState(FriendList_Btn, true);
            FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
            // Under censorship the Facebook login tip stays hidden whatever the login state.
            if (!AccountManager.Instance.IsCensorship)
            {
                openLoginFBTip.SetActive(!loginInfo.isLoggedIn);
            }
            else
            {
                openLoginFBTip.SetActive(false);
            }


            // Rows are built only for logged-in users. Otherwise the grid stays empty after the
            // Reset done by SetTabState.
            if (loginInfo.isLoggedIn)
            {
                SetFriendInfo();
            }
        }
        else if (btn == facebookInvite_Obj)
        {
            FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
            if (loginInfo.isLoggedIn)
            {
                // A logged-out user must first confirm a message and log in; the login callback
                // then starts the same server check.
                CSApi.Instance.CheckRecommendToFriend(OnCheckRecommendToFriend);
            }
            else
            {
                GamePanelManager.Instance.PlayMessage(
                    Localization.GetString("Common", "system"),
                    Localization.GetString("Common", "fb_login"),
                    () =>
                    {
                        FacebookManager.Instance().FacebookLogin(delegate
                        {
                            CSApi.Instance.CheckRecommendToFriend(OnCheckRecommendToFriend);
                        });
                    },
                    null);
            }
        }
        else if (btn == FBLogin_Btn)
        {
            GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "system"),
                Localization.GetString("Common", "fb_login"),
                () =>
                {
                    FacebookManager.Instance().FacebookLogin(delegate
                    {
                        // Once logged in, replays the list tab click so the tip visibility and the
                        // friend rows reflect the new state.
                        OnClickFunction(FriendList_Btn);
                    });
                },
                null);
        }
    }

    private void OnCheckRecommendToFriend(bool isSuccess, int errorCode, string responseData)
    {
        // There is no early return. After the failure message, the app request below is still
        // sent.
        if (!isSuccess)
        {
            GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "system"),
                Localization.GetString("Friend", "invite_countfull"),
                null);
        }

        FBAPI.FBAppRequestContent content = new FBAPI.FBAppRequestContent
        {
            message = Localization.GetString("Friend", "invite_gift_friend"),
            title = Localization.GetString("Common", "gamename")
        };
        FBAPI.AppRequest(content, OnAppRequest, null);
    }

    private void OnAppRequest(bool isSuccess, object userData)
    {
        FBAPI.FBAppRequestInfo preAppRequestInfo = FBAPI.GetFBAppRequestInfo();
        if (isSuccess)
        {
            FBAPI.FBAppRequestInfo appRequestInfo = FBAPI.GetFBAppRequestInfo();
            // The server is told only when the request info has recipients.
            if (appRequestInfo.toIDs != null && appRequestInfo.toIDs.Length > 0)
            {
                // The count comes from preAppRequestInfo's toIDs, or 0 when that array is null.
                // Three invited IDs send 3.
                int prevCount = preAppRequestInfo.toIDs != null ? preAppRequestInfo.toIDs.Length : 0;

                if (prevCount > 0)
                {
                    // Shows the network loading indicator before the server request.
                    NetworkLoading.Play();
                    CSApi.Instance.RecommendToFriend(prevCount , OnRecommendToFriend, null);                    
                }
            }

            FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
            if (!loginInfo.isLoggedIn)
            {
                FBLoginBtn_Label.text = Localization.GetString("Friend", "btn_login");
                FbLoginBtn_Label.text = Localization.GetString("Friend", "btn_login");
            }
            else
            {
                FBLoginBtn_Label.text = Localization.GetString("Friend", "btn_fb_login");
                FbLoginBtn_Label.text = Localization.GetString("Friend", "btn_fb_login");
            }
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "system"),
                Localization.GetString("Friend", "invite_error"),
                null);
        }
    }

    private void OnRecommendToFriend(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            // Rebuilding rewards goes through Reset, which also despawns any friend rows in the
            // shared list.
            SetRewardInfo();
            inviteCount_Label.text = AccountManager.Instance.RecommendCount.ToString("N0");
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Friend", "invite_error"), null);
        }
    }

    private void SetTabState(GameObject obj, bool isOn)
    {
		Reset();
        // Only direct children are recoloured. A child with both a UISprite and a UILabel has only
        // its sprite changed.
        obj.GetComponent<UIPanel>().depth = isOn ? 1 : 1;
        foreach (Transform child in obj.transform)
        {
            if (child.gameObject.GetComponent<UISprite>() != null)
            {
                child.gameObject.GetComponent<UISprite>().color = isOn ? Color.white : Color.grey;
            }
            else if (child.gameObject.GetComponent<UILabel>() != null)
            {
                child.gameObject.GetComponent<UILabel>().color = isOn ? Color.white : Color.grey;
            }
        }
    }
    #endregion

}
