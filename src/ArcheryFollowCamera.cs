using UnityEngine;
using System.Collections;

/// <summary>
/// 화살 관찰 카메라.
/// 
/// </summary>

public class ArcheryFollowCamera : MonoBehaviourObject
{
	/// <summary>
	/// 재생 중인지 아닌지 체크하는 프로퍼티
	/// </summary>
	/// <value>재생중(true) or 아님 (false) 을 반환</value>
	public bool IsPlay { get { return m_isPlay; } }

	/// <summary>
	/// Both speeds are copied into base values in Awake and restored in StartObject, because
	/// LateUpdate zeroes them when the arrow stops or reaches the end line.
	/// </summary>
	public float m_MoveSpeed = 4f;		// 화살을 따라다니는 속도
	public float m_LookSpeed = 4f;			// 타겟을 바라보는 속도
	/// <summary>
	/// Scaled by m_startDelay, so the camera eases from the arrow's position out to this offset
	/// over the first second of flight.
	/// </summary>
	public Vector3 m_offsetEyePt = new Vector3(0f, -0.25f, -2f);	// 타겟의 눈 위치
	public Vector3 m_offsetLookAt = Vector3.zero;					// 타겟의 시선

	private Vector3 m_currLookAt = Vector3.zero;					// 현재 목표 시선
	private Vector3 m_nextLookAt = Vector3.zero;					// 다음 목표 시선
	private Vector3 m_currPosition = Vector3.zero;					// 현재 목표 좌표
	private Vector3 m_nextPosition = Vector3.zero;					// 다음 목표 좌표

	private ArcheryCamera m_camera = null;						// 궁수 카메라
	private ArcheryArrow m_arrow = null;						// 따라가는 화살

	public AudioClip bigWooshAudio = null;						// 효과 소리

	private float m_baseMoveSpeed = 4f;
	private float m_baseLookSpeed = 4f;
	private Quaternion m_prevRotation = Quaternion.identity;	// 이전 회전값
	private ArcheryArrow.State m_prevState;						// 이전 상태값
	private float m_startDelay = 0f;							// 딜레이 시간

	private bool m_isPlay = false;								// 재생중?
	private bool m_isEndLine = false;							// 목표 지점까지 도달했는지?
	/// <summary>
	/// Set while StopDelay is running, so a second stop or end-line event does not queue another
	/// StopDelay.
	/// </summary>
	private bool m_isCoroutine = false;							

	/// <summary>
	/// ArcheryFollowCamera 클래스 초기화 영역
	/// </summary>
	void Awake()
	{
		m_isPlay = false;

		m_baseMoveSpeed = m_MoveSpeed;
		m_baseLookSpeed = m_LookSpeed;
	}
	
	/// <summary>
	/// 화살을 따라가는 로직 영역
	/// </summary>
	void LateUpdate()
	{
		if (m_isPlay == true)
		{
			// 딜레이 시간 조정
			m_startDelay += ArcheryTimer.Instance.LateDeltaTime;

			// Clamped to 1 because it multiplies both the eye offset and the follow speed; with a
			// 1/60 s step it reaches 1 after 60 frames.
			if (m_startDelay >= 1f)
			{
				m_startDelay = 1f;
			}

			if (m_arrow.EndLine == false && m_arrow.IsCollision == false)
			{
				// PrevRotation is used rather than the arrow's current rotation while in flight,
				// so the eye point is computed from the arrow's last stored heading.
				m_nextPosition = m_arrow._position + (m_arrow.PrevRotation * m_offsetEyePt) * m_startDelay;
				m_nextLookAt = m_arrow._position + (m_arrow.PrevRotation * m_offsetLookAt);
			}
			else
			{
				// Zeroing the speeds freezes the camera where it is; m_nextPosition keeps its last
				// value, so nothing moves even though the lerp lines still run.
				m_MoveSpeed = 0f; // 화살이 목표 지점까지 도달했거나 충돌했으면 정지
				m_LookSpeed = 0f;
			}

			// 현재 좌표 (부드럽게 이동)
			m_currPosition += (m_nextPosition - m_currPosition) * ArcheryTimer.Instance.LateDeltaTime * m_MoveSpeed * m_startDelay;
			// 현재 시선 (부드럽게 이동)
			m_currLookAt += (m_nextLookAt - m_currLookAt) * ArcheryTimer.Instance.LateDeltaTime * m_LookSpeed * m_startDelay;
			// 다음 시선 
			Vector3 nextLookAt = m_currLookAt - m_currPosition;
			// nextLookAt 벡터 정규화
			nextLookAt.Normalize();
			// nextLookAt 벡터의 크기가 0 일 경우
			if (nextLookAt.magnitude == 0f)
			{
				// nextLookAt 벡터를 이전 회전값과 Vector3.forward(0f, 0f, 1f) 를 X 한 값으로 한다
				nextLookAt = m_prevRotation * Vector3.forward;
			}

			// 현재 좌표를 현재 좌표로 한다
			_position = m_currPosition;
			// 현재 회전값을 다음 시선값과 Vector3.up(0f, 1f, 0f) 을 생성하여 얻어낸 회전값으로 한다
			_rotation = Quaternion.LookRotation(nextLookAt, Vector3.up);
			// 이전 회전값을 현재 회전값으로 한다
			m_prevRotation = _rotation;

			// Reacts only when the arrow's state or end-line flag changes, so the sound and stop
			// coroutine fire once per change, not every frame.
			if (m_prevState != m_arrow.CurrentState || m_isEndLine != m_arrow.EndLine)
			{
				m_prevState = m_arrow.CurrentState;
				m_isEndLine = m_arrow.EndLine;

				// Both a STOP state and reaching the end line count as finished.
				if (m_prevState == ArcheryArrow.State.STOP || m_isEndLine == true)
				{
					// 집중 선
					if (ArcheryGameSystem.Instance.IsMaxFever == false)
					{
						// During max fever the concentration line stays on, so it is only cleared
						// outside fever.
						ArcheryGameSystem.Instance.ConcentrationLine = false;
					}

					if (bigWooshAudio != null)
					{
						AudioManager.Instance.PlayAudioClip(bigWooshAudio);
					}

					if (m_isCoroutine == false)
					{
						// The string form of StartCoroutine is used so that
						// StopCoroutine("StopDelay") in StartObject can cancel it.
						StartCoroutine("StopDelay",1f);
					}
				}
			}
		}
	} 
	
