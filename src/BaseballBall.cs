/*
 * Moves a pitched ball along m_curve, which is built from the start point, two control points and
 * the end point. The ball is placed on the curve by game-system time until the flight time ends.
 * Pitch picks a visual resource and random control points and starts the shot. Update places the
 * ball each frame and reports a miss once the duration runs out. Hit turns the ball's distance
 * from the plate into a force, a launch angle and a reported distance, then hands the ball to the
 * rigidbody. The rigidbody's position stays frozen while pitching and is released on a hit.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseballBall : MonoBehaviourObject {

    public Transform radiusPoint;

    public AudioClip pitchAudioClip;

    public BaseballBallResource[] defaultBallResource;
    public BaseballBallResource[] twoCurveBallResource;

    /// <summary>
    /// Distance from the ball's centre to radiusPoint, measured once in Awake; IsInHitPoint uses it
    /// as the vertical tolerance.
    /// </summary>
    private ObscuredFloat m_fRadius;

    private bool m_isPitch;

    /// <summary>
    /// Pitch timing uses BaseballGameSystem.CurrentTime, not Unity's own clock.
    /// </summary>
    private ObscuredFloat m_fShotStartTime;
    private ObscuredFloat m_fShotDurationTime;

    private bool m_isTwoCurveBall;

    private BaseballBallResource m_currentBallResource;

    private Vector3 m_startPosition;
    private Vector3 m_endPosition;

    /// <summary>
    /// Launch angles in degrees: yaw is random within ±15, and pitch is -30 scaled by hit quality
    /// t.
    /// </summary>
    private ObscuredFloat constAngleY = 15;
    private ObscuredFloat constAngleX = -30;

    /// <summary>
    /// Reported hit distance runs from 5 (t = 0) to 125 (t = 1).
    /// </summary>
    private ObscuredFloat ballDistanceMin = 5;
    private ObscuredFloat ballDistanceMax = 125;

    /// <summary>
    /// Gap in z from the end point at which hit quality falls toward zero.
    /// </summary>
    private ObscuredFloat hitCheckDistance = 2;

    private ObscuredFloat hitSpeedMin = 1000;
    private ObscuredFloat hitSpeedMax = 1500;

    private Bezier4 m_curve = new Bezier4();

    private LuckySystem.LuckyType m_luckyType;

    public bool IsPitching
    {
        get { return m_isPitch; }
    }

    public bool IsTwoCurveBall
    {
        get { return m_isTwoCurveBall; }
    }

    public Vector3 StartPosition { get { return m_startPosition; } }

    public Vector3 EndPosition { get { return m_endPosition; } }

    public LuckySystem.LuckyType luckyType { get { return m_luckyType; } }

    void Awake()
    {
        m_fRadius = Vector3.Distance(radiusPoint.position, _position);
    }

    void Update()
    {
        if (m_isPitch)
        {
            // Progress is clamped to 0..1 and then eased by sin(πt/2) + 0.1t, which is fast early
            // and slower near the plate; halfway gives about 0.757, and the end gives 1.1 instead
            // of 1.
            ObscuredFloat t = Mathf.Clamp((BaseballGameSystem.Instance.CurrentTime - m_fShotStartTime) / m_fShotDurationTime, 0, 1);
            t = (Mathf.Sin(0.5f * Mathf.PI * t) + 0.1f * t);
            _position = m_curve.GetVec3(t);

            // If the full duration passes with no hit, the pitch counts as a miss and the ball is
            // hidden.
            if (BaseballGameSystem.Instance.CurrentTime - m_fShotStartTime >= m_fShotDurationTime)
            {
                BaseballGameSystem.Instance.Miss();
                Stop();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The deadline trigger retires the ball only after it has been hit; a ball still being
        // pitched passes through it.
        if (m_isPitch == false)
        {
            if (other.GetComponent<Collider>().CompareTag("balldeadline"))
            {
                Stop();
            }
        }
    }

    public void Pitch(Vector3 startPosition, Vector3 endPosition, float endPositionDistanceXFromCenter, float distance, float durationTime, bool isTwoCurve, LuckySystem.LuckyType luckyType)
    {
        UpdateCurrentBallResource(isTwoCurve);

        int curvePointCount = isTwoCurve ? 2 : 1;
        Vector3[] curvePoints = MakeCurvePoint(startPosition, endPosition, distance, curvePointCount);

        m_isPitch = true;

        if (curvePoints.Length > 1)
        {
            Shot(startPosition, endPosition, curvePoints[0], curvePoints[1], durationTime);
        }
        else
        {
            // A one-curve pitch uses its single control point for both inner points of the curve.
            Shot(startPosition, endPosition, curvePoints[0], curvePoints[0], durationTime);
        }

        m_isTwoCurveBall = isTwoCurve;
        m_luckyType = luckyType;

        AudioManager.Instance.PlayAudioClip(pitchAudioClip);
        

        m_currentBallResource.Pitch();
    }

    /// <summary>
    /// Only the vertical offset is compared: a point within m_fRadius above or below the ball's
    /// current y counts.
    /// </summary>
    public bool IsInHitPoint(Vector3 hitPoint)
    {
        return m_fRadius >= Mathf.Abs(hitPoint.y - _position.y);
    }

    /// <summary>
    /// Returns 0 and does nothing unless the ball is being pitched; otherwise it returns hit
    /// quality t, which callers use as a speed percentage.
    /// </summary>
    public ObscuredFloat Hit()
    {
        if (m_isPitch == false)
        {
            return 0;
        }

        m_isPitch = false;

        ObscuredFloat distance = Mathf.Abs(_position.z - m_endPosition.z);
        // t = clamp01(1.3 - dz/2): a gap of up to 0.6 gives 1, a gap of 1.6 gives 0.5, and 2.6 or
        // more gives 0. Force is then sin(πt/2)·1500 + 1000, which ranges from 1000 to 2500.
        ObscuredFloat t = Mathf.Clamp01(1 - (distance / hitCheckDistance) + 0.3f);
        ObscuredFloat forceValue = Mathf.Sin(0.5f * Mathf.PI * t) * hitSpeedMax + hitSpeedMin;

        // Two-curve balls get their speed multiplier in place of the max-fever one; the two are
        // never combined.
        if (IsTwoCurveBall)
        {
            forceValue *= BaseballDefine.twoCurveBallHitSpeed;
        }
        else if(BaseballGameSystem.Instance.IsMaxFever)
        {
            forceValue *= BaseballDefine.maxFeverBallHitSpeed;
        }

        ObscuredFloat angleY = UnityEngine.Random.Range(-1f, 1f) * constAngleY;
        ObscuredFloat angleX = constAngleX * t;
        Quaternion angle = Quaternion.Euler(angleX, angleY, 0);
        Vector3 worldForce = angle * Vector3.forward;
        worldForce = worldForce.normalized * forceValue;

        // Clears motion left over from the pitch and removes the position freeze set in Shot, so
        // AddForce can move the ball.
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;
        _rigidbody.constraints = RigidbodyConstraints.None;
        _rigidbody.AddForce(worldForce);

        // The ratio tan(angleX)/tan(-30°) reaches 1 only at t = 1, which gives 125 and the
        // home-run flag; t = 0.5 gives about 0.46, or roughly 61.
        ObscuredFloat ballDistanceT = Mathf.Tan(angleX * Mathf.Deg2Rad) / Mathf.Tan(constAngleX * Mathf.Deg2Rad);
        ObscuredFloat totalDistance = ballDistanceT * (ballDistanceMax - ballDistanceMin) + ballDistanceMin;

        BaseballGameSystem.Instance.Hit(totalDistance, ballDistanceT >= 1.0f, IsTwoCurveBall, m_luckyType);
        m_currentBallResource.Hit();

        return t;
    }

    /// <summary>
    /// Sets up the curve and timing and activates the ball. Rotating resources get a random torque;
    /// the rest have their rotation reset. The position is frozen so physics does not move the ball
    /// while Update places it.
    /// </summary>
    void Shot(Vector3 start, Vector3 end, Vector3 curve1, Vector3 curve2, float durationTime)
    {
        m_curve.Set(start, curve1, curve2, end);

        m_fShotStartTime = BaseballGameSystem.Instance.CurrentTime;
        m_fShotDurationTime = durationTime;

        if (_activeSelf == false)
        {
            SetActive(true);
        }

        if (m_currentBallResource.isRotateBall)
        {
            _rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(0f, 1000f), UnityEngine.Random.Range(0f, 1000f), UnityEngine.Random.Range(0f, 1000f)));
        }
        else
        {
            _transform.rotation = new Quaternion();
        }

        _rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        

        m_startPosition = start;
        m_endPosition = end;
    }

    /// <summary>
    /// Each control point is an offset of length distance, rotated a random whole number of degrees
    /// from -90 to 89 about z from up. It is added to evenly spaced points on the start-end line:
    /// one curve sits at 1/2, two curves at 1/3 and 2/3.
    /// </summary>
    Vector3[] MakeCurvePoint(Vector3 startPoint, Vector3 endPoint, float distance, int curveCount)
    {
        Vector3[] points = new Vector3[curveCount];
        ObscuredFloat td = 1f / (curveCount + 1);

        for (int i = 0; i < curveCount; ++i)
        {
            points[i] = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-90, 90)) * Vector3.up * distance;
            ObscuredFloat t = (i + 1) * td;

            points[i] += startPoint + (endPoint - startPoint) * t;
        }

        return points;
    }

    void Stop()
    {
        m_isPitch = false;
        SetActive(false);
    }

    /// <summary>
    /// Picks a random resource from the set for this pitch type, hides every other resource in both
    /// sets, then shows the chosen one.
    /// </summary>
    void UpdateCurrentBallResource(bool isTwoCurveBall)
    {
        if(isTwoCurveBall)
        {
            m_currentBallResource = twoCurveBallResource[UnityEngine.Random.Range(0, twoCurveBallResource.Length)];
        }
        else
        {
            m_currentBallResource = defaultBallResource[UnityEngine.Random.Range(0, defaultBallResource.Length)];
        }

        foreach(BaseballBallResource ball in defaultBallResource)
        {
            if(ball != m_currentBallResource)
            {
                ball.SetActive(false);
            }
        }

        foreach (BaseballBallResource ball in twoCurveBallResource)
        {
            if (ball != m_currentBallResource)
            {
                ball.SetActive(false);
            }
        }

        m_currentBallResource.SetActive(true);
    }
}
