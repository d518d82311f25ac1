/*
 * Lets the player send stamina to a friend as another way to continue final fever. On first entry
 * it builds the friend slot list. Every entry clears the success flag and subscribes to the
 * centered message box OK event, and leaving unsubscribes. SendStamina records a friend uid and
 * asks the server whether that friend accepts stamina before sending. The send callback stores the
 * returned gift points and pet experience, records the send and sets the success flag. Only once
 * that flag is set does the OK event or StaminaComplete invoke the delegate from
 * SetStaminaComplete and close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelFinalFeverStamina : UIPopupPanel
{
	public GameObject oneSlotOriginalObject;
	public UIGrid uiGrid;
	public UILabel labelMessage;
	public UILabel labelNoFriend;

	public UILabel title_Label;
	public UILabel des_Label;
	public UILabel noFriend_Label;

	/// <summary>
	/// Holds the target uid between the accept check and the send request, because the callbacks
	/// receive only the server response.
	/// </summary>
	private string m_SendStaminaUId;

	public delegate void OnStaminaComplete();
	/// <summary>
	/// Set only after a successful send. It gates both completion paths, and each path clears it
	/// after firing the delegate.
	/// </summary>
	public bool m_isStaminaSuccess = false;
	private OnStaminaComplete m_OnStaminaComplete;

	protected override void OnIn(bool isFirstCall)
	{
		if (isFirstCall)
		{
			labelMessage.text = GalleTec.Localization.GetString("Original", "MessageBox_FinalFeverStamina");

			MakeFrinedList();
		}

        // Reset on every entry, so a success from an earlier opening cannot trigger completion.
        m_isStaminaSuccess = false;
		Messenger.AddListener("MessageBoxCenterOk", KakaoMessageSuccessOk);

		LanguageCheck();
    }

	private void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Fever", "finalfever_title");
		des_Label.text = GalleTec.Localization.GetString("Common", "send_stamina");
		noFriend_Label.text = GalleTec.Localization.GetString("Share", "no_friend");
	}

	protected override void OnOut()
	{
		Messenger.RemoveListener("MessageBoxCenterOk", KakaoMessageSuccessOk);
	}

	public void SetStaminaComplete(OnStaminaComplete onStaminaComplete)
	{
		m_OnStaminaComplete = onStaminaComplete;
	}

	private void MakeFrinedList()
	{
		// normalSlotIdx is one more than the number of slots created. showIdx is the 1-based
		// position in the full rank list, including the player's own row.
		int normalSlotIdx = 1;
		int showIdx = 1;

		RankInfo[] rankInfoArray = RankManager.Instance.GetTotalRanks();

		foreach (RankInfo info in rankInfoArray)
		{
			if (!info.isMe)
			{
				// First pass: friends with no pending send time who accept stamina and whose score
				// is zero or below.
				if (RequestFriendTime.Instance.GetNextStaminaSendTime(info.uid) == 0 && info.isStaminaReceive && info.score <= 0)
				{
					MakeFriendSlot(normalSlotIdx, showIdx, info);
					normalSlotIdx++;
				}
			}
			showIdx++;
		}

		// If the first pass created nothing, a second pass drops the score condition. For example,
		// three eligible friends who all have positive scores yield no slots in the first pass,
		// and the second pass lists all three.
		if (normalSlotIdx == 1)
		{
			showIdx = 1;
			foreach (RankInfo info in rankInfoArray)
			{
				if (!info.isMe)
				{
					if (RequestFriendTime.Instance.GetNextStaminaSendTime(info.uid) == 0 && info.isStaminaReceive)
					{
						MakeFriendSlot(normalSlotIdx, showIdx, info);
						normalSlotIdx++;
					}
				}
				showIdx++;
			}
		}

		uiGrid.Reposition();

		// The no-friend label shows only when neither pass created a slot.
		labelNoFriend.gameObject.SetActive(1 == normalSlotIdx);
	}

	/// <summary>
	/// The caller's slot counter arrives as showIdx and its ranking position arrives as rank.
	/// </summary>
	private void MakeFriendSlot(int showIdx, int rank, RankInfo info)
	{
		GameObject friendInstance = Instantiate(oneSlotOriginalObject) as GameObject;
		friendInstance.transform.parent = uiGrid.transform;
		friendInstance.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		friendInstance.transform.localScale = oneSlotOriginalObject.transform.localScale;
		friendInstance.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
		friendInstance.SetActive(true);

		FinalFeverStaminaSlot ffsSlot = friendInstance.GetComponent<FinalFeverStaminaSlot>();

		ffsSlot.Play(info.uid, info.fbid, info.name, info.profileUrl, rank, labelMessage.text, showIdx, info.isStaminaReceive,RequestFriendTime.Instance.GetNextStaminaSendTime(info.uid));
	}

	public void SendStamina(string uid)
	{
		m_SendStaminaUId = uid;

		CSApi.Instance.CheckReceiveStaminaOnOff(uid, CheckReceiveStaminaOnOffCallback);

	}

	private void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> dicRecevidData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

		bool bFlag = System.Convert.ToBoolean(dicRecevidData["v04"]);

		// The server's accept flag decides between sending the stamina and showing the denial
		// message.
		if (bFlag)
		{
			CSApi.Instance.SendStamina(m_SendStaminaUId, SendStaminaCompleteCallback);
		}
		else
		{
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
		}
	}

	private void SendStaminaCompleteCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> dicRecevidData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
 
		int nChangedExp = System.Convert.ToInt32(dicRecevidData["b16"]);
		int nGiftPoint = System.Convert.ToInt32(dicRecevidData["b17"]);
		AccountManager.Instance.SetGiftPoint(nGiftPoint);
		SocialPetInfoManager.Instance.SetSocialPetExp(nChangedExp);

		// The send is recorded against the uid stored by SendStamina.
		RequestFriendTime.Instance.StaminaSent(m_SendStaminaUId);

		m_isStaminaSuccess = true;
	}

	private void KakaoMessageSuccessOk()
	{
		// Ignored unless a send succeeded, because this listener hears every centered OK while the
		// panel is in.
		if (m_isStaminaSuccess)
		{
			if (m_OnStaminaComplete != null)
			{
				m_OnStaminaComplete();
			}

			m_isStaminaSuccess = false;
			Out();
		}
	}

	/// <summary>
	/// Performs the same gated completion as the OK handler, for callers outside the message box.
	/// </summary>
	public void StaminaComplete()
	{
		if (m_isStaminaSuccess)
		{
			if (m_OnStaminaComplete != null)
			{
				m_OnStaminaComplete();
			}

			m_isStaminaSuccess = false;
			Out();
		}
	}
}
