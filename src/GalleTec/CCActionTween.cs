using UnityEngine;

/// <summary>
/// Tweens a number from one value to another, sending each value to a method of the receiver as
/// object[] { value, target }.
/// </summary>
public class CCActionTween : CCActionInterval
{
	private GameObject m_Receiver;
	private string m_Method;
	private object m_TweenTarget;
	private double m_From;
	private double m_To;

	public static CCActionTween Create(float duration, GameObject receiver, string method, object target, double from, double to)
	{
		CCActionTween action = new CCActionTween();
		action.m_Duration = duration;
		action.m_Receiver = receiver;
		action.m_Method = method;
		action.m_TweenTarget = target;
		action.m_From = from;
		action.m_To = to;
		return action;
	}

	public override void Update(float t)
	{
		double value = m_From + (m_To - m_From) * t;
		m_Receiver.SendMessage(m_Method, new object[] { value, m_TweenTarget });
	}
}
