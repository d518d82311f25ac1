/*
 * Scrolls the course toward the runner: each frame the track moves back along its forward axis at
 * a speed made of a time-based bonus, a max-fever factor and a dip after a hit. Hurdles, balloons
 * and floor pieces come from HurdlePool and are placed in track space at base speed times a
 * scheduled time. They are kept in collections whose front is the piece nearest the runner. When a
 * front piece passes behind the origin, a new piece is placed ahead and the oldest is dropped.
 * Hurdle types come from weighted balance rows chosen by elapsed time and difficulty, and item
 * boxes and coins ride on new hurdles.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class HurdleTrack : MonoBehaviourObject
{
	[Serializable]
	public class HurdleBalance
    {
        public float time;
		public float[] percent01;
        public int minHurdleCount = 1;
        public int maxHurdleCount = 1;
    }

    public HurdlePool hurdlePool;

	public HurdleBalance[] hurdleBalance;

    private int m_lastSpeedCheckSecond;
    private float m_currentSpeed;
    /// <summary>
    /// Fractional extra speed: 0.2 means 20% above trackStartSpeed.
    /// </summary>
    private float m_speedBonus;
    // hurdle
    private HurdleDefine.HurdleType m_lastHurdleType = HurdleDefine.HurdleType.None;
    private float m_lastHurdleTime;
    /// <summary>
    /// Hurdles on the track, nearest first; at most showHurdleCount are kept.
    /// </summary>
    private Queue<HurdleHurdle> m_qHurdles = new Queue<HurdleHurdle>();
	// ballon
    private float m_lastBallonTime;
    private Queue<HurdleBallon> m_qBallons = new Queue<HurdleBallon>();
    // hit
    private bool m_isHit;
    private float m_hurdleHitStartTime;
	// update position
    private float m_fLastUpdateTime;
    private Vector3 m_lastUpdatePosition;
    // meter
    private int m_meterCount;
    // fever
    private bool m_isMaxFever;
    // itembox
    private bool m_isPlayItemBox;
    // trackbottom
    private LinkedList<HurdleTrackBottom> m_lHurdleTrackBottom = new LinkedList<HurdleTrackBottom>();

    private int m_itemCoinCount;
    /// <summary>
    /// Hurdles still to place in the current run before a new type is drawn.
    /// </summary>
    private int m_straightHurdleCount;

    private Vector3 trackDirection = Vector3.forward;

    private Vector3 m_awakePosition;

	void Awake()
	{
        this.m_awakePosition = this._transform.localPosition;
	}

    void Update()
    {
        this.UpdateFever();
        this.UpdateSpeed();
        this.UpdatePosition();
        this.UpdateNextTrack();
        this.UpdateMeter();

        // Saved after all steps, so next frame's movement and meter check measure from this
        // frame's values.
        this.m_fLastUpdateTime = HurdleGameSystem.Instance.CurrentTime;
        this.m_lastUpdatePosition = this._localPosition;
    }

    public void Init()
    {
        this.MakeStartTrackBottom();
        this.MakeStartHurdle();
        this.MakeStartBallon();
        this.MakeStartMeterNotice();
    }

    /// <summary>
    /// 다음 장애물
    /// </summary>
    public void NextHurdle()
    {
        // Only the reference is dropped; the object stays visible until the pool hands it out
        // again.
        if (this.m_qHurdles.Count >= HurdleDefine.showHurdleCount)
            this.m_qHurdles.Dequeue();

        float lastHurdleTime;

        // Zero means no hurdle has been placed yet, so the first one goes at startHurdleTime.
        if (this.m_lastHurdleTime == 0)
            lastHurdleTime = HurdleDefine.startHurdleTime;
        else
            lastHurdleTime = this.m_lastHurdleTime + Random.Range(HurdleDefine.hurdleDelayTimeMin, HurdleDefine.hurdleDelayTimeMax);

        HurdleDefine.HurdleType hurdleType;

        // During a run, the same type follows at the fixed straightHurdleDelayTime spacing,
        // replacing the random delay.
        if (this.m_straightHurdleCount > 0)
        {
            hurdleType = this.m_lastHurdleType;
            lastHurdleTime = this.m_lastHurdleTime + HurdleDefine.straightHurdleDelayTime;
        }
        else
        {
            int count;

            hurdleType = this.GetNextHurdleType(out count);
            // The count includes the hurdle placed now, since it is decreased at the end: a count
            // of 3 gives this hurdle and two repeats.
            this.m_straightHurdleCount = count;

            HurdleGameSystem.Instance.UpdateLuckyCount();
        }

        this.m_lastHurdleType = hurdleType;

        HurdleHurdle hurdle = this.hurdlePool.GetHurdle(hurdleType);

        // Time becomes distance at base speed: speed 10 and time 4 put the hurdle 40 units ahead
        // of the start position along the track.
        Vector3 position = this.m_awakePosition + this.trackDirection * HurdleDefine.trackStartSpeed * lastHurdleTime;
        
        hurdle.Play(position);
        this.m_qHurdles.Enqueue(hurdle);

        // Any pending item box or coins are put on this new hurdle's spot.
        this.NextItemBox(position);
        this.NextItemCoin(position);

        this.m_lastHurdleTime = lastHurdleTime;

        this.m_straightHurdleCount--;
    }

	/// <summary>
	/// 다음 풍선
	/// </summary>
    public void NextBallon()
    {
        if (this.m_qBallons.Count >= HurdleDefine.showBallonCount)
            this.m_qBallons.Dequeue();

		// Balloon spacing depends on whether max fever is active.
		float lastBallonTime = this.m_lastBallonTime + (HurdleGameSystem.Instance.IsMaxFever ? HurdleDefine.ballonMaxFeverDelayTime : HurdleDefine.ballonDelayTime);
        Vector3 position = this.m_awakePosition + this.trackDirection * HurdleDefine.trackStartSpeed * lastBallonTime;

        HurdleBallon ballon = this.hurdlePool.GetBallon();

        ballon.Play(position);
        this.m_qBallons.Enqueue(ballon);

        this.m_lastBallonTime = lastBallonTime;
    }

    /// <summary>
    /// 다음 TrackBottom
    /// </summary>
    public void NextTrackBottom()
    {
        if (this.m_lHurdleTrackBottom.Count >= HurdleDefine.showTrackCount)
			this.m_lHurdleTrackBottom.RemoveFirst();

        Vector3 position = Vector3.zero;

        // The first piece sits at zero, and each following piece sits trackbottomSize beyond the
        // last.
        if (this.m_lHurdleTrackBottom.Count > 0)
        {
            position = this.m_lHurdleTrackBottom.Last.Value._localPosition + this.trackDirection * HurdleDefine.trackbottomSize;
        }
		HurdleTrackBottom trackBottom = this.hurdlePool.GetTrackBottom();
		
		trackBottom.Play(position);
        this.m_lHurdleTrackBottom.AddLast(trackBottom);
    }

    private void NextItemBox(Vector3 position)
    {
        if (!this.m_isPlayItemBox)
            return;

        HurdleItemBox itemBox = this.hurdlePool.GetItemBox();
        itemBox.SetPosition(position);
        itemBox.Play(HurdleGameSystem.Instance.CurrentTime);

        // One box is placed for each PlayItemBox request.
        this.m_isPlayItemBox = false;
    }

    private void NextItemCoin(Vector3 position)
    {
        if (this.m_itemCoinCount <= 0)
            return;

        HurdleItemCoin itemCoin = this.hurdlePool.GetItemCoin();

        itemCoin.Play(position);
        this.m_itemCoinCount--;
    }

    private void NextMeterNotice()
    {
        this.m_meterCount++;

        Vector3 position = this.trackDirection * (HurdleDefine.one_hundred_meter_distance * this.m_meterCount);

        HurdleNotice notice = this.hurdlePool.GetNotice();

        notice.Play(position, (this.m_meterCount * HurdleDefine.one_hundred_meter));
    }

    /// <summary>
    /// 장애물에 맞았을때
    /// </summary>
    public void Hit()
    {
        // The bonus changes by trackHitSpeedBonus and is kept at zero or more.
        this.m_speedBonus = Mathf.Max(0f, this.m_speedBonus + HurdleDefine.trackHitSpeedBonus);
        
		this.m_isHit = true;
        this.m_hurdleHitStartTime = HurdleGameSystem.Instance.CurrentTime;
	}

    public void PlayItemBox()
    {
        this.m_isPlayItemBox = true;
    }

    public void PlayItemCoin()
    {
        // Coins go first on the hurdles already queued, at most nine; any left over go on hurdles
        // placed later.
        this.m_itemCoinCount = 9;

        foreach (HurdleHurdle hurdle in this.m_qHurdles)
        {
            this.NextItemCoin(hurdle._localPosition);
        }
    }

    private void UpdateFever()
    {
        bool isMaxFever = HurdleGameSystem.Instance.IsMaxFever;

        if (!this.m_isMaxFever && isMaxFever)
            this.PlayMaxFever();
        else if (this.m_isMaxFever && !isMaxFever)
            this.StopMaxFever();

        this.m_isMaxFever = isMaxFever;
    }
    
	private void UpdateSpeed()
	{
		int currentSecond = (int)HurdleGameSystem.Instance.CurrentTime;
		if (this.m_lastSpeedCheckSecond < currentSecond)
		{
            // The bonus grows per whole second elapsed, capped at trackMaxSpeedBonus. Counting the
            // seconds since the last check catches up if a frame skips past one: 3 seconds at 0.01
            // each add 0.03.
            this.m_speedBonus = Mathf.Min(this.m_speedBonus + (currentSecond - this.m_lastSpeedCheckSecond) * HurdleDefine.trackOneSecondSpeedBonus, HurdleDefine.trackMaxSpeedBonus);

			this.m_lastSpeedCheckSecond = currentSecond;
		}
	}

    private void UpdatePosition()
    {
        float timeDifference = HurdleGameSystem.Instance.CurrentTime - this.m_fLastUpdateTime;
        // When no game time has passed, for example while paused, the track does not move.
        if (timeDifference == 0)
            return;

        float currentSpeed = this.CurrentSpeed;
        this._localPosition -= trackDirection * (currentSpeed * timeDifference);
    }	

    private void UpdateNextTrack()
    {
        if (this.m_qHurdles.Count == 0)
            return;

        HurdleHurdle hurdle = this.CurrentHurdle;
        Vector3 hurdleWorldPos = hurdle._localPosition + this._localPosition;

        // An angle over 90 degrees from the forward axis means the piece is now behind the origin
        // of the track's parent, so a new piece is placed ahead.
        if (Vector3.Angle(this.trackDirection, hurdleWorldPos) > 90f)
        {
            // NextHurdle drops the passed hurdle, which changes CurrentHurdle and makes the runner
            // judge the one just passed.
            this.NextHurdle();
        }

        HurdleBallon ballon = this.CurrentBallon;
        if (ballon != null)
        {
            Vector3 ballonWorldPos = ballon._localPosition + this._localPosition;
            
            if (Vector3.Angle(this.trackDirection, ballonWorldPos) > 90f)
            {
                this.NextBallon();
            }
        }

        HurdleTrackBottom trackBottom = this.CurrentTrackBottom;
        if (trackBottom != null)
        {
			Vector3 trackBottomWorldPos = trackBottom._localPosition + this._localPosition;
            if (Vector3.Angle(this.trackDirection, trackBottomWorldPos) > 90f)
            {
                this.NextTrackBottom();
            }
        }
    }

    private void UpdateMeter()
    {
        // Both counts come from how far the track has moved from the origin. With a unit of 50,
        // moving from 140 to 160 goes from 2 to 3 and gives one notice; the loop covers several
        // crossings in one frame.
        int lastMeter = (int)(Vector3.Distance(Vector3.zero, this.m_lastUpdatePosition) / HurdleDefine.one_hundred_meter_distance);
        int currentMeter = (int)(Vector3.Distance(Vector3.zero, this._localPosition) / HurdleDefine.one_hundred_meter_distance);

        for (int i = lastMeter; i < currentMeter; i++)
        {
            this.NextMeterNotice();
            HurdleGameSystem.Instance.MeterPass();
        }
    }

    private void PlayMaxFever()
    {
        this.MakeStartBallon();
    }

    private void StopMaxFever()
    {
        this.MakeStartBallon();
    }

	/// <summary>
	/// 장애물 초기화
	/// </summary>
	private void MakeStartHurdle()
	{
		for (int i = 0; i < HurdleDefine.showHurdleCount; i++)
			this.NextHurdle();
	}

	/// <summary>
	/// 풍선 초기화
	/// </summary>
    private void MakeStartBallon()
    {
        this.ClearBallon();

        // Restarting from the track's current travel, turned into time, puts the new balloons
        // ahead of where the runner is now rather than at the course start.
        this.m_lastBallonTime = Vector3.Distance(Vector3.zero, this._localPosition) / HurdleDefine.trackStartSpeed;
        for (int i = 0; i < HurdleDefine.showBallonCount; i++)
        {
            this.NextBallon();
        }
    }

    /// <summary>
    /// TrackBottom 초기화
    /// </summary>
    private void MakeStartTrackBottom()
    {
        for (int i = 0; i < HurdleDefine.showTrackCount; i++)
            this.NextTrackBottom();
    }

    private void MakeStartMeterNotice()
    {
        this.NextMeterNotice();
    }

    private void ClearBallon()
    {
        foreach (var ballon in this.m_qBallons)
        {
            ballon.Stop();
        }
        this.m_qBallons.Clear();
    }

    private HurdleDefine.HurdleType GetNextHurdleType(out int count)
    {
        if (HurdleGameSystem.Instance.IsMakeLucky())
        {
            // A lucky hurdle comes alone.
            count = 1;

            if (HurdleGameSystem.Instance.MakeLuckyType() == LuckySystem.LuckyType.TypeA)
                return HurdleDefine.HurdleType.LuckyA;
            else if (HurdleGameSystem.Instance.MakeLuckyType() == LuckySystem.LuckyType.TypeB)
                return HurdleDefine.HurdleType.LuckyB;
        }

		int balanceCount = this.hurdleBalance.Length;
		
        HurdleBalance balance = null;
        float currentTime = HurdleGameSystem.Instance.CurrentTime;
        // Scans from the last row back and takes the latest row whose shifted time has arrived, so
        // rows are meant to be in time order. For example, times 0, 30, 60 with difficulty 10
        // become 0, 20, 50, and at 25 s the row for 30 is chosen.
        for (int i = balanceCount - 1; i >= 0; i--)
        {
            float eventTime = this.GetDifficultyEventTime(this.hurdleBalance[i].time);
            if (eventTime <= currentTime)
            {
                balance = this.hurdleBalance[i];
                break;
            }
        }

        // Before any row applies, a single default hurdle is placed.
        if (balance == null)
        {
            count = 1;
            return HurdleDefine.HurdleType.Default;
        }

        List<float> percentList = new List<float>();
        float totalPercent = 0;

        for (int i = 0; i < (int)HurdleDefine.HurdleType.Count; i++)
        {
            // DoubleA gets weight zero right after DoubleA, so a newly drawn type is not DoubleA
            // twice in a row.
            if (this.m_lastHurdleType == HurdleDefine.HurdleType.DoubleA && i == (int)HurdleDefine.HurdleType.DoubleA)
            {
                percentList.Add(0f);
            }
            else
            {
                percentList.Add(balance.percent01[i]);
                totalPercent += balance.percent01[i];
            }
        }

        // The integer Random.Range excludes its upper bound, so +1 makes the maximum count
        // possible.
        count = Random.Range(balance.minHurdleCount, balance.maxHurdleCount + 1);

        // Weighted draw. With weights 2, 0, 3 and a roll of 4, the first type fails and the roll
        // drops to 2, the zero weight is skipped, and the third type takes it.
        float randPercent = Random.Range(0f, totalPercent);

        for (int i = 0; i < (int)HurdleDefine.HurdleType.Count; i++)
        {
            if (percentList[i] == 0)
                continue;

            if (randPercent <= percentList[i])
            {
                return (HurdleDefine.HurdleType)i;
            }

            randPercent -= balance.percent01[i];
        }

		return HurdleDefine.HurdleType.Default;
    }
    
    private float GetDifficultyEventTime(float time)
    {
        float difficulty = GameSportManager.Instance.GetDifficulty(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);

        // Difficulty moves row times earlier, but never below zero.
        return Mathf.Max(time - difficulty, 0);
    }

    public HurdleHurdle CurrentHurdle
    {
        // Peek throws on an empty queue; UpdateNextTrack checks the count before using this.
        get { return this.m_qHurdles.Peek(); }
    }

    public HurdleBallon CurrentBallon
    {
        get 
        {
            if (this.m_qBallons.Count == 0)
                return null;

            return this.m_qBallons.Peek(); 
        }
    }

    public HurdleTrackBottom CurrentTrackBottom
    {
        get
        {
            if (this.m_lHurdleTrackBottom.Count == 0)
                return null;

            return this.m_lHurdleTrackBottom.First.Value; 
        }
    
    }

    public float CurrentSpeed
    {
        get
        {
            float speed = HurdleDefine.trackStartSpeed * (1f + this.m_speedBonus);

            if (HurdleGameSystem.Instance.IsMaxFever)
            {
                speed *= HurdleDefine.trackMaxFeverSpeedBonus;
            }

            if (m_isHit)
            {
                // The hit dip goes from t = 0 to t = 1 over hitDelayTime. The factor
                // (cos(2πt)+1)/2 runs 1, 0, 1 and is mapped onto hitSpeedMin..1: with hitSpeedMin
                // 0.2, t = 0.25 gives 0.6 and t = 0.5 gives 0.2.
                float time = (HurdleGameSystem.Instance.CurrentTime - this.m_hurdleHitStartTime) / HurdleDefine.hitDelayTime;
                if (time > 1f)
                {
                    // Reading the speed also clears the hit flag once the dip is over.
                    this.m_isHit = false;
                }
                else
                {
                    speed *= (Mathf.Cos(Mathf.PI * 2f * time) + 1f) / 2f * (1f - HurdleDefine.hitSpeedMin) + HurdleDefine.hitSpeedMin;
                }
            }

            return speed;
        }
    }

    public float SpeedBonus
    {
        get { return this.m_speedBonus; }
    }
}
