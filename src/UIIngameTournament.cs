/*
 * Ties the in-game tournament HUD to a GameSystemBase. Awake subscribes to the active-skill button
 * and the pause button, and each click is passed to the game system. InitScore reads the game
 * system's score once and starts the score display with it.
 */
using UnityEngine;

public class UIIngameTournament : UIPopupPanel {
    // public
	public GameSystemBase gameSystemBase;
    public UIIngameScore uiScore;
	public UIIngameTime uiTime;
	public UIIngameCharacter uiCharacter;
    public TournamentGold tournamentGold;
    public CountDownAudio countDownAudio;
    public UIIngameFeverGauge uiIngameFeverGauge;
    public FeverAudio feverAudio;
    public UIIngameItem uiIngameItem;
    public TournamentFriend tournamentFriend;
    public TournamentActiveSkill tournamentActiveSkill;
    public GameObject btnPause;
	
	// private
	float m_curScore;
    bool m_isGamePlaying = false;
    bool m_isInitScore = false;
	
	// Published methods
    void Awake()
    {
        // The skill widget's own PlayActiveSkill runs only from OnClickActiveSkill, after the game
        // system accepts the skill.
        tournamentActiveSkill.onClickActiveSkill += OnClickActiveSkill;
        UIEventListener.Get(btnPause).onClick += OnClickFunction;
    }
    void Start()
    {
    }
	void Update() {
    }
    void InitScore()
    {
        m_curScore = gameSystemBase.Score;
        // Convert.ToInt32 rounds a float to the nearest int, and halves go to the even neighbour:
        // 12.5 becomes 12 and 13.5 becomes 14.
        uiScore.Play((int)System.Convert.ToInt32(m_curScore));
        m_isInitScore = true;
    }
    void UpdateUI(float score, float time, int coinGameMoney)
    {
    }
    void OnClickActiveSkill()
    {
        // The skill widget plays only when the game system reports that the skill fired, so a
        // refused skill shows nothing.
        if (gameSystemBase.PlayActiveSkill())
        {
            tournamentActiveSkill.PlayActiveSkill();
        }
    }
    public void PlayItem(CommonDefine.ItemType itemType)
    {
        uiIngameItem.Play(itemType);
    }
    void OnClickFunction(GameObject go)
    {
        // Only the pause button is handled here, and any other GameObject is ignored.
        if(btnPause == go){
            gameSystemBase.PauseGame();
        }
    }
}
