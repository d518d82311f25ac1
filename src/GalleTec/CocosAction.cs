using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs CC actions over frames, in the manner of cocos2d: RunAction starts an action for an object,
/// StopAllActions drops that object's actions. One runner object steps them all, so an action also
/// runs while its object is inactive (for example one that begins by activating it).
/// </summary>
public class CocosAction : MonoBehaviour
{
	class RunningAction
	{
		public GameObject owner;
		public CCAction action;
	}

	private List<RunningAction> m_Actions = new List<RunningAction>();

	#region Singleton
	private static CocosAction m_Instance;

	static CocosAction Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject container = new GameObject("_CocosAction");
				m_Instance = container.AddComponent<CocosAction>();
			}
			return m_Instance;
		}
	}
	#endregion

	public static void RunAction(GameObject owner, CCAction action)
	{
		if (owner == null || action == null)
			return;

		action.StartWithTarget(owner);
		Instance.m_Actions.Add(new RunningAction { owner = owner, action = action });
	}

	public static void StopAllActions(GameObject owner)
	{
		if (m_Instance == null)
			return;

		m_Instance.m_Actions.RemoveAll(item => item.owner == owner);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		RunningAction[] actions = m_Actions.ToArray();
		for (int i = 0; i < actions.Length; i++)
		{
			RunningAction item = actions[i];
			// Skipped when a callback of an earlier action stopped it.
			if (!m_Actions.Contains(item))
				continue;

			if (item.owner == null)
			{
				m_Actions.Remove(item);
				continue;
			}

			item.action.Step(dt);
			if (item.action.IsDone)
				m_Actions.Remove(item);
		}
	}
}
