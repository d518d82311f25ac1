/*
 * One visual variant of a ball. Pitch starts its animation if it has one, and Hit stops it and
 * plays the variant's hit sound. BaseballBall reads isRotateBall to decide whether to spin it.
 */
using UnityEngine;

public class BaseballBallResource : MonoBehaviourObject {

    public bool isRotateBall;

    public AudioClip hitAudioClip;

    Animation m_animation;

    public void Awake()
    {
        m_animation = _animation;
    }

    public void Pitch()
    {
        if (m_animation)
        {
            m_animation.Play();
        }
    }
	
	public void Hit () {
        if (m_animation)
        {
            m_animation.Stop();
        }

        AudioManager.Instance.PlayAudioClip(hitAudioClip);
    }

  

}
