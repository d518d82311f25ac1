/*
 * An obstacle that moves in a straight line from start to end over a duration on the game system's
 * clock. It scores HurdleScore when a ball enters its trigger. Play sets it up and shows it, and
 * Update moves it each frame. Reaching the end or being hit calls Stop, which hides it.
 */
using UnityEngine;

public class BaseballHurdle : MonoBehaviourObject {

    public ParticleSystem hitParticle;
    public AudioClip hitAudioClip;

    bool m_isPlaying;

    Vector3 m_startPosition;
    Vector3 m_endPosition;
    float m_startTime;
    float m_durationTime;

    // Update is called once per frame
    void Update () {
        if(m_isPlaying)
        {
            UpdateHurdle();
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball"))
        {
            Hit();
        }
    }

    public void Play(Vector3 start, Vector3 end, float duration)
    {
        m_startPosition = start;
        m_endPosition = end;
        m_startTime = BaseballGameSystem.Instance.CurrentTime;
        m_durationTime = duration;

        m_isPlaying = true;
        SetActive(true);
    }

    public void Stop()
    {
        SetActive(false);
        m_isPlaying = false;
    }

    void Hit()
    {
        // The particle is moved to the hurdle's position at the moment of the hit before it plays.
        hitParticle.transform.position = _position;
        hitParticle.Play();

        BaseballGameSystem.Instance.HitHurdle();
        AudioManager.Instance.PlayAudioClip(hitAudioClip);
        Stop();
    }

    void UpdateHurdle()
    {
        // Linear progress: with a duration of 4 s and 1 s elapsed, the hurdle is a quarter of the
        // way along.
        float t = (BaseballGameSystem.Instance.CurrentTime - m_startTime) / m_durationTime;
        if(t >= 1f)
        {
            Stop();
        }
        else
        {
            _position = (m_endPosition - m_startPosition) * t + m_startPosition;
        }
    }
}
