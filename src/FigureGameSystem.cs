/*
 * Coordinates one figure-skating round on top of GameSystemBase. Note handlers call the
 * On...Success and On...Fail methods, which add score, pick skater animations and play sounds,
 * with most feedback skipped during max fever. LateUpdate polls IsMaxFever and runs OnMaxFever or
 * OnNormal once per change, recolouring the ice and switching skater and note manager modes. Fever
 * skill points turn into bonus score in steps, and OnPcm stores the track position that bgaPcm and
 * totalBgaPcm expose.
 */
using UnityEngine;
using System.Collections;
using GalleTec;

public class FigureGameSystem : GameSystemBase
{
	public FigureBroadcaseCameraManager	broadcastCameraMgr	= null;
	public FigureSkater					figureSkater		= null;
	public	FigureIngameBga				ingameBga			= null;
	public	GameObject					backgroudObj		= null;
	public Material						mtlIceLink			= null;
    public FigureMainGame               figureMainGame      = null;
    public DragLineRenderer             dragLineRenderer    = null;

    public AudioClip                    noteClickAudio;
    public AudioClip                    noteJustClickAudio;
    public AudioClip                    noteSuccessAudio;
    public AudioClip                    noteFailAudio;
    public AudioClip                    noteStdBitClickAudio;
    public AudioClip                    feverEffectClip;
    public AudioClip                    shoutingAudio;

	/// <summary>
	/// Last fever state LateUpdate saw; comparing it with IsMaxFever turns the polled flag into
	/// one-shot transitions.
	/// </summary>
	bool			m_bCurrFever 		    = false;
	bool			m_bCurrPlaying		    = false;

	int				m_iCurrBgaPcm		    = 0;
	int				m_iTotalBgaPcm		    = 0;

	/// <summary>
	/// Running fever points and the total at which score was last awarded; OnMaxFever resets both.
	/// </summary>
	int				m_iFeverSkillPoint	    = 0;
	int				m_iFeverScorePoint	    = 0;

    /// <summary>
    /// Stays true only while every successful note since OnInit has been a just hit; it is
    /// reassigned only while still true, so one non-just hit clears it for the rest of the round.
    /// </summary>
    bool            m_isJustNoteCombo = false;

    public static	FigureGameSystem	Instance { get { return m_instance as FigureGameSystem; } }

	public	int	bgaPcm			{ get { return m_iCurrBgaPcm; } }
	public	int	totalBgaPcm		{ get { return m_iTotalBgaPcm; } }

	protected override void OnInit()
	{
		m_bCurrFever 		= IsMaxFever;
        m_bCurrPlaying		= IsPlaying;
		mtlIceLink.color	= FigureDefine.ICE_LINK_NORMAL;
        m_isJustNoteCombo   = true;
	}
	
	void LateUpdate()
	{
		// The drag line is shown only while playing in max fever; the activeSelf checks avoid
		// calling SetActive every frame.
		if( IsPlaying && IsMaxFever )
		{
			if( false == dragLineRenderer.gameObject.activeSelf )
			{
                dragLineRenderer.gameObject.SetActive(true);
			}
		}
		else
		{
			if( dragLineRenderer.gameObject.activeSelf )
			{
				dragLineRenderer.gameObject.SetActive(false);
			}
		}

		if( m_bCurrFever != IsMaxFever )
		{
			if( IsMaxFever )
			{
				OnMaxFever();
			}
			else
			{
				OnNormal();
			}

			m_bCurrFever = IsMaxFever;
		}
	}

	public	void	OnReadyGame()
	{
		if( IsMaxFever ) figureSkater.OnMaxFever();
	}

	public	void	OnPlayGame()
	{
		// If fever was already active at OnInit, m_bCurrFever holds it and LateUpdate sees no
		// change, so the fever setup is called directly here.
		if( IsMaxFever ) OnMaxFever();

		FigureNoteManager.Instance.PlayGame();
	}

	public	void	OnEndGame()
	{
		FigureNoteManager.Instance.OnEndGame();
	}

	public	void	OnOrganicNotesSuccess( int iNoteCount )
	{
		figureSkater.OnSuccessAnimation( iNoteCount );

        if (IsMaxFever == false)
        {
            AudioManager.Instance.PlayAudioClip(noteSuccessAudio);
        }
	}

	public	void	OnOrganicNotesFail()
	{
		figureSkater.OnFailAnimation();

        if (IsMaxFever == false)
        {
            AudioManager.Instance.PlayAudioClip(noteFailAudio);
        }
    }

