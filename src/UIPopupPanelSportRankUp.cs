/*
 * Shows the sport rank-up popup. On first entry it plays a jingle, fills the player's rank slot,
 * finds the entry one rank number after the player's and sends ranking push messages. Share
 * buttons set nowClickBtn and request a server-generated wallpaper image, whose URL is then posted
 * to Facebook or Twitter according to that value. A successful post, reported by callback or by
 * the Twitter events subscribed while the panel is enabled, calls BoastToFriend, whose response
 * updates gift points, share reward and pet experience before the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonDefine;
using System;
using System.IO;
using GalleTec;
using CheerySportsCommon;
using FBAPI = GalleTec.FBAPI;

public class UIPopupPanelSportRankUp : UIPopupPanel
{
	public UITexture sport_Texture;
	public UILabel labelSport;
	public RankUpSlot rankUpSlot;
	public RankUpSlot friendRankUpSlot;
	public AudioClip rankUpAudioClip;

	public GameObject btnShare;
	public UILabel share_Label;
	public UILabel gift_Label;

	public GameObject obj_ShareGuide;
	public GameObject obj_ShareBtnRect;

	public GameObject FbShare;
	public GameObject TwShare;

	public bool isShareRectShow;
	/// <summary>
	/// 1 selects Facebook and any other value Twitter; OnGenerateImage reads it after the
	/// asynchronous image request returns, so it must be set before GenerateImage.
	/// </summary>
	public int nowClickBtn;

	bool m_isShareEnd;
	string m_nextRankFriendUID;
	int m_nextRank;
	int selfRank;

	void Awake()
	{
		UIEventListener.Get(btnShare).onClick += OnClickFunction;
		UIEventListener.Get(FbShare).onClick += OnClickFunction;
		UIEventListener.Get(TwShare).onClick += OnClickFunction;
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

	protected override void OnUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Out();
		}
	}

	/// <summary>
	/// Share controls are reset on every entry, while the jingle, ranking lookup and push messages
	/// run only on the first call.
	/// </summary>
	protected override void OnIn(bool isFirstCall)
	{
		isShareRectShow = false;
		SetShareBtnRect(isShareRectShow);

		if (isFirstCall == false)
		{
			return;
		}

		AudioManager.Instance.PlayBGAClip(rankUpAudioClip);

		Game playGame = GameData.Instance.CurrentGame;
		string strSportName = Localization.GetString("Original", playGame.ToString());
		labelSport.text = Localization.GetString("Original", "RankUp_Sport", strSportName);

		StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(sport_Texture, ((int)playGame).ToString()));

		int iMyRealRank = RankManager.Instance.GetMySportRank(playGame);
		selfRank = iMyRealRank;
		rankUpSlot.Play(selfRank, AccountManager.Instance.ProfileUrl, AccountManager.Instance.Name, (int)AccountManager.Instance.GetSportWeeklyBestScore(playGame), AccountManager.Instance.Country);

		// iNextRank stays at index plus one, so the match happens at index iMyRealRank; e.g. rank
		// 3 stops at index 3, the fourth entry. If the list has no more than iMyRealRank entries,
		// no friend slot is filled and no push is sent.
		int iNextRank = 1;
		RankInfo[] sportRankInfos = RankManager.Instance.GetSportRanks(playGame);
		int iLength = sportRankInfos.Length;
		for (int i = 0; i < iLength; ++i)
		{
			if (iMyRealRank + 1 == iNextRank)
			{
				m_nextRankFriendUID = sportRankInfos[i].uid;
				m_nextRank = iNextRank;

				string strNextNextID = string.Empty;
				int iNextIndex = i + 1;
				if (iNextIndex < iLength)
				{
					// The entry after that is notified only if its score is not negative;
					// otherwise an empty id is passed and PlayPush skips it.
					if (sportRankInfos[iNextIndex].score >= 0)
					{
						strNextNextID = sportRankInfos[iNextIndex].uid;
					}
				}

				PlayPush(playGame, sportRankInfos[i].uid, strNextNextID);
				friendRankUpSlot.Play(iNextRank, sportRankInfos[i].profileUrl, sportRankInfos[i].name, sportRankInfos[i].score, sportRankInfos[i].country);
				break;
			}

			++iNextRank;
		}

		LanguageCheck();
	}

	protected override void OnOut()
	{
	}

	private void LanguageCheck()
	{
		share_Label.text = GalleTec.Localization.GetString("Common", "share");
		gift_Label.text = GalleTec.Localization.GetString("Common", "bonus_gift_point");
	}

	/// <summary>
	/// Sends the same title and text to the given uid, to each user returned by
	/// GetNoPlaySportUserRandoms for a count of 3, and to nextUID when it is not empty.
	/// </summary>
	void PlayPush(Game game, string uid, string nextUID)
	{
		string strGameName = Localization.GetString("Original", game.ToString());
		string title = Localization.GetString("Original","KokaoMessage_SportRankUp_Title", strGameName);
		string content = Localization.GetString("Original", string.Format("KakaoMessage_SportRankUp_{0}", game.ToString()), AccountManager.Instance.Name);
		GCMManager.PushToPeerSetup(uid, title, content, GCMPushType.Ranking);

		RankInfo[] noPlayUIDs = RankManager.Instance.GetNoPlaySportUserRandoms(game, 3);
		foreach (RankInfo info in noPlayUIDs)
		{
			GCMManager.PushToPeerSetup(info.uid, title, content, GCMPushType.Ranking);
		}

		if (string.IsNullOrEmpty(nextUID) == false)
		{
			GCMManager.PushToPeerSetup(nextUID, title, content, GCMPushType.Ranking);
		}

	}

    void GenerateImage()
	{
		CSApi.Instance.ChooseSocialWallpaper(AccountManager.Instance.UID, AccountManager.Instance.TOKEN, GameData.Instance.CurrentGame,
			GameCharacterManager.Instance.GetCurrentGameCharacter().CharacterID, eSocialWallpaperType.eSocialWallpaperType_RankUp, OnGenerateImage);
	}

    /// <summary>
    /// Returns quietly when the image request fails; otherwise nowClickBtn picks the target, with
    /// any value other than 1 posting to Twitter.
    /// </summary>
    void OnGenerateImage(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess) return;

        var msgPack = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		string url = Convert.ToString(msgPack["a96"]);

		if (nowClickBtn == 1)
		{
			FacebookShare(url);
		}
		else
		{
			TwitterShare(url);
		}
	}

	void TwitterShare(string url)
	{
		string strMessage = GalleTec.Localization.GetString("Share", "share_fb_rankup_1", AccountManager.Instance.Name, selfRank);
		TwitterSNS.Instance().PostMessage(strMessage, url);
	}

	void FacebookShare(string url)
	{
		string strMessage = GalleTec.Localization.GetString("Share", "share_fb_rankup_1", AccountManager.Instance.Name, selfRank);

		var content = new FBAPI.FeedContent();
		content.link = new Uri("http://www.sports-download.example/LTS/DownloadV1");
		content.linkName = GalleTec.Localization.GetString("Share", "share_fb_rankup1_title", AccountManager.Instance.Name);
		content.picture = new Uri(url);
		content.linkDescription = strMessage;

		FacebookManager.Instance().FacebookLogin(() =>
		{
			FBAPI.FeedShare(content, OnFacebookShare);
		});
	}

	private void OnFacebookShare(bool isSuccess, object userData = null)
	{
		var info = FBAPI.GetFeedInfo();

		// Both success paths end in BoastToFriend; a cancelled Facebook share shows no error.
		if (isSuccess)
		{
			CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
		}
		else if (!info.isCancelled)
		{
			string strMessage = GalleTec.Localization.GetString("Message", "common_error");
			MessageBoxManager.Instance.PlayOkPopup(strMessage);
		}
	}

	private void OnTwitterMessagePosted()
	{
		CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
	}
	
	private void OnTwitterFailedToPostMessage(string error)
	{
		Utilities.DebugLog(error);

		string strMessage = GalleTec.Localization.GetString("Message", "common_error");
		MessageBoxManager.Instance.PlayOkPopup(strMessage);
	}

	private void OnBoastToFriend(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess) return;

		var dic = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);

		int iGiftCount = Convert.ToInt32(dic["b17"]);
		int iSocialPetExp = Convert.ToInt32(dic["b16"]);

		// Applies the response's gift count and pet experience, then closes the popup, so the
		// popup stays open when the boast request fails.
		AccountManager.Instance.UpdateShareReward();
		AccountManager.Instance.SetGiftPoint(iGiftCount);
		SocialPetInfoManager.Instance.SetSocialPetExp(iSocialPetExp);

		Out();
	}

	/// <summary>
	/// btnShare and FbShare take the same Facebook path: when logged in GenerateImage runs at once,
	/// otherwise an OK/cancel prompt starts login and generates the image from its callback.
	/// TwShare calls GenerateImage directly.
	/// </summary>
	void OnClickFunction(GameObject go)
	{
		if (btnShare == go)
		{
			Utilities.DebugLog("FbShare");
			nowClickBtn = 1;
			FBAPI.FBLoginInfo fbInfo = FBAPI.GetFBLoginInfo();
			if (fbInfo.isLoggedIn)
			{
				GenerateImage();
			}
			else
			{
				MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "fb_login"), () =>
				                                             {
					FacebookManager.Instance().FacebookLogin(GenerateImage);
				});
			}
		}
		else if (FbShare == go)
		{
			Utilities.DebugLog("FbShare");
			nowClickBtn = 1;
			FBAPI.FBLoginInfo fbInfo = FBAPI.GetFBLoginInfo();
			if (fbInfo.isLoggedIn)
			{
				GenerateImage();
			}
			else
			{
				MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "fb_login"), () =>
				                                             {
					FacebookManager.Instance().FacebookLogin(GenerateImage);
				});
			}
		}
		else if (TwShare == go)
		{
			Utilities.DebugLog("TwShare");
			nowClickBtn = 2;
			GenerateImage();
		}
	}

	/// <summary>
	/// Scales the share button rect to 1 and the guide to 0 when value is true, or the reverse when
	/// false, over 0.3 seconds with a back-out ease, then inverts isShareRectShow.
	/// </summary>
	void SetShareBtnRect(bool value)
	{
		CocosAction.RunAction(gameObject,
		                      CCSpawn.Create(
			CCEaseBackOut.Create(CCScaleTo.Create(obj_ShareBtnRect, 0.3f, Convert.ToInt32(value))),
			CCEaseBackOut.Create(CCScaleTo.Create(obj_ShareGuide, 0.3f, Convert.ToInt32(!value)))
			                      )
			);
		isShareRectShow = !isShareRectShow;
	}
}
