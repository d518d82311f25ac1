/*
 * A popup that closes itself as soon as it opens; its close then makes the GameBase from
 * SetGameBase call PlayGame, so that must be set first.
 */
using UnityEngine;

public class PopPanel_Readygo : GamePanel
{
	public UIPlaySound readygosound;
	
	public AudioClip[] readygoclip = new AudioClip[2];

	private GameBase m_gameBase ;
	
	// Use this for initialization
	void Start () {
	}
	protected override void OnIn ()
	{
		GamePanelManager.Instance.ClosePopup (this) ;
	}

	// Update is called once per frame
	void Update () {
	}

	protected override void OnOut ()
	{
		m_gameBase.PlayGame () ;
	}

	public void SetGameBase ( GameBase gameBase )
	{
		m_gameBase = gameBase ;
	}

	public void PlaySound1(){
	}

	public void PlaySound2(){
	}
}
