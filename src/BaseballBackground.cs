/*
 * Drives the background from the game system's state, which it polls every frame. A change in hit
 * count plays the hit particle. A change in the league-adjusted fever level turns off the old
 * fever effect, turns on the new one and cross-fades to that level's animation.
 */
using UnityEngine;

public class BaseballBackground : MonoBehaviour {
    public Animation feverAnimation;
    public string[] animations;
    public float animationBlendTime = 0.5f;

    public GameObject[] effects;
    public ParticleSystem hitParticle;

    /// <summary>
    /// Hit count from the previous frame, starting at zero; a difference from the current count
    /// means a new hit.
    /// </summary>
    int m_hitCount;

    int m_currentFever;
    // Use this for initialization
    void Awake () {
        m_currentFever = 0;
    }
	
	// Update is called once per frame
	void Update () {
        int hitCount = BaseballGameSystem.Instance.HitCount;

        int currentFever = GetSportLeageFever(BaseballGameSystem.Instance.CurrentFever);

        if (m_currentFever != currentFever)
        {
            PlayFever(currentFever);
        }
        if(m_hitCount != hitCount)
        {
            PlayHit();
        }

        // Both values are stored only after the checks, so each change triggers its effect just
        // once.
        m_hitCount = hitCount;
        m_currentFever = currentFever;
    }

    void PlayHit()
    {
        if(hitParticle != null)
        {
            hitParticle.Play();
        }
    }

    /// <summary>
    /// m_currentFever still holds the previous level here, so its effect is turned off before the
    /// new one is turned on; effects and animations both need an entry for every reachable level.
    /// </summary>
    private void PlayFever(int currentFever)
    {
        if(effects[m_currentFever] != null)
        {
            effects[m_currentFever].SetActive(false);
        }

        if(effects[currentFever] != null)
        {
            effects[currentFever].SetActive(true);
        }

        feverAnimation.CrossFade(animations[currentFever], animationBlendTime);
    }

    /// <summary>
    /// Sets a minimum fever level per league: Pro raises 0 to 1, AllStar raises 0 or 1 to 2
    /// (AllStar at level 1 shows level 2); higher levels and other leagues pass through unchanged.
    /// </summary>
    int GetSportLeageFever(int currentFever)
    {
        switch (GameData.Instance.CurrentSportLeague)
        { 
            case CommonDefine.GameSportLeague.Pro:
                currentFever = (currentFever <= 1) ? 1 : currentFever;
                break;
            case CommonDefine.GameSportLeague.AllStar:
                currentFever = (currentFever <= 2) ? 2 : currentFever;
                break;
            default:
                break;
        }

        return currentFever;
    }
}
