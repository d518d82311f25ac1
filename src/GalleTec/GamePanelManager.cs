using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene singleton that switches panel groups (PanelManager.Play) and stacks pop-ups above them.
/// The message and ad pop-ups are assigned in the scene.
/// </summary>
public class GamePanelManager : MonoBehaviour
{
	public PopPanel_Message message_Panel;
	public PopPanel_AD ad_Panel;
	public int popupDepthStep = 10;

	[HideInInspector]
	public bool inTransition;

	private GamePanelInfo m_CurrentPanel;
	private GamePanelInfo m_PreviousPanel;
	private List<GamePanel> m_PopPanels = new List<GamePanel>();
	private int m_PendingIn;

	#region Singleton
	private static GamePanelManager m_Instance;

	public static GamePanelManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GamePanelManager)) as GamePanelManager;
				if (m_Instance == null)
				{
					GameObject container = new GameObject("_GamePanelManager");
					m_Instance = container.AddComponent<GamePanelManager>();
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		if (m_Instance == null)
			m_Instance = this;
	}
	#endregion

	#region Properties
	public GamePanelInfo CurrentPanel
	{
		get { return m_CurrentPanel; }
	}

	public GamePanelInfo PreviousPanel
	{
		get { return m_PreviousPanel; }
	}

	/// <summary>
	/// The top pop-up, or null when none is open.
	/// </summary>
	public GamePanel CurrentPopPanel
	{
		get { return m_PopPanels.Count > 0 ? m_PopPanels[m_PopPanels.Count - 1] : null; }
	}

	public int CurrentPopPanelCount
	{
		get { return m_PopPanels.Count; }
	}
	#endregion

	#region Panel groups
	/// <summary>
	/// Brings in the group's panels and takes out the panels of the current group it doesn't share.
	/// A panel kept by both groups gets OnChanged. The transition ends when every panel has come in.
	/// </summary>
	public void Play(GamePanelInfo info)
	{
		if (info == null)
			return;

		GamePanelInfo old = m_CurrentPanel;
		if (old != null)
		{
			old.isFocus = false;
			if (old.type != info.type)
				m_PreviousPanel = old;
		}
		m_CurrentPanel = info;
		info.isFocus = false;
		inTransition = true;

		if (old != null && old != info)
		{
			foreach (GamePanel panel in old.panels.Values)
			{
				if (panel != null && !info.panels.ContainsValue(panel) && panel.IsIn)
					panel.Out();
			}
		}

		List<GamePanel> comingIn = new List<GamePanel>();
		foreach (GamePanel panel in info.panels.Values)
		{
			if (panel == null)
				continue;
			if (panel.IsIn)
				panel.OnChanged();
			else
				comingIn.Add(panel);
		}

		m_PendingIn = comingIn.Count;
		if (m_PendingIn == 0)
		{
			EndTransition(info);
			return;
		}
		foreach (GamePanel panel in comingIn)
		{
			panel.In(() =>
			{
				m_PendingIn--;
				if (m_PendingIn == 0)
					EndTransition(info);
			});
		}
	}

	void EndTransition(GamePanelInfo info)
	{
		if (info != m_CurrentPanel)
			return;
		inTransition = false;
		info.isFocus = m_PopPanels.Count == 0;
	}

	public void PlayPreviousPanel()
	{
		if (m_PreviousPanel != null)
			Play(m_PreviousPanel);
	}
	#endregion

	#region Pop-ups
	/// <summary>
	/// Opens the pop-up above everything open; the panels beneath lose the focus.
	/// </summary>
	public void PlayPopup(GamePanel panel)
	{
		if (panel == null || m_PopPanels.Contains(panel))
			return;

		if (m_CurrentPanel != null)
			m_CurrentPanel.isFocus = false;

		panel.Depth = Mathf.Max(panel.Depth, TopDepth() + popupDepthStep);
		m_PopPanels.Add(panel);
		panel.In();
	}

	/// <summary>
	/// Closes the pop-up; the one beneath, or the current panel group when none is left, gets the focus back.
	/// </summary>
	public void ClosePopup(GamePanel panel)
	{
		if (panel == null)
			return;

		bool wasTop = panel == CurrentPopPanel;
		bool wasOpen = m_PopPanels.Remove(panel);
		if (panel.IsIn)
			panel.Out();
		if (!wasOpen)
			return;

		if (m_PopPanels.Count > 0)
		{
			if (wasTop)
				CurrentPopPanel.OnFocused();
		}
		else if (m_CurrentPanel != null)
		{
			m_CurrentPanel.isFocus = !inTransition;
			foreach (GamePanel item in m_CurrentPanel.panels.Values)
			{
				if (item != null)
					item.OnFocused();
			}
		}
	}

	public void CloseAllPopup()
	{
		while (m_PopPanels.Count > 0)
			ClosePopup(CurrentPopPanel);
	}

	int TopDepth()
	{
		if (m_PopPanels.Count > 0)
			return CurrentPopPanel.Depth;

		int depth = 0;
		if (m_CurrentPanel != null)
		{
			foreach (GamePanel item in m_CurrentPanel.panels.Values)
			{
				if (item != null && item.Depth > depth)
					depth = item.Depth;
			}
		}
		return depth;
	}
	#endregion

	#region Messages
	/// <summary>
	/// Shows the message pop-up. With two actions it asks OK/Cancel (the first is OK); otherwise it has one button running the first.
	/// </summary>
	public void PlayMessage(string title, string content, params UnityAction[] actions)
	{
		message_Panel.SetInfo(title, content, actions);
		PlayPopup(message_Panel);
	}

	/// <summary>
	/// A message whose button closes every panel and goes back to the title scene.
	/// </summary>
	public void PlayBackOut(string title, string content)
	{
		PlayMessage(title, content, () =>
		{
			Reset();
			SceneManager.Instance.ChangeScene(SceneManager.Scene.Title);
		});
	}

	/// <summary>
	/// Asks the server whether the ad slot has an ad. If so the ad pop-up offers it: actions[1] (or actions[0])
	/// runs on reward and actions[0] on failure; otherwise actions[0] runs at once.
	/// </summary>
	public void CheckAD(int adid, params UnityAction[] actions)
	{
		UnityAction doneAction = actions != null && actions.Length > 0 ? actions[0] : null;
		UnityAction rewardAction = actions != null && actions.Length > 1 ? actions[1] : doneAction;

		CSApi.Instance.CallAdvertisement(adid, (isSuccess, userData) =>
		{
			CSApi.ADInfo info = CSApi.Instance.GetADInfo();
			if (isSuccess && info.ADID == adid && info.ADType != (int)ADType.NONE && ad_Panel != null)
			{
				ad_Panel.SetInfo(rewardAction, doneAction);
				PlayPopup(ad_Panel);
			}
			else if (doneAction != null)
			{
				doneAction();
			}
		});
	}
	#endregion

	/// <summary>
	/// Forgets the panel groups and pop-ups, e.g. when a scene is loaded.
	/// </summary>
	public void Reset()
	{
		m_PopPanels.Clear();
		m_CurrentPanel = null;
		m_PreviousPanel = null;
		m_PendingIn = 0;
		inTransition = false;
	}
}
