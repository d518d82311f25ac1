/*
 * Shows a countdown popup for a tournament or friendly room, and on confirm starts a game in the
 * same league. Each frame, Update reads the remaining seconds from a named timer chosen by the
 * current sport league and writes them as minutes and seconds. Confirm sets the game mode and
 * league, takes the current game from that league's sport type, and calls StartGame with the
 * selected consumable plus the character and equipment stored for that game. Any other button
 * closes the popup.
 */
using UnityEngine;
using GalleTec;
using System;
public class PopPanel_TournamentTip : GamePanel
{
	public GameObject Close_btn;
	public GameObject Cancel_btn;
	public UILabel Cancel_Label;
	public GameObject Confirm_btn;
	public UILabel Confirm_Label;
	public UILabel Title_Label;
	public UILabel Des_Label;
	public UILabel Time_Label;

	void Start()
	{
		UIEventListener.Get(Cancel_btn).onClick += OnClickFunction;
		UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
		UIEventListener.Get(Close_btn).onClick += OnClickFunction;
	}

	void Update()
	{
		// When the league is neither Tournament nor Friend, the interval stays 0 and the label
		// shows 00:00.
		double _time = 0.0f;
		if(GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Tournament)
		{
			_time = GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time");
		}else if(GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Friend){
			_time = GalleTec.Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime");
		}
		// Adding the interval to now and subtracting now again yields a span of that many seconds.
		// Only its minute and second parts are printed, so 125 seconds shows 02:05.
		DateTime sum = DateTime.Now.AddSeconds(_time);
		var timeSpan = sum.Subtract (DateTime.Now);
		
		Time_Label.text = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
	}
	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		InitialText();
		base.In (action);
	}
	protected override void OnIn()
	{
		
	}
	protected override void OnOut()
	{
		
	}

	void InitialText()
	{
		// The label starts at 00:00 until the next Update writes the timer.
		Time_Label.text = "00:00";
		Title_Label.text = Localization.GetString("Common", "system");
		Cancel_Label.text = Localization.GetString("Common", "cancel");
		Confirm_Label.text = Localization.GetString("Common", "confirm");

		Des_Label.text = Localization.GetString("GameMode", "integral_readytoend_desc");
	}

	public void OnClickFunction(GameObject btn)
	{
		if(btn == Confirm_btn)
		{
			if(GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Tournament)
			{
				GameData.Instance.ChangeGameMode( GameData.GameMode.Default );
				// The sport type from the tournament info is cast to the game enum, which then
				// indexes the current character and equipment arrays.
				GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetTournamentInfo().sportType;
				GameData.Instance.ChangeGameSportLeague( CommonDefine.GameSportLeague.Tournament );
				MainLobby.Instance.StartGame ( GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague,
				                              ConsumeItemManager.Instance.GetSelected(),
				                              CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id,
				                              CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame].uid);
			}else if(GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Friend){
				GameData.Instance.ChangeGameMode( GameData.GameMode.Friend );
				GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetFriendlyRoomInfo().SportType;
				GameData.Instance.ChangeGameSportLeague( CommonDefine.GameSportLeague.Friend );
				MainLobby.Instance.StartGame ( GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague,
				                              ConsumeItemManager.Instance.GetSelected(),
				                              CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id,
				                              CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame].uid);
			}

		}else{
			// Cancel, Close or any other sender closes the popup.
			ClosePopup();
		}
	}

}
