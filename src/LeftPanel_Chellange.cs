/*
 * Runs the challenge screen's matchmaking flow: the player picks a sport, confirms it, waits for
 * an opponent and sees the reveal. mStatus drives the flow: 1 is picking, 2 is a chosen sport
 * awaiting confirm, 3 is waiting for an opponent and 4 is the opponent shown. SetCenterStatus
 * turns that number into the widget layout. In builds one pooled slot per sport. The slot clicks,
 * the buttons and Escape move mStatus between states. A successful GetChallengeInfo callback
 * starts the VS animation, then IntoReady's timed action sequence, which ends in ChangeToReady.
 * OnOut returns the slots to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeftPanel_Chellange : GamePanel
{
	/// <summary>
	/// Two bar objects that are shown together only in status 2.
	/// </summary>
	public GameObject[] Bar_obj = new GameObject[2];
	public GameObject Retuen_btn;
	public GameObject Scanning_obj;
	public GameObject Sprot_obj;
	public UILabel CenterTitle_Label;
	public GameObject Check_obj;
	public UIGrid mGrid;
	public UISprite ChallengeTitle_Sprite;
	public UILabel SubTitle_Label;
	public UILabel SportType_Label;
	public GameObject BotBar_obj;
	public GameObject Cancel_btn;
	public UILabel CancelTitle_Label;
	public GameObject Confirm_btn;
	public UILabel Confirm_Label;
	public GameObject CancelMatch_btn;
	public GameObject CancelMatch_Label;
	public GameObject VS_obj;
	public UILabel VS_Label;
	public GameObject PlayerHead_obj;
	public SimplePlayerControl mPlayerControl;
	public GameObject EnemyHead_obj;
	public SimplePlayerControl mEnemyControl;

	public AudioClip[] msoundeffect = new AudioClip [4];

	/// <summary>
	/// One pooled slot per entry of AccountManager.SportsData, filled by MakeSportSlot at the index
	/// of its key.
	/// </summary>
	private GameObject[] mlist;
	/// <summary>
	/// Screen state read by Update, OnPressFunction and SetCenterStatus; values 1 to 4 match the
	/// steps of the flow.
	/// </summary>
	public int mStatus = 0;
	/// <summary>
	/// Sport index parsed from the clicked slot's name; it is later cast to CommonDefine.Game for
	/// the request and for GameData.
	/// </summary>
	public int NowSelectSprot = 0;
	private bool showWaiting=false;

	public override void In (UnityEngine.Events.UnityAction action = null)
	{
		CancelTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "btn_pair_cancel");
		Confirm_Label.text = GalleTec.Localization.GetString ("Common", "confirm");
		CancelMatch_Label.GetComponent<UILabel>().text = GalleTec.Localization.GetString ("GameMode", "btn_pair_cancel");
		ChallengeTitle_Sprite.spriteName = "Home_challenge_word_"+GalleTec.Localization.GetLanguage();
		ChallengeTitle_Sprite.MakePixelPerfect();

		showWaiting=false;
		MainLobby.Instance.isBotButtonLock = true;
		SubTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_title_1");
		VS_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_3")+".";

		Dictionary<string, bool> msportdata = AccountManager.Instance.SportsData;
		// The array has exactly one entry per sport, so MakeSportSlot can fill it by the loop
		// index.
		mlist = new GameObject[msportdata.Count];

		int index = 0;
		foreach (string mkey in msportdata.Keys)
		{
			MakeSportSlot(mkey, index);
			index+=1;
		}

		// Original positions are recorded only after every slot exists, because each MakeSportSlot
		// call repositions the grid. Recording inside the first loop would store positions from
		// before later slots moved the layout.
		foreach (GameObject mobj in mlist)
		{
			mobj.GetComponent<SportSelectControl>().SetOriPosition(mobj.transform.localPosition);
		}

		mStatus = 1;
		SetCenterStatus(mStatus);
		Scanning_obj.SetActive(true);
		mEnemyControl.ClosePlayer();
		MainLobby.Instance.inChallenge = true;
		base.In(action);
	}

	protected override void OnIn ()
	{
		if(MainLobby.Instance.IsTeaching)
		{
			MainLobby.Instance.NextTutorial();
		}
	}
	protected override void OnOut ()
	{
		mPlayerControl.PlayerHead_Texture.mainTexture = null;
		mEnemyControl.PlayerHead_Texture.mainTexture = null;
		Scanning_obj.SetActive(false);

		foreach (GameObject mobj in mlist)
		{
			PoolManager.Instance.Despawn("SportsSelectobj", mobj);
			UIEventListener.Get (mobj).onPress -= OnPressFunction;
			UIEventListener.Get (mobj).onClick -= OnClickSportFunction;
		}
		
		Resources.UnloadUnusedAssets ();
	}

	void Start ()
	{
		UIEventListener.Get (Retuen_btn).onClick += this.OnClickFunction;
		UIEventListener.Get (Cancel_btn).onClick += this.OnClickFunction;
		UIEventListener.Get (Confirm_btn).onClick += this.OnClickFunction;
		UIEventListener.Get (CancelMatch_btn).onClick += this.OnClickFunction;
	}

	void Update ()
	{
		// Escape is ignored unless this panel has focus. In status 2 it backs out to sport
		// picking. In status 1 or 3 it asks before leaving. In status 4 it does nothing.
		if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPanel.isFocus) {
			if (mStatus == 2)
			{
				mStatus = 1;
				SetCenterStatus(mStatus);
				foreach (GameObject mobj in mlist)
				{
					mobj.GetComponent<SportSelectControl>().BackOriginPosition();
				}
				SubTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_title_1");
			}
			else if (mStatus == 1 || mStatus == 3)
			{
				// Only the first action, ClosePanel, is attached; the second choice has no action.
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString ("Common", "game_challenge"), GalleTec.Localization.GetString ("GameMode", "challenge_exit"), new UnityEngine.Events.UnityAction[]{ 
					new UnityEngine.Events.UnityAction(ClosePanel), null });
			}
		}
	}

	IEnumerator point()
	{
		VS_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_3")+".";
		yield return new WaitForSeconds (0.4f);
		VS_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_3")+"..";
		yield return new WaitForSeconds (0.4f);
		VS_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_3")+"...";
		yield return new WaitForSeconds (0.4f);
		StartCoroutine ("point");
	}

	private void MakeSportSlot(string mkey, int mindex)
	{
		GameObject mobj = PoolManager.Instance.Spawn("SportsSelectobj", Sprot_obj);
		mobj.transform.parent = mGrid.transform;
		mobj.transform.name = mkey;
		mobj.transform.localPosition = Sprot_obj.transform.localPosition;
		mobj.transform.localScale = new Vector3(1f, 1f, 1f);
		mobj.transform.localRotation = Sprot_obj.transform.localRotation;
		mobj.SetActive(true);
		mobj.GetComponent<SportSelectControl>().SetBackLight(false);
		mobj.GetComponent<SportSelectControl>().SetMainTexture(mkey);

		AudioClip mAudioClip = new AudioClip();
		// Chooses the slot's sound clip by sport key; keys not listed keep the clip created just
		// above.
		switch(mkey)
		{
		case "0":
			mAudioClip = msoundeffect[1];
			break;
		case "1":
			mAudioClip = msoundeffect[2];
			break;
		case "2":
			mAudioClip = msoundeffect[4];
			break;
		case "5":
			mAudioClip = msoundeffect[0];
			break;
		case "13":
			mAudioClip = msoundeffect[3];
			break;
		}
		mobj.GetComponent<BGAPlayer>().bgaAudioClip = mAudioClip;
		mlist[mindex] = mobj;

		UIEventListener.Get (mobj).onPress += this.OnPressFunction;
		UIEventListener.Get (mobj).onClick += this.OnClickSportFunction;
		mGrid.Reposition();
	}

	private void OnPressFunction(GameObject btn, bool isPress)
	{
		foreach (GameObject mobj in mlist)
		{
			if (mobj == btn && isPress)
			{
				mobj.GetComponent<SportSelectControl>().SetBackLight(true);
			}
			else if (mobj == btn && !isPress && mStatus == 1)
			{
				mobj.GetComponent<SportSelectControl>().SetBackLight(false);
			}
		}
	}

	private void OnClickSportFunction(GameObject btn)
	{
		foreach (GameObject mobj in mlist)
		{
			if (mobj == btn)
			{
				mobj.GetComponent<SportSelectControl>().ShowBigObject();
				mobj.GetComponent<SportSelectControl>().SetBackLight(true);
				SportType_Label.text = GalleTec.Localization.GetString("Common", CommonDefine.s_sportname[int.Parse(mobj.transform.name)]);
				NowSelectSprot = int.Parse(mobj.transform.name);
				mStatus = 2;
				SetCenterStatus(mStatus);
			}
			else
			{
				mobj.GetComponent<SportSelectControl>().HideObject();
			}
		}
	}

	private void OnClickFunction(GameObject btn)
	{
		if (btn == Cancel_btn)
		{
			// Cancel returns to picking and moves every slot back to the position saved in In.
			mStatus = 1;
			SetCenterStatus(mStatus);
			foreach (GameObject mobj in mlist)
			{
				mobj.GetComponent<SportSelectControl>().BackOriginPosition();
			}
			SubTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_title_1");
		}
		else if (btn == Confirm_btn)
		{
			// Sends the challenge request for the chosen sport. mStatus stays 2 until
			// OnGetChallenge reports success.
			CSApi.Instance.GetChallengeInfo((CommonDefine.Game)NowSelectSprot, 1 , OnGetChallenge, null);
			SubTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_title_2");
			if(MainLobby.Instance.IsTeaching)
			{
				MainLobby.Instance.NextTutorial();
			}
		}
		else if (btn == Retuen_btn)
		{
			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString ("Common", "game_challenge"), GalleTec.Localization.GetString ("GameMode", "challenge_exit"), new UnityEngine.Events.UnityAction[]{ 
				new UnityEngine.Events.UnityAction(ClosePanel), null });
		}
		else if (CancelMatch_btn == btn)
		{
			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString ("Common", "game_challenge"), GalleTec.Localization.GetString ("GameMode", "challenge_exit"), new UnityEngine.Events.UnityAction[]{ 
				new UnityEngine.Events.UnityAction(ClosePanel), null });
			// Stops the reveal sequence as soon as the button is pressed, before the prompt is
			// answered.
			CocosAction.StopAllActions (gameObject);
		}
	}

	public void OnGetChallenge (bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			foreach (GameObject mobj2 in mlist)
			{
				mobj2.GetComponent<SportSelectControl>().HideObject();
			}
			mStatus = 3;
			MainLobby.Instance.ChallengeSportType = NowSelectSprot;
			// Records the opponent uid from the info CSApi stored for this request.
			ChallengeManager.Instance.SetNewChallengeInfo(CSApi.Instance.GetGetChallengeInfo().uid);
			SetCenterStatus(mStatus);
			UnityEngine.Events.UnityAction mTask1 = new UnityEngine.Events.UnityAction (IntoReady);
			// IntoReady runs only after the "vsmatch" animation finishes.
			PlayAnimation ("vsmatch", mTask1);
			mPlayerControl.SetPlayerInfo(AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country, null);
		}
	}

	public void IntoReady()
	{
		VS_Label.gameObject.SetActive (true);
		StartCoroutine ("point");

		SetCancelBtnOpen (true);

		CocosAction.RunAction( gameObject, 
		                      CCSequence.Create(
						CCDelayTime.Create(Random.Range(1, 4)),
			                    CCSetActive.Create( EnemyHead_obj, true),
						CCSetScale.Create( VS_Label.gameObject, new Vector3(0f, 0f, 0f)),
						CCCallFunc.Create(gameObject, "ShowChallenge"),
						CCEaseBackOut.Create( CCScaleTo.Create( VS_Label.gameObject, 0.8f, new Vector3(1f, 1f, 1f))),		        
						CCDelayTime.Create(1.4f),
						CCCallFunc.Create(gameObject, "SetCancelBtnOpen", false),

						CCCallFunc.Create(gameObject, "ChangeToReady")
						));


	}

	public void SetCancelBtnOpen(bool ison)
	{
		CancelMatch_btn.GetComponent<BoxCollider> ().enabled = ison;
	}

	public void ShowChallenge()
	{
		mStatus = 4;
		SetCenterStatus(mStatus);
		StopCoroutine ("point");
		VS_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_4");
		mEnemyControl.SetPlayerInfo(CSApi.Instance.GetGetChallengeInfo().profileURL, CSApi.Instance.GetGetChallengeInfo().country, null);
	}

	public void ChangeToReady()
	{
		GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Challenge);
		GameData.Instance.CurrentGame = (CommonDefine.Game)NowSelectSprot;
		MainLobby.Instance.ShowChallengeReady();
	}
	public void ClosePanel()
	{
		// Leaving stops a pending reveal sequence, so ChangeToReady cannot fire after the panel is left.
		CocosAction.StopAllActions (gameObject);
		MainLobby.Instance.isBotButtonLock = false;
		MainLobby.Instance.inChallenge = false;
		// Returns to the character screen when its bottom button's collider is disabled, and to
		// the home screen otherwise.
		if (!MainLobby.Instance.mBotpanel_Lobby.btn_char.GetComponent<BoxCollider> ().enabled)
		{
			MainLobby.Instance.ShowChar();
		}
		else
		{
			MainLobby.Instance.ShowHome();
		}
	}

	public void SetCenterStatus(int status)
	{
		if (status == 1)
		{
			CenterTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_1");
			SportType_Label.gameObject.SetActive(false);
			Check_obj.SetActive(false);
			BotBar_obj.SetActive(false);
			Bar_obj[0].SetActive(false);
			Bar_obj[1].SetActive(false);
			VS_obj.SetActive(false);
			PlayerHead_obj.SetActive(false);
			EnemyHead_obj.SetActive(false);
			CancelMatch_btn.SetActive(false);
			mGrid.Reposition();
		}
		else if (status == 2)
		{
			CenterTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_2");
			SportType_Label.gameObject.SetActive(true);
			Check_obj.SetActive(false);
			BotBar_obj.SetActive(true);
			Bar_obj[0].SetActive(true);
			Bar_obj[1].SetActive(true);
			VS_obj.SetActive(false);
			PlayerHead_obj.SetActive(false);
			EnemyHead_obj.SetActive(false);
			CancelMatch_btn.SetActive(false);
			// The tutorial moves forward on entering status 2, whether that came from a slot click
			// or not.
			if(MainLobby.Instance.IsTeaching)
			{
				MainLobby.Instance.NextTutorial();
			}
		}
		else if (status == 3)
		{
			CenterTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_3");
			VS_obj.SetActive(true);
			PlayerHead_obj.SetActive(true);
			EnemyHead_obj.SetActive(true);
			SportType_Label.gameObject.SetActive(false);
			Check_obj.SetActive(false);
			BotBar_obj.SetActive(false);
			Bar_obj[0].SetActive(false);
			Bar_obj[1].SetActive(false);
			CancelMatch_btn.SetActive(true);
		}
		else if (status == 4)
		{
			CenterTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_tip_4");
			Check_obj.SetActive(true);
			CancelMatch_btn.SetActive(false);
		}
	}
}
