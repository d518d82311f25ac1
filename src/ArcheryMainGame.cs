using UnityEngine;

/// <summary>
/// 양궁 메인 게임 처리 클래스.
/// 양궁 메인 게임의 전반적인 플레이 처리를 담당.
/// GameBase 클래스를 상속 받아 게임 스타일 별로 작성해야 합니다.
/// </summary>
public class ArcheryMainGame : GameBase
{
	public ArcheryArrowManager archeryArrowManager;	// 화살을 만들어주는 클래스
	public ArcheryFollowCamera archeryFollowCamera;
	public ArcheryCamera archeryCamera;				// 인게임 중 카메라를 총괄하는 클래스
	public ArcheryPlayer archeryPlayer;
	public ArcheryTarget archeryTarget;				// 과녁판
	public ArcheryUI archeryUI;						// 인게임에서 사용되는 UI 를 총괄하는 클래스
	public ArcheryItemBox archeryItemBox;			// 아이템을 들고 있는 상자

	/// <summary>
	/// 시작 처리
	/// </summary>
	void Start(){
		
		// Must run before InitGame and Init so the base class works on the archery system.
		SetGameSystemBase (ArcheryGameSystem.Instance);

		// 베이스 데이터 초기화
		InitGame ();

		// 데이터 초기화
		ArcheryGameSystem.Instance.Init(this);

		// 플래그 초기화
		m_isTimeOver = false;
		// The first NextRound wires up cameras, player and item box once, using this flag.
		m_isFirstLoop = true;
		// Stored so UpdatePlay can detect the moment fever turns on.
		m_bCurrFever = ArcheryGameSystem.Instance.IsMaxFever;

		// 60fps 고정
		if (Application.targetFrameRate != 60)
		{
			// Movement elsewhere multiplies delta time by 60, so this rate keeps those steps at
			// their tuned size.
			Application.targetFrameRate = 60;
		}

		// UI 초기 설정
		archeryUI.Init ();
		// 다음 라운드로 이동
		StartCoroutine ("NextRound", false);


	}
	
	/// <summary>
	/// 인게임 도중 발생하는 조작 상태 업데이트
	/// </summary>
	void Update(){

		// 상태가 Ready 일 경우
		if (CurrentGameState == GameState.Ready)
		{
			UpdateReady ();
		}

		// 상태가 Play 일 경우
		if (CurrentGameState == GameState.Play)
		{
			UpdatePlay ();
		}
	}

	/// <summary>
	/// 레디 상태. 아직 미사용
	/// </summary>
	void UpdateReady()
	{
		// 다른 팝업이 완전히 사라졌을 때
		if (UIPopupPanelManager.IsProcessed) {

		}


	}

	/// <summary>
	/// 게임 실행
	/// </summary>
	void UpdatePlay()
	{
		// 다음 라운드?
		if (ArcheryGameSystem.Instance.NextRound)
		{
			// Cleared before NextRound so a round starts only once per request.
			ArcheryGameSystem.Instance.NextRound = false;
			NextRound();
		}

		// 피버 모드 체크
		if (m_bCurrFever != ArcheryGameSystem.Instance.IsMaxFever)
		{
			m_bCurrFever =  ArcheryGameSystem.Instance.IsMaxFever;

			// Entering max fever starts a round at once; leaving fever does not.
			if (m_bCurrFever)
			{
				NextRound();
			}
		}
		
		// 타임 종료?
		if (!m_isTimeOver && IsGameOver)
		{
			m_isTimeOver = true;

		}
		
		// 게임 종료?
		if(IsEndPlay()){
			EndGame ();
		}

		// 아이템 유무 처리
		// 아이템을 배정 받았을 때
		if (itemManager.IsDoItem)
		{
			// Runs the item, then picks the next one and marks the current one done, in that
			// order.
			DoItem( itemManager.DoItemType );
			// 다음 아이템 추출
			itemManager.NextItem( CurrentTime );
			// 아이템 작업 완료 체크
			itemManager.ItemDone();
		}
		// 아이템 상자 재생
		if (itemManager.IsItemTime( CurrentTime ))
		{
			// Opens a box at the scheduled time and immediately schedules the next item.
			archeryItemBox.Play( CurrentTime );
			// 다음 아이템 추출
			itemManager.NextItem( CurrentTime );
		}

		// 아이템 상사 갱신
		archeryItemBox.UpdateTime( CurrentTime );
	}
	
