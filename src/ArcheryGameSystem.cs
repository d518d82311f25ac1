using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 양궁 게임 데이터 담당 클래스.
/// GameSystemBase 를 구현하는 양궁 게임의 게임 데이터를 담당하는 클래스
/// 반드시 게임별 GameSystemBase 구현하여 세팅해야 합니다.
/// </summary>
public class ArcheryGameSystem : GameSystemBase
{
	/// <summary>
	/// 외부로부터 접근 가능한 싱글톤 객체 인스턴스화.
	/// ArcheryGameSystem 가 존재하면 Instance 를 매개로 해당 객체 접근가능.
	/// </summary>
	/// <value>
	/// m_instance 를 반환
	/// </value>
	new public static ArcheryGameSystem Instance { get { return (ArcheryGameSystem)m_instance; } }

	/// <summary>
	/// 피버 스코어를 체크할 수 있는 프로퍼티
	/// </summary>
	/// <value>피버 스코어를 반환</value>
	public ObscuredFloat FeverScore { get { return m_feverScore; } }

	/// <summary>
	/// 다음 라운드를 진행할 수 있는지 체크할 수 있는 프로퍼티
	/// </summary>
	/// <value>다음 라운드 진행 여부를 반환</value>
	public bool NextRound
	{
		// Set by the follow camera or the fever delay and cleared by the main game once it starts
		// the round.
		get
		{
			return m_nextRound;
		}

		set
		{
			m_nextRound = value;
		}
	}

	/// <summary>
	/// 예측 궤도 제어를 담당하는 프로퍼티
	/// </summary>
	/// <value>추측 궤도 값을 반환</value>
	public ObscuredFloat GuideAxis
	{
		get
		{
			return m_guideAxis;
		}

		set
		{
			m_guideAxis = value;
		}
	}

	/// <summary>
	/// 인게임 카메라 줌인 체크를 위한 프로퍼티
	/// </summary>
	/// <value>줌 인 여부를 반환</value>
	public bool ZoomIn
	{
		get
		{
			return m_zoomIn;
		}

		set
		{
			m_zoomIn = value;
		}
	}

	/// <summary>
	/// 인게임 카메라 집중 선 체크 프로퍼티
	/// </summary>
	/// <value>집중 선 확인 여부를 반환</value>
	public bool ConcentrationLine
	{
		get
		{
			return m_concentrationLine;
		}
		
		set
		{
			m_concentrationLine = value;
		}
	}

	/// <summary>
	/// 인게임 카메라 십자선 프로퍼티
	/// </summary>
	/// <value>십자선을 반환</value>
	public Color CrossHairColor
	{
		get
		{
			return m_crossHairColor;
		}

		set
		{
			m_crossHairColor = value;
		}
	}

	/// <summary>
	/// 퍼펙트 체크를 위한 프로퍼티
	/// </summary>
	/// <value><c>true</c> 퍼펙트, <c>false</c> else</value>
	public bool IsPerfectGoldZone 
	{
		get
		{
			return m_prefectGoldZone;
		}
		
		set
		{
			m_prefectGoldZone = value;
		}
	}

	/// <summary>
	/// 히트 체크를 위한 프로퍼티
	/// </summary>
	/// <value><c>true</c> 히트, <c>false</c> else</value>
	public bool IsGoldZone
	{
		get
		{
			return m_goldZone;
		}

		set
		{
			m_goldZone = value;
		}
	}

	/// <summary>
	/// 미스 체크를 위한 프로퍼티
	/// </summary>
	/// <value><c>true</c> 미스, <c>false</c> else</value>
	public bool IsMiss
	{
		get
		{
			return m_miss;
		}
		
		set
		{
			m_miss = value;
		}
	}

	/// <summary>
	/// 스포츠 아이템 효과 배율 설정
	/// </summary>
	public ObscuredFloat SportItemEffect
	{
		get
		{
			return m_sportItemEffect;
		}

		set
		{
			m_sportItemEffect = value;
		}
	}

	/// <summary>
	/// 코인 상자 맞췄는지?
	/// </summary>
	public bool IsCoinBonus
	{
		get
		{
			return m_isCoin;
		}

		set
		{
			m_isCoin = value;
		}
	}

	/// <summary>
	/// OnInit 오버라이드 선언.
	/// 최초 한번 초기 데이타 셋팅시 불려집니다.
	/// </summary>
	protected override void OnInit()
	{
	}

	/// <summary>
	/// 타겟이 맞췄는 지에 대한 함수
	/// </summary>
	/// <param name="_score">스코어</param>
	public void Hit( float _score, LuckySystem.LuckyType luckyType )
	{
		// Fever score accumulates only while at max fever; any hit outside fever resets it to
		// zero.
		if (IsMaxFever == true)
		{
			// Example: a 10-point hit with TotalScoreBonus 1.5 adds 15 to the fever score.
			m_feverScore += (_score * TotalScoreBonus);
		}
		else
		{
			m_feverScore = 0;
		}

		// 스코어 추가
		AddScore(CheckCri(_score, CommonDefine.Game.Archery), false, (IsMaxFever == false), luckyType);
	}

	/// <summary>
	/// 상자가 맞춰졌을 때 점수 추가 함수
	/// </summary>
	public void HitBalloon()
	{
		// Box hits score a fixed ArcheryDefine.BalloonScore, passed through the same critical
		// check as target hits.
		AddScore(CheckCri(ArcheryDefine.BalloonScore, CommonDefine.Game.Archery), false, false, LuckySystem.LuckyType.None);
	}

	// 피버 스코어
	private ObscuredFloat m_feverScore = 0f;
	// 예측 궤도 제어
	private ObscuredFloat m_guideAxis = 0f;
	// 스포츠 아이템 배율 설정
	private ObscuredFloat m_sportItemEffect = 1f;

	// 다음 라운드 여부를 체크
	private bool m_nextRound = false;
	// 카메라 줌인 여부를 체크
	private bool m_zoomIn = false;
	// 집중 선 생성 여부
	private bool m_concentrationLine = false;
	// 퍼펙트
	private bool m_prefectGoldZone = false;
	// 히트
	private bool m_goldZone = false;
	// 미스
	private bool m_miss = false;

	// 코인
	private bool m_isCoin = false;

	// 십자선 색
	private Color m_crossHairColor;
}
