/*
 * Pooled flying clay target. Play launches it with a physics force and a lifetime, Hit lowers its
 * health and reports each hit to ClayGameSystem, and Update reports a miss once the lifetime
 * passes. Stop hides the object, which ends its Update calls and makes ClayFire skip it. Item and
 * coin targets trigger their attached box or coin when destroyed, and max-fever targets shrink as
 * their health drops.
 */
using UnityEngine;

public class ClayTarget : MonoBehaviourObject 
{
	public float targetLiveTime = 3.0f; // 타겟의 지속시간
	public int targetHP = 1; // 타겟 체력
	public ClayDefine.TargetType targetType; // 타겟 타입
	public float hitDistanceRatio = 1.0f; // 맞는범위 체크 비율 (기본은 반지름)

	public const string default_target_resource_name = "red";
	public const string double_target_resource_name = "blue";
	
	// 타겟의 이펙트
	public ParticleSystem[] hitEffects;
	public ParticleSystem[] deadEffects;
	
	public AudioClip launcherAudioClip;
	public AudioClip flyAudioClip;
	public AudioClip hitAudioClip;

	float m_fStartTime; // 타겟 실행시간 체크
	float m_fEndTime; // 타겟 종료시간
	bool m_isPlaying; // 타겟 날아감여부
	ClayItemBox m_itemBox; // 아이템 박스
	IngameItemCoin m_itemCoin;
	int m_health;
	int m_maxHealth;
	
	void Awake()
	{
		m_itemBox = GetComponent<ClayItemBox>();
		m_itemCoin = GetComponent<IngameItemCoin>();
	}
	
	void Start()
	{
		// Pooled targets start hidden until ClayTargetManager launches them.
		Stop(); // 초기 정지
	}
	
	void Update()
	{
		// Update runs only while the object is active, so the end time left behind after Stop
		// cannot fire again.
		if(m_fEndTime > 0.0f && ClayGameSystem.Instance.CurrentTime > m_fEndTime) // 지정된 시간이 지나 맞추지 못했다.
		{
			ClayGameSystem.Instance.MissTarget(targetType, targetLiveTime);
			Stop();
		}
	}
	
	public void Play(Vector3 startPosition, Vector3 force)
	{
		_gameObject.SetActive(true);
		_position = startPosition;
		
		// Clearing velocity first keeps momentum from a previous flight out of the new launch.
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
		_rigidbody.AddForce(force);
		
		m_fEndTime = ClayGameSystem.Instance.CurrentTime + targetLiveTime;
		m_maxHealth = m_health = targetHP;
		m_fStartTime = ClayGameSystem.Instance.CurrentTime;
		m_isPlaying = true;
		
		AudioManager.Instance.PlayAudioClip(launcherAudioClip);
		AudioManager.Instance.PlayAudioClip(flyAudioClip);
		
		// This resets any shrink that HitMaxFever applied on a previous flight.
		_transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public void Stop()
	{
		_gameObject.SetActive(false);
		m_isPlaying = false;
	}
	
	public void Hit()
	{
		m_health --;
		PlayHitEffect();
		AudioManager.Instance.PlayAudioClip(hitAudioClip);
		
		// The delay passed is the time since launch, which drives the quick-shot bonus. IsDead
		// already reflects this hit, so the last hit counts as clearing.
		ClayGameSystem.Instance.HitTarget(targetType, 
		                                  ClayGameSystem.Instance.CurrentTime - m_fStartTime, IsDead);
		
		if(IsDead)
		{
			Stop();
			// The type is checked as well as the component, so a box or coin attached to another
			// target type stays unused.
			if(m_itemBox != null && targetType == ClayDefine.TargetType.Item)
			{
				m_itemBox.Hit();
			}
			else if(m_itemCoin != null && targetType == ClayDefine.TargetType.Coin)
			{
				m_itemCoin.Hit();
			}
			PlayDeadEffect();
		}
		else
		{
			if(IsMaxFeverType)
			{
				HitMaxFever();
			}
		}
	}
	
	void HitMaxFever()
	{
		// Example: with targetHP 4, one hit sets the scale to 0.75 and two hits set it to 0.5. The
		// final hit stops the target instead of shrinking it.
		_transform.localScale = new Vector3(Health01, Health01, Health01);
	}
	
	void PlayHitEffect()
	{
		if(hitEffects != null)
		{
			foreach(ParticleSystem eff in hitEffects)
			{
				eff.transform.position = _position;
				eff.Play();
			}
		}
	}
	
	public void PlayDeadEffect()
	{
		if(deadEffects != null)
		{
			foreach(ParticleSystem eff in deadEffects)
			{
				eff.transform.position = _position;
				eff.Play();
			}
		}
	}
	
	string TargetTypeToResourceName()
	{
		// Types other than Default and Double give an empty name.
		string resourceName = string.Empty;
		switch(targetType)
		{
			case ClayDefine.TargetType.Default:
				resourceName = default_target_resource_name;
				break;
			case ClayDefine.TargetType.Double:
				resourceName = double_target_resource_name;
				break;
		}
		return resourceName;
	}
	
	public bool IsPlaying
	{
		get { return m_isPlaying; }
	}
	
	public bool IsMaxFeverType
	{
		get { return targetType == ClayDefine.TargetType.MaxFever; }
	}
	
	public bool IsDead
	{
		get { return m_health == 0; }
	}
	
	public float HitDistanceRatio
	{
		get { return hitDistanceRatio; }
	}
	
	float Health01
	{
		get { return ((float)m_health)/((float)m_maxHealth); }
	}
}