	/// <summary>
	/// 양궁 플레이 pc 의 다음 라운드 진행 처리
	/// </summary>
	private void NextRound()
	{
		if (ArcheryGameSystem.Instance.IsSportItemMode)
		{
			// Set on every round while in sport item mode; nothing here sets it back to 1.
			ArcheryGameSystem.Instance.SportItemEffect = 1.3f;
		}
		
		if (m_isFirstLoop) {
			
			m_isFirstLoop = false;

			// 아쳐캠
			archeryCamera.SetUp(archeryTarget);
			// 플레이어
			archeryPlayer.SetUp(archeryCamera, archeryFollowCamera);

			// 타겟 포인트 위치 재설정
			Vector3[] pts = new Vector3[archeryTarget.Points.Count];
			
			// The target's points are copied into an array because the item box takes positions
			// only.
			for(int i=0; i<archeryTarget.Points.Count; ++i)
			{
				// 타겟 포인트 위치 대입
				pts[i] = archeryTarget.Points[i].pos;
			}

			// 상자 포인트 지정
			archeryItemBox.SetUp( pts );
		}
		
		// A new arrow is loaded only if the bow is empty, so a duplicate NextRound request does
		// not replace a loaded arrow.
		if ( !archeryPlayer.IsArrow ) {
			// 화살 다시 되돌리기
			archeryFollowCamera.StopObject(false);
			ArcheryArrow arrow = null;
			
			if( ArcheryGameSystem.Instance.IsMakeLucky() ) {
				// 럭키 화살 만들기
				arrow = archeryArrowManager.NextRoundLucky();
			} else {
				// 일반 화살 만들기
				arrow = archeryArrowManager.NextRound();
			}
			
			archeryPlayer.StartObject(arrow);
			// Counted after the arrow is mounted, whether or not it was lucky.
			ArcheryGameSystem.Instance.UpdateLuckyCount();
		} 
	}
	
	/// <summary>
	/// 게임이 종료될 때 처리
	/// </summary>
	/// <returns><c>true</c> if this instance is end play; otherwise, <c>false</c>.</returns>
	private bool IsEndPlay(){
		// 게임 종료 체크
		return IsGameOver;
	}
	
	/// <summary>
	/// 아이템 처리
	/// </summary>
	/// <param name="itemType">아이템 타입</param>
	private void DoItem( CommonDefine.ItemType itemType )
	{
		// 코인이면 타임 누적 해줌
		if (itemType == CommonDefine.ItemType.Coin)
		{
			PlayCoin();
		}
		// 게임 시스템에 타입 넘기기
		ArcheryGameSystem.Instance.DoItem( itemType );
		
		if (archeryUI != null)
		{
			archeryUI.PlayItem( itemType );
		}
	}
	
	/// <summary>
	/// 게임 레디상태
	/// </summary>
	protected override void OnReadyGame()
	{
		// 시작 팝업 플레이
		PlayReadyPopupPanel();
	}

	/// <summary>
	/// 게임 플레이
	/// </summary>
	protected override void OnPlayGame()
	{
		// 다음 타입 정하기
		itemManager.NextItem(0);
	}

	/// <summary>
	/// 게임 일시중지
	/// </summary>
	protected override void OnPauseGame()
	{
	}

	/// <summary>
	/// 게임 재게
	/// </summary>
	protected override void OnResumeGame()
	{
		// Resuming clears the time-over flag so UpdatePlay can set it again.
		m_isTimeOver = false;
	}

	/// <summary>
	/// 게임 종료
	/// </summary>
	protected override void OnEndGame(){
	}

	/// <summary>
	/// (Popup) 퇴장 처리
	/// </summary>
	protected override void OnExitGame()
	{
	}
	
	/// <summary>
	/// 게임이 가지고 있는 상태 체크
	/// </summary>
	/// <param name="state">변경된 게임 상태</param>
	protected override void OnChangeState(GameState state)
	{
		// 상태가 Result 일 때
		if (state == GameState.Result)
		{
			// 종료 팝업 플레이
			PlayFinishPopupPanel();
		}
	}

	/// <summary>
	/// gameSystem에 코인 상태 변경
	/// </summary>
	public override void PlayCoin()
	{
		ArcheryGameSystem.Instance.IsCoinBonus = true;
	}

	private bool m_isTimeOver;		// 게임 시간 체크
	private bool m_isFirstLoop;		// 최초 플레이 여부
	private bool m_bCurrFever;		// 피버 모드 여부
}
