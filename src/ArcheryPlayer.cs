using UnityEngine;
using System.Collections;

/// <summary>
/// 아처리 플레이어
/// </summary>
public class ArcheryPlayer : MonoBehaviourObject
{
	// enum State
	// 정지, 장착, 드로잉, 조준, 슈팅
	private enum State
	{
		/// <summary>
		/// None is never assigned here; Awake starts in Holding.
		/// </summary>
		None = -1,
		Holding = 0,
		Drawing = 1,
		Aiming = 2,
		Shooting = 3,
	}
	
	// delegate UpdateState
	private delegate void UpdateState();

	/// <summary>
	/// 화살이 있는지 체크
	/// </summary>
	/// <value>화살장착 유무</value>
	public bool IsArrow
	{
		get
		{
			// Reads as no arrow while the bow is missing.
			return (m_bow != null ? m_bow.IsArrow : false);
		}
	}
	
	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		m_state = State.Holding;
		m_updateState = null;
		// Sets the emitter's start size once on start.
		particle.startSize = 0.5f;
		
		// Find returns null if the child is missing, and calling .gameObject on it throws before
		// the null check runs.
		GameObject bowObject = _transform.Find("ArcheryBow").gameObject;
		if(bowObject != null)
		{
			// 활 업데이트
			m_bow = bowObject.GetComponent<ArcheryBow>();
		}
	}

	/// <summary>
	/// 궁수 업데이트
	/// </summary>
	void Update()
	{
		// 기본 카메라와 추적 카메라가 null 일 경우
		if(m_standardCamera == null || m_followCamera == null || m_bow == null)
		{
			// 리턴
			return ;
		}

		// 현재 UpdateSate 가 null 값이 아니면
		if(m_updateState != null)
		{
			// UpdateState 대리자 호출
			m_updateState();
		}

		// m_standardCamera 의 HitPoint 를 m_bow 의 HitPoint 로 한다
		m_bow.HitPoint = m_standardCamera.HitPoint;

		// 현재 상태가 조준일 때
		if(m_state == State.Aiming)
		{
			// 터치 환경이 눌려졌거나 누른예시가 없을 때
			if(InputHelper.IsPressed || m_isPress == false)
			{
				// 터치 좌표를 InputHelper 의 터치 좌표로 한다
				m_touchPos = InputHelper.TouchPos;
				// 누른예시 있음
				m_isPress = true;
			}
			// 터치 중일때
			else if(InputHelper.IsPress == true)
			{
				// The drag is converted to viewport units so aim speed does not depend on screen
				// resolution.
				if (Camera.main != null)
				{
					// m_standardCamera(인게임 배경) 을 이동해준다
					Vector3 offset = Camera.main.ScreenToViewportPoint (InputHelper.TouchPos - m_touchPos);
					// z is zeroed so only the screen-plane drag moves the camera.
					offset.z = 0;

					// DeltaTime * 60 is 1 at 60 fps, so each frame moves by four times the drag.
					m_standardCamera.Move(offset * ArcheryTimer.Instance.DeltaTime * 60f * 4, 1f);
				}

				// 터치 좌표를 터치 위치로 한다
				m_touchPos = Input.mousePosition;

				// 활 드로잉
				m_bow.Drawing( m_shareValue );
			}
		}
		else
		{
			// 누른예시 없음
			m_isPress = false;
		}
	}
	
	/// <summary>
	/// 초기 설정
	/// </summary>
	/// <param name="standardCam">기본 카메라</param>
	/// <param name="followCam">추적 카메라</param>
	public void SetUp( ArcheryCamera standardCam, ArcheryFollowCamera followCam )
	{
		// 기본 카메라
		m_standardCamera = standardCam;
		// 추적 카메라
		m_followCamera = followCam;
	}
	
	/// <summary>
	/// 궁수 시작
	/// </summary>
	/// <param name="arrow">화살</param>
	public void StartObject( ArcheryArrow arrow )
	{
		// 화살 장착
		m_bow.MountArrow( arrow );
		// 홀딩 상태로 변경
		m_updateState = UpdateHolding;
	}
	
	/// <summary>
	/// 홀딩 상태
	/// </summary>
	public void UpdateHolding()
	{
		// 현재 상태가 홀딩이 아닐 때
		if ( m_state != State.Holding ) {
			// 홀딩중 소리가 null 값이 아닐 때
			if( readyAudio != null && readyAudio.isReadyToPlay ) {
				// 홀딩 중인 소리 중단
				AudioManager.Instance.StopAudioClip( readyAudio );
			}
			// 현재 상태를 홀딩 상태로 변경
			m_state = State.Holding;
			// 과녁 값 초기화
			m_shareValue = 0f;
		}
		// 활 홀딩
		m_bow.Holding();
		
		// 게임이 지속 중이고, 손가락으로 터치를 했으며,
		if ( ArcheryGameSystem.Instance.IsPlaying ) {
			// Touches that hit a GUI collider are ignored, so buttons do not start drawing the
			// bow.
			if( InputHelper.IsPressed ) {
				// Bitmask for the "GUI" layer only.
				int layer = 1 << LayerMask.NameToLayer( "GUI" );
				// 화면의 터치된 좌표를 체크 (GUI 를 터치했는지?)
				if( Physics.Raycast( uiCamera.ScreenPointToRay( InputHelper.TouchPos ),
				                    10000f, layer ) ) {
					// 터치 무시
					return;
				}
				
				// 드로잉 상태로 변경
				m_updateState = UpdateDrawing;
			}
		}
	}
	
	/// <summary>
	/// 드로잉 상태
	/// </summary>
	public void UpdateDrawing()
	{
		// 현재 상태가 드로잉이 아닐 때
		if ( m_state != State.Drawing ) {
			// 드로잉 중 소리가 null 값이 아닐 때
			if (readyAudio != null) {
				// 드로잉 중 소리 재생
				AudioManager.Instance.PlayAudioClip( readyAudio );
			}

			// 현재 상태를 드로잉 상태로 변경
			m_state = State.Drawing;
			// 과녁값 초기화
			m_shareValue = 0f;
		}
		
		// 화면 터치를 중단했으면
		if( !InputHelper.IsPress ) {
			// 홀딩 상태로 변경
			m_updateState = UpdateHolding;
			// 활 드로잉 0
			m_bow.Drawing(0f);
			// 줌아웃
			m_standardCamera.ZoomOut();
			// 리턴
			return;
		}


		// 드로잉 과녁 값 추가
		m_shareValue += ArcheryTimer.Instance.DeltaTime * 15f;

		// 드로잉 완료했다면
		if ( m_bow.Drawing( m_shareValue ) ) {
			// 조준 상태 변경
			m_updateState = UpdateAiming;
		}
		
		// 화면 확대
		m_standardCamera.ZoomIn( m_bow.Bending );
	}
	
	/// <summary>
	/// 조준 상태
	/// </summary>
	public void UpdateAiming()
	{
		// 현재 상태가 조준이 아닐 때
		if ( m_state != State.Aiming ) {
			// 현재 상태를 조준 상태로 변경
			m_state = State.Aiming;
			// 게임 시스템의 화면 줌인 true 값으로
			ArcheryGameSystem.Instance.ZoomIn = true;
			// 집중 선 true
			ArcheryGameSystem.Instance.ConcentrationLine = true;
		}
		
		// 화면 터치를 했었다가 중지했으면
		if( !InputHelper.IsPress ) {
			
			// 업데이트 조준 끝냄
			m_updateState = null;
			// 현재 상태를 슈팅 상태로 변경
			m_state = State.Shooting;
			// 게임 시스템의 화면 줌인 false 값으로
			ArcheryGameSystem.Instance.ZoomIn = false;	


			// 만약 피버 모드가 아닌 상태라면 화살 추적 카메라 on, 침착 카메라 off
			if (ArcheryGameSystem.Instance.IsMaxFever == false)
			{
				// 화살 추적 카메라 on
				m_followCamera.StartObject(m_standardCamera, m_bow.Arrow);
			}

			// 줌아웃
			m_standardCamera.ZoomOut();
			
			// 드로잉 중일 경우
			if ( readyAudio != null && AudioManager.Instance.IsPlaying( readyAudio ) ) {
				// 드로잉 중 사운드 중지
				AudioManager.Instance.StopAudioClip( readyAudio );
			}
			// 활 +  화살 쐈을 때의 소리가 null 값이 아니면
			if ( shootAudio != null ) {
				// 활 + 화살 쏜 소리 발생
				AudioManager.Instance.PlayAudioClip( shootAudio );
			}

			// 활에 마우스 방향 값 넘기기
			m_bow.Shooting( m_standardCamera.HitPoint );
			
			// 파티클 시스템
			particle.transform.position = m_bow.StartPosition + (m_bow.MinDrawRange - m_bow.StartPosition) * 0.5f;
			// Placed halfway between the bow's start position and its minimum draw point.
			particle.Play();

			// 피버 모드일 때는 추적 카메라 없이 바로 다음 라운드
			if (ArcheryGameSystem.Instance.IsMaxFever)
			{
				// During max fever there is no follow camera to request the round, so this delay
				// requests it.
				StartCoroutine("DelayNextRound");
			}
		}
	}

	/// <summary>
	/// 다음 라운드는 딜레이 된다.
	/// </summary>
	/// <returns>딜레이 시간</returns>
	private IEnumerator DelayNextRound()
	{
		// The short wait lets the shot leave the bow before the next arrow is mounted.
		yield return new WaitForSeconds (0.1f);
		ArcheryGameSystem.Instance.NextRound = true;
	}

	// 터치 위치
	private Vector3 m_touchPos;
	// 현재 상태 값
	private State m_state;
	// 업데이트 상태 값
	private UpdateState m_updateState;
	// 과녁 값
	private float m_shareValue;
	// 눌림 여부
	private bool m_isPress;
	
	public Camera uiCamera; 				// 시스템 UI 카메라
	public ParticleSystem particle; 		// 화살에 장착되는 파티클
	public AudioClip readyAudio; 			// 드로잉 사운드
	public AudioClip shootAudio; 			// 슈팅 사운드
	private ArcheryBow m_bow; 				// 활
	private ArcheryCamera m_standardCamera; // 화살을 쏘는 카메라
	private ArcheryFollowCamera m_followCamera; 	// 화살을 따라가는 카메라
}
