/*
 * Drives the in-game overlay each frame from the shared game state. It eases the crosshair,
 * concentration line and crosshair colour toward targets. It turns score gains and gold zone or
 * miss flags into one-shot popups. Flags are cleared as they are read, so each event plays once,
 * and Init must run before play so an existing score is not shown as a gain.
 */
using UnityEngine;

public class ArcheryUI : MonoBehaviour
{
	public ArcheryUICombo archeryUICombo;
	public ArcheryUIPerfectGoldzone archeryUIPerfectGoldzone;
	public ArcheryUIGoldzone archeryUIGoldzone;
	public ArcheryUIMiss archeryUIMiss;

	// Fever Guide UI
	public UIIngameFeverGuide uiIngameFeverGuide;

	// Tournament UI
	public UIIngameTournament uiIngameTournament;

	// challenge
	public UIIngameChallenge uiIngameChallenge;

	public UIPanel m_concentrationLine;
	public UIPanel m_crossHair;
	private UILabel m_crossHairLabel;

	/// <summary>
	/// Target alphas that the panels ease toward in Update; the panels never jump straight to them.
	/// </summary>
	private float m_lineAlpha;
	private float m_crossAlpha;
	
	private bool m_isGamePlaying;

	/// <summary>
	/// Last seen max-fever state, so the line target is set only on the frame fever turns on or
	/// off.
	/// </summary>
	private bool m_prevFever;
	/// <summary>
	/// Score already shown by a popup; only the part above it is reported as a gain.
	/// </summary>
	private float m_curScore;
	
	void Awake()
	{
		m_concentrationLine.alpha = 0.0f;
		m_crossHair.alpha = 0.0f;
		m_crossHairLabel = m_crossHair.transform.Find("Cross").GetComponent<UILabel>();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		uiIngameFeverGuide.Play(ArcheryGameSystem.Instance.IsMaxFever);
		
		if(ArcheryGameSystem.Instance.ZoomIn){
			m_crossAlpha = 1.0f;
		}else{
			m_crossAlpha = 0.0f;
		}
		
		// While max fever lasts, the concentration-line target set here stays at 1, because the
		// block below skips it.
		if(m_prevFever != ArcheryGameSystem.Instance.IsMaxFever){
			m_prevFever = ArcheryGameSystem.Instance.IsMaxFever;
			if(m_prevFever){
				m_lineAlpha = 1.0f;
			}else{
				m_lineAlpha = 0.0f;
			}
		}
		
		if(!ArcheryGameSystem.Instance.IsMaxFever){
			if(ArcheryGameSystem.Instance.ConcentrationLine){
				m_lineAlpha = 1.0f;
			}else{
				m_lineAlpha = 0.0f;
			}
		}
			
		// Exponential easing: with alpha 0, target 1 and a 0.016 s step, the alpha gains 0.16 this
		// frame, and each later frame closes the same share of the remaining gap.
		m_concentrationLine.alpha += (m_lineAlpha - m_concentrationLine.alpha) * ArcheryTimer.Instance.DeltaTime * 10f;
		m_crossHair.alpha += (m_crossAlpha - m_crossHair.alpha) * ArcheryTimer.Instance.DeltaTime * 30f;
		
		m_crossHairLabel.color += (ArcheryGameSystem.Instance.CrossHairColor - m_crossHairLabel.color) * ArcheryTimer.Instance.DeltaTime * 10f;
		
		// Example: shown 120, score now 150, so the popup reads 30. The three-argument Play
		// overload is used, so CurrentFever picks the animation and the combo labels are cleared.
		if(m_curScore < ArcheryGameSystem.Instance.Score){
			int score = (int)(ArcheryGameSystem.Instance.Score - m_curScore);
			int combo = ArcheryGameSystem.Instance.CurrentFever;
			
			// In max fever the popup shows FeverScore instead of the raw difference, but only once
			// that value reaches at least 1.
			if(ArcheryGameSystem.Instance.IsMaxFever && ArcheryGameSystem.Instance.FeverScore >= 1f){
				score = (int)ArcheryGameSystem.Instance.FeverScore;
			}

			archeryUICombo.Play(score, combo, ArcheryGameSystem.Instance.LastLuckyType);
			
			m_curScore = ArcheryGameSystem.Instance.Score;
		}
		
		// Each flag is reset before its popup plays, so it fires once per event, not every frame.
		if(ArcheryGameSystem.Instance.IsPerfectGoldZone){
			ArcheryGameSystem.Instance.IsPerfectGoldZone = false;
			
			archeryUIPerfectGoldzone.Play();
		}
		
		if(ArcheryGameSystem.Instance.IsGoldZone){
			ArcheryGameSystem.Instance.IsGoldZone = false;
			
			archeryUIGoldzone.Play();
		}
		if(ArcheryGameSystem.Instance.IsMiss){
			ArcheryGameSystem.Instance.IsMiss = false;
			
			archeryUIMiss.Play();
		}
	}

	public void PlayItem( CommonDefine.ItemType itemType )
	{
		uiIngameTournament.PlayItem(itemType);
		uiIngameChallenge.PlayItem(itemType);
	}

	public void Init()
	{
		// Syncs the shown score with the current one, so points earned before this call make no
		// popup.
		m_curScore = ArcheryGameSystem.Instance.Score;
	}
}
