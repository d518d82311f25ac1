using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Calls a function at once: a delegate, or a method of an object by name (SendMessage), with an optional argument.
/// </summary>
public class CCCallFunc : CCFiniteTimeAction
{
	private UnityAction m_Action;
	private GameObject m_Receiver;
	private string m_Method;
	private object m_Param;
	private bool m_HasParam;

	public static CCCallFunc Create(UnityAction action)
	{
		CCCallFunc callFunc = new CCCallFunc();
		callFunc.m_Action = action;
		return callFunc;
	}

	public static CCCallFunc Create(GameObject receiver, string method)
	{
		CCCallFunc callFunc = new CCCallFunc();
		callFunc.m_Receiver = receiver;
		callFunc.m_Method = method;
		return callFunc;
	}

	public static CCCallFunc Create(GameObject receiver, string method, object param)
	{
		CCCallFunc callFunc = Create(receiver, method);
		callFunc.m_Param = param;
		callFunc.m_HasParam = true;
		return callFunc;
	}

	public override void Update(float t)
	{
		if (m_Action != null)
			m_Action();
		else if (m_HasParam)
			m_Receiver.SendMessage(m_Method, m_Param);
		else
			m_Receiver.SendMessage(m_Method);
	}
}
