/*
 * Shows the time left on the fire lock as a slider that drains from 1 to 0 and hides itself once
 * the game system's lock end time is reached.
 */
using UnityEngine;

public class ClayUIFireLock : MonoBehaviourObject
{
    public UISlider slider;

    private float m_fStartTime;
    private float m_fEndTime;

    void Update()
    {
        float curTime = ClayGameSystem.Instance.CurrentTime;
        float endTime = ClayGameSystem.Instance.ClayFireLockEndTime;

        if( curTime >= endTime )
        {
            Stop();
        }
        else
        {
            // Fraction left, e.g. start 10, end 15, now 12 gives 3 / 5 = 0.6, clamped to 0..1.
            float iValue = ( endTime - curTime ) / ( endTime - m_fStartTime );
            iValue = Mathf.Clamp01( iValue );

            slider.sliderValue = iValue;
        }
    }

    public void Play()
    {
        SetActive( true );

        // The start time is taken at Play and is the denominator's base.
        m_fStartTime = ClayGameSystem.Instance.CurrentTime;
        slider.sliderValue = 1.0f;
    }

    public void Stop()
    {
        SetActive( false );
    }
}
