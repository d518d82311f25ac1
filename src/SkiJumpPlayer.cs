/*
 * Runs one ski jumper through a per-frame state machine: READY waits for a press, RNUWAY eases the
 * player along the runway points for three seconds, PLANING and DESCENT follow a Bezier flight
 * curve picked by jump-gauge accuracy, and LANDING slides along the landing points before the
 * round ends and READY returns. Update reads and writes shared round state on
 * SkiJumpGameSystem.Instance, such as accuracy, gauge level, fever and score. It passes one
 * normalized curve time to the balloon, star and coin managers, both when placing items and when
 * checking collisions. Awake caches the fly points and hooks the buttons, and Start resets
 * per-round values and, on its first run only, loads equipment, the invincibility materials and
 * the animation component. During flight, tilt input plus a random drift rotate the player, and
 * the final absolute rotation grades the landing.
 */
using UnityEngine;
using System.Collections.Generic;
using Misc;
using static GameData;

public class SkiJumpPlayer : MonoBehaviourObject {
	//perfectcheck
	private int TempCount;

	//define 
	private const float READY_LINE_MAX = 50f;
	private const float FLY_LINE_MAX = 50f;
	private const float LANDING_LINE_MAX = 50f;

	//ray
	private Ray m_Ray;
	private RaycastHit m_RayCastHit;

	//animation
	private Animation m_PlayerAnimation;

	//player moveing variable
	private Vector3 m_Position;
	private Vector3 m_SavePosition;
	private Vector3 m_LandingPosition;
	/// <summary>
	/// Added to m_Position when _position is written at the end of Update; ShakeEffect swings it
	/// between about -0.003 and 0.003 on x and y.
	/// </summary>
	private Vector3 m_ShakePositin;
	/// <summary>
	/// Indexed [path, control point]; in RNUWAY, row 0 is used for a miss, row 1 for good and row 2
	/// for perfect, and each row needs at least four points for the Bezier.
	/// </summary>
	public Vector3[,] m_FlyPoint;
	private SkiJumpDefine.EPlayerState m_State;
	private SkiJumpDefine.EDescentState m_DescentState;
	private LuckySystem.LuckyType m_LuckyType;
	bool m_prevFever;
	private InvincibleAdd m_invincible;
	/// <summary>
	/// Reset to 0 whenever it leaves the range 0..1, and added to SaveScore once, on the frame the
	/// jump is launched.
	/// </summary>
	public float m_SpeedGauge;
	private float m_DownhillSpeed;
	private float m_FlyXAxisSave;
	/// <summary>
	/// Time in the current state; it is reset on every state change except PLANING to DESCENT, so
	/// DESCENT continues counting from 2 seconds.
	/// </summary>
	private float m_Timer;
	private float m_MoveTimer;
	private float m_ShakeTimer;
	private float m_ShakeSpeed;
	private float m_FlyRotation;
	private float m_RotationDisturbance;
	private float m_RotationDisturbanceTime;
	private float m_RotationDisturbanceTimer;
	private float m_PostureJudgmentTimer;
	/// <summary>
	/// Normalized flight time, m_Timer / 3.5, so it runs from 0 at launch to 1 after 3.5 seconds;
	/// the item managers compare their items against it.
	/// </summary>
	private float m_LineCollisionTimer;
	/// <summary>
	/// Landing segment the player rests on; LANDING reads the points at index -1, +1 and +2 around
	/// it.
	/// </summary>
	private int m_LandingIndex;
	/// <summary>
	/// Integer part of the eased runway progress, used as the start point of the current runway
	/// segment.
	/// </summary>
	private int m_RnuwayIndex;
	int m_SaveTouchCount;
	private bool m_Jump;
	private bool m_Print;
	private bool m_LandingVoiceOneSound;
	private bool m_PlaingSecondSoundPlay;
	private bool m_PressButtonDown;
	private bool m_AnimationBlend;
	private bool m_ShakeRightMove;
	private bool m_ShakeUpMove;
	private bool m_LuckyModePlay;
	/// <summary>
	/// Set once per jump from one row of m_FlyPoint; FlyPoistion samples it.
	/// </summary>
	private Bezier m_Bezier = new Bezier();
	private Vector3[] m_AlterationPoint = new Vector3[3];
	private Vector3[] m_PlaningPosition = new Vector3[3];

	//audio
	public AudioClip m_StarEffectSound;		//20161108
	public AudioClip m_JumpSound;			//20161108
	public AudioClip m_PlaingFirst;			//20161108 change 20161114 +
	public AudioClip m_PlaingSecond;		//201611028 change
	/// <summary>
	/// One clip is picked at random on each jump.
	/// </summary>
	public AudioClip[] m_ConcentrationSound;
	/// <summary>
	/// Index 1 plays after a perfect landing and index 0 after a good one; a miss plays neither.
	/// </summary>
	public AudioClip[] m_LandingVoiceSound;
	/// <summary>
	/// At least two entries are needed, because both index 0 and index 1 play on touchdown.
	/// </summary>
	public AudioClip[] m_CrowdSound;
	public AudioClip m_LandingSound;		//20161108

	//program controll object
	public SkiJumpBalloonManager m_BalloonManager;
	public SkiJumpStarManager m_StarManager;
	public SkiJumpCoinManager m_CoinManager;

