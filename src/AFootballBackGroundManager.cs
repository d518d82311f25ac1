/*
 * Keeps the background clip looping, animates the goal post's scale when fever mode changes, and
 * sets the particle emission rate for each state. All rates are multiples of the emission rate
 * read at Start.
 */
using UnityEngine;
using System.Collections;

public class AFootballBackGroundManager : MonoBehaviour
{
	public AFootballPointTarget pointTarget;
	
	public GameObject goalPostObject;
	
	public ParticleSystem particle;
	public AudioClip backgroundAudio;

	private AFootballHelper.TimeChecker m_timer = new AFootballHelper.TimeChecker();
	
	private float m_saveEmissionRate;
	private float m_currentScale = 1.0f;
	private float m_startScale = 1.0f;
	private float m_endScale = 1.0f;
	
	private bool m_currentFever;
	private bool m_isCoroutine;
	
	void Start()
	{
		m_isCoroutine = false;
		m_currentFever = AFootballGameSystem.Instance.IsMaxFever;
		m_currentScale = 1.0f;
		m_saveEmissionRate = particle.emissionRate;
		
        AudioManager.Instance.PlayAudioClip(backgroundAudio);
	}
	
	void Update()
	{
		if ( !AudioManager.Instance.IsPlaying(backgroundAudio) )
		{
			AudioManager.Instance.PlayAudioClip(backgroundAudio);
		}
	
		if ( m_timer.IsPlay )
		{
			m_timer.Update();
			
			// Multiplying by 5 and clamping finishes the scale change after 0.2 s of timer time;
			// at 0.1 s the post is halfway between the two scales.
			float scale = m_timer.TotalTime() * 5.0f;
			scale = Mathf.Clamp( scale, 0.0f, 1.0f );
			m_currentScale = Mathf.Lerp( m_startScale, m_endScale, scale );
			
			goalPostObject.transform.localScale = ( Vector3.one * m_currentScale );
			
			if ( scale >= 1.0f )
			{
				m_timer.Stop();
			}
		}
		
		// Every frame with IsGoal true restarts the effect, so the three-second boost counts from
		// the last such frame.
		if ( AFootballGameSystem.Instance.IsGoal )
		{
			if ( m_isCoroutine )
			{
				StopCoroutine("GoalEffect");
				m_isCoroutine = false;
			}
			
			StartCoroutine("GoalEffect");
		}
	}
	
	/// <summary>
	/// A change in fever animates the post to 1.25 or back to 1.0 at full emission; no change drops
	/// emission to a tenth.
	/// </summary>
	public void StartObject( bool isFever )
	{
		if ( m_currentFever != isFever )
		{
			m_currentFever = isFever;
			m_timer.Start ( AFootballGameSystem.Instance.CurrentTime, 1 );
			m_startScale = m_currentScale;
			m_endScale = m_currentFever ? 1.25f : 1.0f;
			
			particle.emissionRate = m_saveEmissionRate;
			
			pointTarget.StartObject( true, isFever );
		}
		else
		{
			particle.emissionRate = m_saveEmissionRate * 0.1f;
			pointTarget.StartObject( false, isFever );
		}
	}
	
	public void StopObject()
	{
		pointTarget.StopObject();
	}
	
	IEnumerator GoalEffect()
	{
		m_isCoroutine = true;
		particle.emissionRate = m_saveEmissionRate * 4.0f;
		
		yield return new WaitForSeconds(3.0f);
		
		particle.emissionRate = m_saveEmissionRate * 0.1f;
		
		m_isCoroutine = false;
	}
}
