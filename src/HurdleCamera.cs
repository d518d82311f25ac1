/*
 * Drives the camera's animation from HurdleGameSystem every frame. The first time play starts, it
 * crossfades to the normal clip. Each rise in the hurdle hit count plays the hit clip with the
 * normal clip queued after it. Entering max fever crossfades to the fever clip, and leaving it
 * crossfades back over 0.1 s.
 */
using UnityEngine;

public class HurdleCamera : MonoBehaviour
{
    public Animation animationObject;
    public string readygoAnimation;
    public string normalAnimation;
    public string hitAnimation;
    public string maxFeverAnimation;
    
    bool m_isPlaying = false;
    bool m_isMaxFever = false;

    /// <summary>
    /// The last hit count seen. If several hits arrive between frames, they trigger one hit
    /// animation.
    /// </summary>
    int m_hitCount = 0;

    void Update()
    {
        UpdatePlay();
        UpdateHit();
        UpdateMaxFever();
    }

    void UpdatePlay()
    {
        if (m_isPlaying == false)
        {
            if (HurdleGameSystem.Instance.IsPlaying)
            {
                animationObject.CrossFade(normalAnimation);
                m_isPlaying = true;
            }
        }
    }

    void UpdateHit()
    {
        if (HurdleGameSystem.Instance.IsPlaying == false)
        {
            return;
        }
        
        int hitCount = HurdleGameSystem.Instance.HurdleHitCount;
        if (hitCount > m_hitCount)
        {
            Debug.Log("hit");
            animationObject.Play(hitAnimation);
            animationObject.PlayQueued(normalAnimation);
            m_hitCount = hitCount;
        }
    }
    
    void UpdateMaxFever()
    {
        if (HurdleGameSystem.Instance.IsPlaying == false)
        {
            return;
        }
        
        bool isMaxFever = HurdleGameSystem.Instance.IsMaxFever;
        
        if (isMaxFever && m_isMaxFever == false)
        {
            Debug.Log("maxFeverAnimation");
            animationObject.CrossFade(maxFeverAnimation);
        }
        else if (isMaxFever == false && m_isMaxFever)
        {
            Debug.Log("normalAnimation");
            animationObject.CrossFade(normalAnimation, 0.1f);
            
        }

        // Stored every frame so that only the changes between normal and max fever trigger a
        // crossfade.
        m_isMaxFever = isMaxFever;
    }
}
