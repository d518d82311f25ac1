/*
 * A pause popup tied to a GameBase, which SetGameBase must supply before any input arrives.
 * Continue or Escape resumes the game. Give Up opens a confirmation message whose confirm callback
 * calls ExitGame(true). The labels are localized once, in Start.
 */
using UnityEngine;

public class PopPanel_Pause : GamePanel
{
	public UILabel Title_Label ;
	public GameObject Continue_btn ;
	public UILabel Continue_Label ;
	public GameObject GiveUp_btn ;
	public UILabel GiveUp_Label ;

	private GameBase m_gameBase ;

	void Start ()
	{
		UIEventListener.Get( Continue_btn ).onClick += OnClickFunction ;

		UIEventListener.Get( GiveUp_btn ).onClick += OnClickFunction ;

		Title_Label.text = GalleTec.Localization.GetString("GamePlay","pause_title") ;
		Continue_Label.text = GalleTec.Localization.GetString("GamePlay","pause_resume") ;
		GiveUp_Label.text = GalleTec.Localization.GetString("GamePlay","pause_quit") ;
	}

	void Update ()
	{
		// Unlike the other popups, Escape here is not tied to being the current popup: any Escape
		// press while this panel updates resumes the game.
		if ( Input.GetKeyDown ( KeyCode.Escape ) )
		{
			m_gameBase.ResumeGame() ;
		}
	}

	public void SetGameBase ( GameBase gameBase )
	{
		m_gameBase = gameBase ;
	}

	public void OnClickFunction ( GameObject btn )
	{
		if ( Continue_btn == btn )
		{
			m_gameBase.ResumeGame() ;
		}
		else if ( GiveUp_btn == btn )
		{
			// ExitGame is passed as the message's confirm action, so the game exits only after the
			// player agrees.
			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"),
			                                      GalleTec.Localization.GetString("GameMode", "challenge_exit"),
			                                      ExitGame, null);
		}
	}

	public void ExitGame()
	{
		m_gameBase.ExitGame (true);
	}
}
