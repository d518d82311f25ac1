using System.Collections.Generic;
using GalleTec;
using UnityEngine;

/// <summary>
/// Lobby tutorial overlay. Each tutorial index has its steps (SetTutorialObj); SetTutorial picks
/// the index, the popup shows the first step, and each NextAction finishes the current step and
/// shows the next. After the last step the index is sent as complete and the popup closes.
/// </summary>
public class PopPanel_Tutorial : GamePanel
{
	public UILabel tip_Label;

	private Dictionary<int, TutorialObj[]>	m_dictTutorialObj	= new Dictionary<int, TutorialObj[]>();
	private int								m_index				= -1;
	private int								m_step				= -1;

	public bool IsTeaching
	{
		get { return m_step >= 0; }
	}

	public void SetTutorialObj(int index, TutorialObj[] objs)
	{
		m_dictTutorialObj[index] = objs;
	}

	/// <summary>
	/// Takes effect when the popup opens, or at the next NextAction while one is already running.
	/// </summary>
	public void SetTutorial(int index)
	{
		m_index = index;
	}

	protected override void OnIn()
	{
		m_step = -1;
		NextAction();
	}

	public void NextAction()
	{
		TutorialObj[] objs = GetSteps();

		if (m_step >= 0 && m_step < objs.Length)
		{
			TutorialObj current = objs[m_step];
			if (current.panel != null) { current.panel.Show(false); }
			if (current.action != null) { current.action(); }
		}

		m_step++;

		if (m_step >= objs.Length)
		{
			MainLobby.Instance.CompleteTutorial(new string[] { m_index.ToString() });
			Close();
			return;
		}

		if (objs[m_step].panel != null) { objs[m_step].panel.Show(true); }
		// Step texts are numbered after their tutorial, as the first-play ones (101, 102...) are.
		tip_Label.text = Localization.GetString("Tutorial", (m_index + m_step + 1).ToString());
	}

	public void Close()
	{
		TutorialObj[] objs = GetSteps();
		if (m_step >= 0 && m_step < objs.Length && objs[m_step].panel != null)
		{
			objs[m_step].panel.Show(false);
		}

		m_step = -1;
		GamePanelManager.Instance.ClosePopup(this);
	}

	private TutorialObj[] GetSteps()
	{
		TutorialObj[] objs;
		return m_dictTutorialObj.TryGetValue(m_index, out objs) ? objs : new TutorialObj[0];
	}
}
