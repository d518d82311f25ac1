using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One screen part (top, left, right, chest, bottom, background) or pop-up placed in the scene.
/// GamePanelManager brings it in and out; subclasses fill themselves in OnIn and clear in OnOut.
/// </summary>
public class GamePanel : MonoBehaviourObject
{
	public PanelType type;
	public Material[] materials = new Material[0];

	private bool m_IsIn;
	private UIPanel m_Panel;

	#region Properties
	public bool IsIn
	{
		get { return m_IsIn; }
	}

	/// <summary>
	/// Draw depth of the panel's own UIPanel; pop-ups are raised above the panels beneath them.
	/// </summary>
	public int Depth
	{
		get
		{
			UIPanel panel = Panel;
			return panel != null ? panel.depth : 0;
		}
		set
		{
			UIPanel panel = Panel;
			if (panel != null)
				panel.depth = value;
		}
	}

	private UIPanel Panel
	{
		get
		{
			if (m_Panel == null)
				m_Panel = GetComponent<UIPanel>();
			return m_Panel;
		}
	}
	#endregion

	#region In / Out
	/// <summary>
	/// Seconds the panel's in or out transition (its tween) takes.
	/// </summary>
	const float TransitionTime = 0.25f;

	/// <summary>
	/// Shows the panel and lets it fill itself in; runs action once its in transition has played.
	/// </summary>
	public virtual void In(UnityAction action = null)
	{
		_gameObject.SetActive(true);
		m_IsIn = true;
		OnIn();
		Transition(action);
	}

	/// <summary>
	/// Plays the out transition; then lets the panel clear itself, hides it (unless it came in again meanwhile),
	/// releases the textures no visible panel still uses and runs action.
	/// </summary>
	public virtual void Out(UnityAction action = null)
	{
		m_IsIn = false;
		Transition(() =>
		{
			OnOut();
			if (!m_IsIn)
				_gameObject.SetActive(false);
			ReleaseMaterials();
			if (action != null)
				action();
		});
	}

	/// <summary>
	/// Runs action when the transition (the panel's tween) has played; at once for a panel that is not on screen to play it.
	/// </summary>
	void Transition(UnityAction action)
	{
		if (_gameObject.activeInHierarchy)
			StartCoroutine(WaitAnimation(TransitionTime, action));
		else if (action != null)
			action();
	}

	public void ClosePopup()
	{
		GamePanelManager.Instance.ClosePopup(this);
	}

	/// <summary>
	/// Plays a clip of the panel's Animation and runs action when it has played through (at once if there is no such clip).
	/// </summary>
	public void PlayAnimation(string animationName, UnityAction action)
	{
		Animation anim = _animation;
		AnimationState state = anim != null ? anim[animationName] : null;
		if (state == null)
		{
			if (action != null)
				action();
			return;
		}

		anim.Play(animationName);
		StartCoroutine(WaitAnimation(state.speed != 0f ? state.length / Mathf.Abs(state.speed) : state.length, action));
	}

	IEnumerator WaitAnimation(float duration, UnityAction action)
	{
		yield return new WaitForSeconds(duration);
		if (action != null)
			action();
	}

	void ReleaseMaterials()
	{
		if (materials == null || materials.Length == 0)
			return;

		for (int i = 0; i < materials.Length; i++)
		{
			if (materials[i] != null)
				TextureManager.Instance().ReleaseInActive(materials[i]);
		}
	}
	#endregion

	#region Events
	protected virtual void OnIn()
	{
	}

	protected virtual void OnOut()
	{
	}

	/// <summary>
	/// Called when the panel gets the focus back after the pop-ups above it closed.
	/// </summary>
	public virtual void OnFocused()
	{
	}

	/// <summary>
	/// Called on a panel that stays on screen while the panel group around it changes.
	/// </summary>
	public virtual void OnChanged()
	{
	}

	/// <summary>
	/// Called when the data the panel shows has changed (PanelManager.UpdateInfo).
	/// </summary>
	public virtual void OnUpdated()
	{
	}
	#endregion
}
