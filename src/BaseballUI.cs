/*
 * Turns changes in the baseball game system into feedback each frame. A score rise shows the score
 * meter, with the hit distance and a possible homerun banner if the hit count also rose, and a
 * rise in misses starts the miss animation. The last seen totals are stored after each check, so
 * each change is shown once.
 */
using UnityEngine;
using static CommonDefine;

public class BaseballUI : MonoBehaviour {

	public UIIngameTournament uiIngameTournament = null;
	public UIIngameChallenge uiIngameChallenge = null;
	public BaseballUIScoreMeter uiIngameScoreMeter = null;
	public UIIngameSimpleInfo uiHomerun = null;
    public GameObject uiMiss = null;

	private int m_iHitCount = 0;
    private int m_iMissCount = 0;
    private float m_curScore = 0.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(m_curScore < BaseballGameSystem.Instance.Score) {
			// The meter shows only the gain since the last frame; for example, if 1200 was seen
			// before and the score is now 1500, it shows 300.
			int score = (int)(BaseballGameSystem.Instance.Score - m_curScore);
			if(m_iHitCount < (int)BaseballGameSystem.Instance.HitCount) {
				uiIngameScoreMeter.Play(score, (int)BaseballGameSystem.Instance.LastHitMeter, BaseballGameSystem.Instance.CurrentFever, BaseballGameSystem.Instance.LastLuckyType);
				if(BaseballGameSystem.Instance.IsLastHitHomerun) {
					uiHomerun.Play ();
				}
			} else {
				uiIngameScoreMeter.Play(score, BaseballGameSystem.Instance.CurrentFever, BaseballGameSystem.Instance.LastLuckyType);
			}
		}

        if (m_iMissCount < BaseballGameSystem.Instance.MissCount) {
            uiMiss.GetComponent<BaseballMiss>().startAnima();
        }

        m_curScore = BaseballGameSystem.Instance.Score;
		m_iHitCount = (int)BaseballGameSystem.Instance.HitCount;
        m_iMissCount = BaseballGameSystem.Instance.MissCount;
	}

	public void PlayItem(ItemType itemType) {
		uiIngameTournament.PlayItem(itemType);
		uiIngameChallenge.PlayItem(itemType);
	}

	/// <summary>
	/// Syncs the remembered totals to the current values, so a score that already exists at start
	/// is not shown as a new hit.
	/// </summary>
	public void Init() {
		m_curScore = BaseballGameSystem.Instance.Score;
		m_iHitCount = (int)BaseballGameSystem.Instance.HitCount;
        m_iMissCount = BaseballGameSystem.Instance.MissCount;

    }
}
