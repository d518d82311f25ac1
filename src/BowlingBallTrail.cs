/*
 * Switches the ball's trail effects. A speed trail is picked by the highest threshold in speeds
 * that the current speed reaches. A fever trail is picked by the fever level after raising it to a
 * league minimum. One of each is active, and each is changed only when the choice differs.
 */
using UnityEngine;

public class BowlingBallTrail : MonoBehaviourObject
{
    public GameObject[] trails;
	public GameObject[] feverTrails;

    public float[] speeds;

    private int m_currentTrail = -1;
	private int m_currentFeverTrail = -1;

	void Awake()
	{
        foreach(var trail in trails)
        {
            if (trail != null)
                trail.SetActive(false);
        }

		foreach (var trail in feverTrails)
		{
			if (trail != null)
				trail.SetActive(false);
		}
    }

	void Update()
	{
        float currentSpeed = -_rigidbody.velocity.z;

        int length = speeds.Length;
        // With speeds {0, 5, 10} and a speed of 7 the scan stops at index 1; below every threshold
        // nothing changes and the last trail stays.
        for (int i = length - 1; i >= 0; --i)
		{
            // When the current trail's threshold is the highest reached, keep it as is.
            if (m_currentTrail == i && speeds[i] <= currentSpeed)
                break;

			if (speeds[i] <= currentSpeed)
			{
				ChangeTrail(i);
				break;
			}
		}	

		int maskedFever = GetSportLeageFever(BowlingGameSystem.Instance.CurrentFever);

		// m_currentFeverTrail stores the masked fever, so ChangeFeverTrail reruns only when it changes.
		if (m_currentFeverTrail != maskedFever)
		{
			ChangeFeverTrail(maskedFever);
		}
    }

	private void ChangeTrail(int idx)
	{
        if(m_currentTrail >= 0 && trails[m_currentTrail] != null)
            trails[m_currentTrail].SetActive(false);
        if(trails[idx] != null)
            trails[idx].SetActive(true);
        m_currentTrail = idx;
    }

	private void ChangeFeverTrail(int currentFever)
	{
		if (m_currentFeverTrail >= 0 && feverTrails[m_currentFeverTrail] != null)
			feverTrails[m_currentFeverTrail].SetActive(false);
		if (feverTrails[currentFever] != null)
			feverTrails[currentFever].SetActive(true);
		m_currentFeverTrail = currentFever;
	}

	/// <summary>
	/// 연맹별로 데이터에 다르게 설정하려했으나
	/// 연맹별 night mare에 의해 기존 이펙트 데이터 그대로 사용한다.
	/// </summary>
	private int GetSportLeageFever(int currentFever)
	{
		// Pro raises a fever below 1 to 1 and AllStar a fever below 2 to 2, so AllStar level 0
		// uses feverTrails[2]; other leagues pass the level through.
		if(GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Pro)
		{
			currentFever = (currentFever <= 1) ? 1 : currentFever;
		}
		else if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.AllStar)
		{
			currentFever = (currentFever <= 2) ? 2 : currentFever;
		}

		return currentFever;
	}
}
