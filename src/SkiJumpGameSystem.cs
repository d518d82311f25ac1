using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 스키점프 게임 데이터: 점프 게이지, 판정, 착지 점수, 라운드 상태
/// </summary>
public class SkiJumpGameSystem : GameSystemBase
{
	public SkiJumpPlayer m_Player;

	public bool m_TiltHigh = false;								// 기울기 감도 2배.

	private SkiJumpDefine.EPlayerState m_PlayerState = SkiJumpDefine.EPlayerState.NONE;
	private SkiJumpDefine.EDescentState m_DescentState = SkiJumpDefine.EDescentState.NONE;
	private SkiJumpDefine.EAccuracy m_Accuracy = SkiJumpDefine.EAccuracy.MISS;
	private SkiJumpDefine.EJumpGaugeLevel m_JumpGaugeLevel = SkiJumpDefine.EJumpGaugeLevel.LEVEL_1;
	private float[] m_JumpGaugeScope = new float[3];
	private float m_JumpGauge;
	private float m_AddPerfect;
	private float m_PlayerRotation;
	private ObscuredFloat m_SaveScore;
	private ObscuredInt m_LandingScore;

	private bool m_NowFeverMode;
	private bool m_LastFever;
	private bool m_IsTimeOver;
	private bool m_EndInGame;
	private bool m_ShowCoin;
	private bool m_ShowItemBox;
	private bool m_RashEffectShow;

	public static new SkiJumpGameSystem Instance
	{
		get { return (SkiJumpGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		m_JumpGaugeLevel = SkiJumpDefine.EJumpGaugeLevel.LEVEL_1;

		for (int i = 0; i < m_JumpGaugeScope.Length; i++)
		{
			m_JumpGaugeScope[i] = SkiJumpDefine.JUMP_GAUGE_SCOPE[0, i];
		}

		m_IsTimeOver = false;
		m_EndInGame = false;
		EndRound();
	}

	/// <summary>
	/// 착지 판정 점수를 정해 둔다 (ApplyScore 로 더한다).
	/// </summary>
	public void LandingScore(int score)
	{
		m_LandingScore = score;
	}

	/// <summary>
	/// 착지 점수를 더한다. 도약 때의 스피드 게이지 (SaveScore) 만큼 더 준다. 퍼펙트 착지만 콤보가 이어진다.
	/// </summary>
	public void ApplyScore()
	{
		ObscuredFloat score = m_LandingScore * (1.0f + m_SaveScore);
		bool isPerfect = m_Accuracy == SkiJumpDefine.EAccuracy.PERFECT;

		if (!isPerfect)
		{
			StopCombo();
		}

		AddScore(CheckCri(score, CommonDefine.Game.SkiJump), isPerfect, !m_NowFeverMode, m_Player != null ? m_Player.LuckyType : LuckySystem.LuckyType.None);

		m_LandingScore = 0;
		m_SaveScore = 0.0f;
	}

	/// <summary>
	/// 풍선, 별, 비행 거리 점수. 콤보와 피버에 영향 없음.
	/// </summary>
	public void AddEventScore(int score)
	{
		AddScore(score, false, false, LuckySystem.LuckyType.None);
	}

	/// <summary>
	/// 한 번의 점프가 끝났을 때: 다음 점프를 위해 라운드 값을 비운다.
	/// </summary>
	public void EndRound()
	{
		m_JumpGauge = 0.0f;
		m_AddPerfect = 0.0f;
		m_RashEffectShow = false;
		m_LandingScore = 0;
		m_SaveScore = 0.0f;
		m_PlayerRotation = 0.0f;
	}

	/// <summary>
	/// 게임이 끝날 때: 진행 중인 점프 상태를 비운다.
	/// </summary>
	public void Reset()
	{
		m_NowFeverMode = false;
		m_LastFever = false;
		m_ShowCoin = false;
		m_ShowItemBox = false;
		EndRound();
	}

	public SkiJumpDefine.EPlayerState PlayerState
	{
		get { return m_PlayerState; }
		set { m_PlayerState = value; }
	}

	public SkiJumpDefine.EDescentState DescentState
	{
		get { return m_DescentState; }
		set { m_DescentState = value; }
	}

	public SkiJumpDefine.EAccuracy Accuracy
	{
		get { return m_Accuracy; }
		set { m_Accuracy = value; }
	}

	public SkiJumpDefine.EJumpGaugeLevel JumpGaugeLevel
	{
		get { return m_JumpGaugeLevel; }
		set { m_JumpGaugeLevel = value; }
	}

	// 게이지 판정 경계 (EJumpGaugeScope 순서)
	public float[] JumpGaugeScope
	{
		get { return m_JumpGaugeScope; }
	}

	public float JumpGauge
	{
		get { return m_JumpGauge; }
		set { m_JumpGauge = value; }
	}

	// 스포츠 아이템의 퍼펙트 구간 확장
	public float AddPerfect
	{
		get { return m_AddPerfect; }
		set { m_AddPerfect = value; }
	}

	public float PlayerRotation
	{
		get { return m_PlayerRotation; }
		set { m_PlayerRotation = value; }
	}

	public float SaveScore
	{
		get { return m_SaveScore; }
		set { m_SaveScore = value; }
	}

	// 이번 점프가 피버 점프인지 (READY 에서 정해 착지 후 끈다)
	public bool NowFeverMode
	{
		get { return m_NowFeverMode; }
		set { m_NowFeverMode = value; }
	}

	public bool LastFever
	{
		get { return m_LastFever; }
		set { m_LastFever = value; }
	}

	public bool IsTimeOver
	{
		get { return m_IsTimeOver; }
		set { m_IsTimeOver = value; }
	}

	// 시간이 끝난 뒤 플레이어가 대기 상태로 돌아왔을 때 true
	public bool EndInGame
	{
		get { return m_EndInGame; }
		set { m_EndInGame = value; }
	}

	public bool ShowCoin
	{
		get { return m_ShowCoin; }
		set { m_ShowCoin = value; }
	}

	public bool ShowItemBox
	{
		get { return m_ShowItemBox; }
		set { m_ShowItemBox = value; }
	}

	// 퍼펙트 도약 때 러시 이펙트를 보여줄지
	public bool RashEffectShow
	{
		get { return m_RashEffectShow; }
		set { m_RashEffectShow = value; }
	}

	public bool TiltHigh
	{
		get { return m_TiltHigh; }
	}
}
