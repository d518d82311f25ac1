/*
 * Drives the in-game HUD. Each frame it refreshes the score combo and shows the fever object only
 * while the game system is in max fever. It passes each item pickup to both the tournament and
 * challenge panels.
 */
using UnityEngine;

public class HurdleUI : MonoBehaviour 
{
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;
    public UIIngameHurdleScoreCombo uiIngameHurdleScoreCombo;

    public GameObject hurdleFeverObject;

    private bool m_isMaxFever;

	void Start () 
    {
		
	}

    void Update()
    {
        this.uiIngameHurdleScoreCombo.Play();

        bool isMaxFever = HurdleGameSystem.Instance.IsMaxFever;

        // The object is switched only when the fever state changes, not every frame.
        if (!this.m_isMaxFever && isMaxFever)
        {
            this.hurdleFeverObject.SetActive(true);
        }
        else if (this.m_isMaxFever && !isMaxFever)
        {
            this.hurdleFeverObject.SetActive(false);
        }

        this.m_isMaxFever = isMaxFever;
    }

    public void PlayItem(CommonDefine.ItemType itemType)
	{
        this.uiIngameTournament.PlayItem(itemType);
        this.uiIngameChallenge.PlayItem(itemType);
	}

    public void Init()
    {
        this.uiIngameHurdleScoreCombo.Init();
    }
}
