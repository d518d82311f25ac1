/*
 * Shows daily missions on page 0 and achievements on page 1 in one popup. In hides the lobby
 * mission tip and fetches daily task data. Once the data arrives, it builds the list and opens the
 * panel. The tab buttons switch nowPage and rebuild the list through MakeList. Rows are pooled
 * "MissionList" objects kept in m_slotObjects, which is emptied before every rebuild and when the
 * panel goes out. On page 0, Update draws a refresh countdown from the
 * "DailyTasksInfo.RefreshTime" timer that MakeList schedules.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using GalleTec;

/// <summary>
/// pop mission panel.
/// Mission list and achievebment
/// both in this pop panel.
/// </summary>
public class PopPanel_Mission : GamePanel {
	#region Public Variables
	/// <summary>
	/// The title label.
	/// </summary>
	public UILabel 					Title_Label;
	/// <summary>
	/// The close button.
	/// </summary>
	public GameObject				mClose_btn;
	/// <summary>
	/// The mission button.
	/// </summary>
	public GameObject				mMission_btn;
	/// <summary>
	/// The mission black cover gameobject.
	/// and sprite.
	/// shoing different color depend on parent
	/// difference.
	/// </summary>
	public GameObject				MissionBlack_obj;
	public UISprite					MissionBg_Sprite;
	/// <summary>
	/// The mission label.
	/// </summary>
	public UILabel					mission_label;
	/// <summary>
	/// The achevement button.
	/// </summary>
	public GameObject				Acheievement_btn;
	/// <summary>
	/// The achevement bg sprite and
	/// gameobject.
	/// </summary>
	public UISprite					AchevementBg_Sprite;
	public GameObject				AchevementBlack_obj;
	/// <summary>
	/// The achevement label.
	/// </summary>
	public UILabel					achievement_label;
	/// <summary>
	/// The mission center.
	/// </summary>
	public GameObject				MissionCenter;
	/// <summary>
	/// 固定顯示在列表上方的 Missionslot，用來顯示 missionType 為 4 的任務.
	/// </summary>
	public MissionSlot				ConstMissionSlot;
	// 任務列表的 grid.
	public UIGrid					Mission_Grid;
	// 任務列表物件, 需透過 ObjectPool 獲取.
	public GameObject				Mission_obj;
	/// <summary>
	/// The timer label.
	/// </summary>
	public UILabel					Timer_Label;
	/// <summary>
	/// The now page.
	/// </summary>
	public int						nowPage;
	#endregion
	#region Private Variables
	/// <summary>
	/// The m_slot objects.
	/// </summary>
	List<GameObject> 				m_slotObjects = new List<GameObject>();
	/// <summary>
	/// The missionparent_ gridpos.
	/// the position is for changing the panel position.
	/// </summary>
	private Vector3 				Missionparent_Gridpos;
	/// <summary>
	/// The checkmakedone.
	/// </summary>
	private bool					checkmakedone;
	#endregion
	#region Mono Functions

	public override void In (UnityAction action=null) {
        MainLobby.Instance.mTopPanel.missionTip_obj.SetActive(false);
		nowPage 						= 0;
		// Captured before any rebuild so that MakeList, OnIn and OnOut can put the scroll panel
		// back where it started.
		Missionparent_Gridpos 			= Mission_Grid.transform.parent.localPosition;
		// The caller's action travels as the request's user data and comes back as mobj in
		// OnDailyTaskInfo.
		CSApi.Instance.DailyTasksInfo (OnDailyTaskInfo, action);
	}

	void OnDailyTaskInfo (bool isSuccess, object mobj) {
		

		// If the request fails, the popup is closed without calling base.In, so the caller's
		// action is not passed on from here.
		if (isSuccess) {
			MakeList ();
			base.In ((UnityAction)mobj);
		} else {
			ClosePopup ();
		}
	}

	/// <summary>
	/// Resets the scroll panel to the same page-0 layout that MakeList uses.
	/// </summary>
	protected override void OnIn(){
		Mission_Grid.transform.parent.GetComponent<UIPanel>().clipOffset 		= 	new Vector2(0,70f);
		Mission_Grid.transform.parent.GetComponent<UIPanel>().baseClipRegion	=	new Vector4(0,0,865,840);

		Mission_Grid.transform.parent.transform.localPosition 					= 	Missionparent_Gridpos;
		Mission_Grid.transform.localPosition									=	new Vector3(-21f, 556f, 0f);
	}

	/// <summary>
	/// Make the mission or achievement list slots.
	/// </summary>
	public void MakeList()
	{
		Debug.Log("Into Make List");
		// Page 0 clips to 865 by 840 with offset 70 and places the grid at y 556. Page 1 grows the
		// clip to 1080 high with offset 185 and moves the grid to y 785, and ConstMissionSlot is
		// hidden on that page.
		if(nowPage == 0){
			Mission_Grid.transform.parent.GetComponent<UIPanel>().clipOffset 		= 	new Vector2(0,70f);
			Mission_Grid.transform.parent.GetComponent<UIPanel>().baseClipRegion	=	new Vector4(0,0,865,840);
			
			Mission_Grid.transform.parent.transform.localPosition 					= 	Missionparent_Gridpos;
			Mission_Grid.transform.localPosition									=	new Vector3(-21f, 556f, 0f);
		}else{
			Mission_Grid.transform.parent.GetComponent<UIPanel>().clipOffset 		= 	new Vector2(0,185f);
			Mission_Grid.transform.parent.GetComponent<UIPanel>().baseClipRegion	=	new Vector4(0,0,865,1080);
			
			Mission_Grid.transform.parent.transform.localPosition 					= 	Missionparent_Gridpos;
			Mission_Grid.transform.localPosition									=	new Vector3(-21f, 785f, 0f);
		}
		// Returns the previous rows to the pool before building new ones. Without this step, the
		// old rows would stay in the grid next to the new ones.
		foreach (GameObject _go in m_slotObjects){
			PoolManager.Instance.Despawn("MissionList", _go);
		}
		m_slotObjects.Clear ();
		Debug.Log ("m_slotObjects Clear  ==" + m_slotObjects.Count);
		if(nowPage == 0)
		{
			ConstMissionSlot.gameObject.SetActive (true);
			CSApi.DailyTask taskInfo = CSApi.Instance.GetDailyTaskInfo ();
			// Tasks of missionType 4 go to the fixed slot, so if there are several, the last one
			// wins. Type 1 tasks get pooled rows, and every other type is skipped.
			for (int i = 0; i < taskInfo.mTask.Count; i++) {
				if(taskInfo.mTask[i].missionType == 4)
					ConstMissionSlot.SetMissionInfo(taskInfo.mTask[i], 1);
				else if (taskInfo.mTask[i].missionType == 1)
					MakeMissionSlot(taskInfo.mTask[i], 1);
			}

			// Update reads this timer back with GetTimerInterval to draw the countdown.
			GalleTec.Utilities.ScheduleTimer("DailyTasksInfo.RefreshTime", taskInfo.surplusSeconds);
		}else if(nowPage == 1){
			ConstMissionSlot.gameObject.SetActive (false);
			CSApi.DailyTask achieveInfo = CSApi.Instance.GetDailyTaskInfo ();
			// Page 1 shows completed over total here. Update only rewrites Timer_Label on page 0,
			// so this text stays.
			Timer_Label.text =  GalleTec.Localization.GetString("Mission", "mission_tip_2", achieveInfo.completeCount, achieveInfo.totalCount);
			for (int i = 0; i < achieveInfo.mAchievement.Count; i++) {
				// Type 2 makes MissionSlot gray the icon of unfinished achievements.
				MakeMissionSlot(achieveInfo.mAchievement[i], 2);
			}

			GalleTec.Utilities.ScheduleTimer("DailyTasksInfo.RefreshTime", achieveInfo.surplusSeconds);
		}

		// The active tab gets "Menu_BTN" and no black cover. The other tab gets the pressed sprite
		// and its cover.
		MissionBg_Sprite.spriteName			=	(nowPage == 0)?"Menu_BTN":"Menu_BTN_Press";
		AchevementBg_Sprite.spriteName		= 	(nowPage == 1)?"Menu_BTN":"Menu_BTN_Press";
		MissionBlack_obj.SetActive(nowPage != 0);
		AchevementBlack_obj.SetActive (nowPage != 1);
	}

	/// <summary>
	/// Sets the daily mission info.
	/// </summary>
	public void SetDailyMissionInfo()
	{
		// Refreshes only the fixed missionType 4 slot and leaves the pooled rows untouched.
		// MissionSlot calls it after a bonus is claimed.
		CSApi.DailyTask taskInfo = CSApi.Instance.GetDailyTaskInfo ();
		for (int i = 0; i < taskInfo.mTask.Count; i++) {
			if(taskInfo.mTask[i].missionType == 4)
				ConstMissionSlot.SetMissionInfo(taskInfo.mTask[i], 1);
		}
	}

	/// <summary>
	/// Updates the timer.
	/// </summary>
	public void UpdateTimer()
	{
		// On page 0, Update overwrites this text on the next frame with the countdown.
		CSApi.DailyTask achieveInfo = CSApi.Instance.GetDailyTaskInfo ();
		Timer_Label.text =  GalleTec.Localization.GetString("Mission", "mission_tip_2", achieveInfo.completeCount, achieveInfo.totalCount);
	}


	/// <summary>
	/// Puts the grid at y 327; OnIn sets it back to 556 the next time the panel opens.
	/// </summary>
	protected override void OnOut(){
		Mission_Grid.transform.parent.GetComponent<UIPanel>().clipOffset 		= 	new Vector2(0,70f);
		Mission_Grid.transform.parent.GetComponent<UIPanel>().baseClipRegion	=	new Vector4(0,0,865,840);
		
		Mission_Grid.transform.parent.transform.localPosition 					= 	Missionparent_Gridpos;
		Mission_Grid.transform.localPosition									=	new Vector3(-21f, 327f, 0f);
		foreach (GameObject _go in m_slotObjects){
			PoolManager.Instance.Despawn("MissionList", _go);
		}
		m_slotObjects.Clear ();
		// The flag turns true for any unclaimed task whose reach_Point has met complete_Point, in
		// daily tasks, achievements or mRegular; for example, reach 5 of 5 with isReceive 0. The
		// lobby tip is only hidden here, never shown.
		bool checkmissioncomplete = false;
		foreach(CSApi.Task taskData in CSApi.Instance.GetDailyTaskInfo().mTask)
		{
			if(taskData.complete_Point <= taskData.reach_Point && taskData.isReceive == 0)
			{
				checkmissioncomplete = true;
			}
		}
		
		foreach(CSApi.Task taskData in CSApi.Instance.GetDailyTaskInfo().mAchievement)
		{
			if(taskData.complete_Point <= taskData.reach_Point && taskData.isReceive == 0)
			{
				checkmissioncomplete = true;
			}
		}

		foreach(CSApi.Task taskData in CSApi.Instance.GetDailyTaskInfo().mRegular){
			if(taskData.complete_Point <= taskData.reach_Point && taskData.isReceive == 0)
			{
				checkmissioncomplete = true;
			}
		}
		if (!checkmissioncomplete) {
			MainLobby.Instance.mTopPanel.missionTip_obj.SetActive(false);
		}
	}

	/// <summary>
	/// Does the same despawn as MakeList and OnOut, without touching the layout.
	/// </summary>
	public void ClearList()
	{
		foreach (GameObject _go in m_slotObjects){
			PoolManager.Instance.Despawn("MissionList", _go);
		}
		m_slotObjects.Clear ();
	}

	/// <summary>
	/// Make the mission slot.
	/// </summary>
	/// <param name="minfo">Minfo.</param>
	private void MakeMissionSlot(CSApi.Task minfo, int type) {
		// Setting the parent keeps the world position, so the template's local position, scale and
		// rotation are copied afterwards.
		GameObject _go 				= 	PoolManager.Instance.Spawn("MissionList", Mission_obj);
		_go.transform.parent 		= 	Mission_Grid.transform;
		_go.transform.localPosition = 	Mission_obj.transform.localPosition;
		_go.transform.localScale 	= 	Mission_obj.transform.localScale;
		_go.transform.localRotation = 	Mission_obj.transform.localRotation;
		_go.name					=	minfo.mission_Index.ToString();
		_go.SetActive (true);
		_go.GetComponent<MissionSlot>().SetMissionInfo(minfo, type);
		
		m_slotObjects.Add(_go);
		
		// The grid is repositioned after each row, so a list of n rows repositions n times.
		Mission_Grid.IntReposition ();
	}
	
	/// <summary>
	/// All three buttons share one handler, which tells them apart by the clicked object.
	/// </summary>
	void Start () {
		#region UIEventListener
		UIEventListener.Get(mMission_btn).onClick 	+= 		OnClickFunction;
		UIEventListener.Get(Acheievement_btn).onClick 	+= 		OnClickFunction;
		UIEventListener.Get(mClose_btn).onClick		+=		OnClickFunction;

		#endregion

		InitialText();
	}
	
	/// <summary>
	/// Initials the text.
	/// </summary>
	void InitialText()
	{
		mission_label.text 			= 		GalleTec.Localization.GetString("Mission", "mission_daily");
		achievement_label.text 		= 		GalleTec.Localization.GetString("Mission", "mission_achievement");
		Title_Label.text			=		GalleTec.Localization.GetString("Mission", "mission_title");
	}
	
	void Update () {	
		// Escape closes the popup only when it is the current pop panel and IsTeaching is false.
		if (Input.GetKeyDown(KeyCode.Escape) && !MainLobby.Instance.IsTeaching)
		{
			if(GamePanelManager.Instance.CurrentPopPanel == this)
				ClosePopup();
		}

		if (nowPage == 0) {
			// sec is the time left on the timer. Adding it to DateTime.Now and subtracting again
			// turns it into a TimeSpan, so 3725 seconds shows 01, 02 and 05. span.Hours drops
			// whole days, so 90000 seconds shows 01 hour.
			double sec = Utilities.GetTimerInterval ("DailyTasksInfo.RefreshTime");
			
			DateTime refreshTime = DateTime.Now.AddSeconds (sec);
			TimeSpan span = refreshTime.Subtract (DateTime.Now);
			
			Timer_Label.text =  
				GalleTec.Localization.GetString("Mission", "mission_time")  
					+ Localization.GetString("Common", "time_hr", span.Hours.ToString ("00")) 
					+  Localization.GetString("Common", "time_min", span.Minutes.ToString ("00")) 
					+  Localization.GetString("Common", "time_sec", span.Seconds.ToString ("00"));
		}
	}
	

	private void OnClickFunction(GameObject mbtn)
	{
		if(mbtn == mClose_btn) {
			ClosePopup();
		}else if(mbtn == mMission_btn){
			// Clicking the tab of the page already shown does nothing, so the list is not rebuilt.
			if(nowPage != 0){
				nowPage = 0;
				MakeList ();
			}
		}else if(mbtn == Acheievement_btn){
			if(nowPage != 1){
				nowPage = 1;
				MakeList ();
			}
		}
	}
	#endregion
}
