/*
 * The balloon records its starting local position once. Play shows the balloon at that position
 * offset by pos. Touching a Player-tagged collider reports the hit to HurdleGameSystem, plays the
 * hit sound and hides the balloon.
 */
using UnityEngine;

public class HurdleBallon : MonoBehaviourObject
{
    public AudioClip hitAudioClip;

    private bool m_isAwake = false;
    private Vector3 m_AwakePosition;

    void Awake()
    {
        if(m_isAwake == false)
        {
            m_AwakePosition = _localPosition;
            m_isAwake = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Hit();
        }
    }

    public void Play(Vector3 pos)
    {
        // Play may be called before Unity has run Awake on an inactive object, so the start
        // position is recorded here first. The m_isAwake guard keeps it from being recorded twice.
        if(m_isAwake == false)
        {
            Awake();
        }

        _localPosition = pos + m_AwakePosition;
        SetActive(true);
    }

    public void Stop()
    {
        SetActive(false);
    }

    public void Hit()
    {
        HurdleGameSystem.Instance.BallonHit();
        
        AudioManager.Instance.PlayAudioClip(hitAudioClip);

        Stop();
    }

}
