/*
 * Shows and hides the visual pieces of a ball prefab and plays its sounds as it is touched,
 * thrown, hits something or scores. A small state machine maps the touch and fly states, each with
 * a normal and a fever variant, to one show object. Entering a state hides the previous state's
 * object and shows the new one. Fever is polled from the game system each frame, and a separate
 * fever object is toggled only when that flag changes. OnStart hides every show object and enters
 * the matching idle state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 농구 장비: 프리팹
/// </summary>
[AddComponentMenu("GALNEVEX/Equipment/BasketBallEquipment")]
public class BasketBallEquipment : MonoBehaviourObject
{
	#region Private Member Variables

	public GameObject feverObject;
	public GameObject touchShowObject;
	public GameObject feverTouchShowObject;
	public GameObject flyShowObject;
	public GameObject feverFlyShowObject;

	public ParticleSystem goalParticle;

	public AudioClip touchAudio;
	public AudioClip feverTouchAudio;
	public AudioClip flyAudio;
	public AudioClip feverFlyAudio;
	public AudioClip collisionAudio;

	public float audioPlayMinimumForce = 7f;

	// state
	private State m_currentState = State.NONE;
	/// <summary>
	/// Only the four touch and fly states get entries, so the idle states and NONE show nothing,
	/// and changing to them just hides the previous object.
	/// </summary>
	private Dictionary<State, GameObject> m_dictStateObject = new Dictionary<State, GameObject>();

	// state의 초기화 여부
	private bool m_isAwake;

	// Fever mode 중인지 여부
	private bool m_isFever;

	// 내부 enum 타입
	private enum State
	{
		NONE = -1,
		IDLE = 0,
		FEVERIDLE,
		TOUCH,
		FEVERTOUCH,
		FLY,
		FEVERFLY
	}

	#endregion Private Member Variables


	#region Private Methods

	// 시작, Play된 상태에서만 호출됨
	private void Awake()
	{
		// Guards the dictionary fill, since adding the same key twice would throw; Awake can be
		// reached both from Unity and from ChangeState.
		if (m_isAwake)
			return;

		m_dictStateObject.Add(State.TOUCH, touchShowObject);
		m_dictStateObject.Add(State.FEVERTOUCH, feverTouchShowObject);
		m_dictStateObject.Add(State.FLY, flyShowObject);
		m_dictStateObject.Add(State.FEVERFLY, feverFlyShowObject);

		m_isAwake = true;
	}

	// Play버튼 눌린 상태에서만 호출됨
	private void Start()
	{
		UpdateFeverState(BasketBallGameSystem.Instance.IsMaxFever);
	}

	private void Update()
	{
		bool isFever = BasketBallGameSystem.Instance.IsMaxFever;

		// Comparing with the cached flag limits SetActive calls to frames where fever actually
		// turns on or off.
		if (isFever != m_isFever)
			UpdateFeverState(isFever);
	}

	// 시작할 때 dummy object이면서 Inspector에서 연결해 놓은 object들 hide
	public void OnStart()
	{
		UpdateFeverState(false);
		SetActiveObject(touchShowObject, false);
		SetActiveObject(feverTouchShowObject, false);
		SetActiveObject(flyShowObject, false);
		SetActiveObject(feverFlyShowObject, false);

		bool isFever = BasketBallGameSystem.Instance.IsMaxFever;
		ChangeState(isFever ? State.FEVERIDLE : State.IDLE);
	}

	// 아이템 터치했을 때
	public void OnTouch()
	{
		bool isFever = BasketBallGameSystem.Instance.IsMaxFever;

		// play audio
		AudioClip audioClip = isFever ? feverTouchAudio : touchAudio;
		AudioManager.Instance.PlayAudioClip(audioClip);

		ChangeState(isFever ? State.FEVERTOUCH : State.TOUCH);
	}

	// 아이템 던졌을 때
	public void OnFly()
	{
		bool isFever = BasketBallGameSystem.Instance.IsMaxFever;

		// play audio
		AudioClip audioClip = isFever ? feverFlyAudio : flyAudio;
		AudioManager.Instance.PlayAudioClip(audioClip);

		ChangeState(isFever ? State.FEVERFLY : State.FLY);
	}

	// 충돌했을 때
	public void OnCollision(Collision collision)
	{
		// The distance from zero is the vector's magnitude: a sum of (3, 0, 4) gives 5, below the
		// default 7, so no sound plays.
		if (Vector3.Distance(Vector3.zero, collision.impactForceSum) >= audioPlayMinimumForce)
			AudioManager.Instance.PlayAudioClip(collisionAudio);
	}

	// 골 넣었을 때
	public void OnGoal()
	{
		if (goalParticle != null)
			goalParticle.Play();
	}

	// Fever Mode가 켜지거나 꺼질 때 Ball Equipment 바꿔줌
	private void UpdateFeverState(bool isFever)
	{
		SetActiveObject(feverObject, isFever);
		m_isFever = isFever;
	}

	private void ChangeState(State state)
	{
		// Re-entering the current state, for example by touching twice, does nothing, so the shown
		// object is not toggled off and on.
		if (m_currentState == state)
			return;

		// Lets OnStart work even if it is called before Unity's Awake has filled the state map.
		if (!m_isAwake)
			Awake();

		if (m_dictStateObject.ContainsKey(m_currentState))
			SetActiveObject(m_dictStateObject[m_currentState], false);

		if (m_dictStateObject.ContainsKey(state))
			SetActiveObject(m_dictStateObject[state], true);

		m_currentState = state;
	}

	private void SetActiveObject(GameObject gameObject, bool isActive)
	{
		if (gameObject != null)
			gameObject.SetActive(isActive);
	}

	private void LoadGameObjectFromAssetBundle(AssetBundle assetBundle, string name, out GameObject outObject)
	{
		if (assetBundle.Contains(name))
		{
			outObject = (GameObject)Instantiate(assetBundle.LoadAsset(name));

			// adjust position
			Vector3 position = outObject.transform.localPosition;
			outObject.transform.parent = _transform;
			outObject.transform.localPosition = position;
		}
		else
			outObject = null;
	}

	private void LoadAudioClipFromAssetBundle(AssetBundle assetBundle, string name, out AudioClip outObject)
	{
		if (assetBundle.Contains(name))
			outObject = (AudioClip)assetBundle.LoadAsset(name);
		else
			outObject = null;
	}
	#endregion Private Methods
}
