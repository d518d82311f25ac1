using UnityEngine.Events;

/// <summary>
/// One step of a lobby tutorial: the widget it points at and what runs when the step is done.
/// </summary>
public class TutorialObj
{
	public TutorialPanel	panel;
	public UnityAction		action;

	public TutorialObj(TutorialPanel _panel, UnityAction _action)
	{
		panel	= _panel;
		action	= _action;
	}
}