	//object
	public Transform m_Fly;
	public Transform m_StartRotationRivisionPoint;
	/// <summary>
	/// Ordered runway path; point 0 is the start position used in READY.
	/// </summary>
	public Transform[] m_RnuwayPoint;
	/// <summary>
	/// Ordered so that z falls as the index rises, since segment searches test Pos.z &gt; z &gt;
	/// NextPos.z for i and i + 1; the last point is Destination and the lower z bound in
	/// GroundHeight.
	/// </summary>
	public Transform[] m_LandingPoint;
	/// <summary>
	/// Index 0 is the default body (InitEquipment may replace it), index 1 is shown for lucky TypeA
	/// and index 2 for TypeB; only one of them is active at a time.
	/// </summary>
	public GameObject[] m_Mesh;
	public GameObject m_PlayerObject;
	public GameObject m_PauseButton;
	public GameObject m_ResumeButton;
	public GameObject m_SkillButton;
	public GameObject m_Shadow;
	public GameObject m_Trail;

	//20161031 property
	public SkiJumpDefine.EPlayerState State { get { return m_State; } }
	public SkiJumpDefine.EDescentState DescentState { get { return m_DescentState; } }
	public LuckySystem.LuckyType LuckyType { get { return m_LuckyType; } }
	public Vector3 Destination { get { return m_LandingPoint[m_LandingPoint.Length - 1].position; } }
	public Vector3 Position { get { return m_Position; } }
	public float Timer { get { return m_Timer; } }
	public float LineCollisionTimer { get { return m_LineCollisionTimer; } }
	public int RnuwayIndex { get { return m_RnuwayIndex; } }
	public bool PressButtonDown { get { return m_PressButtonDown; } }

	/// <summary>
	/// Puts the player on the first runway point, facing along the line from the revision point to
	/// it, with the shadow lifted 0.01 units and turned flat under the player.
	/// </summary>
	void Awake() {	//初期化
		_position = m_Position = m_RnuwayPoint[0].position;
		m_PlayerObject.transform.rotation = Quaternion.LookRotation(m_RnuwayPoint[0].position - m_StartRotationRivisionPoint.position);
		m_Shadow.transform.position = _position + Vector3.up * 0.01f;
		m_Shadow.transform.rotation = m_PlayerObject.transform.rotation * Quaternion.AngleAxis(90,Vector3.right);
		m_SavePosition = Vector3.zero;
		m_LandingIndex = 0;
		m_RnuwayIndex = 0;
		m_LandingPosition = m_LandingPoint[m_LandingPoint.Length - 1].position;
		m_Trail.SetActive(false);
		m_Mesh[1].SetActive(false);
		m_Mesh[2].SetActive(false);
		SkiJumpGameSystem.Instance.UpdateLuckyCount();
		
		m_SaveTouchCount = 0;
		m_SpeedGauge = 0;
		//20161025 add
		Transform FlyPoints = m_Fly.GetChild(0);
		// The array is sized from the first group's child count, so every child must be named
		// FlyN, and no group may hold more FlyPointN children than Fly0 or the index overflows.
		m_FlyPoint = new Vector3[m_Fly.childCount, FlyPoints.childCount];
		for (int i = 0; i < m_Fly.childCount; i++) {
			FlyPoints = m_Fly.FindChild("Fly" + i.ToString());
			for (int j = 0; j < FlyPoints.childCount; j++) {
				m_FlyPoint[i, j] = FlyPoints.FindChild("FlyPoint" + j.ToString()).position;
			}
		}

		//event
		UIEventListener.Get(m_PauseButton).onPress += OnPressFunction;
		UIEventListener.Get(m_ResumeButton).onPress += OnPressFunction;
		UIEventListener.Get(m_SkillButton).onPress += OnPressFunction;
	}

	/// <summary>
	/// Resets the per-round values; the null check on m_PlayerAnimation lets the one-time setup run
	/// only on the first call, including calls through Reset.
	/// </summary>
	private void Start () { //再初期化
		m_LuckyType = LuckySystem.LuckyType.None;
		m_State = SkiJumpDefine.EPlayerState.READY;
		m_DownhillSpeed = 0;
		m_FlyXAxisSave = 0;
		m_Timer = 0;
		m_MoveTimer = 0;
		m_FlyRotation = 0;
		m_RotationDisturbance = 0;
		m_RotationDisturbanceTime = 0;
		m_RotationDisturbanceTimer = 0;
		m_PostureJudgmentTimer = 0;
		m_LineCollisionTimer = 0;
		m_Jump = false;
		m_AnimationBlend = false;
		m_PressButtonDown = false;
		if(m_PlayerAnimation == null) 
		{
			// Equipment must load first because it may replace m_Mesh[0], which SetInvincible and
			// the GetComponent call below then read.
			OnInitEquipment();
			SetInvincible();
			m_PlayerAnimation = m_Mesh[0].GetComponent<Animation>(); 
		}
		SkiJumpGameSystem.Instance.UpdateLuckyCount();
	}
	
