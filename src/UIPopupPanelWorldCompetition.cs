/*
 * Shows a world competition popup made of two parts: a board of the top three countries, and a
 * horizontally paged strip of ranking cards, one per sport. On opening, CheckTimer chooses one of
 * three paths: reuse the data cached in RankManager, query the sport ranking again, or load the
 * country ranking first and then the sport ranking. A successful sport response is parsed into
 * RankManager and ends in PopulateInfo, which rebuilds both the board and the cards. Cards are
 * pooled objects tracked in m_slotObjects and anim_List, and OnOut releases them. Dragging moves
 * scroll_Transform directly, while a release or an arrow tap tweens it to a page boundary; page
 * itself changes only when the tween finishes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UIPopupPanelWorldCompetition : UIPopupPanel {

	public GameObject worldRanking_Obj;
	public GameObject worldRankingNoRank_Obj;
	public Animation worldRanking_Anim;

	public GameObject sport_OriginalObj;
	public UIGrid uiGrid;
	public Transform scroll_Transform;
	public Transform left_Transform;
	public Transform right_Transform;
	
	private int page = 0;
	private int maxPage = 0;
	private float currentValue = 0;
	public GameObject leftArrow_Obj;
	public GameObject rightArrow_Obj;
	
	public UILabel countryLabel;
	public UILabel todayLabel;

	public UIPopupPanelWorldRank uiPopupPanelWorldRank;
	public UIPopupPanelInvite uiPopupPanelInvite;

	#region OverRide UIPopuPanel

	void Awake() {

		// Dragging the sport_Button area scrolls the strip, and releasing it snaps to a page in
		// OnPress; the arrows share that same OnPress handler.
		UIEventListener.Get( sport_Button ).onDrag += OnClickFunction;

		UIEventListener.Get( sport_Button ).onPress += OnPress;
		UIEventListener.Get( leftArrow_Obj ).onPress += OnPress;
		UIEventListener.Get( rightArrow_Obj ).onPress += OnPress;

		// The side transforms are widened according to screen shape. For example, a 1080 x 1920
		// screen gives 1.7777778 / 1.7777778 = 1, plus 0.3, so their x scale is multiplied by 1.3;
		// wider screens give a larger factor.
		float ratio = 1.7777778f / ((float)Screen.height / (float)Screen.width);
		ratio += 0.3f;
		
		left_Transform.localScale = new Vector3(left_Transform.localScale.x *ratio, left_Transform.localScale.y, left_Transform.localScale.z);
		right_Transform.localScale = new Vector3(right_Transform.localScale.x *ratio, right_Transform.localScale.y, right_Transform.localScale.z);
	}

	protected override void OnIn (bool isFirstCall)
	{
		// Every opening starts on page 0, so only the right arrow is shown until OnPress or an
		// arrow updates them.
		leftArrow_Obj.SetActive(false);
		rightArrow_Obj.SetActive(true);

		LanguageCheck();
		CheckTimer();


	}

	/// <summary>
	/// RankingTimer holds when the sport ranking was last queried, and RankingEndTime holds when
	/// the current ranking period ends. The local value -99 marks a period that has already ended,
	/// which routes the call to LoadWorldRank.
	/// </summary>
	void CheckTimer()
	{
		long rankingTimer = RankManager.Instance.RankingTimer;
		long rankingEndTime = RankManager.Instance.RankingEndTime;
		
		// An end time of 0 or less counts as unknown, so only a known end time that has already
		// passed forces the -99 path.
		if(rankingEndTime > 0)
		{
			TimeSpan eTime = GalleTec.Utilities.ReturnTimestamp( rankingEndTime ).Subtract( DateTime.Now );
			
			if( eTime.TotalSeconds <= 0 )
			{
				rankingTimer = -99;
			}
		}

		// Example: a timer stamped 3 minutes ago redraws from cached data through PopulateInfo,
		// while one stamped 6 minutes ago is restamped to now and queried again.
		if(rankingTimer > 0)
		{
			TimeSpan timeSpan = DateTime.Now.Subtract( GalleTec.Utilities.ReturnTimestamp( rankingTimer ) );
			if(timeSpan.TotalMinutes > 5)
			{
				RankManager.Instance.RankingTimer = GalleTec.Utilities.GetTimestamp( DateTime.Now );
				QuerySportRanking();
			}
			else
			{
				PopulateInfo();
			}
		}
		else if(rankingTimer == -99)
		{
			GalleTec.Utilities.DebugLog("Loading Country Ranking");
			LoadWorldRank();
		}
		else
		{
			RankManager.Instance.RankingTimer = GalleTec.Utilities.GetTimestamp( DateTime.Now );
			QuerySportRanking();
		}
	}

	void LanguageCheck()
	{
		countryLabel.text = GalleTec.Localization.GetString("Rank","county_title");
		todayLabel.text = GalleTec.Localization.GetString("Rank","sport_title");
	}

	protected override void OnOut ()
	{
		// Resets the panel to its first-page, empty state, so the next OnIn starts with the strip
		// at x = 0 and no cards.
		anim_List.Clear();

		page = 0;

		Vector3 vector = scroll_Transform.localPosition;
		scroll_Transform.localPosition = new Vector3(0, vector.y, vector.z);
		
		foreach(Transform scale in scale_Transforms)
		{
			scale.localScale = new Vector3(0, 0, 1);
		}

		for(int j = 0; j < 3; j++)
		{
			// The board's children are named "1" to "3", the same names UpdateCountryScore looks
			// up.
			Transform child = worldRanking_Obj.transform.FindChild((j+1).ToString());
			child.gameObject.SetActive(false);
		}

		for(int i = 0; i < worldCountryRanks.Length; i++)
		{
			worldCountryRanks[i].Reset();
		}

		ClearSportSlots();
	}

	#endregion

	/// <summary>
	/// Rebuilds the per-country totals from the global sport lists. Each ranked player's
	/// languageCode is used as the country key, and the player's rank is converted to points
	/// through the table filled from the x29 list.
	/// </summary>
	void AddCountryScore()
	{
		RankManager.Instance.ClearCountryRankingScore();
		
		Dictionary< string, RankingInfo[] > sportsRankingList = RankManager.Instance.GetGlobalRankingList(); 
		foreach(string key in sportsRankingList.Keys)
		{
			RankingInfo[] info = sportsRankingList[key];
			for(int i = 0; i < info.Length; i++)
			{
				PlayerInfo playerInfo = RankManager.Instance.GetPlayerInfo( info[i].index );
				string countryCode = playerInfo.languageCode;
				int point = RankManager.Instance.GetPointInfo(info[i].rank);
				RankManager.Instance.AddCountryRankingScore(countryCode, point);
			}
		}
	}

	void UpdateCountryScore()
	{
		AddCountryScore();

		// An empty result hides the board and shows the no-rank object instead.
		Dictionary<string, int> result = RankManager.Instance.GetCountryRanking();
		if(result.Count > 0)
		{
			worldRanking_Obj.SetActive(true);
			worldRankingNoRank_Obj.SetActive(false);

			string firstCountry = string.Empty;
			string secondCountry = string.Empty;
			string thirdCountry = string.Empty;
			
			// Keeps the three highest scores in one pass, and a later country with an equal score
			// moves ahead because of <=. Example: A=10, B=30, C=20 gives A; then B (first B,
			// second A); then C (second C, third A), ending B, C, A.
			foreach(string country in result.Keys)
			{
				if(string.IsNullOrEmpty(firstCountry))
				{
					firstCountry = country;
				}
				else if(string.IsNullOrEmpty(secondCountry))
				{
					if( result[firstCountry] <= result[country] )
					{
						secondCountry = firstCountry;
						firstCountry = country;
					}
					else
					{
						secondCountry = country;
					}
				}
				else if( string.IsNullOrEmpty(thirdCountry) )
				{
					if( result[secondCountry] <= result[country] )
					{
						thirdCountry = secondCountry;
						secondCountry = country;
						
						if( result[firstCountry] <= result[country] )
						{
							secondCountry = firstCountry;
							firstCountry = country;
						}
					}
					else
					{
						thirdCountry = country;
					}
				}
				else
				{
					if( result[thirdCountry] <= result[country] )
					{
						thirdCountry = country;
						
						if( result[secondCountry] <= result[country] )
						{
							thirdCountry = secondCountry;
							secondCountry = country;
							
							if( result[firstCountry] <= result[country] )
							{
								secondCountry = firstCountry;
								firstCountry = country;
							}
						}
					}
				}
			}

			// When fewer than three countries exist, the empty names hide their child instead of
			// playing it.
			string[] countries = { firstCountry, secondCountry, thirdCountry };
			for(int i = 0; i < countries.Length; i++)
			{
				Transform child = worldRanking_Obj.transform.FindChild( (i+1).ToString() );
				if(!string.IsNullOrEmpty(countries[i]))
				{
					child.gameObject.SetActive( true );

					int score = RankManager.Instance.GetCountryScore(countries[i]);
					
					WorldCountryRank wcr = child.gameObject.GetComponent<WorldCountryRank>();
					wcr.Play( countries[i], score );
				}
				else
				{
					child.gameObject.SetActive( false );
				}
			}

			worldRanking_Anim.Play();
		}
		else
		{
			worldRanking_Obj.SetActive(false);
			worldRankingNoRank_Obj.SetActive(true);
		}
	}

	void UpdateSportsInfo( int index, string key, RankingInfo[] info )
	{
		// The card's name is set to the sport key, which OnClick later parses as the game type.
		// m_slotObjects uses Dictionary.Add, so adding the same index twice throws; PopulateInfo
		// clears the slots first.
		GameObject sport = PoolManager.Instance.Spawn( "WorldCompetition", sport_OriginalObj );
		sport.transform.parent = uiGrid.transform;
		sport.transform.localPosition = sport_OriginalObj.transform.localPosition;
		sport.transform.localScale = new Vector3(1, 1, 1);
		sport.name = key;

		UIEventListener.Get( sport ).onPress += OnClick;
		UIEventListener.Get( sport ).onDrag += OnDrag;

		sport.SetActive(true);
		SportRankingOneSlot slot = sport.GetComponent<SportRankingOneSlot>();

		StartCoroutine( slot.Play(key, info) );
		anim_List.Add( sport.GetComponent<Animation>() );

		m_slotObjects.Add(index, sport);
	}

	void QuerySportRanking()
	{
		GalleTec.Utilities.DebugLog("Loading Sport Ranking");
		// The result arrives in OnQuerySportRanking; if the request fails, nothing is updated or
		// redrawn.
		CSApi.Instance.SportRanking(24, 0, OnQuerySportRanking);
	}

	void OnQuerySportRanking(bool isSucess, int errorCode, string responseData)
	{		
		if(!isSucess) {
			return;
		}

		var dic = MiniJSON.Json.Deserialize(responseData) as Dictionary< string, object >;

		// b10 and b11 arrive as seconds remaining and are stored as absolute timestamps, which
		// CheckTimer later compares with the current time.
		if(dic.ContainsKey("b10"))
		{
			int time = Convert.ToInt32(dic["b10"]);

			RankManager.Instance.RankingEndTime = GalleTec.Utilities.GetTimestamp( DateTime.Now.AddSeconds(time) );
		}

		if(dic.ContainsKey("b11"))
		{
			int time = Convert.ToInt32(dic["b11"]);

			RankManager.Instance.WeeklyEndTime = GalleTec.Utilities.GetTimestamp( DateTime.Now.AddSeconds(time) );
		}

		// List of Player Information
		if(dic.ContainsKey("x31")) {
			List<object> lstPlayer = dic["x31"] as List<object>;

			// Only a non-empty list replaces the stored players, so an empty list keeps the
			// previous ones.
			if(lstPlayer.Count > 0) {
				RankManager.Instance.ClearPlayerInfo();
			}

			for(int i = 0; i < lstPlayer.Count; i++) {
				Dictionary<string, object> playerInfo = lstPlayer[i] as Dictionary<string, object>;
				int index = Convert.ToInt32(playerInfo["b34"]);			// Player number
				
				PlayerInfo info = new PlayerInfo();
				info.name = Convert.ToString(playerInfo["a67"]);		// Player Name
				info.profileURL = Convert.ToString(playerInfo["a66"]);	// Profile URL
				info.languageCode = Convert.ToString(playerInfo["a02"]);
				RankManager.Instance.UpdatePlayerInfo(index.ToString(), info);
			}
		}

		if(dic.ContainsKey("x30")) {
			List<object> lstPlayer = dic["x30"] as List<object>;
			
			if(lstPlayer.Count > 0) {
				RankManager.Instance.ClearWeeklyPlayerInfo();
			}
			
			for(int i = 0; i < lstPlayer.Count; i++) {
				Dictionary<string, object> playerInfo = lstPlayer[i] as Dictionary<string, object>;
				int index = Convert.ToInt32(playerInfo["b34"]);			// Player number
				
				PlayerInfo info = new PlayerInfo();
				info.name = Convert.ToString(playerInfo["a67"]);		// Player Name
				info.profileURL = Convert.ToString(playerInfo["a66"]);	// Profile URL
				info.languageCode = Convert.ToString(playerInfo["a02"]);
				RankManager.Instance.UpdateWeeklyPlayerInfo(index.ToString(), info);
			}
		}

		// List of Point Rank
		if(dic.ContainsKey("x29")) {
			// Unlike the player lists, the point table is cleared even when the new list is empty.
			RankManager.Instance.ClearPointInfo();

			List<object> lstPoints = dic["x29"] as List<object>;
			for(int i = 0; i < lstPoints.Count; i++) {
				Dictionary<string, object> pointInfo = lstPoints[i] as Dictionary<string, object>;
				int index = Convert.ToInt32(pointInfo["b34"]);		// Rank breakpoint
				int point = Convert.ToInt32(pointInfo["a80"]);		// Point
				RankManager.Instance.UpdatePointInfo(index, point);
			}
		}

		if(dic.ContainsKey("x03")) {
			List<object> lstData = dic["x03"] as List<object>;

			// All four ranking stores are cleared together, so that self, global and country data
			// come from the same response.
			if(lstData.Count > 0) {
				RankManager.Instance.ClearSelfGlobalRankingInfo();
				RankManager.Instance.ClearSelfCountryRankingInfo();
				RankManager.Instance.ClearGlobalRankingInfo();
				RankManager.Instance.ClearCountryRankingInfo();
			}

			for(int i = 0; i < lstData.Count; i++) {
				Dictionary<string, object> data = lstData[i] as Dictionary<string, object>;
				
				// This game number, as a string, keys every store below and later becomes a card
				// name and game type.
				int sportIndex = Convert.ToInt32(data["a34"]);	// Game number
				
				// Region Player Info
				if(data.ContainsKey("b98")) {
					Dictionary<string, object> region = data["b98"] as Dictionary<string, object>;
					
					SelfRankingInfo sri = new SelfRankingInfo();
					sri.rank = Convert.ToInt32(region["b26"]);			// Own ranking
					sri.percentRank = Convert.ToDouble(region["b93"]);	// My ranking top percent
					sri.totalPlayer = Convert.ToInt32(region["b94"]);	// Number of total players
					sri.score = Convert.ToInt32(region["a12"]);			// rank score
					RankManager.Instance.UpdateSelfGlobalRankingInfo(sportIndex.ToString(), sri);
					
					if(region.ContainsKey("x27")) {
						List<object> lstPlayer = region["x27"] as List<object>;
						RankingInfo[] infos = new RankingInfo[lstPlayer.Count];
						for(int j = 0; j < lstPlayer.Count; j++) {
							var record = lstPlayer[j] as Dictionary<string, object>;
							infos[j] = new RankingInfo();
							infos[j].index = Convert.ToInt32(record["b34"]);	// Player number
							infos[j].rank = Convert.ToInt32(record["b26"]);		// Rank
							infos[j].score = Convert.ToInt32(record["a12"]);	// Rank score
							infos[j].isMyself = Convert.ToBoolean(record["v20"]);
						}
						RankManager.Instance.UpdateGlobalRankingInfo(sportIndex.ToString(), infos);
					}
				}
				
				// Nation of Player Information
				if(data.ContainsKey("b99")) {
					Dictionary<string, object> country =  data["b99"] as Dictionary<string, object>;
					SelfRankingInfo sri = new SelfRankingInfo();
					sri.rank = Convert.ToInt32(country["b26"]);			// Own ranking
					sri.percentRank = Convert.ToDouble(country["b93"]);	// My ranking top percent
					sri.totalPlayer = Convert.ToInt32(country["b94"]);	// Number of total players
					sri.score = Convert.ToInt32(country["a12"]);		// rank score
					RankManager.Instance.UpdateSelfCountryRankingInfo(sportIndex.ToString(), sri);

					if(country.ContainsKey("x27")) {
						List<object> lstPlayer = country["x27"] as List<object>;
						RankingInfo[] infos = new RankingInfo[lstPlayer.Count];
						for(int j = 0; j < lstPlayer.Count; j++) {
							var record = lstPlayer[j] as Dictionary<string, object>;
							infos[j] = new RankingInfo();
							infos[j].index = Convert.ToInt32(record["b34"]);	// Player number
							infos[j].rank = Convert.ToInt32(record["b26"]);		// Rank
							infos[j].score = Convert.ToInt32(record["a12"]);	// Rank score
							infos[j].isMyself = Convert.ToBoolean(record["v20"]);
						}
						RankManager.Instance.UpdateCountryRankingInfo(sportIndex.ToString(), infos);						
					}
				}
			}
		}

		// Runs even when the response has none of these keys, in which case it redraws from
		// whatever RankManager still holds.
		PopulateInfo();
	}

	void LoadWorldRank()
	{
		// Called only after the ranking period has ended; its handler then moves on to
		// QuerySportRanking.
		CSApi.Instance.SportRanking( 32, -1, OnQueryCountryRanking );
	}

	void OnQueryCountryRanking(bool isSucess, int errorCode, string responseData)
	{
		if(!isSucess) {
			return;
		}
		
		// Totals are cleared before parsing, and each country's score from every sport's b97 list
		// is passed to AddCountryRankingScore.
		RankManager.Instance.ClearCountryRankingScore();

		var dic = MiniJSON.Json.Deserialize(responseData) as Dictionary< string, object >;
		
		if(dic.ContainsKey("x03")) {
			List<object> lstData = dic["x03"] as List<object>;
			for(int i = 0; i < lstData.Count; i++) {
				Dictionary<string, object> data = lstData[i] as Dictionary<string, object>;
				
				int sportIndex = Convert.ToInt32(data["a34"]);	// Game number
				
				if(data.ContainsKey("b97")) {
					Dictionary<string, object> region = data["b97"] as Dictionary<string, object>;
					if(region.ContainsKey("x27")) {
						List<object> lstPlayer = region["x27"] as List<object>;
						CountryRankingInfo[] infos = new CountryRankingInfo[lstPlayer.Count];
						for(int j = 0; j < lstPlayer.Count; j++) {
							var record = lstPlayer[j] as Dictionary<string, object>;
							infos[j] = new CountryRankingInfo();
							infos[j].languageCode = Convert.ToString(record["a02"]);	// Country code
							infos[j].rank = Convert.ToInt32(record["b26"]);				// Rank
							infos[j].score = Convert.ToInt32(record["a12"]);			// Rank score
							infos[j].isMyCountry = Convert.ToBoolean(record["v20"]);
							RankManager.Instance.AddCountryRankingScore(infos[j].languageCode, infos[j].score);
						}
					}
				}
			}
		}

		QuerySportRanking();
	}

	/// <summary>
	/// Clears any existing slots before adding the current ones.
	/// </summary>
	void PopulateInfo()
	{
		ClearSportSlots();
		anim_List.Clear();

		// The board is drawn first. Then one card is built per sport, indexed 0, 1, 2 in the
		// dictionary's enumeration order.
		UpdateCountryScore();

		Dictionary< string, RankingInfo[] > sportsRankingList = RankManager.Instance.GetGlobalRankingList();
		int i = 0;
		foreach(string key in sportsRankingList.Keys)
		{
			UpdateSportsInfo(i, key, sportsRankingList[key]);
			i++;
		}

		// Two cards per page, rounded up: 5 sports gives 3 pages, so maxPage is 2; 4 sports gives
		// maxPage 1.
		int maxIndex = Mathf.CeilToInt( sportsRankingList.Count / 2f);
		maxPage = maxIndex - 1;

		// Lays out the newly parented cards in the grid.
		uiGrid.Reposition();
	}

	void OnDrag(GameObject go, Vector2 pos)
	{
		// A drag that starts on a card is forwarded as a sport_Button drag, so cards scroll the
		// strip too.
		OnClickFunction(sport_Button, pos);
	}

	void OnClickFunction(GameObject go, Vector2 pos)
	{
		if(go == sport_Button)
		{
			// pos is added to the current x on every drag event, so the strip follows the pointer.
			scroll_Transform.localPosition = new Vector3(scroll_Transform.localPosition.x + pos.x, scroll_Transform.localPosition.y, scroll_Transform.localPosition.z);
			currentValue = pos.x;
		}
	}

	void OnClick(GameObject go, bool isPress) {
		GalleTec.Utilities.DebugLog("go 1=="+go);
		// On release, the detail popup opens only when the strip sits exactly on the current page
		// position. If it stops between pages, the release is handled as a sport_Button release
		// and snaps instead.
		if(!isPress)
		{
			if(scroll_Transform.localPosition.x != -(page*this.basedScroll_Value)) {
				OnPress(sport_Button, false);
			} else {
				// The card name is the sport index string; int.Parse throws if it is not a number.
				int type = int.Parse(go.name);
				uiPopupPanelWorldRank.SetGameType((CommonDefine.Game)type);
				uiPopupPanelWorldRank.SetQueryType( CheerySportsCommon.eSportsRankingType.eSportsRankingType_Specific );
				UIPopupPanelManager.PlayPopup( uiPopupPanelWorldRank );
				
				for(int i = 0; i < anim_List.Count; i++) {
					anim_List[i].Play("SportsRanking_In");
				}
			}
		}
		else
		{
			for(int i = 0; i < anim_List.Count; i++) {
				anim_List[i].Play("SportsRanking_Out");
			}
		}
	}

	void OnPress(GameObject go, bool isPressed)
	{
		GalleTec.Utilities.DebugLog("go =="+go);
		
		// Page boundaries are at x = -page * basedScroll_Value. Example with page 0 and maxPage 2:
		// a release at x = -120 tweens to -750 as "Left", and page becomes 1 when the tween ends;
		// a release at x = 40 snaps back to 0 as "None".
		if(go == sport_Button && !isPressed)
		{
			int temp = page;
			int newPage = page;
			if(scroll_Transform.localPosition.x < -(page*this.basedScroll_Value) && page < maxPage)
			{
				int newPosition = (page < maxPage) ? temp + 1 : maxPage;
				newPage = newPosition;
				Swipe(scroll_Transform.localPosition.x, -(newPosition*this.basedScroll_Value), "Left");
			}
			else if(scroll_Transform.localPosition.x > -(page*this.basedScroll_Value) && page > 0)
			{
				int newPosition = (page > 0) ? temp - 1 : 0;
				newPage = newPosition;
				Swipe(scroll_Transform.localPosition.x, -(newPosition*this.basedScroll_Value), "Right");
			}
			else
			{
				Swipe(scroll_Transform.localPosition.x, -(page*this.basedScroll_Value), "None");
			}
			
			
			// Arrow visibility follows the target page at once, while page itself changes only in
			// AnimationFinished.
			leftArrow_Obj.SetActive( newPage != 0 );
			rightArrow_Obj.SetActive( newPage != maxPage );
		}
		else if(go == sport_Button && isPressed)
		{
			for(int i = 0; i < anim_List.Count; i++) {
				anim_List[i].Play("SportsRanking_Out");
			}
		}
		else if(go == leftArrow_Obj && !isPressed)
		{
			GalleTec.Utilities.DebugLog("leftArrow_Obj");
			int temp = page;
			int newPage = page;

			// On page 0 this tweens back to 0 but still passes "Right"; AnimationFinished keeps
			// page at 0 through its own bound check.
			int newPosition = (page > 0) ? temp - 1 : 0;
			newPage = newPosition;
			Swipe(scroll_Transform.localPosition.x, -(newPosition*this.basedScroll_Value), "Right");
			
			leftArrow_Obj.SetActive( newPage != 0 );
			rightArrow_Obj.SetActive( newPage != maxPage );
		}
		else if(go == rightArrow_Obj && !isPressed)
		{
			GalleTec.Utilities.DebugLog("rightArrow_Obj");
			int temp = page;
			int newPage = page;

			int newPosition = (page < maxPage) ? temp + 1 : maxPage;
			newPage = newPosition;
			Swipe(scroll_Transform.localPosition.x, -(newPosition*this.basedScroll_Value), "Left");
			
			leftArrow_Obj.SetActive( newPage != 0 );
			rightArrow_Obj.SetActive( newPage != maxPage );
		}
	}

	/// <summary>
	/// Tweens x over 0.25 seconds through PositionAnimation, then calls AnimationFinished with the
	/// direction string.
	/// </summary>
	private void Swipe(float from, float to, string direction)
	{
		// A swipe started while another runs replaces it, so the page changes once.
		CocosAction.StopAllActions(gameObject);
		CocosAction.RunAction(gameObject, CCSequence.Create( 
		                      CCActionTween.Create(0.25f, gameObject, "PositionAnimation", scroll_Transform, from, to), 
		                      CCCallFunc.Create(gameObject, "AnimationFinished", direction )) );
	}

	private void PositionAnimation(object[] paras)
	{
		// Reads the tweened value from the first parameter and changes only x, keeping y and z.
		float x = GalleTec.Utilities.LoadFloat( paras[0] );
		scroll_Transform.transform.localPosition = new Vector3(x, scroll_Transform.transform.localPosition.y, scroll_Transform.transform.localPosition.z);
	}
	
	private void AnimationFinished(string arg)
	{
		// Any string other than "Left" or "Right" leaves page unchanged, and the bound checks keep
		// page between 0 and maxPage.
		if(arg.Equals("Left"))
		{
			if(page < maxPage)
			{
				page ++;
			}
		}
		else if(arg.Equals("Right"))
		{
			if(page > 0)
			{
				page --;
			}
		}

		// Cards play the Out animation while pressed and the In animation once a snap completes.
		for(int i = 0; i < anim_List.Count; i++) {
			anim_List[i].Play("SportsRanking_In");
		}
	}

	/// <summary>
	/// Width of one page in local units; page n sits at x = -n * 750.
	/// </summary>
	private float basedScroll_Value = 750;
	private List<Animation> anim_List = new List<Animation>();

	void ClearSportSlots() 
	{
		// Handlers are removed before despawning, because pooled cards are reused and
		// UpdateSportsInfo adds the handlers again, which would otherwise double them.
		foreach( var key in m_slotObjects.Keys ) {

			UIEventListener.Get( m_slotObjects[key] ).onPress -= OnClick;
			UIEventListener.Get( m_slotObjects[key] ).onDrag -= OnDrag;

			PoolManager.Instance.Despawn( "WorldCompetition", m_slotObjects[key] );
		}
		
		m_slotObjects.Clear();
	}

	/// <summary>
	/// Maps card index to its spawned card; UpdateSportsInfo fills it and ClearSportSlots empties
	/// it.
	/// </summary>
	private Dictionary<int, GameObject> m_slotObjects = new Dictionary<int, GameObject>();

	/// <summary>
	/// Scaled to zero by OnOut whenever the panel closes.
	/// </summary>
	public Transform[] scale_Transforms;
	public WorldCountryRank[] worldCountryRanks;
	public GameObject sport_Button;
}
