/*
 * Drives the hoop stand's animation from game time. Scheduled events play in order, at most one
 * per frame, each once its difficulty-shortened time has passed, and each sets speed, sound and
 * ring scale. A fever custom event can interrupt the schedule for the remaining fever time with an
 * enlarged ring. While it runs, scheduled events are held back, and afterwards the last scheduled
 * event replays to restore the normal look.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketBallHoopStand : MonoBehaviourObject
{
	private class AnimationEvent
	{
		public string name;
		public float time;
		public float speed;
		public AudioClip audioClip;
	}

	public string defaultAnimation;
	public string feverAnimation;
	public float eventBlendTime = 1f;
	public float customEventBlentTime = 0.1f;

	public Transform ringTransform;

	public Vector3 defaultRingScale = new Vector3(1f, 1f, 1f);
	public Vector3 sportItemRingScale = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 feverRingScale = new Vector3(1.5f, 1.5f, 1.5f);

	// 이벤트로 등록된 애니메이션들
	private List<AnimationEvent> m_vAnimationEvents = new List<AnimationEvent>();

	// 다음에 발생할 이벤트는?
	private int m_iAnimationEventIndex;

	// custom event가 끝나는 시간
	private float m_fCustomAnimationEndTime;

	public AudioClip moveStartAudioClip;

	// Use this for initialization
	void Awake()
	{
		// add event
		AddAnimationEvent(defaultAnimation, 0f, 1f, null);
		// Event times are in game time and are lowered by the difficulty before use; the two LR
		// events reuse one clip, first at half speed, then at full speed.
		AddAnimationEvent("BasketBallHoopStandB", 20f, 1f, moveStartAudioClip);
		AddAnimationEvent("BasketBallHoopStandTB", 30f, 1f, moveStartAudioClip);
		AddAnimationEvent("BasketBallHoopStandLR", 40f, 0.5f, moveStartAudioClip);
		AddAnimationEvent("BasketBallHoopStandLR", 50f, 1f, moveStartAudioClip);

		m_iAnimationEventIndex = 0;
	}

	// Update is called once per frame
	void Update()
	{
		UpdateCustomEvent();
		UpdateAnimationEvent();
	}

	// custom event 시간이 끝났나 검사
	private void UpdateCustomEvent()
	{
		if (m_fCustomAnimationEndTime > 0f
			&& m_fCustomAnimationEndTime < BasketBallGameSystem.Instance.CurrentTime)
		{
			m_fCustomAnimationEndTime = 0f;
		}
	}

	// Fever mode 발동시 호출되는 이벤트
	public void StartFeverEvent()
	{
		StartCustomEvent(feverAnimation, BasketBallGameSystem.Instance.FeverRemainTime);
	}

	// custom event는 한 번 event중인 step이 끝나면 원래 animation으로 돌아감
	private void StartCustomEvent(string name, float time)
	{
		// 현재 애니메이션이 끝나는 시간이 지났으면 인덱스가 하나 증가한 상태라 원 위치 시켜줌.
		if (m_fCustomAnimationEndTime == 0f && m_iAnimationEventIndex > 0)
			--m_iAnimationEventIndex;

		// Only the first of overlapping fever events steps the index back; a later call just
		// pushes the end time further, so the same scheduled event is replayed once.
		m_fCustomAnimationEndTime = BasketBallGameSystem.Instance.CurrentTime + time;
		PlayAnimation(name, 1f, customEventBlentTime);
		SetRingScale(feverRingScale);
	}

	// 애니메이션 이벤트 추가
	private void AddAnimationEvent(string name, float time, float speed, AudioClip audioClip)
	{
		AnimationEvent assEvent = new AnimationEvent();
		assEvent.name = name;
		assEvent.time = time;
		assEvent.speed = speed;
		assEvent.audioClip = audioClip;
		m_vAnimationEvents.Add(assEvent);
	}

	// 이벤트에 등록된 action을 실행함
	private void UpdateAnimationEvent()
	{
		float currentTime = BasketBallGameSystem.Instance.CurrentTime;
		// While a custom event runs, its end time stays above zero, so the schedule pauses here
		// until UpdateCustomEvent clears it.
		if (m_fCustomAnimationEndTime > 0f)
			return;
		
		if (m_iAnimationEventIndex >= m_vAnimationEvents.Count)
			return;
		
		AnimationEvent assEvent = m_vAnimationEvents[m_iAnimationEventIndex];
		float eventTime = GetDifficultyEventTime(assEvent.time);

		// 다음 이벤트 시간이 지났으면 event ani 실행시켜줌
		if (eventTime == 0f || currentTime >= eventTime)
		{
			PlayAnimation(assEvent.name, assEvent.speed, eventBlendTime);

			// play audio
			AudioManager.Instance.PlayAudioClip(assEvent.audioClip);

			// set ring scale
			SetRingScale(GetDefaultScale());

			// Advancing only after playing keeps the index pointing at the next event; past the
			// last one, nothing more plays unless StartCustomEvent steps it back.
			++m_iAnimationEventIndex;
		}
	}

	private void PlayAnimation(string name, float speed, float blendTime)
	{
		if (blendTime == 0f)
		{
			_animation.Play(name);
		}
		else
		{
			// PlayMode.StopAll fades out every other clip, leaving only the new one playing.
			_animation.CrossFade(name, blendTime, PlayMode.StopAll);
		}
		
		AnimationState animationState = _animation[name];
		animationState.speed = speed;
	}
	
	private void PlayAnimationQueued(string name, float blendTime)
	{
		_animation.CrossFadeQueued(name, blendTime);
	}

	private void SetRingScale(Vector3 scale)
	{
		if (ringTransform.localScale != scale)
			ringTransform.localScale = scale;
	}

	private Vector3 GetDefaultScale()
	{
		if (BasketBallGameSystem.Instance.IsSportItemMode)
			return sportItemRingScale;
		else
			return defaultRingScale;
	}

	private float GetDifficultyEventTime(float time)
	{
		float difficulty = GameSportManager.Instance.GetDifficulty(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);
		// Clamped at zero: with difficulty 5 the event at 20 fires at 15, and with difficulty 25
		// it becomes 0 and fires as soon as it is reached.
		return Mathf.Max(time - difficulty, 0f);
	}
}
