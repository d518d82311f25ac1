/*
 * Share popup that lists friends who accept stamina and shows gift-point progress. SetInfo must
 * supply the message before the first entry, because OnIn copies it to the label and the slots
 * only on that first call. Later entries only relocalize the titles. Gift-point info is also
 * refreshed whenever the panel regains focus.
 */
using UnityEngine;

public class UIPopupPanelShare : UIPopupPanel
{
	public UILabel labelMessage;
	public GameObject oneSlotOriginalObject;
	public UIGrid uiGrid;

	public UILabel labelGiftPointDescription;
	public UILabel labelGiftPointNotice;
	public UILabel labelGiftPoint;
	public UISlider sliderGiftPointGauge;

	public UILabel title_Label;
	public UILabel kakao_Label;

	private string m_kakaoMessage;

	protected override void OnIn(bool isFirstCall)
	{
		if (isFirstCall)
		{
			labelMessage.text = m_kakaoMessage;
			SetGiftPointInfo();
			MakeFriendList();
		}

		LanguageCheck();
	}

	private void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Common","share");
		kakao_Label.text = GalleTec.Localization.GetString("Share", "share_kakao");
	}

	protected override void OnFocus()
	{
		SetGiftPointInfo();
	}

	public void SetInfo(string message)
	{
		m_kakaoMessage = message;
	}

	private void SetGiftPointInfo()
	{
		labelGiftPointDescription.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Description", CommonDefine.ContentsDefine.i32GiftPoint_Boast);
		// The notice shows the daily cap as points per boast times the daily boast limit.
		labelGiftPointNotice.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Notice", CommonDefine.ContentsDefine.i32GiftPoint_Boast * CommonDefine.ContentsDefine.btDailyLimitCnt_Boast);

		// Shows progress within the current reward cycle. For example, 250 points with a reward
		// cost of 100 gives 250 % 100 = 50, shown as 50/100 with a half-full slider.
		int nGiftPoint = AccountManager.Instance.GiftPoint % CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
		labelGiftPoint.text = GalleTec.Localization.GetString("Original", "Share_GiftPoint_Number", nGiftPoint, CommonDefine.ContentsDefine.i32SpendGiftPointForReward);
		sliderGiftPointGauge.sliderValue = (float)nGiftPoint / CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
	}

	private void MakeFriendList()
	{
		int normalSlotIdx = 1;
		int showIdx = 1;

		RankInfo[] rankInfoArray = RankManager.Instance.GetTotalRanks();

		foreach (RankInfo info in rankInfoArray)
		{
			// The player's own row and friends not accepting stamina are skipped, but showIdx
			// still advances so each slot keeps its position in the full ranking as its rank.
			if (info.isStaminaReceive && !info.isMe)
			{
				MakeFriendSlot(normalSlotIdx, showIdx, info);
				normalSlotIdx++;
			}
			showIdx++;
		}

		uiGrid.Reposition();
	}

	/// <summary>
	/// The caller's slot count arrives as showIdx and its ranking position arrives as rank.
	/// </summary>
	private void MakeFriendSlot(int showIdx, int rank, RankInfo info)
	{
		GameObject friendInstance = Instantiate(oneSlotOriginalObject) as GameObject;
		friendInstance.transform.parent = uiGrid.transform;
		friendInstance.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		friendInstance.transform.localScale = oneSlotOriginalObject.transform.localScale;
		friendInstance.transform.localRotation = oneSlotOriginalObject.transform.localRotation;

		friendInstance.SetActive(true);

		ShareFriendOne ssSlot = friendInstance.GetComponent<ShareFriendOne>();
		ssSlot.Play(info.uid, info.name, info.profileUrl, rank, m_kakaoMessage, showIdx);
	}
}
