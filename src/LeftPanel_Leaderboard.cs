/*
 * Drives the leaderboard panel. On entry it fetches all ranking data once. It rebuilds a scrolling
 * list of pooled rows whenever the player switches between the points ranking and the per-sport
 * hall of fame, between global and friend scope, or between the top view and the view around their
 * own entry. currentType, currentHofType and currentSportType together choose the stored array
 * that CheckList shows, so all three must be set before CheckList runs. The hall-of-fame tab first
 * shows a grid of sport tiles, and picking a tile opens that sport's list; the back button or
 * Escape returns to the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeftPanel_Leaderboard : GamePanel
{
	/// <summary>
	/// Y of the first row. Later rows step down by BIGGAP between top-three rows, by SMALLGAP
	/// between later rows, and by BIGSMALLGAP from the rank-3 row to the row after it.
	/// </summary>
	private const float ORIGINAL_POS = 465f;

	private const float BIGGAP = 265f;

	private const float SMALLGAP = 205f;

	private const float BIGSMALLGAP = 280f;

	/// <summary>
	/// Y of the most recently placed row. Zero means no row has been placed since Reset.
	/// </summary>
	private float current_Pos;

	/// <summary>
	/// The row spawned for the player's own record, which MoveScrollViewToSelfObj scrolls into
	/// view.
	/// </summary>
	private GameObject currentObj;

	public GameObject rank_Obj;

	public GameObject rankButton_Obj;

	public UILabel RankBtn_Label;

	public UILabel HofBtn_Label;

	public GameObject hofButton_Obj;

	public GameObject globalButton_Obj;

	public GameObject friendButton_Obj;

	public GameObject displayButton_Obj;

	public GameObject originalBig_Obj;

	public GameObject originalSmall_Obj;

	public GameObject sprot_Obj;

	public GameObject hof_Obj;

	public UILabel hofTip_Label;

	public UIGrid mSelectSportGrid;

	public Transform rank_Transform;

	private List<GameObject> m_bigSlotObject = new List<GameObject>();

	private List<GameObject> m_smallSlotObject = new List<GameObject>();

	private List<GameObject> m_sportKindObjets = new List<GameObject>();

	/// <summary>
	/// Selected list type. The four points types and the two hall-of-fame types read different
	/// tables in the rank data.
	/// </summary>
	private RankingType currentType;

	/// <summary>
	/// Holds Top or Self. It picks the hall-of-fame sub-list and the caption of the display button.
	/// </summary>
	private RankingType currentHofType;

	private CommonDefine.Game currentSportType;

	public UILabel rankCountTitle_Label;

	public UILabel rankCount_Label;

	public UILabel display_Label;

	public UISprite rankGrade_Sprite;

	public UISprite sportKind_Sprite;

	public GameObject backToSelectSportButton_Obj;

	public UILabel GlobalBtn_Label;

	public UILabel FriendBtn_Label;

	/// <summary>
	/// True while a sport's hall-of-fame list is open, so Escape returns to the sport grid instead
	/// of leaving the panel.
	/// </summary>
	private bool isBack;

	private void Start()
	{
		UIEventListener.Get(this.rankButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
		UIEventListener.Get(this.hofButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
		UIEventListener.Get(this.globalButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
		UIEventListener.Get(this.friendButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
		UIEventListener.Get(this.displayButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
		UIEventListener.Get(this.backToSelectSportButton_Obj).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
	}

	/// <summary>
	/// Restores the default view: global points ranking, top view, basketball as the sport, the
	/// rank grade icon shown and the sport icon hidden.
	/// </summary>
	private void Initialize()
	{
		this.currentType = RankingType.GlobalTop;
		this.currentHofType = RankingType.Top;
		this.display_Label.text = GalleTec.Localization.GetString("Rank", "btn_me");
		this.currentSportType = CommonDefine.Game.BasketBall;
		this.SetTabState(this.rankButton_Obj, true);
		this.SetTabState(this.hofButton_Obj, false);
		this.SetTypeState(this.globalButton_Obj, true);
		this.SetTypeState(this.friendButton_Obj, false);
		this.backToSelectSportButton_Obj.SetActive(false);
		this.isBack = false;
		this.rankGrade_Sprite.gameObject.SetActive(true);
		this.sportKind_Sprite.gameObject.SetActive(false);
		this.RankBtn_Label.text = GalleTec.Localization.GetString("Rank", "rank_integral");
		this.HofBtn_Label.text = GalleTec.Localization.GetString("Rank", "rank_record");
		this.GlobalBtn_Label.text = GalleTec.Localization.GetString("Rank", "rank_page_title_1");
		this.FriendBtn_Label.text = GalleTec.Localization.GetString("Rank", "rank_page_title_2");
		this.rankCountTitle_Label.text = GalleTec.Localization.GetString("Rank", "population_title");
		this.rankCount_Label.text = "0";
		this.rankGrade_Sprite.spriteName = string.Empty;
		this.sportKind_Sprite.spriteName = string.Empty;
	}

	private void Update()
	{
		// Only the focused panel reacts, so an Escape press while another panel has focus is
		// ignored here.
		if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPanel.isFocus)
		{
			if (!this.isBack)
			{
				MainLobby.Instance.ShowHome();
				MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(0);
			}
			else
			{
				this.ShowSelectSport();
				this.isBack = false;
			}
		}
	}

	/// <summary>
	/// The second line reads the state the first line has just toggled, so the two icons always end
	/// up opposite; e.g. a shown grade icon becomes hidden and the sport icon becomes shown.
	/// </summary>
	private void SwitchBetweenRankGradeAndSportKind()
	{
		this.rankGrade_Sprite.gameObject.SetActive(!this.rankGrade_Sprite.gameObject.activeSelf);
		this.sportKind_Sprite.gameObject.SetActive(!this.rankGrade_Sprite.gameObject.activeSelf);
	}

	/// <summary>
	/// A points type flips between its top and around-self variants whatever argument is passed.
	/// Hall-of-fame types are left unchanged and rely on currentHofType, which is taken from the
	/// argument.
	/// </summary>
	private void SetRankingType(RankingType rankingType)
	{
		switch (this.currentType)
		{
		case RankingType.GlobalTop:
			this.currentType = RankingType.Global;
			break;
		case RankingType.Global:
			this.currentType = RankingType.GlobalTop;
			break;
		case RankingType.Friend:
			this.currentType = RankingType.FriendTop;
			break;
		case RankingType.FriendTop:
			this.currentType = RankingType.Friend;
			break;
		}
		this.currentHofType = rankingType;
		if (rankingType == RankingType.Top)
		{
			this.display_Label.text = GalleTec.Localization.GetString("Rank", "btn_me");
		}
		else
		{
			this.display_Label.text = GalleTec.Localization.GetString("Rank", "btn_top");
		}
	}

	/// <summary>
	/// Each row is despawned and then cleaned, and the sport tiles are despawned. Unused assets are
	/// unloaded before the tracking lists are emptied.
	/// </summary>
	private void Reset()
	{
		this.current_Pos = 0f;
		foreach (GameObject current in this.m_bigSlotObject)
		{
			PoolManager.Instance.Despawn("RankList_Big", current);
			current.GetComponent<LeaderboardOneSlot>().CleanUp();
		}
		foreach (GameObject current2 in this.m_smallSlotObject)
		{
			PoolManager.Instance.Despawn("RankList_Small", current2);
			current2.GetComponent<LeaderboardOneSlot>().CleanUp();
		}
		foreach (GameObject current3 in this.m_sportKindObjets)
		{
			PoolManager.Instance.Despawn("LeaderboardSportsSelectobj", current3);
		}
		Resources.UnloadUnusedAssets();
		this.m_sportKindObjets.Clear();
		this.m_bigSlotObject.Clear();
		this.m_smallSlotObject.Clear();
	}

	/// <summary>
	/// The panel is shown only after the ranking request succeeds: OnRankingInfo receives the
	/// transition action as userData and passes it to the base In.
	/// </summary>
	public override void In(UnityEngine.Events.UnityAction action)
	{
		this.Initialize();
		this.Reset();
		MainLobby.Instance.isBotButtonLock = false;
		CSApi.Instance.RankingInfo(FriendManager.Instance.GetGameFriendUIDs(), new CSApi.OnCallback(this.OnRankingInfo), action);
	}

	protected override void OnOut()
	{
		this.CloseSelectSportBoardAndReturnBtn();
		this.Reset();
	}

	private void SetRankGrade()
	{
		CSApi.AllRankInfo allRankInfo = CSApi.Instance.GetAllRankInfo();
		this.rankGrade_Sprite.spriteName = "Qualifying_" + allRankInfo.rankLevel;
	}

	/// <summary>
	/// On failure the panel transition is cancelled and the previous panel is played again.
	/// </summary>
	private void OnRankingInfo(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			this.SetRankGrade();
			this.ChangeTab(RankingType.GlobalTop);
			MainLobby.Instance.isBotButtonLock = false;
			base.In((UnityEngine.Events.UnityAction)userData);
		}
		else
		{
			GamePanelManager.Instance.inTransition = false;
			GamePanelManager.Instance.Play(GamePanelManager.Instance.PreviousPanel);
		}
	}

	/// <summary>
	/// Picks the array for the current type, using the sport and the Top or Self sub-list for
	/// hall-of-fame types. The array stays empty when that type's data is missing. Every entry that
	/// follows a rank-3 entry is flagged so it is placed with the larger gap.
	/// </summary>
	private void CheckList()
	{
		this.Reset();
		CSApi.RankInfo[] array = new CSApi.RankInfo[0];
		CSApi.AllRankInfo allRankInfo = CSApi.Instance.GetAllRankInfo();
		switch (this.currentType)
		{
		case RankingType.GlobalTop:
		case RankingType.Global:
		case RankingType.FriendTop:
		case RankingType.Friend:
			if (allRankInfo.rankInfo.ContainsKey(this.currentType))
			{
				array = allRankInfo.rankInfo[this.currentType];
			}
			break;
		case RankingType.GlobalHof:
		case RankingType.FriendHof:
			if (allRankInfo.hofRankInfo.ContainsKey(this.currentType))
			{
				array = allRankInfo.hofRankInfo[this.currentType][(int)this.currentSportType].rankInfo[this.currentHofType];
			}
			break;
		}
		for (int i = 0; i < array.Length; i++)
		{
			if (i > 0)
			{
				if (array[i - 1].rank == 3)
				{
					this.PopulateList(i, array[i], true, allRankInfo.rankLevel);
				}
				else
				{
					this.PopulateList(i, array[i], false, allRankInfo.rankLevel);
				}
			}
			else
			{
				this.PopulateList(i, array[i], false, allRankInfo.rankLevel);
			}
		}
		this.rank_Transform.gameObject.GetComponent<UIScrollView>().ResetPosition();
		this.MoveScrollViewToSelfObj();
	}

	private void MoveScrollViewToSelfObj()
	{
		// Lists with fewer than six rows stay at the position set by ResetPosition.
		if (this.m_bigSlotObject.Count + this.m_smallSlotObject.Count < 6)
		{
			return;
		}
		// Only the views built around the player's own entry are scrolled.
		if (this.currentType == RankingType.Global || this.currentType == RankingType.Friend || (this.currentType == RankingType.FriendHof && this.currentHofType == RankingType.Self) || (this.currentType == RankingType.GlobalHof && this.currentHofType == RankingType.Self))
		{
			float num = 529f;
			UIScrollView component = this.rank_Transform.gameObject.GetComponent<UIScrollView>();
			Vector3[] localCorners = component.panel.localCorners;
			// num2 is the panel's vertical center, taken from its bottom-left and top-right
			// corners. num3 is the last row's Y raised by 529.
			float num2 = (localCorners[2].y + localCorners[0].y) * 0.5f;
			float num3 = this.current_Pos + num;
			// A self row at or above the center is not moved. A self row no higher than num3 is
			// moved by an offset based on num3. Any other self row is moved to 46 below the
			// center.
			if (this.currentObj.transform.localPosition.y >= num2)
			{
				return;
			}
			if (num3 >= this.currentObj.transform.localPosition.y)
			{
				component.MoveRelative(new Vector3(0f, num2 - num3, 0f));
				return;
			}
			component.MoveRelative(new Vector3(0f, num2 - this.currentObj.transform.localPosition.y - 46f, 0f));
		}
	}

	/// <summary>
	/// Top-three entries become big rows placed by index, at 465, 200 and -65 for indexes 0 to 2.
	/// Other entries become small rows placed 280 below current_Pos after a rank-3 row and 205
	/// below otherwise; e.g. -65, then -345, then -550. A small row with nothing above it starts at
	/// 465.
	/// </summary>
	private void PopulateList(int index, CSApi.RankInfo info, bool isBigSmallGap, int rankLevel)
	{
		GameObject gameObject = null;
		if (info.rank <= 3)
		{
			gameObject = PoolManager.Instance.Spawn("RankList_Big", this.originalBig_Obj);
			gameObject.transform.parent = this.rank_Transform;
			float num = (float)((index == 0) ? 465 : (465 - index * 265));
			gameObject.transform.localPosition = new Vector3(32f, num, 0f);
			gameObject.transform.localScale = this.originalBig_Obj.transform.localScale;
			this.current_Pos = num;
			this.m_bigSlotObject.Add(gameObject);
		}
		else
		{
			gameObject = PoolManager.Instance.Spawn("RankList_Small", this.originalSmall_Obj);
			gameObject.transform.parent = this.rank_Transform;
			float num2 = (this.current_Pos == 0f) ? 465f : (isBigSmallGap ? (this.current_Pos - 280f) : (this.current_Pos - 205f));
			gameObject.transform.localPosition = new Vector3(32f, num2, 0f);
			gameObject.transform.localScale = this.originalSmall_Obj.transform.localScale;
			this.current_Pos = num2;
			this.m_smallSlotObject.Add(gameObject);
		}
		// If several entries are marked as self, the last one becomes currentObj.
		if (info.isSelf)
		{
			this.currentObj = gameObject;
		}
		LeaderboardOneSlot component = gameObject.GetComponent<LeaderboardOneSlot>();
		// SetInfo receives currentType, which decides whether the row shows its points panel or
		// its record panel.
		component.SetInfo(info, this.currentType, rankLevel);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets the tab and scope buttons and the population count for the target type, then stores the
	/// type and rebuilds the list. currentType must be assigned before CheckList, because CheckList
	/// reads it. For hall-of-fame types the count is read by currentSportType, so the sport must
	/// already be chosen and that type's entry must exist.
	/// </summary>
	private void ChangeTab(RankingType targetType)
	{
		switch (targetType)
		{
		case RankingType.GlobalTop:
		case RankingType.Global:
		case RankingType.FriendTop:
		case RankingType.Friend:
			this.SetTabState(this.rankButton_Obj, true);
			this.SetTabState(this.hofButton_Obj, false);
			break;
		case RankingType.GlobalHof:
		case RankingType.FriendHof:
			this.SetTabState(this.rankButton_Obj, false);
			this.SetTabState(this.hofButton_Obj, true);
			break;
		}
		switch (targetType)
		{
		case RankingType.GlobalTop:
		case RankingType.Global:
		case RankingType.GlobalHof:
			this.SetTypeState(this.globalButton_Obj, true);
			this.SetTypeState(this.friendButton_Obj, false);
			break;
		case RankingType.FriendTop:
		case RankingType.Friend:
		case RankingType.FriendHof:
			this.SetTypeState(this.globalButton_Obj, false);
			this.SetTypeState(this.friendButton_Obj, true);
			break;
		}
		switch (targetType)
		{
		case RankingType.GlobalTop:
		case RankingType.Global:
			this.rankCount_Label.text = CSApi.Instance.GetAllRankInfo().globalRankCount.ToString();
			break;
		case RankingType.FriendTop:
		case RankingType.Friend:
			this.rankCount_Label.text = CSApi.Instance.GetAllRankInfo().friendRankCount.ToString();
			break;
		case RankingType.GlobalHof:
		case RankingType.FriendHof:
			this.rankCount_Label.text = CSApi.Instance.GetAllRankInfo().hofRankInfo[targetType][(int)this.currentSportType].count.ToString();
			break;
		}
		this.currentType = targetType;
		this.Reset();
		this.CheckList();
	}

	/// <summary>
	/// The active tab loses its collider so it can't be clicked again, draws above the other tab
	/// and keeps white children. An inactive tab's sprites and labels turn grey.
	/// </summary>
	private void SetTabState(GameObject obj, bool isOn)
	{
		obj.GetComponent<BoxCollider>().enabled = !isOn;
		obj.GetComponent<UIPanel>().depth = (isOn ? 2 : 1);
		foreach (Transform transform in obj.transform)
		{
			if (transform.gameObject.GetComponent<UISprite>() != null)
			{
				transform.gameObject.GetComponent<UISprite>().color = ((!isOn) ? Color.grey : Color.white);
			}
			else if (transform.gameObject.GetComponent<UILabel>() != null)
			{
				transform.gameObject.GetComponent<UILabel>().color = ((!isOn) ? Color.grey : Color.white);
			}
		}
	}

	private void SetTypeState(GameObject obj, bool isOn)
	{
		obj.GetComponent<BoxCollider>().enabled = !isOn;
		foreach (Transform transform in obj.transform)
		{
			if (transform.gameObject.GetComponent<UISprite>() != null)
			{
				// The child named Bg_Sprite swaps its frame sprite and takes a fixed tint when
				// off, instead of plain grey.
				if (transform.name != "Bg_Sprite")
				{
					transform.gameObject.GetComponent<UISprite>().color = ((!isOn) ? Color.grey : Color.white);
				}
				else
				{
					transform.gameObject.GetComponent<UISprite>().spriteName = ((!isOn) ? "Shared_frame_S" : "Ranking_category_BTN");
					transform.gameObject.GetComponent<UISprite>().color = ((!isOn) ? new Color(0.26666668f, 0.3647059f, 0.44313726f, 1f) : Color.white);
				}
			}
			else if (transform.gameObject.GetComponent<UILabel>() != null)
			{
				transform.gameObject.GetComponent<UILabel>().color = ((!isOn) ? Color.grey : Color.white);
			}
		}
	}

	private void ShowSelectSport()
	{
		this.OpenSelectSportBoard();
		this.CreateSportSelect();
	}

	private void CreateSportSelect()
	{
		this.MakeSportSlots();
		this.hofTip_Label.text = GalleTec.Localization.GetString("Rank", "rank_tip_1");
	}

	private void MakeSportSlots()
	{
		int num = 0;
		// Makes one tile per key in the account's sports data. Each key must parse as an integer,
		// because tiles are named by their key and OnClickSelectSport parses that name.
		Dictionary<string, bool>.KeyCollection keys = AccountManager.Instance.SportsData.Keys;
		foreach (string current in keys)
		{
			this.MakeSportSlot(current, num);
			num++;
		}
		this.mSelectSportGrid.Reposition();
	}

	private void MakeSportSlot(string mkey, int mindex)
	{
		GameObject gameObject = PoolManager.Instance.Spawn("LeaderboardSportsSelectobj", this.sprot_Obj);
		gameObject.transform.parent = this.mSelectSportGrid.transform;
		gameObject.transform.name = mkey;
		gameObject.transform.localPosition = this.sprot_Obj.transform.localPosition;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localRotation = this.sprot_Obj.transform.localRotation;
		gameObject.SetActive(true);
		gameObject.GetComponent<LeaderboardSportSelect>().SetSportKindTexture(mkey);
		UIEventListener.Get(gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickSelectSport);
		this.m_sportKindObjets.Add(gameObject);
	}

	private void OnClickSelectSport(GameObject obj)
	{
		// The sport is set before ChangeTab, which reads it for both the count and the list.
		this.currentSportType = (CommonDefine.Game)int.Parse(obj.name);
		this.CloseSelectSportBoardAndReturnBtn();
		this.backToSelectSportButton_Obj.SetActive(true);
		this.isBack = true;
		this.sportKind_Sprite.spriteName = "Icon_s_" + (CommonDefine.Game)int.Parse(obj.name);
		this.ChangeTab(RankingType.GlobalHof);
	}

	private void ChangeToHofTab()
	{
		this.SetTabState(this.rankButton_Obj, false);
		this.SetTabState(this.hofButton_Obj, true);
		this.rank_Obj.SetActive(false);
		this.hof_Obj.SetActive(true);
	}

	private void OnClickFunction(GameObject obj)
	{
		if (obj == this.rankButton_Obj)
		{
			this.CloseSelectSportBoardAndReturnBtn();
			this.SwitchBetweenRankGradeAndSportKind();
			// Returns to the global points list, in the Top or Self view that matches the current
			// display mode.
			switch (this.currentHofType)
			{
			case RankingType.Top:
				this.ChangeTab(RankingType.GlobalTop);
				break;
			case RankingType.Self:
				this.ChangeTab(RankingType.Global);
				break;
			}
		}
		else if (obj == this.hofButton_Obj)
		{
			this.SwitchBetweenRankGradeAndSportKind();
			this.ShowSelectSport();
		}
		else if (obj == this.globalButton_Obj)
		{
			// Within global scope nothing happens. Otherwise the same view reopens in global
			// scope.
			switch (this.currentType)
			{
			case RankingType.GlobalTop:
			case RankingType.Global:
				break;
			case RankingType.FriendTop:
				this.ChangeTab(RankingType.GlobalTop);
				break;
			case RankingType.Friend:
				this.ChangeTab(RankingType.Global);
				break;
			default:
				if (this.currentType == RankingType.FriendHof)
				{
					this.ChangeTab(RankingType.GlobalHof);
				}
				break;
			}
		}
		else if (obj == this.friendButton_Obj)
		{
			switch (this.currentType)
			{
			case RankingType.GlobalTop:
				this.ChangeTab(RankingType.FriendTop);
				break;
			case RankingType.Global:
				this.ChangeTab(RankingType.Friend);
				break;
			default:
				if (this.currentType == RankingType.GlobalHof)
				{
					this.ChangeTab(RankingType.FriendHof);
				}
				break;
			case RankingType.FriendTop:
			case RankingType.Friend:
				break;
			}
		}
		else if (obj == this.displayButton_Obj)
		{
			// Flips between the top view and the around-self view and rebuilds the list, without
			// changing the tab or the count.
			if (this.currentHofType == RankingType.Top)
			{
				this.SetRankingType(RankingType.Self);
			}
			else
			{
				this.SetRankingType(RankingType.Top);
			}
			this.CheckList();
		}
		else if (obj == this.backToSelectSportButton_Obj)
		{
			this.ShowSelectSport();
			this.isBack = false;
		}
	}

	private void OpenSelectSportBoard()
	{
		this.hof_Obj.SetActive(true);
		this.rank_Obj.SetActive(false);
		this.SetTabState(this.rankButton_Obj, false);
		this.SetTabState(this.hofButton_Obj, true);
		this.backToSelectSportButton_Obj.SetActive(false);
		this.isBack = false;
	}

	private void CloseSelectSportBoard()
	{
		this.hof_Obj.SetActive(false);
		this.rank_Obj.SetActive(true);
	}

	private void CloseSelectSportBoardAndReturnBtn()
	{
		// Hides the back button and clears isBack, so the next Escape leaves the panel.
		this.backToSelectSportButton_Obj.SetActive(false);
		this.isBack = false;
		this.CloseSelectSportBoard();
	}
}
