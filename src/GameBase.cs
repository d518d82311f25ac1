/*
 * Runs one round of a mini-game through a state machine: InitGame wires the timer, round counter
 * and popup panels, then ReadyGame, PlayGame, PauseGame, ResumeGame and EndGame move the round
 * along while subclasses react through the abstract On* hooks. ChangeState records the previous
 * and current state and, for FinalFever, Result, TimeUp and Finish, runs that state's side effect
 * before calling OnChangeState. When play time runs out, CheckSpinWheel may ask the server whether
 * to offer the spin wheel; the round then goes to TimeUp or Finish. FinishGame submits the result
 * per game mode, and FinishGameCallback applies the server reply to account, rank, friend and
 * challenge managers before an advertisement call leads to the result popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GalleTec;
using GalleTec.UGUI;
using MiniJSON;

using DesignDefine;

///<summary>
///GameBase.
///Manages game base and operator(user control)
///</summary>
public abstract class GameBase : MonoBehaviour
{
	///<summary>
	///Game state.
	/// None,//0
	/// Ready,//1
	/// Play,//2
	/// Pause,//3
	/// FirstResult,//4
	/// SpinWheel,//5
	/// FinalFever,//6
	/// TimeUp,//7
	/// Finish,//8
	/// Result,//9
	/// Exit,//10
	///</summary>
	public enum GameState { None, Ready, Play, Pause, FirstResult, SpinWheel, FinalFever, TimeUp, Finish, Result, Exit, }

	public ItemManager itemManager;
	public UIPopupPanelPause uiPopupPanelPause;
	public UIPopupPanelFinalFever uiPopupPanelFinalFever;
	public UIPopupPanelSpinWheel uiPopupPanelSpinWheel;
	public UIPopupPanel uiPopupPanelActiveSkillTutorial;
	public UIPopupPanel uiPopupPanelChallengeStart;
	public UIPopupPanel uiPopupPanelReadyGo;
	public UIPopupPanel uiPopupPanelFinish;
	/// <summary>
	/// Played one after another in array order by CheckShowTorial when the tutorial option is on
	/// for the current game.
	/// </summary>
	public UIPopupPanel[] uiPopupTutorials;
	public UIPopupPanelTournamentResult uiPopupPanelTournamentResult;
	public UIPopupPanel uiPopupPanelChallengeResult;

	public PopPanel_Result mPopPanel_GameResult;
	public PopPanel_ChallengeShow mPopPanel_ChallengeShow;
	public PopPanel_Readygo mPopPanel_ReadyGo;    
	public PopPanel_TournamentUI mPopInGameUI;
	public PopPanel_ChallengeResult mPopPanel_ChallengeResult;
	public PopPanel_TimesUp mPopPanel_TimesUp;
	public PopPanel_Pause mPopPanel_Pause;
    
    /// <summary>
    /// Written by ChangeState and also directly by PlayFinalFever, so after a Final Fever start it
    /// can read FinalFever even though the state was never passed to ChangeState as a separate
    /// step.
    /// </summary>
    GameState m_prevGameState = GameState.None;///<Previous game state>
    GameState m_curGameState = GameState.None;///<Current game state>

    /// <summary>
    /// Null until InitGame runs; the LimitTime, RemainTime and CurrentTime properties fall back to
    /// defaults while it is null.
    /// </summary>
    public LimitGameTimer m_limitGameTimer;///<limitGameTimer for limit time>
    /// <summary>
    /// Built in InitGame with the limit from GetLimitCount, which returns 0; IsGameOver only
    /// applies its count check when LimitCount is above 0.
    /// </summary>
    LimitGameCount m_limitGameCount;///<limitGameCount for limit count>

    public GameSystemBase m_gameSystemBase;///<game rule>
    
    bool m_isShowFinalFever;
    /// <summary>
    /// Cleared in PlayGame and set in CheckSpinWheel, so the server check for the wheel runs at
    /// most once per round; a second CheckSpinWheel call goes straight to Finish.
    /// </summary>
    bool m_isShowSpinWheel;
    
    public GameState CurrentGameState { get { return m_curGameState; } }
    public GameState PrevGameState { get { return m_prevGameState; } }

    private void OnGUI()
	{
	}

	///<summary>
	///Inits the game.	
	///</summary>
	public void InitGame()
	{
        // The timer and counter are created before the panels are bound and before ReadyGame, so
        // hooks and panels that read LimitTime or RemainTime see real values instead of the null
        // fallbacks.
        m_limitGameTimer = new LimitGameTimer();
        m_limitGameTimer.SetLimitTime(GetLimitTime());
        m_limitGameCount = new LimitGameCount();
        m_limitGameCount.SetLimitCount(GetLimitCount());
        
        // Every popup panel that calls back into the game receives this instance here; a panel
        // added later must be bound the same way or it will hold no game reference.
        mPopInGameUI.SetGameBase(this);
        mPopPanel_GameResult.SetGameBase(this);
        mPopPanel_ReadyGo.SetGameBase(this);
        mPopPanel_ChallengeShow.SetGameBase(this);
        mPopPanel_ChallengeResult.SetGameBase(this);
        mPopPanel_TimesUp.SetGameBase(this);
        mPopPanel_Pause.SetGameBase(this);
        uiPopupPanelSpinWheel.SetGameBase(this);
             
        // m_gameSystemBase must already hold the game rule object at this point, because its
        // current reference is handed to the challenge-result panel; setting it after InitGame
        // does not reach that panel.
        mPopPanel_ChallengeResult.SetGameSystemBase(m_gameSystemBase);
        
        // ReadyGame runs last so OnReadyGame in the subclass finds the timer, counter and all
        // panel bindings in place.
        ReadyGame();
    }

    public void SetGameSystemBase(GameSystemBase gameSystemBase)
    {
        m_gameSystemBase = gameSystemBase;
    }

	///<summary>
	///Changes to Ready Game state.
	///</summary>
    public void ReadyGame()
    {
        // The state is set before OnReadyGame, so a subclass reading CurrentGameState inside the
        // hook already sees Ready.
        ChangeState(GameState.Ready);
        OnReadyGame();
    }

    ///<summary>
    ///Changes to Play Game state from Ready Game state.
    ///Requires Ready Game state before calling thi function.
    ///</summary>
    ///<remarks>
    ///Start play game.
    ///</remarks>
    public void PlayGame()
    {
        // Cleared at the start of each round so CheckSpinWheel can query the server again for this
        // round.
        m_isShowSpinWheel = false;

        // The timer starts before the state becomes Play, so IsGameOver, which needs Play, never
        // sees a stopped timer during play.
        m_limitGameTimer.Play();
        ChangeState(GameState.Play);
        // Resets score, coin and exp multipliers to 1 through m_gameSystemBase before the rule
        // object starts, so bonuses from an earlier round do not carry over.
        SetBonus(1, 1, 1);
        if (m_gameSystemBase != null) m_gameSystemBase.PlayGame();
        OnPlayGame();
    }

    ///<summary>
    ///Pauses the game.
    ///</summary>
    public void PauseGame()
    {
        // Guest mode has no pause at all; the call returns with no popup, no timer change and no
        // state change.
        if(GameData.Instance.CurrentGameMode == GameData.GameMode.Guest)
        {
            return;
        }
        // Only a running round can be paused, so calls during Ready, Final Fever popups, TimeUp or
        // Result are ignored.
        if(m_curGameState != GameState.Play)
        {
            return;
        }
        GamePanelManager.Instance.PlayPopup(mPopPanel_Pause);
        // The limit timer and TimeHelper are both paused, because ResumeGame and ExitGame resume
        // or reset both of them.
        m_limitGameTimer.Pause();
       
        ChangeState(GameState.Pause);
        TimeHelper.Pause();
		OnPauseGame();
    }
    
    ///<summary>
    ///Resumes the game.
    ///</summary>
    public void ResumeGame()
    {
        // Has no state guard: it sets Play from whatever state is current, which PlayFinalFever
        // relies on to restart play after the Final Fever state.
        m_limitGameTimer.Resume();
        TimeHelper.Resume();
        ChangeState(GameState.Play);

        // The pause popup is closed only when it is showing, since ResumeGame is also reached from
        // PlayFinalFever when no pause popup is open.
        if (mPopPanel_Pause.IsIn)
        {
            GamePanelManager.Instance.ClosePopup(mPopPanel_Pause);
        }
        OnResumeGame();
    }
    
    ///<summary>
    ///Ends the game.
    ///Requires Play Game state before calling thi function.
    ///</summary>
    public void EndGame()
    {
        // Only Normal mode stops the in-game UI coroutine here; other modes leave it to ExitGame,
        // which closes the in-game UI panel.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Normal)
        {
        	mPopInGameUI.StopMyCoroutine();
		}

        // Result pauses the timer and stores the provisional end info before the subclass hook
        // runs.
        ChangeState(GameState.Result);
        OnEndGame();
    }

    ///<summary>
    ///Called when exit game.
    ///</summary>
    public void ExitGame(bool isRestart = false)
    {
     	// Stopping the timer and resetting TimeHelper before OnExitGame means the hook runs with
     	// time already halted, before the in-game UI closes and the main menu loads.
     	m_limitGameTimer.Stop();

        ChangeState(GameState.Exit);
        TimeHelper.Reset();
        OnExitGame();

    	GamePanelManager.Instance.ClosePopup(mPopInGameUI);
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
        // Called after the asynchronous scene change is started; assets still referenced by the
        // loading scene are kept by Unity.
        Resources.UnloadUnusedAssets();
    }

    public void PlayFinalFever()
    {
        // Writes the state fields directly instead of calling ChangeState: ChangeState(FinalFever)
        // calls FinalFever, which calls this method, so going through ChangeState here would
        // recurse without end.
        m_prevGameState = m_curGameState;
        m_curGameState = GameState.FinalFever;

        // Trace from ChangeState(FinalFever): the rule object starts Final Fever, ResumeGame then
        // calls ChangeState(Play), OnResumeGame and OnPlayFinalFever run, and only then does the
        // outer ChangeState call OnChangeState(FinalFever), when the current state is already
        // Play.
        m_gameSystemBase.PlayFinalFever();
        ResumeGame();
        OnPlayFinalFever();
    }

    public void EndFinalFever()
    {
        // A subclass can keep the round out of TimeUp by returning false from OnEndFinalFever; the
        // default returns true, so TimeUp and its popup follow.
        if (OnEndFinalFever())
        {
            ChangeState(GameState.TimeUp);
        }
    }
    
    ///<summary>
    ///Plays the challenge intro popup in challenge mode,
    ///otherwise the tutorial or the ready popup.
    ///</summary>
    protected virtual void PlayReadyPopupPanel()
    {
        // In Challenge mode the challenge intro is played instead of the tutorial or ready popup;
        // the other modes go through CheckShowTorial.
        if(GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            GamePanelManager.Instance.PlayPopup(mPopPanel_ChallengeShow);
        }
        else
        {
            CheckShowTorial();
        }
    }
    
    public void CheckShowTorial()
    {
        // When the tutorial option is on, every tutorial panel plays and
        // OptionManager.PlayTutorial is called for the game, but the ready-go popup is not played
        // from this branch; otherwise only the ready-go popup plays.
        if (OptionManager.Instance.IsPlayTutorial(GameData.Instance.CurrentGame))
        {
            foreach (UIPopupPanel uiPopup in uiPopupTutorials)
            {
                UIPopupPanelManager.Play(uiPopup);
            }
            
            OptionManager.Instance.PlayTutorial(GameData.Instance.CurrentGame);
        }
        else
        {
            GamePanelManager.Instance.PlayPopup(mPopPanel_ReadyGo);
        }
    }    

    protected virtual void PlayFinishPopupPanel()
    {
        // The timer is paused first in every mode, so no time runs while the TimeUp popup or the
        // CheckAD choice is open.
        m_limitGameTimer.Pause();
        
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            // Only in Challenge mode and only when ResultScore is below the score from the
            // challenge info; an equal score counts as reaching it and goes directly to TimeUp.
            if (m_gameSystemBase.ResultScore < CSApi.Instance.GetGetChallengeInfo().score)
            {
                // CheckAD receives two callbacks, one changing state to TimeUp and one to
                // FinalFever; which one runs is decided inside CheckAD.
                GamePanelManager.Instance.CheckAD(6, new UnityEngine.Events.UnityAction(() => { ChangeState(GameState.TimeUp);} )
                                                   , new UnityEngine.Events.UnityAction(() => { ChangeState(GameState.FinalFever);} ));
            }
			else
            {
                ChangeState(GameState.TimeUp);
            }
        }
        else
        {
            ChangeState(GameState.TimeUp);
        }
    }
    
    /// <summary>
    /// Public entry to ChangeState for panels and other objects, which cannot call the protected
    /// method.
    /// </summary>
    public void OutChangeState( GameState state)
    {
		ChangeState (state);
    }
    
    /// <summary>
    /// Every state change goes through here: previous and current state are updated, the state's
    /// own side effect runs, then OnChangeState. Ready, Play, Pause, SpinWheel, Exit and None have
    /// no side effect here and are only recorded.
    /// </summary>
    protected void ChangeState(GameState state)
    {
        m_prevGameState = m_curGameState;
        m_curGameState = state;

        switch (state)
        {
            case GameState.FinalFever:{
                FinalFever();
                break;
            }
            case GameState.Result:
            {
                Result();
                break;
            }
            case GameState.TimeUp:
            {
                TimesUp();
                break;
            }
            case GameState.Finish:
            {
                FinishGame();
                break;
            }
        }
        
        // Runs after the side effect, so for FinalFever it is called after PlayFinalFever has
        // already switched the state to Play.
        OnChangeState(state);
    }

    void TimesUp()
    {
        GamePanelManager.Instance.PlayPopup(mPopPanel_TimesUp);
    }
    
    void Result()
    {
        // Pausing here keeps the time fixed at the moment the round moved to Result.
        m_limitGameTimer.Pause();
        
        // Stores Score as the game score and ResultScore minus Score as the second value;
        // FinishGame stores end info again later with ResultScore in the first slot, and that
        // later call is the one the server submission follows.
        GameData.Instance.SetEndGameInfo(GameData.Instance.CurrentGame, m_gameSystemBase.Score, m_gameSystemBase.ResultScore - m_gameSystemBase.Score, m_gameSystemBase.ResultScoreBonus, m_gameSystemBase.CurrentGameExp, m_gameSystemBase.TotalGameMoney);
    }

    /// <summary>
    /// Reached when play ends; the timer is paused whether or not the wheel is checked.
    /// </summary>
    public void CheckSpinWheel()
    {
        m_limitGameTimer.Pause();
        
        // Test mode and a second call in the same round skip the server check and go directly to
        // Finish.
        if (!m_isShowSpinWheel && GameData.Instance.CurrentGameMode != GameData.GameMode.Test)
        {
            m_isShowSpinWheel = true;
            
            string[] selected = ConsumeItemManager.Instance.GetSelected();
            int itemID = 0;
            // If several selected entries are among "6" to "9", the last one in the array wins,
            // e.g. {"7", "2", "9"} gives 9; with none of them itemID stays 0.
            for (int i = 0; i < selected.Length; i++)
            {
                switch (selected[i])
                {
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                        itemID = Convert.ToInt32(selected[i]);
                        break;
                }
            }
            // The answer comes back through OnCheckGiftRouletteOnOff; the round waits in its
            // current state until then.
            CSApi.Instance.CheckGiftRouletteOnOff(GameData.Instance.GameToken, itemID, new CSApi.ResponseCallback(OnCheckGiftRouletteOnOff));
        }
        else
        {
            ChangeState(GameState.Finish);
        }
    }
    
    private void OnCheckGiftRouletteOnOff(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            // On failure the wheel is skipped and the round goes straight to Finish.
            ChangeState(GameState.Finish);
            return;
        }

        // The reply is deserialized as a JSON object; the indexer read of v21 throws
        // KeyNotFoundException if the key is absent, while the three optional keys below are
        // checked with ContainsKey first.
        Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(responseData);
        bool isPossibleGiftRoulette = Convert.ToBoolean(dictJson["v21"]);
        
        if (isPossibleGiftRoulette)
        {
            int spinWheelCoinCost = 0;
            int spinWheelGemCost = 0;
            bool isAd = false;
            
            // Missing cost keys leave the costs at 0 and a missing v23 leaves the ad flag false.
            if (dictJson.ContainsKey("c03"))
            {
                spinWheelCoinCost = Convert.ToInt32(dictJson["c03"]);
            }
            if (dictJson.ContainsKey("c04"))
            {
                spinWheelGemCost = Convert.ToInt32(dictJson["c04"]);
            }
            if (dictJson.ContainsKey("v23"))
            {
                isAd = Convert.ToBoolean(dictJson["v23"]);
            }
            
            uiPopupPanelSpinWheel.SetAd(isAd);
            // Costs are stored in AccountManager before the wheel popup opens, so the popup can
            // read them when it starts.
            AccountManager.Instance.SetSpinWheelCosts(spinWheelCoinCost, spinWheelGemCost);
            UIPopupPanelManager.PlayPopup(uiPopupPanelSpinWheel);
        }
        else
        {
            // When the server answers that the wheel is not available, the round moves on through
            // EndFinalFever, which by default changes state to TimeUp.
            EndFinalFever();
        }
    }

    float GetLimitTime()
    {
        // Read per game from CommonDefine; also used by LimitTime before the timer exists.
        return CommonDefine.GetLimitTime(GameData.Instance.CurrentGame);
    }

    int GetLimitCount()
    {
        return 0;
    }

    /// <summary>
    /// Reached only from ChangeState(FinalFever); it starts Final Fever through PlayFinalFever.
    /// </summary>
    public void FinalFever()
    {
        PlayFinalFever();
    }

    public void FinishGame()
    {
        // The in-game UI is closed before submission, so it is gone whether or not the server call
        // succeeds.
        GamePanelManager.Instance.ClosePopup(mPopInGameUI);
       
        // Writes end info with ResultScore as the score; the LastGameScore and LastGameExp values
        // passed to the server below are read from GameData after this call.
        GameData.Instance.SetEndGameInfo(GameData.Instance.CurrentGame, m_gameSystemBase.ResultScore, m_gameSystemBase.ResultScore - m_gameSystemBase.Score, m_gameSystemBase.ResultScoreBonus, m_gameSystemBase.CurrentGameExp, m_gameSystemBase.TotalGameMoney);

        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Normal)
        {

            // A supporter UID is sent only when the current supporter exists and is a friend;
            // otherwise the flag is false and an empty string is sent.
            SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
            bool isUseFriend = ( supporterInfo != null && supporterInfo.IsFriend );
            string useFriend = ( isUseFriend ) ? supporterInfo.UID : string.Empty;
            
            // Normal and Friend modes send the same request with the sport league, while Challenge
            // mode uses a separate request without the league but with the challenge type, id and
            // selected UID; all three answer through FinishGameCallback.
            CSApi.Instance.FinishGame(
										GameData.Instance.GameToken,
                                        GameData.Instance.CurrentGame,
                                        GameData.Instance.CurrentSportLeague,
                                        (int)GameData.Instance.LastGameScore,
                                        (int)GameData.Instance.LastGameExp,
                                        m_gameSystemBase.TotalGameMoney,
                                        FriendManager.Instance.GetGameFriendUIDs(),
                                        isUseFriend,
                                        useFriend,
                                        m_gameSystemBase.EventItemCount,
			                            new CSApi.ResponseCallback(FinishGameCallback));
        }  
        else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
            string challengerUID = CSApi.Instance.GetGetChallengeInfo().uid;
            bool isUseFriend = ( supporterInfo != null && supporterInfo.IsFriend );
            string useFriend = ( isUseFriend ) ? supporterInfo.UID : string.Empty;
            
            CSApi.Instance.FinishGameChallenge(
										GameData.Instance.GameToken,
                                        GameData.Instance.CurrentGame,
                                        (int)GameData.Instance.LastGameScore,
                                        (int)GameData.Instance.LastGameExp,
                                        m_gameSystemBase.TotalGameMoney,
                                        FriendManager.Instance.GetGameFriendUIDs(),
                                        isUseFriend,
                                        useFriend,
                                        m_gameSystemBase.EventItemCount,
                                        ChallengeManager.Instance.PlayChallengeType,
                                        ChallengeManager.Instance.PlayChallengeId,
                                        ChallengeManager.Instance.SelectChallengeUID,
										new CSApi.ResponseCallback(FinishGameCallback));
        }   
        else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend)
        {
            SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
            bool isUseFriend = ( supporterInfo != null && supporterInfo.IsFriend );
            string useFriend = ( isUseFriend ) ? supporterInfo.UID : string.Empty;
            
            CSApi.Instance.FinishGame(
										GameData.Instance.GameToken,
                                        GameData.Instance.CurrentGame,
                                        GameData.Instance.CurrentSportLeague,
                                        (int)GameData.Instance.LastGameScore,
                                        (int)GameData.Instance.LastGameExp,
                                        m_gameSystemBase.TotalGameMoney,
                                        FriendManager.Instance.GetGameFriendUIDs(),
                                        isUseFriend,
                                        useFriend,
                                        m_gameSystemBase.EventItemCount,
                                        new CSApi.ResponseCallback(FinishGameCallback));
        }   
        else
        {
            // Any other mode records the score locally with zero rewards and makes no server call,
            // so FinishGameCallback and the result popup chain are not reached from here.
            AccountManager.Instance.FinishGame(GameData.Instance.CurrentGame, GameData.Instance.LastGameScore, 0, 0, 0, 0, 0, 0);
        }
    }
    
    public void AddTime(float time)
    {
        // Forwards to the limit timer; must not be called before InitGame, since the timer is null
        // until then.
        m_limitGameTimer.AddLimitTime(time);
    }
    
    public void PlayRound()
    {
        // Forwards to the round counter, which is also created in InitGame.
        m_limitGameCount.PlayRound();
    }
    
    public void FinishGameCallback(bool isSuccess, int errorCode, string responseData)
    {
        // A failed submission leaves the round through ExitGame, back to the main menu, with
        // nothing from the reply applied.
        if (!isSuccess)
        {
            ExitGame(false);
            return;
        }
        
        // Ranks are read before the server reply is applied so the rank gain can be computed after
        // UpdateSportRank and UpdateTotalRank below.
        int prevTotlaRank = RankManager.Instance.GetMyTotalRank();
        int prevSportRank = RankManager.Instance.GetMySportRank(GameData.Instance.CurrentGame);
        
        // Keys read with the indexer, such as a04, a05, a74, b06, b07, b71, b82, PkCount, v10, b64
        // and v17, are required and throw if absent; keys checked with ContainsKey are optional.
        Dictionary <string, object> dictJson = (Dictionary<string, object>) Json.Deserialize(responseData);
        
        float gameExp = (float)Convert.ToDouble(dictJson["a04"]);
        int gameCoin = Convert.ToInt32(dictJson["a05"]);
        int gameScore = Convert.ToInt32(dictJson["a74"]);
        
        int levelUpCoin = Convert.ToInt32(dictJson["b06"]);
        float levelPercentage = (float)Convert.ToDouble(dictJson["b07"]);
        
        int eventItemCount = Convert.ToInt32(dictJson["b71"]);
        int nCoinSale = Convert.ToInt32(dictJson["b82"]);
        
        // The local score is LastGameScore times the spin wheel score bonus, truncated by the int
        // cast, e.g. 1000 × 1.5 gives 1500 and 333 × 1.5 gives 499.
        AccountManager.Instance.FinishGame(GameData.Instance.CurrentGame, (int)(GameData.Instance.LastGameScore * m_gameSystemBase.SpinWheelScoreBonus), gameCoin, gameExp, gameScore, levelUpCoin, levelPercentage, nCoinSale);
        AccountManager.Instance.SetEventItemCount(eventItemCount);

        int nPkWin = GalleTec.Utilities.LoadInt( dictJson["PkCount"], 0 );

        AccountManager.Instance.PKCount = nPkWin;

        if(dictJson.ContainsKey("b17"))
        {
            int giftCount = Convert.ToInt32(dictJson["b17"]);
            AccountManager.Instance.SetGiftPoint(giftCount);
        }
        
        CSApi.UserBonusInfo serverData = new CSApi.UserBonusInfo();
        
        // Each entry of the level list becomes one UserBonus; fields missing or unreadable in an
        // entry are passed to LoadInt with a default of 0.
        if(dictJson.ContainsKey("UserBonusLvInfo") )
        {
            List<object> levelList = (List<object>)dictJson["UserBonusLvInfo"];
            
            CSApi.UserBonus[] data = new CSApi.UserBonus[levelList.Count];
            
            for (int i = 0; i < levelList.Count; ++i)
            {
                Dictionary <string, object> levelInfo = (Dictionary<string, object>)levelList[i];
                
                data[i] = new CSApi.UserBonus();
                data[i].level              = GalleTec.Utilities.LoadInt( levelInfo ["UserLv"], 0);
                data[i].exp                = GalleTec.Utilities.LoadInt( levelInfo ["Exp"], 0);
                data[i].timeBonus          = GalleTec.Utilities.LoadInt( levelInfo ["TimeBonus"], 0);
                data[i].balloonBonus       = GalleTec.Utilities.LoadInt( levelInfo ["BalloonBonus"], 0);
                data[i].boxBonus           = GalleTec.Utilities.LoadInt( levelInfo ["BoxBonus"], 0);
            }
            
            serverData.userBonusInfos = data;
            CSApi.Instance.SetUserBonusInfo(serverData);
        }
        
        if (dictJson.ContainsKey("x02"))
        {
            List<object> UIDList = (List<object>)dictJson["x02"];
            
            // Every entry must be a JSON object; the foreach cast throws if the list holds any
            // other value.
            foreach (Dictionary <string, object> uidData in UIDList)
            {
                string uid = Convert.ToString(uidData["UID"]);
                float monthScore = (float)Convert.ToDouble(uidData["a91"]);
                float powerScore = (float)Convert.ToDouble(uidData["a92"]);

                FriendManager.Instance.SetGameFriendSportScore(GameData.Instance.CurrentGame, uid, monthScore, powerScore);
            }  
        }
        
        if (dictJson.ContainsKey("v03"))
        {
			bool isUseGiftBox = Convert.ToBoolean(dictJson["v03"]);
            // The gift item is stored only when the v03 flag is true and both b15 and b35 are
            // present.
            if (isUseGiftBox && dictJson.ContainsKey("b15") && dictJson.ContainsKey("b35"))
            {
                CommonDefine.GiftItemID giftItemID 	= (CommonDefine.GiftItemID)Convert.ToInt32(dictJson["b15"]);
                int giftItemCount           		= Convert.ToInt32(dictJson["b35"]);

                AccountManager.Instance.SetLastGameSendGiftItemID(giftItemID, giftItemCount);
            }  
        }

        // 레벨업보상 체크.
        if ( dictJson.ContainsKey("x14") )
        {
            List<object> xList = (List<object>)dictJson["x14"];
            
            foreach (Dictionary <string, object> eachArr in xList)
            {
                CommonDefine.GiftItemID enumType = (CommonDefine.GiftItemID) System.Convert.ToInt32( eachArr["a56"] );
                int count = System.Convert.ToInt32( eachArr["b13"] );
                int userLv = System.Convert.ToInt32( eachArr["b14"] );
                
                // 임시조치
                if(enumType == CommonDefine.GiftItemID.GameMoney)
                {
                    count = gameScore;
                }
                
                AccountManager.Instance.AddLevelUpReward(enumType, count, userLv);
            }
        }
        
        bool isPlayGameCountRewardBall = Convert.ToBoolean(dictJson["v10"]);            
        int totalChallengeCnt = Convert.ToInt32( dictJson["b64"] );            

        // 점수 이벤트 보상 체크.
        if ( dictJson.ContainsKey("x25") )
        {
            List<object> xList = (List<object>)dictJson["x25"];
            
            foreach (Dictionary <string, object> eachArr in xList)
            {
                CommonDefine.GiftItemID enumType = (CommonDefine.GiftItemID) System.Convert.ToInt32( eachArr["b77"] );
                int count = System.Convert.ToInt32( eachArr["b78"] );
                
                AccountManager.Instance.AddScoreEventReward( enumType , count );
            }
        }
        
		bool isHappyIslandAD 	= Convert.ToBoolean(dictJson["v17"]);
		// v18 is read only when v17 is true, so when v17 is false the play-count reward flag
		// passed to AccountManager stays false.
		bool isPlayGameCount 	= false;
		
		if(isHappyIslandAD) {
			isPlayGameCount = Convert.ToBoolean(dictJson["v18"]);
        }
        
        // These defaults of -1 and empty string are what RankUpInfo receives for any of c07, c08
        // or c09 missing from the reply.
        int rankUpSport = -1;
        int rankUpTotal = -1;
        double dbSportRatio = -1;
        double dbTotalRatio = -1;
        string sportMedalType = string.Empty;
        string totalMedalType = string.Empty;
        int maxRankSport = -1;
        int maxRankTotal = -1;
        string missionUID = string.Empty;
        
        if(dictJson.ContainsKey("c07"))
        {
            Dictionary<string, object> rankUpInfo = (Dictionary<string, object>) dictJson["c07"];
            rankUpSport = Convert.ToInt32( rankUpInfo["b26"] );
            dbSportRatio = Convert.ToDouble( rankUpInfo["b93"] );
        }
        
        if(dictJson.ContainsKey("c08"))
        {
            Dictionary<string, object> rankUpInfo = (Dictionary<string, object>) dictJson["c08"];
            rankUpTotal = Convert.ToInt32( rankUpInfo["b26"] );
            dbTotalRatio = Convert.ToDouble( rankUpInfo["b93"] );
        }
        
        if(dictJson.ContainsKey("c09"))
        {
            Dictionary<string, object> rankUpInfo = (Dictionary<string, object>) dictJson["c09"];
            sportMedalType = Convert.ToString( rankUpInfo["a67"] );
            totalMedalType = Convert.ToString( rankUpInfo["a66"] );
            maxRankSport = Convert.ToInt32( rankUpInfo["b26"] );
            maxRankTotal = Convert.ToInt32( rankUpInfo["a92"] );
            missionUID = Convert.ToString( rankUpInfo["a02"] );
        }
        
        if(dictJson.ContainsKey("UserBonusLvInfo") )
        {
            List<object> levelList = (List<object>)dictJson["UserBonusLvInfo"];
            
            CSApi.UserBonus[] data = new CSApi.UserBonus[levelList.Count];
            
            for (int i = 0; i < levelList.Count; ++i)
            {
                Dictionary <string, object> levelInfo = (Dictionary<string, object>)levelList[i];
                
                data[i] = new CSApi.UserBonus();
                data[i].level              = GalleTec.Utilities.LoadInt( levelInfo ["UserLv"], 0);
                data[i].exp                = GalleTec.Utilities.LoadInt( levelInfo ["Exp"], 0);
                data[i].timeBonus          = GalleTec.Utilities.LoadInt( levelInfo ["TimeBonus"], 0);
                data[i].balloonBonus       = GalleTec.Utilities.LoadInt( levelInfo ["BalloonBonus"], 0);
                data[i].boxBonus           = GalleTec.Utilities.LoadInt( levelInfo ["BoxBonus"], 0);
            }
            
            CSApi.UserBonusInfo userBonus = CSApi.Instance.GetUserBonusInfo();             
            userBonus = new CSApi.UserBonusInfo( data );
        }
        
        
        // Built after all three optional rank blocks so each field holds either the reply value or
        // its default.
        RankUpInfo rankUp = new RankUpInfo( rankUpSport, rankUpTotal, dbSportRatio, dbTotalRatio, sportMedalType, totalMedalType, maxRankSport, maxRankTotal, missionUID );
        
        RankManager.Instance.EndGameRankUpInfo = rankUp;
        AccountManager.Instance.SetPlayGameCntReward( isPlayGameCount );

        ChallengeManager.Instance.SetRealReceiveChallengeCnt(totalChallengeCnt);
        
        // Ranks are refreshed after the reply has been applied, so the new ranks reflect this
        // round.
        RankManager.Instance.UpdateSportRank(GameData.Instance.CurrentGame);
        RankManager.Instance.UpdateTotalRank();

        int newTotlaRank = RankManager.Instance.GetMyTotalRank();
        int newSportRank = RankManager.Instance.GetMySportRank(GameData.Instance.CurrentGame);
        
        // A lower rank number counts as a gain: previous 15 and new 12 give 3, while previous 12
        // and new 15 give 0 because of the Max with 0.
        RankManager.Instance.LastUpdateTotalRankUp = Mathf.Max(prevTotlaRank - newTotlaRank, 0);
        RankManager.Instance.LastUpdateSportRankUp = Mathf.Max(prevSportRank- newSportRank, 0);
        
        if (isPlayGameCountRewardBall)
        {
            RandomBuffManager.Instance.MakeRandomBuff();
        }

        // Challenge results are applied before the advertisement call, so the challenge result
        // popup shown afterwards reads updated data.
        FinishChallenge(dictJson);

        // The result popup opens only from this call's callback; the callback shows it regardless
        // of isSuccess.
        CSApi.Instance.CallAdvertisement(10, new CSApi.OnCallback(OnCallAdvertisement), null);
    }
    
    private void OnCallAdvertisement(bool isSuccess, System.Object userData)
    {
        // Challenge mode opens the challenge result popup; Friend and every other mode open the
        // normal game result popup.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            GamePanelManager.Instance.PlayPopup(mPopPanel_ChallengeResult);
        }
        else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend)
        {
			GamePanelManager.Instance.PlayPopup(mPopPanel_GameResult);
        }
        else
        {
            GamePanelManager.Instance.PlayPopup(mPopPanel_GameResult);
        }
    }
    
    /// <summary>
    /// Does nothing outside Challenge mode; inside it, SetEndChallengeInfo is called for every
    /// challenge type, with false unless the Accept or Mission branch read v12 as true.
    /// </summary>
    private void FinishChallenge(Dictionary <string, object> dictJson)
    {
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            bool bIsFinish = false;
            
            // New and re-challenges never finish here, so bIsFinish stays false; the score passed
            // is LastGameScore from GameData.
            if (ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.NewChallenge || ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.ReChallenge)
            {
                int id = Convert.ToInt32(dictJson["b65"]);
                CommonDefine.ChallengeState state = (CommonDefine.ChallengeState)Convert.ToInt32(dictJson["b54"]);
                string uid = Convert.ToString(dictJson["b63"]);
                int challengeScore = Convert.ToInt32(dictJson["a59"]);
                
                ChallengeManager.Instance.EndChallengeGame(ChallengeManager.Instance.PlayCahllengeInfo.Type, id, uid, state, GameData.Instance.CurrentGame, (int)GameData.Instance.LastGameScore, challengeScore, bIsFinish);
            }
            else if (ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.Accept)
            {
                int id = Convert.ToInt32(dictJson["b65"]);
                string uid = Convert.ToString(dictJson["b63"]);
                int challengeScore = Convert.ToInt32(dictJson["a59"]);
                // For accepted challenges the game score comes from the reply key b56 rather than
                // from GameData, and the challenge state passed is None.
                int gameScore = Convert.ToInt32(dictJson["b56"]);
                int finishChallengeTotalCount = Convert.ToInt32(dictJson["b50"]);
                int finishChallengeTotalWinCount = Convert.ToInt32(dictJson["b51"]);
                int finishChallengeTotalLoseCount = Convert.ToInt32(dictJson["b52"]);
                bIsFinish = Convert.ToBoolean(dictJson["v12"]);
                
                ChallengeManager.Instance.EndChallengeGame(ChallengeManager.Instance.PlayCahllengeInfo.Type, id, uid, CommonDefine.ChallengeState.None, GameData.Instance.CurrentGame, gameScore, challengeScore, bIsFinish);
                AccountManager.Instance.SetChallengeInfo(finishChallengeTotalCount, finishChallengeTotalWinCount, finishChallengeTotalLoseCount);
            }
            else if (ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.Mission)
            {
                int acquisitionCoin = Convert.ToInt32(dictJson["a75"]);                
                bIsFinish = Convert.ToBoolean(dictJson["v12"]);

                // Mission rewards apply only when the reply marks the mission finished; otherwise
                // the mission is left unchanged.
                if (bIsFinish)
                {
                    ChallengeManager.Instance.EndChallengeMissionGame(ChallengeManager.Instance.PlayCahllengeInfo.ID, CommonDefine.ChallengeMissionState.End);
                    AccountManager.Instance.SetCash(acquisitionCoin);
                }
            }
            
            GameData.Instance.SetEndChallengeInfo(bIsFinish);            
        }        
    }

    private void MakeHotDeal()
    {
        // The first-purchase deal is added only when the buy count is exactly 0; the day-of-month
        // deal is always added, Upper10 for days 1 to 10 and Lower10 from day 11 on.
        if (AccountManager.Instance.BuyCashCount == 0)
        {
            CashShopInfoManager.Instance.MakeHotDealInfo(CommonDefine.HotDealConditionType.FirstBuy);
        }
        
        int day = DateTime.Now.Day;
        CommonDefine.HotDealConditionType type = (day <= 10)? CommonDefine.HotDealConditionType.Upper10 : CommonDefine.HotDealConditionType.Lower10;
        CashShopInfoManager.Instance.MakeHotDealInfo(type);
        
        if (AccountManager.Instance.IsLastGameLevelUp)
        {
            CashShopInfoManager.Instance.MakeHotDealInfo(CommonDefine.HotDealConditionType.LevelUp);
        }
        
        // The lose-challenge deal needs all three conditions: Challenge mode, an accepted
        // challenge, and the game data reporting no win.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge && ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.Accept && !GameData.Instance.IsChallengeWin)
        {
            CashShopInfoManager.Instance.MakeHotDealInfo(CommonDefine.HotDealConditionType.LoseChallenge);
        }
    }
    
    public void SetBonus(float scoreBonus, float coinBonus, float expBonus)
    {
        // Forwards to the rule object with no null check.
        m_gameSystemBase.SetBonus(scoreBonus, coinBonus, expBonus);
    }
    
    public float LimitTime
    {
        // Before InitGame the configured limit for the current game is returned instead of 0, so
        // UI can show the full time before play starts.
        get { return (m_limitGameTimer == null) ? GetLimitTime() : m_limitGameTimer.LimitTime; }
    }
    
    public float RemainTime
    {
        get { return (m_limitGameTimer == null) ? 0 : m_limitGameTimer.RemainTime; }
    }
    
    public float CurrentTime
    {
        get { return (m_limitGameTimer == null) ? 0 : m_limitGameTimer.CurrentTime; }
    }
    
    public int LimitCount
    {
        get { return (m_limitGameCount == null) ? GetLimitCount() : m_limitGameCount.LimitCount; }
    }
    
    public int RemainCount
    {
        get { return (m_limitGameCount == null) ? 0 : m_limitGameCount.RemainCount; }
    }
    
    public int CurrentCount
    {
        get { return (m_limitGameCount == null) ? 0 : m_limitGameCount.CurrentCount; }
    }
    
    public bool IsPlaying
    {
        get
        {
            return (m_curGameState == GameState.Play);
        }
    }
    
    public bool IsPaused
    {
        get { return (m_curGameState == GameState.Pause); }
    }
    
    /// <summary>
    /// Reads the active state of the uiPopupPanelPause object, not CurrentGameState, so it can
    /// differ from IsPaused.
    /// </summary>
    public bool IsNotPaused
    {
        get { return !uiPopupPanelPause.gameObject.activeSelf; }
    }
    
    public bool IsGameOver
    {
        get
        {
            // Only true during Play: the time check needs a positive limit and no time left, and
            // the count check needs a positive limit and RemainCount of 0 or less. Both objects
            // are dereferenced, so it throws if read before InitGame.
            return IsPlaying &&
                ((m_limitGameTimer.LimitTime > 0.0f && m_limitGameTimer.RemainTime <= 0.0f) ||
                 (m_limitGameCount.LimitCount > 0 && !(m_limitGameCount.RemainCount > 0))
                );
        }
    }
    
    /// <summary>
    /// Hooks run at these points: OnReadyGame after Ready is set, OnPlayGame after the timer starts
    /// and bonuses reset, OnPauseGame and OnResumeGame after time is stopped or restarted,
    /// OnEndGame after Result, OnExitGame before the scene change, and OnChangeState after every
    /// state change's side effect.
    /// </summary>
    protected virtual void OnChangeState(GameState state) { }
    protected abstract void OnPlayGame();
	protected abstract void OnPauseGame();
	protected abstract void OnResumeGame();
	protected abstract void OnEndGame();
    protected abstract void OnExitGame();
    protected virtual void OnPlayFinalFever() { }
    /// <summary>
    /// Return false to keep the round out of TimeUp when Final Fever ends; the default lets it
    /// proceed.
    /// </summary>
    protected virtual bool OnEndFinalFever(){ return true; }
    protected abstract void OnReadyGame();
    public abstract void PlayCoin();

    /// <summary>
    /// Like the main menu handler, this leaves through ExitGame, which stops the timer, resets
    /// TimeHelper and loads the main menu scene.
    /// </summary>
    private void PauseRestartButton()
    {
		ExitGame( true );
    }

    private void PauseResumeButton()
    {
        ResumeGame();
    }

    private void PauseMainmenuButton()
    {
		ExitGame( false );
    }
}
