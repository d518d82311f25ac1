/*
 * Works as the in-game HUD popup for challenge mode. At Awake it wires the active-skill button and
 * the pause button to the game system. The skill icon plays its effect only when the game system
 * reports that the skill fired, and item pickups are forwarded to the item display.
 */
using UnityEngine;

public class UIIngameChallenge : UIPopupPanel
{
	public GameSystemBase gameSystemBase;

	public UIIngameScore uiScore;

	public UIIngameScore uiFriendScore;

	public UIIngameTime uiTime;

	public UIIngameCharacter uiCharacter;

	public TournamentGold tournamentGold;

	public CountDownAudio countDownAudio;

	public UIIngameFeverGauge uiIngameFeverGauge;

	public FeverAudio feverAudio;

	public UIIngameItem uiIngameItem;

	public IngameChallengeFrined ingameChallengeFriend;

	public TournamentActiveSkill tournamentActiveSkill;

	public GameObject btnPause;

	private float m_curScore;

	private bool m_isGamePlaying;

	private void Awake()
	{
		// Subscribing in Awake puts the handlers in place before any Start runs or any click
		// arrives.
		this.tournamentActiveSkill.onClickActiveSkill += new TournamentActiveSkill.OnClickActiveSkill(this.OnClickActiveSkill);
		UIEventListener.Get(this.btnPause).onClick += new UIEventListener.VoidDelegate(this.OnClickFunction);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void UpdateUI(float score, float time, int coinGameMoney)
	{
	}

	private void OnClickActiveSkill()
	{
		// The bool from PlayActiveSkill decides whether the button animates, so a refused skill
		// leaves the icon unchanged.
		if (this.gameSystemBase.PlayActiveSkill())
		{
			this.tournamentActiveSkill.PlayActiveSkill();
		}
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		this.uiIngameItem.Play(itemType);
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == this.btnPause)
		{
			this.gameSystemBase.PauseGame();
		}
	}
}
