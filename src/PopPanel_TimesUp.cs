using UnityEngine;

public class PopPanel_TimesUp : GamePanel
{

	private GameBase m_gameBase ;

	/// <summary>
	/// Closes itself at once; the game is moved to Finish only after the out transition.
	/// </summary>
	protected override void OnIn ()
	{
		GamePanelManager.Instance.ClosePopup (this) ;
	}
	
	protected override void OnOut ()
	{
		m_gameBase.OutChangeState (GameBase.GameState.Finish);
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetGameBase ( GameBase gameBase )
	{
		m_gameBase = gameBase ;
	}
}
