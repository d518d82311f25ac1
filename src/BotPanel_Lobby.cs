/*
 * Bottom navigation bar of the lobby with five buttons (home, character, shop, rank, friend) at
 * page indices 0 to 4. Clicks go through OnClickFunction, which opens the page on MainLobby and
 * calls ChangeBtnStatus to restyle and reposition the buttons. While the bar is locked during a
 * challenge, a click asks for confirmation instead, and the Show helpers clear the challenge and
 * the lock before switching.
 */
using UnityEngine;

public class BotPanel_Lobby : GamePanel {

	public GameObject btn_home;
	public GameObject btn_char;
	public GameObject btn_shop;
	public GameObject btn_rank;
	public GameObject btn_friend;

	public UILabel btnhome_Label;
	public UILabel btnchar_Label;
	public UILabel btnshop_Label;
	public UILabel btnrank_Label;
	public UILabel btnfriend_Label;

	/// <summary>
	/// Indexed by page number. ChangeBtnStatus walks it against the columns of openPositionX, so it
	/// needs five entries.
	/// </summary>
	public BotButtonStatus[] mBtnStatus= new BotButtonStatus[5];
	/// <summary>
	/// The row is the selected page and the column is the button. For page 2 the buttons move to x
	/// -444, -255, 3, 261 and 448, which leaves a wider gap around the selected button.
	/// </summary>
	public int[,] openPositionX = new int[,]{{-371,-112,74,261,448},{-444,-185,74,261,448},{-444,-255,3,261,448},{-444,-255,-68,190,448},{-444,-255,-68,118,377}};
	/// <summary>
	/// Starts at -1 so that the first ChangeBtnStatus(0) from Start is never skipped as the current
	/// page.
	/// </summary>
	public int m_NowPage = -1;
	void Awake(){
		UIEventListener.Get (btn_home).onClick += this.OnClickFunction;
		UIEventListener.Get (btn_char).onClick += this.OnClickFunction;
		UIEventListener.Get (btn_shop).onClick += this.OnClickFunction;
		UIEventListener.Get (btn_rank).onClick += this.OnClickFunction;
		UIEventListener.Get (btn_friend).onClick += this.OnClickFunction;
	}

	// Use this for initialization
	void Start () {
		ChangeBtnStatus(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Labels are localized again on every entry, before the base panel transition runs.
	/// </summary>
	public override void In(UnityEngine.Events.UnityAction action = null) {
		InitialText();
		base.In(action);
	}

	protected override void OnIn()
	{
	}

	private void InitialText(){
		btnhome_Label.text = GalleTec.Localization.GetString("Common", "home");
		btnchar_Label.text = GalleTec.Localization.GetString("Common", "readyroom");
		btnshop_Label.text = GalleTec.Localization.GetString("Common", "store");
		btnrank_Label.text = GalleTec.Localization.GetString("Common", "community");
		btnfriend_Label.text = GalleTec.Localization.GetString("Common", "friend");
	}

	#region Button Operate
	public void OnClickFunction(GameObject btn){
		// Normal navigation happens only when no panel transition is running and the bar is not
		// locked.
		if(!GamePanelManager.Instance.inTransition && !MainLobby.Instance.isBotButtonLock){
		if(btn==btn_rank){
			MainLobby.Instance.ShowLeaderboard();
			ChangeBtnStatus(3);
		}else if(btn==btn_home){
			MainLobby.Instance.ShowHome();
			ChangeBtnStatus(0);
		}else if(btn==btn_char){
			MainLobby.Instance.ShowChar();
			ChangeBtnStatus(1);
		}else if(btn==btn_friend){
			MainLobby.Instance.ShowFriend();
			ChangeBtnStatus(4);
		}else if(btn==btn_shop){
			MainLobby.Instance.ShowShop(0);
			ChangeBtnStatus(2);
		}
		}else if(!GamePanelManager.Instance.inTransition && MainLobby.Instance.inChallenge){
			if(btn==btn_rank){
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "game_challenge") , GalleTec.Localization.GetString("GameMode", "challenge_exit"),new UnityEngine.Events.UnityAction[]{ShowLeaderboard , null});
			}else if(btn==btn_home){
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "game_challenge") , GalleTec.Localization.GetString("GameMode", "challenge_exit"),new UnityEngine.Events.UnityAction[]{ShowHome , null});
			}else if(btn==btn_char){
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "game_challenge") , GalleTec.Localization.GetString("GameMode", "challenge_exit"),new UnityEngine.Events.UnityAction[]{ShowChar , null});
			}else if(btn==btn_friend){
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "game_challenge") , GalleTec.Localization.GetString("GameMode", "challenge_exit"),new UnityEngine.Events.UnityAction[]{ShowFriend , null});
			}else if(btn==btn_shop){
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "game_challenge") , GalleTec.Localization.GetString("GameMode", "challenge_exit"),new UnityEngine.Events.UnityAction[]{ShowShop , null});
			}
		}

	}

	/// <summary>
	/// Confirmed exit from a challenge: opens home, then clears inChallenge and the lock so that
	/// later clicks take the normal path.
	/// </summary>
	private void ShowHome(){
		MainLobby.Instance.ShowHome();
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
		ChangeBtnStatus(0);
	}

	private void ShowLeaderboard(){
		MainLobby.Instance.ShowLeaderboard();
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
		ChangeBtnStatus(3);
	}

	private void ShowChar(){
		MainLobby.Instance.ShowChar();
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
		ChangeBtnStatus(1);
	}
	private void ShowShop(){
		MainLobby.Instance.ShowShop(0);
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
		ChangeBtnStatus(2);
	}
	private void ShowFriend(){
		MainLobby.Instance.ShowFriend();
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
		ChangeBtnStatus(4);
	}
	/// <summary>
	/// A repeat of the current page is ignored. Otherwise the selected button is switched on with
	/// its collider disabled so it cannot be clicked again. The other buttons are switched off and
	/// made clickable, and every button slides over 0.3 s to its x from the nowPage row.
	/// </summary>
	public void ChangeBtnStatus(int nowPage){
		if(m_NowPage!=nowPage){
			m_NowPage = nowPage;
			for(int A = 0 ; A < mBtnStatus.Length ; A ++){
				if(A==nowPage)
				{
					mBtnStatus[A].setOnOff(true);
					mBtnStatus[A].gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					mBtnStatus[A].setOnOff(false);
					mBtnStatus[A].gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				CocosAction.RunAction(this.gameObject,
			                      CCEaseBackOut.Create(
					CCMoveTo.Create(mBtnStatus[A].gameObject,0.3f,new Vector2(openPositionX[nowPage,A],0),CCCoordinate.Local)
				));
			}
		}
	}
	void setPosition(GameObject mobj){

	}
	#endregion
}
