/*
 * Shows the result of a friend challenge: the player's score beside the friend's, the coins and
 * experience earned, and buttons that all lead to the end-game scene. SetGameSystemBase must be
 * called before In, because In and InitialText read scores, bonuses and rewards from that object.
 * In fills the texts and both score panels. OnIn then runs one timed animation that slides the
 * panels in, starts the score rolls, decides the winner, slides in the reward bars, starts the
 * experience fade in Update and finally brings in the buttons.
 */
using UnityEngine;
using CSProtocol;
using CSProtocol.Constant;
using GalleTec.IAP;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopPanel_CompetitionResult : GamePanel
{
	public GameObject Confirm_Btn;
	public UILabel Confirm_Label;
	public GameObject Facebook_Btn;
	public UILabel Facebook_Label;
	public GameObject Reward_Btn;
	public UILabel Reward_Label;
	public UILabel ResultTitle_Label;

	public ChallengeResultControl myControl;
	public CompetitionResult EnemyControl;

	public GameObject MoneyBar_obj;
	public UILabel MoneyBarTitle_Label;
	public GameObject MoneyBonus_obj;
	public UILabel MoneyBonus_Label;
	public UILabel MoneyGain_Label;
	
	public GameObject ExpBar_obj;
	public UILabel ExpBarTitle_Label;
	public GameObject ExpBonus_obj;
	public UILabel ExpBonus_Label;
	public UILabel Lv_Label;
	public UILabel LvTitle_Label;
	public UISprite Exp_Filled;
	public UILabel ExpPresent_Label;
	public UILabel MaxExp_Label;
	public UILabel NowExp_Label;
	public UILabel GainExp_Label;

	public GameObject WinParticle;
	public BGAPlayer sound;
	
	public int myScore;
	public int enemyScore;
	/// <summary>
	/// Set by SetExpAlpha from the OnIn sequence. While it is true, Update fades the gain label and
	/// redraws the experience bar every frame.
	/// </summary>
	public bool isExpAlpha;
	public bool isNewChallenge;

	GameBase m_gameBase;
	GameSystemBase m_gameSystemBase;

	/// <summary>
	/// Experience still to be shown as gained. Update lowers it by 180 per second and resets it to
	/// zero once it is no longer positive.
	/// </summary>
	float getExp;
	/// <summary>
	/// Experience needed for the current level, read in In from the level table at index Level.
	/// </summary>
	int needexp;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(Confirm_Btn).onClick += OnClickFunction;
		UIEventListener.Get(Facebook_Btn).onClick += OnClickFunction;
		UIEventListener.Get(Reward_Btn).onClick += OnClickFunction;
		
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (isExpAlpha) {
			
			// Alpha drops by 1 per second, so a fully opaque label fades out in about one second.
			GainExp_Label.gameObject.GetComponent<AnimatedAlpha>().alpha-=1f*Time.deltaTime;
			
			if(getExp >0){
				getExp -= (180f*Time.deltaTime);
			}else{
				
				getExp =0;
			}
			
			// Shown experience is Exp minus getExp, divided by needexp. E.g. Exp 450, getExp 90
			// and needexp 1000 show 36% and 360, and the 90 drains in 0.5 s.
			ExpPresent_Label.text = ((int)((AccountManager.Instance.Exp-getExp)/(float)needexp*100f)).ToString()+"%";
			NowExp_Label.text =  ((int)(AccountManager.Instance.Exp-getExp)).ToString();
			
			Exp_Filled.fillAmount = (AccountManager.Instance.Exp-getExp)/(float)needexp;
		}
	}

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
		sound.Stop();
		sound.Play();
		// Read before InitialText, which prints this value as the maximum experience.
		needexp = CSApi.Instance.GetLevelNeedExpList[AccountManager.Instance.Level];
		WinParticle.SetActive(false);


		int chellengeId = ChallengeManager.Instance.PlayChallengeId;
		string chellengeUid = ChallengeManager.Instance.SelectChallengeUID;

		isExpAlpha = false;

		InitialText();

		myControl.SetInfo( CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id,
		                   m_gameSystemBase.Score,m_gameSystemBase.ResultScoreBonus,CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame],
		                  AccountManager.Instance.ProfileUrl,AccountManager.Instance.Country,AccountManager.Instance.Name);

		
		myScore 					= (int)m_gameSystemBase.Score;

		CSApi.Equipment equipdata 			= new CSApi.Equipment();
		// The friend is looked up by the selected challenge uid. Its sport info for the current
		// game gives the opponent's character and equipment.
		GameFriendInfo gameFriendData 		= FriendManager.Instance.GetGameFriend( ChallengeManager.Instance.SelectChallengeUID );
		GameFriendInfo.SportInfo sportData 	= gameFriendData.GetSportInfo( GameData.Instance.CurrentGame );
		ReceiveChallengeInfo receiveData 	= ChallengeManager.Instance.GetReceiveChallengeInfo( chellengeId, chellengeUid );

		equipdata.quality 					= sportData.equipQuality;
		equipdata.spriteID					= sportData.equipSpriteID;
		equipdata.sportType					= (int)GameData.Instance.CurrentGame;

		// Only an answered challenge has a stored opponent score. For a new challenge, enemyScore
		// keeps whatever value the field already held, and CheckWin decides no winner.
		if( ChallengeManager.Instance.PlayChallengeType != CommonDefine.ChallengeType.NewChallenge )
		{
			enemyScore 					= receiveData.FromScore;
			isNewChallenge = false;
		}
		else
		{
			isNewChallenge = true;
		}
		EnemyControl.SetInfo( sportData.characterID, enemyScore,0 ,equipdata ,
		                     gameFriendData.ProfileURL,gameFriendData.Country,gameFriendData.Name);

        // Runs only after every text and both score panels have been filled.
        base.In(action);
	}


	protected override void OnIn()
	{
		// The steps run in order: both panels slide in together over 0.4 s, then SetRollNum, a 1 s
		// wait, CheckWin, a 0.3 s wait, the money bar, the experience bar, the gain label slide
		// while SetExpAlpha starts the fade, another 0.3 s wait, and finally the three buttons
		// together. The callbacks are named by strings, so renaming those methods means changing
		// these strings too.
		CocosAction.RunAction(this.gameObject, CCSequence.Create(CCSpawn.Create(CCEaseBackOut.Create(CCMoveTo.Create(myControl.gameObject, 0.4f, new Vector2(0f, 397), CCCoordinate.Local)), CCEaseBackOut.Create(CCMoveTo.Create(EnemyControl.gameObject, 0.4f, new Vector2(0f, -5), CCCoordinate.Local))),
		                              CCCallFunc.Create( gameObject,"SetRollNum"),
		                              CCDelayTime.Create(1),
		                              CCCallFunc.Create(gameObject,"CheckWin"),
		                              CCDelayTime.Create(0.3f),
		                              CCEaseBackOut.Create( CCMoveTo.Create(MoneyBar_obj, 0.4f,  new Vector2(-290f,-327),CCCoordinate.Local   )),
		                              CCEaseBackOut.Create( CCMoveTo.Create(ExpBar_obj, 0.4f,  new Vector2(-290f,-528),CCCoordinate.Local   )),
									   CCSpawn.Create(CCEaseBackOut.Create(CCMoveTo.Create( GainExp_Label.gameObject, 0.4f,  new Vector2(183.0f, 0), CCCoordinate.Local  )),CCCallFunc.Create(gameObject,"SetExpAlpha")),
		                              CCDelayTime.Create(0.3f),     
		                              CCSpawn.Create(CCEaseBackOut.Create( CCMoveTo.Create(Facebook_Btn, 0.2f,  new Vector2(-260,-810),CCCoordinate.Local   )),
		                                             CCEaseBackOut.Create( CCMoveTo.Create(Confirm_Btn, 0.2f, new Vector2(330,-810),CCCoordinate.Local    )),
		                                             CCEaseBackOut.Create( CCMoveTo.Create(Reward_Btn, 0.2f, new Vector2(0,0),CCCoordinate.Local    ))		                             
		                              )));
				
	}

	public void InitialText()
	{
		ResultTitle_Label.text 		= GalleTec.Localization.GetString( "GamePlay","challenge_result_title");
		MoneyBarTitle_Label.text 	= GalleTec.Localization.GetString( "GamePlay","get_coin");
		if( m_gameSystemBase.GameMoneyBonus != 0)
		{
			MoneyBonus_obj.SetActive(true);
			// E.g. a bonus of 0.5 prints x150%.
			MoneyBonus_Label.text 		= "x"+((100f+m_gameSystemBase.GameMoneyBonus*100).ToString())+"%";
		}
		else
		{
			MoneyBonus_obj.SetActive(false);
		}
		MoneyGain_Label.text 		= m_gameSystemBase.TotalGameMoney.ToString();
		
		ExpBarTitle_Label.text 		= GalleTec.Localization.GetString( "GamePlay","get_exp");

		if( m_gameSystemBase.ExpBonus  != 0)
		{
			ExpBonus_obj.SetActive(true);
			// E.g. an ExpBonus of 0.2 passes 20 to LoadString and appends a percent sign.
			ExpBonus_Label.text 		= "+"+ GalleTec.Utilities.LoadString( m_gameSystemBase.ExpBonus*100f, string.Empty )+"%";

		}
		else
		{
			ExpBonus_obj.SetActive(false);
		}

		Lv_Label.text 				= AccountManager.Instance.Level.ToString();
		LvTitle_Label.text 			= "LV";
		
		// The bar starts at the account's current fraction of the level. Update takes over once
		// the fade begins.
		Exp_Filled.fillAmount		= (float)AccountManager.Instance.Exp01;
		ExpPresent_Label.text		= ((float)AccountManager.Instance.Exp01*100f).ToString()+"%";
		MaxExp_Label.text			= needexp.ToString();
		NowExp_Label.text			= AccountManager.Instance.Exp.ToString();
		GainExp_Label.text			= "+"+m_gameSystemBase.CurrentGameExp;

		Confirm_Label.text 			= GalleTec.Localization.GetString( "Common","confirm");
		Reward_Label.text 			= GalleTec.Localization.GetString( "Friend","share_reward_title");
		Facebook_Label.text 		= GalleTec.Localization.GetString( "GamePlay","btn_share");
	}
	public void SetRollNum()
	{
		myControl.SetRollStart();

		// The opponent's score rolls only for an answered challenge, matching the check in In.
		if( ChallengeManager.Instance.PlayChallengeType != CommonDefine.ChallengeType.NewChallenge )
		{
			EnemyControl.SetRollStart();
		}
	}

	public void CheckWin()
	{
		 // The higher score gets 1 and the lower gets 2; equal scores give both sides 3. Only a
		 // player win turns on the particle.
		 if( !isNewChallenge )
		{
			if( myScore > enemyScore )
			{
				myControl.CheckWinLose( 1 );
				EnemyControl.CheckWinLose( 2 );
				WinParticle.SetActive(true);
			}
			else if( myScore < enemyScore )
			{
				myControl.CheckWinLose( 2 );
				EnemyControl.CheckWinLose( 1 );
			}
			else
			{
				myControl.CheckWinLose( 3 );
				EnemyControl.CheckWinLose( 3 );
			}
		}
	}

	public void SetExpAlpha()
	{
		isExpAlpha = true;
	}

	public void SetGameBase(GameBase gameBase)
	{
		m_gameBase = gameBase;
	}
	
	public void SetGameSystemBase(GameSystemBase gameSystemBase)
	{
		m_gameSystemBase = gameSystemBase;
	}

	public void OnClickFunction(GameObject btn)
	{
		// All three buttons share this handler, and it ignores which one was pressed, so each of
		// them goes to the end-game scene.
		SceneManager.Instance.ChangeSceneAsync( SceneManager.Scene.EndGame );
	}
}