	void Update () {
		//無敵更新
		if (m_prevFever != SkiJumpGameSystem.Instance.NowFeverMode) {
			m_prevFever = SkiJumpGameSystem.Instance.NowFeverMode;
			if (m_prevFever) {
				m_invincible.Stop();
				m_invincible.Play(1, 1f, Misc.Invincible.Type.Material);
				m_invincible.Update(0f);
			}
		}
		// The effect only advances in frames without fever, so after fever ends the materials
		// blink for their last second and then drop to alpha 0.
		if (!m_prevFever) {
			if (m_invincible != null) {
				m_invincible.Update(Time.deltaTime);
			}
		}
		// While the fever gauge is full, it is held until fever mode actually starts, and released
		// once it is on.
		if (SkiJumpGameSystem.Instance.IsMaxFever) { //fever mode 게이지 최대 체크
			if (SkiJumpGameSystem.Instance.NowFeverMode)
				SkiJumpGameSystem.Instance.feverSystem.SetFeverGageHold(false);
			else
				SkiJumpGameSystem.Instance.feverSystem.SetFeverGageHold(true); //fever 모드 정지
		}
		if (SkiJumpGameSystem.Instance.IsPlaying) {
			// Mirrors the state into the game system each frame before acting on it, so other code
			// sees this frame's starting state.
			SkiJumpGameSystem.Instance.PlayerState = m_State;
			SkiJumpGameSystem.Instance.DescentState = m_DescentState;
			switch(m_State) {
			case SkiJumpDefine.EPlayerState.READY:{ //player ready
					EndInGame();
					m_Timer += Time.deltaTime;
					// Pins the player to the start point every READY frame, which undoes any
					// flight or landing offset left over from the last round.
					m_Position = m_RnuwayPoint[0].position;
					m_PlayerObject.transform.rotation = Quaternion.LookRotation(m_RnuwayPoint[0].position - m_StartRotationRivisionPoint.position);
					m_Shadow.transform.position = m_Position + Vector3.up * 0.01f;
					m_Shadow.transform.rotation = m_PlayerObject.transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
					if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_IDLE)) {
						m_PlayerAnimation.PlayQueued(SkiJumpDefine.PLAYER_ANIMATION_IDLE, QueueMode.PlayNow);
					}
					// A full gauge turns fever on at the start of the next round.
					if (!SkiJumpGameSystem.Instance.NowFeverMode)
						SkiJumpGameSystem.Instance.NowFeverMode = SkiJumpGameSystem.Instance.IsMaxFever; //max이면 시작하자마자
					// A lucky skin is picked only without max fever and only until a lucky round
					// has been played; m_LuckyModePlay is set after that round ends and is not
					// cleared in this class.
					if(!SkiJumpGameSystem.Instance.IsMaxFever && !m_LuckyModePlay && SkiJumpGameSystem.Instance.IsMakeLucky()) {
						switch(SkiJumpGameSystem.Instance.MakeLuckyType()) {
						case LuckySystem.LuckyType.TypeA: {
								if(m_Mesh[0].activeSelf) {
									m_Mesh[0].SetActive(false);
								}
								if(!m_Mesh[1].activeSelf) {
									m_Mesh[1].SetActive(true);
								}
								if(m_Mesh[2].activeSelf) {
									m_Mesh[2].SetActive(false);
								}
								m_PlayerAnimation = m_Mesh[1].GetComponent<Animation>();
							} break;
						case LuckySystem.LuckyType.TypeB: {
								if(m_Mesh[0].activeSelf) {
									m_Mesh[0].SetActive(false);
								}
								if(m_Mesh[1].activeSelf) {
									m_Mesh[1].SetActive(false);
								}
								if(!m_Mesh[2].activeSelf) {
									m_Mesh[2].SetActive(true);
								}
								m_PlayerAnimation = m_Mesh[2].GetComponent<Animation>();
							} break;
						}
						m_LuckyType = SkiJumpGameSystem.Instance.MakeLuckyType();
					} else if(m_LuckyType != LuckySystem.LuckyType.None) {
						if(!m_Mesh[0].activeSelf) {
							m_Mesh[0].SetActive(true);
						}
						if(m_Mesh[1].activeSelf) {
							m_Mesh[1].SetActive(false);
						}
						if(m_Mesh[2].activeSelf) {
							m_Mesh[2].SetActive(false);
						}
						m_PlayerAnimation = m_Mesh[0].GetComponent<Animation>();
						m_LuckyType = LuckySystem.LuckyType.None;
					}
					// The run starts only after 0.2 seconds in READY and only if the press is not
					// on the pause, resume or skill button; every per-jump value is cleared here.
					if(m_Timer >= 0.2f && InputHelper.IsPress && !m_PressButtonDown) { //드레그 시작
						m_Jump = false;
						m_Print = false;
						m_PlaingSecondSoundPlay = false;
						m_LandingVoiceOneSound = false;
						m_FlyXAxisSave = 0;
						m_SpeedGauge = 0;
						m_Timer = 0;
						m_MoveTimer = 0;
						m_FlyRotation = 0;
						m_PostureJudgmentTimer = 0;
						m_LineCollisionTimer = 0;
						m_RnuwayIndex = 0;
						m_State = SkiJumpDefine.EPlayerState.RNUWAY;
					}
				} break;
			case SkiJumpDefine.EPlayerState.RNUWAY: { //rnuway
					EndInGame();
					m_Timer += Time.deltaTime;
					// Eases progress from 0 to the last runway index over 3 seconds; for example,
					// a value of 2.4 puts the player 40% of the way from point 2 to point 3.
					m_MoveTimer = SkiJumpDragHelper.easeInQuint(0, (m_RnuwayPoint.Length - 1), m_Timer / 3f);
					m_RnuwayIndex = (int)m_MoveTimer;
					// Once progress reaches the last index there is no next point, so position and
					// facing keep their last values.
					if(m_MoveTimer < m_RnuwayPoint.Length - 1) {
						m_Position = Vector3.Lerp(m_RnuwayPoint[m_RnuwayIndex].position, m_RnuwayPoint[m_RnuwayIndex + 1].position, m_MoveTimer % 1);
						m_PlayerObject.transform.rotation = Quaternion.LookRotation(m_RnuwayPoint[m_RnuwayIndex + 1].position - m_RnuwayPoint[m_RnuwayIndex].position);
					}
					if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_RNUWAY)) {
						m_PlayerAnimation.PlayQueued(SkiJumpDefine.PLAYER_ANIMATION_RNUWAY, QueueMode.PlayNow);
					}
					m_Shadow.transform.position = m_Position + Vector3.up * 0.01f;
					m_Shadow.transform.rotation = m_PlayerObject.transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
					// Read before the gauge level can change below, so the balloon pattern uses
					// the level the jump started with.
					int Pattern = (int)SkiJumpGameSystem.Instance.JumpGaugeLevel;
					// Launch happens once m_Timer reaches 2.97 seconds.
					if(m_Timer + 0.03f >= 3f) { //드레그 종료
						//accuracy setting
						float JumpGauge = SkiJumpGameSystem.Instance.JumpGauge;

						// Bands: above Scope[0] up to Scope[1] is good, above Scope[1] and below
						// Scope[2] is perfect, and anything else is a miss, including exactly
						// Scope[2]; perfect raises the level up to LEVEL_3 and a miss lowers it
						// down to LEVEL_1.
						if(SkiJumpGameSystem.Instance.JumpGaugeScope[0] < JumpGauge && JumpGauge <= SkiJumpGameSystem.Instance.JumpGaugeScope[1]) { //good
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.GOOD;
							m_Bezier.Set(m_FlyPoint[1, 0], m_FlyPoint[1, 1], m_FlyPoint[1, 2], m_FlyPoint[1, 3]);
						} else if(SkiJumpGameSystem.Instance.JumpGaugeScope[1] < JumpGauge && JumpGauge < SkiJumpGameSystem.Instance.JumpGaugeScope[2]) { //perfect
							SkiJumpGameSystem.Instance.RashEffectShow = true;
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.PERFECT;
							if(SkiJumpGameSystem.Instance.JumpGaugeLevel < SkiJumpDefine.EJumpGaugeLevel.LEVEL_3) {
								SkiJumpGameSystem.Instance.JumpGaugeLevel++;
							}
							m_Bezier.Set(m_FlyPoint[2, 0], m_FlyPoint[2, 1], m_FlyPoint[2, 2], m_FlyPoint[2, 3]);
						} else { //miss
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.MISS;
							if(SkiJumpGameSystem.Instance.JumpGaugeLevel > SkiJumpDefine.EJumpGaugeLevel.LEVEL_1) {
								SkiJumpGameSystem.Instance.JumpGaugeLevel--;
							}
							m_Bezier.Set(m_FlyPoint[0, 0], m_FlyPoint[0, 1], m_FlyPoint[0, 2], m_FlyPoint[0, 3]);
						}

						//fly rotation disturbance setting
						if(Random.Range(0, 2) == 0) {
							m_FlyRotation = SkiJumpDefine.StartFlyRotation[(int)SkiJumpGameSystem.Instance.Accuracy];
						} else {
							m_FlyRotation = -SkiJumpDefine.StartFlyRotation[(int)SkiJumpGameSystem.Instance.Accuracy];
						}
						// The first drift lasts 0.3 to 0.5 seconds at 4 to 8 degrees per second in
						// either direction; FlyRotationDisturbance re-rolls it later.
						m_RotationDisturbanceTime = Random.Range(0.3f, 0.5f);
						if(Random.Range(0, 2) == 0) {
							m_RotationDisturbance = Random.Range(4f, 8f);
						} else {
							m_RotationDisturbance = -Random.Range(4f, 8f);
						}
						m_RotationDisturbanceTimer = 0;

						//jump
						m_Timer = 0;
						m_MoveTimer = 0;
						m_State = SkiJumpDefine.EPlayerState.PLANING;
						AudioManager.Instance.PlayAudioClip (m_ConcentrationSound[Random.Range(0,m_ConcentrationSound.Length)]); //20170207 변경 + change 20161118
						m_Print = true;
						m_AnimationBlend = false;
						m_DownhillSpeed = 0.06f;
						// The Bezier was already set above, so items are placed on the new curve;
						// balloons start at t = 0.5 in steps of 0.025, so 4 balloons sit at 0.5,
						// 0.525, 0.55 and 0.575, each 0.2 above the curve.
						float Count = 0;
						//balloon mesh setting
						if(SkiJumpGameSystem.Instance.IsMaxFever) { //fever mode일때
							int Max = SkiJumpDefine.FEVER_BALLOON_PATTERN[(int)SkiJumpGameSystem.Instance.Accuracy];
							for(int i = 0; i < Max; i++) {
								Count = 0.5f + 0.025f * i;
								m_BalloonManager.SettingBalloon(FlyPoistion(Count) + (Vector3.up * 0.2f), Count);
							}
						} else {
							int Max = SkiJumpDefine.BALLOON_PATTERN[Pattern, (int)SkiJumpGameSystem.Instance.Accuracy];
							for(int i = 0; i < Max; i++) { 
								Count = 0.5f + 0.025f * i;
								m_BalloonManager.SettingBalloon(FlyPoistion(Count) + (Vector3.up * 0.2f), Count);
							}
						}

						//coin mesh setting
						if(SkiJumpGameSystem.Instance.ShowCoin) { //20161026 add
							// Coins fill t from 0.1 up to below 0.9 in steps of 0.025, about 32
							// slots, and placement stops as soon as SettingCoin returns false.
							for(float Co = 0.1f; Co < 0.9f; Co += 0.025f) {
								if(!m_CoinManager.SettingCoin(FlyPoistion(Co) + (Vector3.up * 0.2f), Co)) { //20161114 add bool
									break;
								}
							}
						}

						//sound
						AudioManager.Instance.PlayAudioClip(m_JumpSound); //20161114 add
						AudioManager.Instance.PlayAudioClip(m_PlaingFirst); //20161114 add
						AudioManager.Instance.PlayAudioClip(m_StarEffectSound); //20161114 add
					}
				} break;
			case SkiJumpDefine.EPlayerState.PLANING: { //first planing
					m_Timer += Time.deltaTime;
					// Moves the shadow 30 units below the player for the length of the flight.
					m_Shadow.transform.position = m_Position + Vector3.up * -30f;
					m_LineCollisionTimer = (m_Timer / 3.5f);
					m_Position = FlyPoistion(m_LineCollisionTimer);
                    // Keeps x at last frame's visible x, so the curve only drives y and z during
                    // planing.
                    m_Position.x = _position.x;
					CollisionCheck();
					// The trail being off marks the first PLANING frame, when descent tracking
					// starts.
					if(!m_Trail.activeSelf) {
						m_Trail.SetActive(true);
						m_DescentState = SkiJumpDefine.EDescentState.DOWN_HILL;
						m_DownhillSpeed = 0.06f;
					}
					// Phases: before 0.5 seconds the planing animation plays; from 0.5 to 2
					// seconds tilt steering, a single blend to the descent animation and a single
					// second sound; at 2 seconds the state switches to DESCENT without resetting
					// the timer.
					if(m_Timer < 0.5f) {
						if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_PLANING)) {
							m_PlayerAnimation.Play(SkiJumpDefine.PLAYER_ANIMATION_PLANING);
						}
					} else if(m_Timer < 2f) {
						FlyControl();
						if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_PLANING) && !m_AnimationBlend) {
							m_AnimationBlend = true;
							BlendAnimation(SkiJumpDefine.PLAYER_ANIMATION_PLANING, SkiJumpDefine.PLAYER_ANIMATION_DESCENT); 
						}
						if (!m_PlaingSecondSoundPlay) {
							m_PlaingSecondSoundPlay = true;
							AudioManager.Instance.PlayAudioClip(m_PlaingSecond); //20161118 change
						}
					} else if(m_Timer >= 2f) {
						m_State = SkiJumpDefine.EPlayerState.DESCENT;
					}
				} break;
			case SkiJumpDefine.EPlayerState.DESCENT: { //before falling
					m_Timer += Time.deltaTime;
					m_LineCollisionTimer = (m_Timer / 3.5f);
					// Unlike PLANING, x now follows the curve as well.
					m_Position = FlyPoistion(m_LineCollisionTimer);
					FlyControl();
					CollisionCheck();
					if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_DESCENT)){
						m_PlayerAnimation[SkiJumpDefine.PLAYER_ANIMATION_DESCENT].speed = 1;
						m_PlayerAnimation.Play(SkiJumpDefine.PLAYER_ANIMATION_DESCENT);
					}
					// Fires once m_Timer passes 3.5, which is curve time 1.0, the end of the
					// flight.
					if((m_Timer - 2) > 1.5f) {
						m_Timer = 0;
						for(int i = 0; i < m_LandingPoint.Length - 1; i++) {
							Vector3 Pos = m_LandingPoint[i].position;
							Vector3 NextPos = m_LandingPoint[i + 1].position;
							if(Pos.z > m_Position.z && m_Position.z > NextPos.z) {
								// Height of the slope under the player; with Pos at z 10, y 5,
								// NextPos at z 0, y 0 and the player at z 4, the blend is 0.4 and
								// H is 2.
								float H = Vector3.Lerp(NextPos, Pos, (m_Position.z - NextPos.z) / (Pos.z - NextPos.z)).y;
								m_Shadow.transform.position = new Vector3(m_Position.x, H, m_Position.z);
								m_Shadow.transform.rotation = Quaternion.LookRotation(Pos - NextPos) * Quaternion.AngleAxis(90, Vector3.right);
								// Only a player below the slope is snapped onto it and starts the
								// landing blend; the state changes to LANDING either way.
								if(m_Position.y < H) {
									m_Position.y = H;
									m_LandingIndex = i;
									m_Timer = 0;
									m_MoveTimer = 0;
									m_Trail.SetActive(false);
									BlendAnimation(SkiJumpDefine.PLAYER_ANIMATION_LANDING, SkiJumpDefine.PLAYER_ANIMATION_FINISH); 
								}
								break;
							}
						}
						m_DescentState = SkiJumpDefine.EDescentState.NONE;
						m_State = SkiJumpDefine.EPlayerState.LANDING;
						AudioManager.Instance.PlayAudioClip(m_LandingSound); //20161108
						AudioManager.Instance.PlayAudioClip(m_CrowdSound[0]); //20161108
						AudioManager.Instance.PlayAudioClip(m_CrowdSound[1]); //20161108
						// Grades by final absolute tilt: under 2.4 is perfect, under 10 is good,
						// else miss; a tilt of -7 gives good. This replaces the gauge accuracy set
						// at launch.
						if(Mathf.Abs(m_FlyRotation) < 2.4f) { 
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.PERFECT;
							SkiJumpGameSystem.Instance.LandingScore(SkiJumpDefine.LANDING_PERFECT_SCOER);
						} else if(Mathf.Abs(m_FlyRotation) < 10f) { 
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.GOOD;
							SkiJumpGameSystem.Instance.LandingScore(SkiJumpDefine.LANDING_GOOD_SCOER);
						} else { 
							SkiJumpGameSystem.Instance.Accuracy = SkiJumpDefine.EAccuracy.MISS;
							SkiJumpGameSystem.Instance.LandingScore(SkiJumpDefine.LANDING_MISS_SCOER);
						}
						SkiJumpGameSystem.Instance.ApplyScore();
					}
				} break;
			case SkiJumpDefine.EPlayerState.LANDING: { //landing
					m_Timer += Time.deltaTime;
					// Plays the landing voice once per round; m_LandingVoiceOneSound is cleared
					// again when the next run starts.
					if(!m_LandingVoiceOneSound) {
						if(SkiJumpGameSystem.Instance.Accuracy == SkiJumpDefine.EAccuracy.PERFECT) {
							AudioManager.Instance.PlayAudioClip(m_LandingVoiceSound[1]); //20161109
						} else if(SkiJumpGameSystem.Instance.Accuracy == SkiJumpDefine.EAccuracy.GOOD) {
							AudioManager.Instance.PlayAudioClip(m_LandingVoiceSound[0]); //20161109
						}
						m_LandingVoiceOneSound = true;
					}
					// Slides forward at 3.5 units per second.
					m_Position.z += 3.5f * Time.deltaTime;
					// The index only moves down, to 1 at the least, as z grows past each landing
					// point, so the player walks back up the point list while sliding forward.
					if(m_Position.z > m_LandingPoint[m_LandingIndex].position.z && m_LandingIndex > 1) {
						m_LandingIndex--;
					}
					if(!m_PlayerAnimation.isPlaying){
						m_PlayerAnimation[SkiJumpDefine.PLAYER_ANIMATION_FINISH].speed = 1f;
						m_PlayerAnimation.Play(SkiJumpDefine.PLAYER_ANIMATION_FINISH);
					}
					Vector3 Pos = m_LandingPoint[m_LandingIndex - 1].position;
					Vector3 LandPos = m_LandingPoint[m_LandingIndex].position;
					Vector3 NextPos = m_LandingPoint[m_LandingIndex + 1].position;
					// Fraction of the way from NextPos to LandPos by z; above 0.5 the facing
					// blends toward the segment ahead, below it from the segment behind, so Per
					// 0.75 gives a 25% turn toward the next slope.
					float Per = (m_Position.z - NextPos.z) / (LandPos.z - NextPos.z);
					m_Position.y = Vector3.Lerp(NextPos, LandPos, Per).y;
					if(Per > 0.5f) {
						m_PlayerObject.transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(LandPos - NextPos), Quaternion.LookRotation(Pos - LandPos), Per - 0.5f);
					} else {
						m_PlayerObject.transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(NextPos - m_LandingPoint[m_LandingIndex + 2].position), Quaternion.LookRotation(LandPos - NextPos), Per + 0.5f);
					}
					m_Shadow.transform.position = m_Position + Vector3.up * 0.01f;
					m_Shadow.transform.rotation = m_PlayerObject.transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
					SkiJumpGameSystem.Instance.UpdateLuckyCount();
					// After 2 seconds of landing, fever ends, all items are removed, a worn lucky
					// skin marks the lucky round as played, and the game system closes the round.
					if(m_Timer >= 2f) {
						m_Timer = 0;
						m_LineCollisionTimer = 0;
						SkiJumpGameSystem.Instance.NowFeverMode = false; //fever mode off
						m_State = SkiJumpDefine.EPlayerState.READY;
						m_BalloonManager.AllRemove();
						m_StarManager.AllRemove();
						m_CoinManager.AllRemove(); //20161026 add
						if(m_LuckyType != LuckySystem.LuckyType.None && !m_LuckyModePlay) {
							m_LuckyModePlay = true;
						}
						TempCount = 0;
						SkiJumpGameSystem.Instance.EndRound();
					}
				} break;
			}
			// The visible position includes the shake offset, while m_Position stays unshaken for
			// path math.
			_position = m_Position + m_ShakePositin;
			m_SpeedGauge = AccuracyRevision(m_SpeedGauge, 1); //min 0 max 1
			// m_Print is set only on the launch frame, so SaveScore gains the gauge once per jump.
			if(m_Print) {
				m_Print = false;
				SkiJumpGameSystem.Instance.SaveScore += m_SpeedGauge;
			}

		} else {
			// Outside play, only the idle animation is kept running.
			if(!m_PlayerAnimation.IsPlaying(SkiJumpDefine.PLAYER_ANIMATION_IDLE)) {
				m_PlayerAnimation.PlayQueued(SkiJumpDefine.PLAYER_ANIMATION_IDLE, QueueMode.PlayNow);
			}
		}
	}

	//==============================================================================
	//	value range revision
	//==============================================================================
	float AccuracyRevision(float RevisionValue, float CenterValue) {
		// Values out of range become 0 instead of being clamped: with CenterValue 1, 1.2 and -0.1
		// both give 0, while 0.7 stays 0.7.
		if(RevisionValue > CenterValue || RevisionValue < 0) {
			RevisionValue = 0;
		}
		return RevisionValue;
	}


	//==============================================================================
	//	basic move
	//==============================================================================
	void FlyControl() {
		// A new tilt is taken only when it differs from the saved value by more than 0.04; in
		// TiltHigh mode the saved value is the tilt doubled.
		if(Mathf.Abs(InputHelper.tilt.x - m_FlyXAxisSave) > 0.04f) {
			if(SkiJumpGameSystem.Instance.TiltHigh) {
				m_FlyXAxisSave = InputHelper.tilt.x * 2; 
			} else {
				m_FlyXAxisSave = InputHelper.tilt.x;
			}
		}
		// Turns at 70 degrees per second per unit of tilt, so a tilt of 0.2 held for 0.5 seconds
		// adds 7 degrees; drift is added before the ±25 degree clamp.
		m_FlyRotation += m_FlyXAxisSave *Time.deltaTime * 70;
		FlyRotationDisturbance();
		if(m_FlyRotation > 25f) {
			m_FlyRotation = 25f;
		} else if(m_FlyRotation < -25f) {
			m_FlyRotation = -25f;
		}
		SkiJumpGameSystem.Instance.PlayerRotation = m_FlyRotation;
		// Sets the whole rotation to a roll around Vector3.back, replacing the runway facing
		// during flight.
		m_PlayerObject.transform.rotation = Quaternion.AngleAxis((m_FlyRotation), Vector3.back);
	}

	//==============================================================================
	//	rotation disturbance function
	//==============================================================================
	void FlyRotationDisturbance() {
		// Adds the current drift rate each frame, so 6 degrees per second over 0.4 seconds adds
		// 2.4 degrees, then picks a new rate and duration once the duration is exceeded.
		m_RotationDisturbanceTimer += Time.deltaTime;
		m_FlyRotation += m_RotationDisturbance * Time.deltaTime;
		if(m_RotationDisturbanceTimer > m_RotationDisturbanceTime) {
			TempCount++;
			m_RotationDisturbanceTime = Random.Range(0.3f,0.5f);
			if(Random.Range(0, 2) == 0) {
				m_RotationDisturbance = Random.Range(4f,8f);
			} else {
				m_RotationDisturbance = -Random.Range(4f,8f);
			}
			m_RotationDisturbanceTimer = 0;
		}
	}

	//==============================================================================
	//	player shadow
	//==============================================================================
	void AffixShadowForButtom() {
		// Casts straight down from the unshaken position onto the Default layer; with no hit the
		// shadow sits just under the player, and a hit without the "bottom" tag leaves the shadow
		// where it was.
		m_Ray.direction = Vector3.down;
		m_Ray.origin = m_Position;
		Physics.Raycast(m_Ray, out m_RayCastHit,100000, (1 << LayerMask.NameToLayer("Default")));
		if (m_RayCastHit.collider == null)
			m_Shadow.transform.position = _position + Vector3.up * 0.01f;
		else {
			if (m_RayCastHit.collider.CompareTag("bottom"))
				m_Shadow.transform.position = m_RayCastHit.point + Vector3.up * 0.01f; 
		}

	}

	void ShakeEffect() {
		m_ShakeTimer += Time.deltaTime;
		// Shake speed rises from 0 to 0.4 over 3 seconds and then stays there, since Mathf.Lerp
		// clamps its t.
		m_ShakeSpeed = Mathf.Lerp(0, 0.4f, (m_ShakeTimer / 3f));
		if(m_ShakeRightMove) {
			m_ShakePositin.x += Time.deltaTime * m_ShakeSpeed;
			if(m_ShakePositin.x > 0.003f){
				m_ShakeRightMove = false;
			}
		} else {
			m_ShakePositin.x -= Time.deltaTime * m_ShakeSpeed;
			if(m_ShakePositin.x < -0.003f){
				m_ShakeRightMove = true;
			}
		}
		if(m_ShakeUpMove) {
			m_ShakePositin.y += Time.deltaTime * m_ShakeSpeed;
			if(m_ShakePositin.y > 0.003f){
				m_ShakeUpMove = false;
			}
		} else {
			m_ShakePositin.y -= Time.deltaTime * m_ShakeSpeed;
			if(m_ShakePositin.y < -0.003f){
				m_ShakeUpMove = true;
			}
		}
	}

	//==============================================================================
	//	blend animation function
	//==============================================================================
	void BlendAnimation(string _Start, string _End) {
		// Starts both clips if needed at speed 1.5, crossfades to _End over a quarter of its
		// length, then puts _Start on layer 1 at full weight with its own quarter-length
		// crossfade.
		if(!m_PlayerAnimation.IsPlaying(_Start)) {
			m_PlayerAnimation.Play(_Start);
		}
		if(!m_PlayerAnimation.IsPlaying(_End)){
			m_PlayerAnimation.Play(_End);
		}
		m_PlayerAnimation[_End].speed = 1.5f;
		m_PlayerAnimation[_Start].speed = m_PlayerAnimation[_End].speed;
		m_PlayerAnimation.CrossFade(_End, m_PlayerAnimation[_End].length * 0.25f);
		AnimationState AnimationFadeIn = m_PlayerAnimation[_Start];
		AnimationFadeIn.layer = 1;
		AnimationFadeIn.weight = 1f;
		m_PlayerAnimation.CrossFade(_Start, AnimationFadeIn.length * 0.25f);
	}

	//==============================================================================
	//	get position function
	//==============================================================================
	public float GroundHeight(float _PositionZ) {
		// Returns the interpolated slope height only for a z strictly inside a landing segment and
		// above the last point's z; any other z, including a z exactly on a point, returns 0.
		if(_PositionZ > m_LandingPosition.z) {
			for(int i = 0; i < m_LandingPoint.Length - 1; i++) {
				if(m_LandingPoint[i].position.z > _PositionZ) {
					if(_PositionZ > m_LandingPoint[i + 1].position.z) {

						return Vector3.Lerp(m_LandingPoint[i + 1].position, m_LandingPoint[i].position, (_PositionZ - m_LandingPoint[i + 1].position.z) / (m_LandingPoint[i].position.z - m_LandingPoint[i + 1].position.z)).y;
					}
				}
			}
		}
		return 0;
	}
	public Vector3 FlyPoistion(float _Time) {
		// Callers pass m_Timer / 3.5 or fixed item slots, so 0 to 1 covers the whole flight.
		return m_Bezier.GetPointAtTime(_Time);
	}

	//==============================================================================
	//	재실행 함수 程序重言 功能
	//==============================================================================
	public void Reset() {
		// Because m_PlayerAnimation is already set, Start skips equipment and invincibility setup
		// on a reset.
		Awake();
		Start();
	}

	//==============================================================================
	//	각종 마나져 아이템 충돌 체크 to manager Item collision check
	//==============================================================================
	void CollisionCheck() {
		// Uses the same normalized time as item placement, so an item placed at t is reached when
		// the flight reaches t.
		m_BalloonManager.LineCollision(m_LineCollisionTimer);
		m_StarManager.LineCollision(m_LineCollisionTimer);
		m_CoinManager.LineCollision(m_LineCollisionTimer);
	}

	//==============================================================================
	//	end in game 
	//==============================================================================
	void EndInGame() {
		// Only READY and RNUWAY call this, so a jump already in flight finishes before time-over
		// is reported.
		if(SkiJumpGameSystem.Instance.IsTimeOver) {
			SkiJumpGameSystem.Instance.EndInGame = true;
		} else {
			SkiJumpGameSystem.Instance.EndInGame = false;
		}
	}

	//==============================================================================
	//	press button function
	//==============================================================================
	void OnPressFunction(GameObject go, bool state) {
		// Tracks only the latest press or release; releasing one button while another is still
		// held clears the flag.
		if(go == m_PauseButton || go == m_ResumeButton || go == m_SkillButton) {
			if(state) {
				m_PressButtonDown = true;
			} else {
				m_PressButtonDown = false;
			}
		}
	}

	void SetInvincible() {
		// Collects the material instances of whichever mesh is in m_Mesh[0] at this moment; the
		// lucky meshes 1 and 2 are not included.
		m_invincible = new InvincibleAdd();
		m_invincible.SetObject(m_Mesh[0]);
		var smr = m_Mesh[0].GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (var r in smr)
			m_invincible.AddMaterial( r.material );
		var mr = m_Mesh[0].GetComponentsInChildren<MeshRenderer>();
		foreach (var r in mr)
			m_invincible.AddMaterial( r.material );
	}

	/// <summary>
	/// 현재 장착 장비 여부 확인
	/// </summary>
	////20151204 add
	protected virtual void OnInitEquipment()
	{
		// Start calls this before it reads m_Mesh[0], so an override changes which body is used.
		InitEquipment();
	}
	/// <summary>
	/// Replaces m_Mesh[0] with the "equip" prefab from the equipment's asset bundle, copying local
	/// position and scale and hiding the old body; Unload(false) keeps the loaded assets that the
	/// new instance uses.
	/// </summary>
	private void InitEquipment()
	{
		var eqData = EquipmentManager.Instance.GetCurrentGameEquipment();
		// With no equipment the default body stays.
		if (eqData == null) {
			return;
		}

		var assetBundlePath = EquipmentResources.Instance.GetAssetFullPath(eqData.EquipmentInfoData.AssetID);
		var assetBundle = AssetBundle.LoadFromFile(assetBundlePath);
		var equipGo = (GameObject)GameObject.Instantiate(assetBundle.LoadAsset("equip"));
		if (equipGo == null) {
			return;
		}

		equipGo.transform.parent = m_PlayerObject.transform;
		equipGo.transform.localPosition = m_Mesh[0].transform.localPosition;
		equipGo.transform.localRotation = Quaternion.identity;
		equipGo.transform.localScale = m_Mesh[0].transform.localScale;
		if (!equipGo.activeSelf)
			equipGo.SetActive (true);

		if (m_Mesh[0] != null) {
			m_Mesh[0].SetActive (false);
		}

		m_Mesh[0] = equipGo;
		assetBundle.Unload(false);
	}

	//==============================================================================
	//	invincible add
	//==============================================================================
	public class InvincibleAdd : Invincible {
		List<Material> m_materials = new List<Material>();

		/// <summary>
		/// Restarts the effect with alpha phase 0 and sets every collected material's _Color to
		/// white with alpha 0.
		/// </summary>
		public override void Play(float lifeTime, float delay, Type type) {
			IsPlay = true;
			m_type = type;
			m_timer = lifeTime;
			m_delay = delay;
			m_alpha = 0f;
			// 최초 알파값
			foreach (var m in m_materials)
				m.SetColor( "_Color", new Color(1,1,1,Mathf.Clamp01(m_alpha)) );			
		}

		/// <summary>
		/// Shows the object again and zeroes each material's alpha; IsPlay is left unchanged.
		/// </summary>
		public override void Stop() {
			if (m_object != null)
				m_object.SetActive( true );
			foreach (var m in m_materials) {
				if (m != null)
					m.SetColor("_Color", new Color(1,1,1,0));
			}
		}

		public void AddMaterial(Material mtrl) {
			m_materials.Add( mtrl );
		}

		public override void Update(float deltaTime) {
			if (!IsPlay) return;
			m_timer -= deltaTime;
			//lifeTime사용
			m_alpha += deltaTime * Mathf.PI * 2;
			if (m_alpha >= Mathf.PI * 2)
				m_alpha -= Mathf.PI * 2;

			// When the life runs out, the Object type is shown again and the Material type drops
			// to alpha 0.
			if (m_timer <= 0f) { //fever 모드가 끝나면 무적도 끝!
				m_timer = 0;
				IsPlay = false;
				switch (m_type) {
				case Type.Object:
					if (m_object != null)
						m_object.SetActive(true);
					break;
				case Type.Material:
					foreach (var m in m_materials)
						m.SetColor("_Color", new Color(1,1,1,0));
					break;
				}
			} else { // fever모드 시에
				switch (m_type) {
				case Type.Object:
					if (m_object != null)
						m_object.SetActive(Mathf.Sign(Mathf.Sin(m_alpha * m_delay)) > 0 ? true : false);
					break;
				case Type.Material:
					foreach (var m in m_materials) {
						// Alpha stays at 1 until the last second, then pulses as |sin(5 × phase)|,
						// about ten times per second.
						if(m_timer<1f) {
							m.SetColor("_Color", new Color(1,1,1,Mathf.Abs(Mathf.Sin(m_alpha * 5f))));
						} else {
							m.SetColor("_Color", new Color(1,1,1,1));
						}
					}
					break;
				}
			}
		}
	}
}
