/*
 * Shows a popup that offers a reward for watching a video ad. SetInfo must run first: it stores
 * the success and failure callbacks, reads the current ad info from CSApi, shows only the reward
 * object for its bonus type and fills the labels. The ad button plays a video. If the video
 * succeeds, the bonus is claimed from the server, and the reply either closes the popup or
 * refreshes it so the user can watch again. If the video fails, the close button is pressed or the
 * claim fails, m_FailedAction is invoked.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopPanel_AD : GamePanel
{
	public GameObject coin_Obj;
	public GameObject gem_Obj;
	public GameObject card_Obj;
	public GameObject equip_Obj;
	public GameObject chest_Obj;
	public GameObject item_Obj;
	public GameObject ad_Btn;
	public GameObject close_Btn;

	public UILabel title_Label;
	public UILabel getReward_Label;
	public UILabel tip_Label;
	public UILabel watch_Label;
	public UILabel current_Label;

	private int m_ADID;
	/// <summary>
	/// Maps bonus type to its reward object; types 6 and 7 share item_Obj.
	/// </summary>
	private Dictionary<int, GameObject> m_Dict = new Dictionary<int,GameObject>();
	private UnityEngine.Events.UnityAction m_Action;
	private UnityEngine.Events.UnityAction m_FailedAction;
	void Start()
	{
		UIEventListener.Get (ad_Btn).onClick += OnClicked;
		UIEventListener.Get (close_Btn).onClick += OnClicked;
	}

	public void SetInfo(UnityEngine.Events.UnityAction action, UnityEngine.Events.UnityAction failedAction)
	{
		m_Dict = new Dictionary<int, GameObject>
		{
			{1, coin_Obj}, 
			{2, gem_Obj}, 
			{3, card_Obj}, 
			{4, equip_Obj}, 
			{5, chest_Obj}, 
			{6, item_Obj}, 
			{7, item_Obj}
		};
		m_Action = action;
		m_FailedAction = failedAction;
		CSApi.ADInfo mInfo = CSApi.Instance.GetADInfo();
		m_ADID = mInfo.ADID;
		// Throws KeyNotFoundException if BonusType is outside 1 to 7.
		SetReward(m_Dict[mInfo.BonusType]);

		title_Label.text = GalleTec.Localization.GetString("ADMessage", "ad_popup_title");
		getReward_Label.text = GalleTec.Localization.GetString("ADMessage", "ad_popup_desc_1");
		tip_Label.text = GalleTec.Localization.GetString("ADMessage", "ad_popup_tip");
		watch_Label.text = GalleTec.Localization.GetString("ADMessage", "btn_watchvideo");
	}

	private void SetReward(GameObject obj)
	{
		CSApi.ADInfo mInfo = CSApi.Instance.GetADInfo();
		// Every object is hidden before the chosen one is shown, so only one reward stays visible.
		foreach (int key in m_Dict.Keys)
		{
			m_Dict[key].SetActive(false);
		}
		obj.SetActive(true);
		// Find returns null for a missing child, so the reward object needs both named children or
		// this throws.
		UILabel gemTitle_Label = obj.transform.Find("GemTitle_Label").GetComponent<UILabel>();
		UILabel amount_Label = obj.transform.Find("Amount_Label").GetComponent<UILabel>();
		gemTitle_Label.text = GalleTec.Localization.GetString("ADMessage", mInfo.ADBonusName);
		amount_Label.text = "X " + GalleTec.Localization.GetString("ADMessage", mInfo.GiveAmount.ToString("N0"));
		if (mInfo.BonusType == 4)
		{
			UITexture card_Texture = obj.transform.Find("Card_Texture").GetComponent<UITexture>();
			card_Texture.mainTexture = GameCharacterResources.Instance.GetCardTexture(mInfo.ItemID);
		}
		// The watched-so-far count appears only when GetBonusCount is positive; otherwise the
		// label is cleared.
		current_Label.text = mInfo.GetBonusCount > 0 ? GalleTec.Localization.GetString("ADMessage", "ad_watch_amount", mInfo.TodayBonusCount, mInfo.GetBonusCount) : string.Empty; 
	}

	private void OnVideoAd(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			CSApi.Instance.CallAdvertismentBonus(m_ADID, OnCallAdvertismentBonus);
		}
		else
		{
			if (m_FailedAction != null)
			{
				m_FailedAction.Invoke();
			}
			// A failed video closes the popup only for ad ID 6; for other IDs it stays open to
			// retry.
			if (m_ADID == 6)
			{
				ClosePopup();   
			}
		}
	}



	private void OnCallAdvertismentBonus(bool isSuccess, object userData)
	{
		string title = GalleTec.Localization.GetString("Common", "system");
		string context = GalleTec.Localization.GetString("ADMessage", "ad_watch_ok");
		if (isSuccess)
		{
			CSApi.ADInfo mInfo = CSApi.Instance.GetADInfo();
			if (mInfo.ADID == 6)
			{
				if (m_Action != null)
				{
					m_Action.Invoke();
				}
				ClosePopup();
			}
			else if (mInfo.GetBonusCount > 0 && mInfo.TodayBonusCount >= mInfo.GetBonusCount || mInfo.GetBonusCount == -1)
			{
				GamePanelManager.Instance.PlayMessage(title, context, m_Action);
				ClosePopup();
			}
			else
			{
				GamePanelManager.Instance.PlayMessage(title, context, null);
				// Re-running SetInfo reloads the ad info, so the reward and count labels show the
				// updated totals.
				SetInfo(m_Action, m_FailedAction);
			}
		}
		else
		{
			if (m_FailedAction != null)
			{
				m_FailedAction.Invoke();
			}
			ClosePopup();
		}
	}

	private void OnClicked(GameObject obj)
	{
		CSApi.ADInfo mInfo = CSApi.Instance.GetADInfo();
		if (obj == ad_Btn)
		{
			GalleTec.ADAPI.ShowVideoAd(string.Empty, OnVideoAd);
		}
		else if (obj == close_Btn)
		{
			ClosePopup();
			if (m_FailedAction != null)
			{
				m_FailedAction.Invoke();
			}
		}
	}
}
