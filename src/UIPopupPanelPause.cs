/*
 * Pause menu whose restart, resume and exit buttons each run an optional delegate assigned by the
 * caller and then close the panel. On each entry OnIn relocalizes the labels and picks a button
 * layout based on whether the game is in Challenge mode.
 */
using UnityEngine;

public class UIPopupPanelPause : UIPopupPanel 
{
	public delegate void OnRestart();
	public delegate void OnResume();
	public delegate void OnMainmenu();
	
	public GameObject btnRestart;
	public GameObject btnResume;
	public GameObject btnExit;
	
	public OnRestart onRestart;
	public OnResume onResume;
	public OnMainmenu onMainmenu;

	public UILabel title_Label;
	public UILabel restart_Label;
	public UILabel quit_Label;
	public UILabel resume_Label;

	private void Awake()
	{
		UIEventListener.Get(btnRestart).onClick += OnClickFunction;
		UIEventListener.Get(btnResume).onClick += OnClickFunction;
		UIEventListener.Get(btnExit).onClick += OnClickFunction;
	}

	protected override void OnIn(bool isFirstCall)
	{
		LanguageCheck();
		SetButton(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode);
	}

	private void LanguageCheck()
	{
		title_Label.text =GalleTec.Localization.GetString("GamePlay","pause_title");
		restart_Label.text = GalleTec.Localization.GetString("GamePlay","pause_restart");
		quit_Label.text = GalleTec.Localization.GetString("GamePlay","pause_quit");
		resume_Label.text = GalleTec.Localization.GetString("GamePlay","pause_resume");
	}

	private void SetButton(bool isChallenge)
	{
		// Challenge mode hides restart and moves resume and exit to y ±72.5. Other modes show
		// restart again and spread resume and exit to y ±145.
		if (isChallenge)
		{
			btnRestart.SetActive(false);
			btnResume.transform.localPosition = new Vector3(0,72.5f,0);
			btnExit.transform.localPosition = new Vector3(0,-72.5f,0);
		}
		else
		{
			btnRestart.SetActive(true);
			btnResume.transform.localPosition = new Vector3(0,145f,0);
			btnExit.transform.localPosition = new Vector3(0,-145f,0);
		}		
	}

	private void OnClickFunction(GameObject go)
	{	
		// Each delegate runs before Out, so a handler runs while the panel is still open.
		if (go == btnRestart)
		{
			if (onRestart != null)
			{
				onRestart();
			}

			Out();
		}
		else if (go == btnResume)
		{
			if (onResume != null)
			{
				onResume();
			}

			Out();
		}
		else if (go == btnExit)
		{
			if (onMainmenu != null)
			{
				onMainmenu();
			}

			Out();
		}
	}
}