	public	void	OnCommandNotesSuccess( string strAnim )
	{
		figureSkater.OnSuccessAnimation( strAnim );

        if (IsMaxFever == false) 
        {
            AudioManager.Instance.PlayAudioClip(noteSuccessAudio);
            AudioManager.Instance.PlayAudioClip(noteStdBitClickAudio);
        }

        ItemBoxDoItem();
    }

	public	void	OnCommandNotesFail( string strAnim )
	{
		figureSkater.OnFailAnimation( strAnim );

        if (IsMaxFever == false) 
        {
            AudioManager.Instance.PlayAudioClip(noteFailAudio);
            AudioManager.Instance.PlayAudioClip(noteStdBitClickAudio);
        }
    }

    public	void	OnNoteSuccess( float fScore, bool isJust, LuckySystem.LuckyType luckyType )
	{
        AddScore( fScore, true, IsMaxFever==false ? true : false, luckyType );
        if (m_isJustNoteCombo)
        {
            m_isJustNoteCombo = isJust;
        }

        if (isJust)
        {
            figureSkater.PlayNoteClick();
            AudioManager.Instance.PlayAudioClip(shoutingAudio);
            figureSkater.PlayNodeJustSuccess(m_isJustNoteCombo);
        }
        else
        {
            figureSkater.PlayNoteClick();
        }

		// Outside fever the current combo count picks the skater's success animation; during fever
		// no success animation is requested.
		if( IsMaxFever == false ) 
		{
			figureSkater.OnSuccessAnimation( Instance.Combo );
        }

        ItemGet();
	}

    /// <summary>
    /// Each successful hit advances the item box only while it is playing, and on every call hits
    /// the coin counter.
    /// </summary>
    void ItemGet()
    {
        if (figureMainGame.figureItemBox.is_play())
        {
            figureMainGame.figureItemBox.Hit();
        }
        figureMainGame.ingameItemCoins.HitCoin();
    }

    public	void	OnNoteFail()
	{
        if (IsMaxFever == false)
        {
            figureMainGame.figureUI.PlayMiss();
            AudioManager.Instance.PlayAudioClip(noteFailAudio);
            figureSkater.OnFailAnimation("miss");
        }
        else
        {
            return;
        }
	}

	void	OnMaxFever()
	{
		m_iFeverSkillPoint	= 0;
		m_iFeverScorePoint	= 0;

		FigureNoteManager.Instance.OnFever();

		mtlIceLink.color	= FigureDefine.ICE_LINK_FEVER;

		figureSkater.OnMaxFever();
	}

	void	OnNormal()
	{
		mtlIceLink.color	= FigureDefine.ICE_LINK_NORMAL;

		figureSkater.OnNormal();
		FigureNoteManager.Instance.OnNormal();

		StartCoroutine( NextNote( 1.2f ) );
	}

	IEnumerator	NextNote( float fSec )
	{
		yield return new WaitForSeconds( fSec );
	}

	public	void	OnAddScoreBonus( float fBonusScore )
	{
		AddScore( fBonusScore, false, false, LuckySystem.LuckyType.None );
	}

	public	void	PlayCoin()
	{
	}

	public	void	AddFeverSkillPoint( int iPoint )
	{
		m_iFeverSkillPoint += iPoint;
		figureSkater.BlendFeverAnimation();

		// Score is awarded once points exceed the last award mark by more than 50, and the mark
		// then jumps to the current total; e.g. from 0, adding 30 twice gives 60 > 50, which
		// awards SCORE_FEVER, and the next award needs more than 110.
		if( m_iFeverScorePoint + 50 < m_iFeverSkillPoint )
		{
			m_iFeverScorePoint = m_iFeverSkillPoint;

			AddScore( FigureDefine.SCORE_FEVER, true, IsMaxFever, LuckySystem.LuckyType.None );
            ItemGet();
            AudioManager.Instance.PlayAudioClip(feverEffectClip);
        }
	}

    public void ItemBoxDoItem()
    {
        figureMainGame.ItemBoxDoItem();
    }

    public	void	IngameCoinHide()
    {

    }

	/// <summary>
	/// Called from FigureIngameBga.FixedUpdate with the main track's current sample and its total
	/// sample count.
	/// </summary>
	public	void	OnPcm( int iCurPcm, int iTotalPcm )
	{
		m_iCurrBgaPcm = iCurPcm;
		m_iTotalBgaPcm = iTotalPcm;
	}

	/// <summary>
	/// The Bga component seeks both tracks to the recycle offset and asks the note manager for
	/// recycled notes.
	/// </summary>
	public	void	AddRecycleNotes()
	{
		ingameBga.AddRecycleNotes();
        AudioManager.Instance.PlayAudioClip(shoutingAudio);
	}
}