	/// <summary>
	/// 시작 구간 처리
	/// </summary>
	/// <param name="_camera">궁수(m_standardCamera)</param>
	/// <param name="_arrow">궁수가 쏜 화살</param>
	public void StartObject( ArcheryCamera _camera, ArcheryArrow _arrow )
	{
		// 궁수(m_standardCamera) 또는 궁수가 쏜 화살이 null 일 경우
		if (_camera == null || _arrow == null)
			// 리턴
			return;

		// Cancels a pending StopDelay from the previous shot; without this it would stop the new
		// follow one second in.
		if (m_isCoroutine == true)
		{
			StopCoroutine("StopDelay");
			m_isCoroutine = false;
		}

		GetComponent<Camera>().enabled = true;

		// 화살
		m_arrow = _arrow;
		// 궁수
		m_camera = _camera;
		// Copies the shooter camera's field of view so the switch between the two cameras does not
		// jump in zoom.
		GetComponent<Camera>().fov = m_camera.GetComponent<Camera>().fov;
		// 궁수 위치를 현재 위치로 함
		_position = m_camera._position;
		// 현재 좌표를 궁수 위치로 한다
		m_currPosition = m_camera._position;
		// 다음 좌표를 (화살의 위치 + (화살의 회전값 X m_offsetEyePt 값)) 로 설정
		m_nextPosition = m_arrow._position + m_arrow._rotation * m_offsetEyePt;
		// 현재 시선 벡터
		m_currLookAt = m_currPosition + m_offsetLookAt;
		// (0f, 0f, 0f)
		m_nextLookAt = Vector3.zero;
		// 이전 회전값을 현재 회전값으로 한다
		m_prevRotation = _rotation;
		// 이전 목표점까지 도달 여부
		m_isEndLine = m_arrow.EndLine;
		// 화살 상태값을 이전 상태값으로 한다
		m_prevState = m_arrow.CurrentState;
		// 움직이는 속도 기본값으로 설정
		m_MoveSpeed = m_baseMoveSpeed;
		// 시선 방향 기본값 설정
		m_LookSpeed = m_baseLookSpeed;
		// 딜레이 시간을 초기화 해준다
		m_startDelay = 0f;

		// 궁수 카메라 끄기
		m_camera.GetComponent<Camera>().enabled = false;
		// 화살이 Play 되었다고 체크
		m_isPlay = true;

		// Turned on here, cleared in LateUpdate at the end of flight; during max fever it is left
		// alone.
		if (ArcheryGameSystem.Instance.IsMaxFever == false)
		{
			// 집중 선 생성
			ArcheryGameSystem.Instance.ConcentrationLine = true;
		}
	}

	/// <summary>
	/// 종료 구간 처리
	/// </summary>
	/// <param name="nextRound">다음 라운드 여부</param>
	public void StopObject( bool nextRound )
	{
		// 재생중? x
		m_isPlay = false;
		// 화살 카메라 끄기
		GetComponent<Camera>().enabled = false;

		// m_camera is null if StopObject runs before any StartObject, as NextRound does before the
		// first shot.
		if (m_camera != null)
		{
			// 화살 카메라 위치를 궁수 카메라 위치로 한다
			_position = m_camera._position;
			// 궁수 카메라 켜기
			m_camera.GetComponent<Camera>().enabled = true;
		}
		// 궁수 카메라 변수 null 처리
		m_camera = null;
		// 화살 변수 null 처리
		m_arrow = null;

		// 다음 라운드 여부
		ArcheryGameSystem.Instance.NextRound = nextRound;
	}
	
	/// <summary>
	/// 화살 카메라 따라가기 딜레이 코루틴 함수
	/// </summary>
	/// <param name="delayTime">딜레이 시간</param>
	private IEnumerator StopDelay( float delayTime )
	{
		m_isCoroutine = true;
		yield return new WaitForSeconds (delayTime);
		m_isPlay = false;
		// Passing true sets NextRound on the game system, which the main game picks up on its next
		// Update to reload the bow.
		StopObject (true);
		m_isCoroutine = false;
	}
}
