/*
 * Shows another player's profile. Medals, level and related counts go to ProfileInfo, each
 * per-game weekly score gets a pooled slot in a grid, and the country flag is loaded by name.
 * InitProfileUid should be called before opening: it sets the UID and country and clears the
 * loaded flag. An open with the flag clear despawns old slots, hides the panel and requests the
 * profile. The callback sets the flag and opens the panel, so later opens without a new
 * InitProfileUid keep the slots and only refresh labels.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec;
using MiniJSON;

public class UIPopupPanelProfile : UIPopupPanel
{
	public ProfileInfo profileInfo;

	public GameObject scoreSlotOriginalObject;

	public UIGrid	uiGrid;

	public UILabel title_Label;
	public UILabel history_Label;
	public UILabel medals_Label;
	public UILabel weekly_Label;
	public UITexture countrySprite;
	
	private bool m_isInProfile = false;

	
	private string m_ProfileUID;
	private string m_Country;
	
	private List<GameObject> m_Scorelist = new List<GameObject>();

	protected override void OnIn (bool isFirstCall)
	{
		if(!m_isInProfile)
		{
			// Old slots go back to the pool before the request, so the previous player's scores
			// are gone before the new ones arrive.
			AllDeleteScorelist();

			// 비활성화 시킨다.
			SetActive(false);

			CSApi.Instance.Profile(m_ProfileUID, ProfileCallback);
		}
		LanguageCheck ();
	}

	private void LanguageCheck()
	{
		// LanguageText 적용함. 
		title_Label.text = GalleTec.Localization.GetString ("Profile", "profile_title");
		history_Label.text = GalleTec.Localization.GetString ("Profile", "history_best");
		medals_Label.text = GalleTec.Localization.GetString ("Profile", "total_medals");
		weekly_Label.text = GalleTec.Localization.GetString ("Profile", "weekly");
	}
		
	public void InitProfileUid(string uid, string country)
    {
		m_ProfileUID = uid;
		m_Country = country;
		Debug.Log ("m_Country =" + m_Country);
        m_isInProfile = false;
    }
	
	public void ProfileCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(!isSuccess)
		{
			// A failed request closes the panel instead of showing it.
			Out ();
			return;
		}
		
		if(!m_isInProfile)
		{
			m_isInProfile = true;
			
			In();
		}
		
		// The flag stays hidden while the response is parsed and is shown again once its load has
		// started.
		SetCountryActive(false);
		
		var json = Json.Deserialize(responseData) as Dictionary<string, object>;
		
		int myMedal = System.Convert.ToInt32(json["a05"]);						// 메달 (CS Key를 통한 접근)
		int level = System.Convert.ToInt32(json["a12"]);						// 레벨
		int heart = System.Convert.ToInt32(json["a13"]);						// 스테미나
		int receiveArrow = System.Convert.ToInt32(json["a18"]);					// 선물 수 (무시해도 된다.)
		int sendArrow = System.Convert.ToInt32(json["a19"]);					// 리퀘스트 수(무시 해도 된다.)
		int heartCnt = System.Convert.ToInt32(json["a20"]);						// 하트 수 (null)
		
		if(json.ContainsKey("x03"))
		{
			var listObjects = json["x03"] as List<object>;
			
			foreach(var obj in listObjects)
			{
				var result = obj as Dictionary<string, object>;
				
				CommonDefine.Game gameType = (CommonDefine.Game)(System.Convert.ToInt32(result["a34"]));
				int score = System.Convert.ToInt32 (result["a13"]);
				int characterId = System.Convert.ToInt32(result["a37"]);
				MakeWeekScore (m_ProfileUID, gameType, score, characterId);
			}
		}
		
		// Reposition runs after every slot has been parented under the grid, so it lays out the
		// full set.
		uiGrid.Reposition();
		profileInfo.Play(m_ProfileUID, myMedal, heart, level, receiveArrow, sendArrow, heartCnt);

		Debug.Log("countrySprite =" + countrySprite.name);
		StartCoroutine(AssetBundleManager.Instance.LoadFlag(countrySprite, m_Country));
		SetCountryActive(true);
	}
	
	private void SetCountryActive(bool isOn)
	{
		countrySprite.gameObject.SetActive(isOn);
	}
	
	private void MakeWeekScore(string uid, CommonDefine.Game gameType, int wbScore, int characterId)
	{
		GameObject obj = PoolManager.Instance.Spawn("Profile", scoreSlotOriginalObject);
		obj.transform.parent = uiGrid.transform;
		obj.transform.localPosition = scoreSlotOriginalObject.transform.localPosition;
		obj.transform.localScale = scoreSlotOriginalObject.transform.localScale;
		obj.transform.localRotation = scoreSlotOriginalObject.transform.localRotation;
		int sportIndex = GameSportManager.Instance.GetSportIndex (gameType);

		ProfileScoreSlot scoreCanvas = obj.GetComponent<ProfileScoreSlot>();
		obj.SetActive(true);
		StartCoroutine(scoreCanvas.Play(uid, gameType, wbScore, characterId, sportIndex));
		// The name is zero-padded, so sport index 3 gives "03_Sport" and names order by index when
		// sorted as text.
		obj.transform.name = string.Format("{0:00}_Sport", sportIndex);
		m_Scorelist.Add (obj);
	}

	private void AllDeleteScorelist()
	{
		foreach(GameObject obj in m_Scorelist)
		{
			obj.transform.parent = null;
			// Each slot is unparented from the grid before despawning, and the pool key must match
			// the one used in MakeWeekScore.
			PoolManager.Instance.Despawn("Profile", obj);
		}
		
		m_Scorelist.Clear ();
	}
}
