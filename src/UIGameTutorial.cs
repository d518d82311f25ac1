/*
 * Steps through a list of tutorial panels one at a time: each step closes the current panel and
 * opens the next. AnimationFinished triggers that advance. Once the list runs out, End sends the
 * configured message to the event receiver, and only when both the receiver and the method name
 * are set.
 */
using System;
using UnityEngine;

public class UIGameTutorial : MonoBehaviour
{
	[Serializable]
	public class TutorialPanel
	{
		public GameObject uiPanelObject;
	}

	public UIGameTutorial.TutorialPanel[] tutorialPanels;

	public GameObject eventReceiver;

	public string callWhenFinished;

	private int m_iCurrentPanel;

	public void Play()
	{
		if (tutorialPanels == null)
		{
			this.End();
			return;
		}
		// Starting at -1 makes the first NextPanel close nothing and open index 0. An empty array
		// ends at once.
		m_iCurrentPanel = -1;
		this.NextPanel();
	}

	private void End()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void NextPanel()
	{
		if (m_iCurrentPanel >= 0)
		{
			this.ClosePanel(m_iCurrentPanel);
		}
		m_iCurrentPanel++;
		if (m_iCurrentPanel >= tutorialPanels.Length)
		{
			this.End();
			return;
		}
		this.OpenPanel(m_iCurrentPanel);
	}

	private void OpenPanel(int idx)
	{
		tutorialPanels[idx].uiPanelObject.SetActive(true);
	}

	private void ClosePanel(int idx)
	{
		tutorialPanels[idx].uiPanelObject.SetActive(false);
	}

	private void AnimationFinished()
	{
		this.NextPanel();
	}
}
