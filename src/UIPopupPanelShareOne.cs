/*
 * Lets the player boast to one chosen friend. SetInfo fills the friend card from FriendManager,
 * stores the target and message, and refreshes the gift-point and label text. Send asks the server
 * whether the friend accepts stamina, then calls BoastToFriend. On success the callback stores the
 * returned gift points and pet experience, sets IsShareEnd and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelShareOne : UIPopupPanel
{
	public UILabel labelMessage;
	public ShareOneFriendOne shareOneFriendOne;
	public UILabel labelGiftPointDescription;
	public UILabel labelGiftPointNotice;
	public UILabel labelGiftPoint;
	public UISlider sliderGiftPointGauge;
	public GameObject btnSend;

	public UILabel title_Label;
	public UILabel des_Label;
	public UILabel send_Label;

	private string m_targetUID;
	private string m_kakaoMessage;
	private bool m_isShareEnd = false;

	private void Awake()
	{
		UIEventListener.Get(btnSend).onClick += OnClickFunction;
	}

	public void SetInfo(string targetUID, string strMsg, int targetRank)
	{
		m_targetUID = targetUID;
		GameFriendInfo info = FriendManager.Instance.GetGameFriend(m_targetUID);
		// The weekly best score is cast to int for the card.
		shareOneFriendOne.Play(info.Name, targetRank, (int) info.WeeklyBestScore, info.ProfileURL);

		m_kakaoMessage = strMsg;
		labelMessage.text = m_kakaoMessage;
		SetGiftPointInfo();
		LanguageCheck();
	}

	private void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Common","share");
		des_Label.text = GalleTec.Localization.GetString("Share", "share_kakao");
		send_Label.text = GalleTec.Localization.GetString("Common","send");
	}

	private void SetGiftPointInfo()
	{
		labelGiftPointDescription.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Description", CommonDefine.ContentsDefine.i32GiftPoint_Boast);
		labelGiftPointNotice.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Notice", CommonDefine.ContentsDefine.i32GiftPoint_Boast * CommonDefine.ContentsDefine.btDailyLimitCnt_Boast);

		// Same remainder-of-cycle display as the share list. For example, 130 points with a cost
		// of 100 shows 30/100 with the slider at 0.3.
		int nGiftPoint = AccountManager.Instance.GiftPoint % CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
		labelGiftPoint.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Number", nGiftPoint, CommonDefine.ContentsDefine.i32SpendGiftPointForReward);
		sliderGiftPointGauge.sliderValue = (float)nGiftPoint / CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnSend)
		{
			CSApi.Instance.CheckReceiveStaminaOnOff(m_targetUID, CheckReceiveStaminaOnOffCallback);
		}
		else
		{
			return;
		}
	}

	public void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> dicRecevidData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

		bool bFlag = System.Convert.ToBoolean(dicRecevidData["v04"]);

		// A friend who declines stamina cannot be boasted to either. The denial message shows and
		// no boast request is sent.
		if (bFlag)
		{
			CSApi.Instance.BoastToFriend(m_targetUID, BoastToFriendCallback);
		}
		else
		{
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
		}
	}

	private void BoastToFriendCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> dicRecevidData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
		int nGiftPoint = System.Convert.ToInt32(dicRecevidData["b17"]);
		int nChangedExp = System.Convert.ToInt32(dicRecevidData["b16"]);

		AccountManager.Instance.SetGiftPoint(nGiftPoint);
		SocialPetInfoManager.Instance.SetSocialPetExp(nChangedExp);
		// Only a successful boast sets this flag.
		m_isShareEnd = true;
		Out();
	}

	/// <summary>
	/// Exposes the success flag. Nothing in this class resets it, so a reader must clear it through
	/// the setter.
	/// </summary>
	public bool IsShareEnd
	{
		get
		{
			return m_isShareEnd;
		}
		set
		{
			m_isShareEnd = value;
		}
	}
}
