/*
 * Places and animates a camera that watches a football from behind its starting spot. StartObject
 * must run first. It computes the eye and look offsets from the ball's base pose and puts the
 * camera in place. On its first call only, it also starts a Bezier fly-in. PlayObject then starts
 * one of two coroutines: UpdateObject, which follows the ball, or UpdateShake, which jolts the
 * camera in place. Both read elapsed time from AFootballGameSystem.Instance.CurrentTime and share
 * m_position as the resting camera point.
 */
using UnityEngine;
using System.Collections;

public class AFootballCamera : MonoBehaviourObject
{
    /// <summary>
    /// Set by StartObject and cleared by StopObject. UpdateObject returns at once if this is unset
    /// when it starts.
    /// </summary>
    AFootball m_aFootball;

    /// <summary>
    /// Set true in Awake and cleared on the first StartObject call, so the intro plays once per
    /// component lifetime.
    /// </summary>
    bool m_playIntro;

    /// <summary>
    /// m_offsetEyePt is camera minus ball position. m_offsetLookAt is look target minus camera
    /// position. Both are fixed by StartObject and reused while following.
    /// </summary>
    Vector3 m_offsetEyePt       = Vector3.zero;
    Vector3 m_offsetLookAt       = Vector3.zero;
    Vector3 m_position = Vector3.zero;

    Bezier4 m_pathIntro = new Bezier4();

    void Awake()
    {
        m_playIntro = true;
    }

    public void StartObject(AFootball afootball)
    {
        // With an identity base rotation, the eye sits 3.9 units behind the ball (-Z) and 0.475
        // above it; the base rotation turns the XZ part only.
        m_offsetEyePt = (afootball.BaseRotation * AFootballDefine.cameraOffsetXZ) + AFootballDefine.cameraOffsetY;

        m_position = afootball.BasePosition + m_offsetEyePt;
        SetPosition(m_position);

        // The ball-to-camera distance scales the look vector, so the look target lies that far
        // ahead of the camera, pitched by cameraAngleX about the ball's right axis.
        float v = Vector3.Distance(afootball.BasePosition, this._position);
        m_offsetLookAt = afootball.BaseRotation * Quaternion.AngleAxis(AFootballDefine.cameraAngleX, Vector3.right) * Vector3.forward * v;
        _transform.LookAt(_position + m_offsetLookAt);
        
        m_aFootball = afootball;
        if (m_playIntro)
        {
            m_playIntro = false;
            StartCoroutine("UpdateIntro");
        }
    }

    public void PlayObject(bool follow) {
        if (follow) {
            StartCoroutine("UpdateObject");
        } else {
            StartCoroutine("UpdateShake", 0.5f);
        }
    }
    public void StopObject()
    {
        StopCoroutine("UpdateObject");
        m_aFootball = null;
    }
    IEnumerator UpdateIntro()
    {
        // The intro starts 15 units out along a direction yawed -112 degrees from world forward
        // and 5 units up, and ends at the resting camera point.
        var vStart = m_position + (Quaternion.AngleAxis(-112, Vector3.up) * Vector3.forward) * 15f + Vector3.up * 5f;
        var vEnd   = m_position;

        var vDir   = vEnd - vStart;

        // The first control point bends the path by rotating the travel direction 60 degrees about
        // an axis perpendicular to it. Setting the second control point equal to the end point
        // lets the curve settle into place.
        var vCtrl1 = vStart + (Quaternion.AngleAxis(60, Vector3.Cross(vDir, Vector3.right)) * vDir) * 0.5f;
        var vCtrl2 = vEnd;

        m_pathIntro.Set(vStart, vCtrl1, vCtrl2, vEnd);

        Vector3 _nextLook = m_position + m_offsetLookAt;
        // The gaze starts distanceToGoalPost ahead along world forward and blends toward the
        // ball's look target as the curve advances.
        Vector3 _currLook = m_position + Vector3.forward * AFootballDefine.distanceToGoalPost;

        var totalTime = 0f;

        while(true)
        {
            // Halving deltaTime stretches the parameter from 0 to 1 over about two seconds of
            // frame time. Clamping at 1 makes the last frame land exactly on the curve end.
            totalTime += Time.deltaTime * 0.5f;
            if(totalTime > 1f)
            {
                totalTime = 1f;
            }
            
            m_position = m_pathIntro.GetVec3(totalTime);

            SetPosition(m_position);
            _transform.LookAt(Vector3.Lerp(_currLook, _nextLook, totalTime));

            if (totalTime >= 1f)
            {
                break;
            }
            yield return null;
        }
    }

    IEnumerator UpdateShake(float duration) {
        // startTime is the moment the shake ends, and prevTime is the previous frame's clock
        // value.
        float prevTime = AFootballGameSystem.Instance.CurrentTime;
        float startTime = prevTime + duration;

        float shakeIntenity = 0f;
        float timer = 0f;

        while (true) {
            timer = AFootballGameSystem.Instance.CurrentTime - prevTime;
            // The intensity is the time remaining, so it fades to zero as the end approaches.
            shakeIntenity = startTime - prevTime;

            // timer is the frame delta. With 0.5 s remaining and a 0.02 s frame, the offset radius
            // is at most 0.5 * 0.02 * 10 = 0.1.
            SetPosition(m_position + (Random.insideUnitSphere * shakeIntenity) * timer * 10f);

            prevTime = AFootballGameSystem.Instance.CurrentTime;

            if ((startTime - prevTime) <= 0f)
            {
                // Snaps back to the unshaken point so that no jitter offset remains.
                SetPosition(m_position);
                break;
            }
            yield return null;
        }
    }

    IEnumerator UpdateObject()
    {
        if (!m_aFootball) {
            yield break;
        }

        float prevTime = AFootballGameSystem.Instance.CurrentTime;
        // Following stops on its own after 10 seconds of game time.
        float startTime = prevTime + 10f;

        float timer = 0f;

        Vector3 _nextLook = Vector3.zero;
        Vector3 _currLook = m_position + m_offsetLookAt;
        Vector3 _nextPosition = Vector3.zero;
        
        while (true)
        {
            timer = AFootballGameSystem.Instance.CurrentTime - prevTime;


            // While IsGoalAndMiss is set, the target position stops updating, so the camera eases
            // to its last target while still turning to watch the ball.
            if (!m_aFootball.IsGoalAndMiss)
            {
                _nextPosition = m_aFootball._position + m_offsetEyePt;
                // Keeps the eye at least distanceToGround above zero when the ball drops low.
                if (_nextPosition.y < AFootballDefine.distanceToGround)
                {
                    _nextPosition.y = AFootballDefine.distanceToGround;
                }
            }

            _nextLook = m_aFootball._position + m_offsetLookAt;
            // Moves a fraction of the gap each frame: half the gap per second of delta for
            // position, three quarters for gaze. A 0.02 s frame closes 1% and 1.5% of the gaps.
            m_position += (_nextPosition - m_position) * timer * 0.5f;
            _currLook += (_nextLook - _currLook) * timer * 0.75f;
            

            SetPosition(m_position);
            _transform.LookAt(_currLook);

            
            prevTime = AFootballGameSystem.Instance.CurrentTime;

            if ((startTime - prevTime) <= 0f)
            {
                break;
            }
            yield return null;
        }
    }

    public void SetPosition(Vector3 v)
    {
        this._position = v;
    }
}
