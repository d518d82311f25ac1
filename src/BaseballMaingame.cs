/*
 * Drives the baseball round loop: Start links this game to the shared game system, and then each
 * frame in the Play state either ends the game or advances a round when the ball manager is ready.
 * It also applies any pending item and passes the clock to the coin and item-box timers. Each new
 * round reschedules the pitcher to the ball manager's next ball time, and it may show the item box
 * unless fever is at its maximum.
 */
using UnityEngine;
using static CommonDefine;

public class BaseballMaingame : GameBase {

	public BaseballBallManager baseballBallManager = null;
	public BaseballPitcher baseballPitcher = null;
	public BaseballItemBox baseballItemBox = null;
	public IngameItemCoins ingameItemCoins = null;
	public BaseballUI baseballUI = null;

	// Use this for initialization
	void Start () {
		SetGameSystemBase(BaseballGameSystem.Instance);
		InitGame();
		BaseballGameSystem.Instance.Init(this);
		// Runs after the game system's Init, so the UI's remembered score, hit and miss counts
		// start from the initialised values and nothing is shown as a new hit at start.
		baseballUI.Init();
	}
	
	// Update is called once per frame
	void Update () {
		if(CurrentGameState == GameState.Ready) {
			UpdateReady();
		}

		if(CurrentGameState == GameState.Play) {
			UpdatePlay();
		}
	}

	private void UpdateReady() {
		if(UIPopupPanelManager.IsProcessed) {

		}
	}

	private void UpdatePlay() {
		if(IsGameOver)
			EndGame();
		else if(baseballBallManager.IsNextBallTime) {
			NextRound();
		}

		// Applies the item, clears the pending flag and then schedules the next item measured from
		// the current time, so each pending item is handled once.
		if(itemManager.IsDoItem) {
			DoItem(itemManager.DoItemType);
			itemManager.ItemDone();
			itemManager.NextItem(CurrentTime);
		}

		ingameItemCoins.UpdateTime(CurrentTime);
		baseballItemBox.UpdateTime(CurrentTime);
	}

	private void NextRound() {
		baseballBallManager.NextRound();
		baseballPitcher.SetNextRoundTime(baseballBallManager.NextBallTime);

		if(!BaseballGameSystem.Instance.IsMaxFever && itemManager.IsItemTime(CurrentTime)) {
			baseballItemBox.Play(CurrentTime);
		}
	}

	private void DoItem(ItemType itemType) {
		if(itemType == ItemType.Coin) {
			PlayCoin();
		}
		BaseballGameSystem.Instance.DoItem(itemType);
		if(baseballUI != null) {
			baseballUI.PlayItem(itemType);
		}
	}
		
	protected override void OnReadyGame() {
		PlayReadyPopupPanel();
	}

	protected override void OnPlayGame() {
		itemManager.NextItem(0);
		baseballPitcher.SetNextRoundTime(baseballBallManager.NextBallTime);
	}

	protected override void OnPauseGame() {
		
	}
	
	protected override void OnResumeGame() {
		
	}

	protected override void OnEndGame() {
		
	}
	
	protected override void OnExitGame() {
		
	}

	protected override void OnChangeState(GameState state) {
		if(state == GameState.Result) {
			PlayFinishPopupPanel();
		}
	}

	public override void PlayCoin() {
		ingameItemCoins.Play(CurrentTime + 10.0f);
	}
}
