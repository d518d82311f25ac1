/*
 * Keeps a fever level and gauge driven by the caller's clock. UpdateTime lets the gauge decay
 * linearly from the value at the last gain, while AddFeverPoint and SetFever raise or set it and
 * record the time. The level is the highest index whose feverTerm threshold the gauge reaches, and
 * it rises only through AddFeverPoint unless SetFever sets it directly. When the gauge reaches
 * zero, everything resets to level 0. The per-level arrays are indexed by level, and MaxFever
 * comes from the length of oneAddPoint, so every array needs at least that many entries.
 */
using UnityEngine;

public class FeverSystem : MonoBehaviour {
    public float[] oneAddPoint;			// 한번 아이템 먹었을때 획득하는 포인트
    public float[] feverTerm;           // 피버 구간
    public float[] decreaseGaugeInSecond;// 1초당 줄어드는 피버 포인트
    public float[] feverBonusScore;		// 피버 보너스
	
    int m_iCurrentFever;            	// 현재 피버 레벨
    float m_fCurrentFeverPoint;		  	// 현재 피버 포인트
    float m_fLastAddedFeverPointTime; 	// 마지막으로 포인트를 올린 시간
    float m_fLastAddedFeverPoint; 		// 마지막으로 포인트를 올릴때 증가 포인트
	
    float m_fFeverGaugeBonus;			// 추가 피버 게이지

	float m_fMaxFeverTimeBonus;			// 추가된 피버 유지 시간(초)

    float m_fCurrentTime;	// 우리가 사는 우주의 현재 타임
	
	bool m_feverhold;
	
    void Awake()
    {
        m_iCurrentFever = 0;
        m_fCurrentFeverPoint = 0f;
        m_fLastAddedFeverPointTime = 0f;
        m_fLastAddedFeverPoint = 0f;
    }
	
    public void UpdateTime(float time)
    {
        // Decay is computed before the new time is stored, so hold mode can refer back to the
        // previous call's time.
        UpdateDecreaseGauge(time);

        m_fCurrentTime = time;
    }

    public void ClearFeverGauge()
    {
        EndFever();
    }

    void UpdateDecreaseGauge(float time)
    {
		// While held, the reference time is moved to the previous update's time, so the gauge
		// stays at the last gained value minus one interval's decay instead of falling further.
		if(m_feverhold)
		{
			m_fLastAddedFeverPointTime = m_fCurrentTime;
		}

		float subTime = time - m_fLastAddedFeverPointTime;
		
        // When no time has passed, the gauge is left as it is.
        if (subTime == 0f)
        {
            return;
        }
		
        float decreasePoint = decreaseGaugeInSecond[m_iCurrentFever] * subTime;
		
        // Decay is measured from the value at the last gain rather than built up call by call: a
        // gain to 50 at time 10 with rate 5 gives 50 - 20 = 30 at time 14.
        m_fCurrentFeverPoint = Mathf.Max(m_fLastAddedFeverPoint - decreasePoint, 0f);
		
        if (m_fCurrentFeverPoint <= 0f)
        {
           EndFever();
        }
    }
	
    int PointToFever(float point)
    {
        int count = feverTerm.Length;
        // Searches from the top threshold down: with feverTerm {0, 100, 250}, a point of 180 gives
        // level 1, and a point below every threshold gives 0.
        for (int i = count - 1; i >= 0; i--)
        {
            if (point >= feverTerm[i])
            {
                return i;
            }
        }
		
        return 0;
    }
	
    void EndFever()
    {
        m_iCurrentFever = 0;
        m_fCurrentFeverPoint = 0f;
        m_fLastAddedFeverPointTime = 0f;
        m_fLastAddedFeverPoint = 0f;
    }
	
    float CurrentPointMax
    {
        get	{ return feverTerm[m_iCurrentFever]; }
    }
	
    float FeverPointMax
    {
        get	{ return feverTerm[feverTerm.Length - 1]; }
    }
	
    public void SetFever( int fever, float point )
    {
        // The point is clamped, but the level is taken as given and not checked against
        // PointToFever.
        m_fCurrentFeverPoint = Mathf.Min( point, MaxFeverGauge );
        m_iCurrentFever = fever;
		
        m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        m_fLastAddedFeverPointTime = m_fCurrentTime;
    }
	
    public void AddFeverPoint(float point)
    {
        // Gains are ignored at the top level, so from there the gauge only decays.
        if (IsMaxFever) return;

		// Every gain is raised by the bonus fraction, e.g. 1 point with bonus 0.1 gives 1.1.
		point *= 1f + m_fFeverGaugeBonus;

        // The gauge is capped at the top threshold before the level is worked out.
        m_fCurrentFeverPoint = Mathf.Min(m_fCurrentFeverPoint + point, MaxFeverGauge);

        int currentFever = PointToFever( m_fCurrentFeverPoint );
		
        if (currentFever > m_iCurrentFever)
        {
            m_iCurrentFever = currentFever;

            // On reaching the top level, the gauge gains that level's decay rate times
            // m_fMaxFeverTimeBonus, e.g. 10 times 2 gives 20, which can take it above
            // MaxFeverGauge.
            if( m_iCurrentFever == MaxFever )
            {
                m_fCurrentFeverPoint += decreaseGaugeInSecond[m_iCurrentFever] * m_fMaxFeverTimeBonus;
            }
        }
		
        // UpdateDecreaseGauge measures its decay from this value and time.
        m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        m_fLastAddedFeverPointTime = m_fCurrentTime;
    }
	
    public void AddFeverPoint()
    {
        AddFeverPoint( oneAddPoint[m_iCurrentFever] );
    }
	
    public void AddFeverPoints(int addCount)
    {
        AddFeverPoint(oneAddPoint[m_iCurrentFever] * addCount);
    }
	
    public void AddFeverPoints(int addCount, int fever)
    {
        AddFeverPoint(oneAddPoint[fever] * addCount);
    }
	
    public float GetScoreBonus(int fever)
    {
        return feverBonusScore[fever];
    }
	
    public void AddFeverGaugeBonus( float bonus )
    {
        m_fFeverGaugeBonus += bonus;
    }

	public void AddMaxFeverTimeUp( float time )
	{
		m_fMaxFeverTimeBonus += time;
	}

	public void SetFeverGageHold( bool hold )
	{
		m_feverhold = hold;
	}
	
    public int CurrentFever
    {
        get	{ return m_iCurrentFever; }
    }
	
    public float FeverGauge
    {
        // A fraction of the top threshold; it can exceed 1 after the top-level time bonus.
        get	{ return m_fCurrentFeverPoint / FeverPointMax; }
    }

    public float FeverRemainTime
    {
        // The time left until the gauge empties at the current level's decay rate.
        get { return m_fCurrentFeverPoint /decreaseGaugeInSecond[CurrentFever]; }
    }
	
    public float CurrentScoreBonus
    {
        get	{ return feverBonusScore[m_iCurrentFever]; }
    }
	
    public int MaxFever
    {
        // The highest level is the last index of oneAddPoint.
        get	{ return oneAddPoint.Length - 1; }
    }
	
    public bool IsMaxFever
    {
        get	{ return CurrentFever == MaxFever; }
    }
	
    public float MaxFeverGauge
    {
        get	{ return feverTerm[MaxFever]; }
    }
	
    public float FeverGaugeBonus
    {
        get	{ return m_fFeverGaugeBonus; }
    }
}
