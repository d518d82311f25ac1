using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Flies lobby objects (reward icons, certificates) to a target over a given time, optionally
/// fading them out and blocking touches meanwhile. When they arrive the action runs and the popup
/// closes. Out leaves the objects at the target; the fade types hide them and restore their alpha.
/// </summary>
public class PopPanel_FlyingDutchman : GamePanel
{
	public GameObject touchDefence_Obj;

	private GameObject[]	m_objs		= new GameObject[0];
	private Vector3[]		m_startPos	= new Vector3[0];
	private Vector3			m_endPos;
	private float			m_duration;
	private bool			m_isTouchDefence;
	private FlyingType		m_type;
	private UnityAction		m_action;

	public void SetInfo(GameObject obj, float speed, Vector3 start_Pos, Vector3 end_Pos, bool isTouchDefence, FlyingType type, UnityAction action)
	{
		SetInfo(new GameObject[] { obj }, new Vector3[] { start_Pos }, speed, end_Pos, isTouchDefence, type, action);
	}

	/// <summary>
	/// Each object starts from where it stands.
	/// </summary>
	public void SetInfo(GameObject[] objs, float speed, Vector3 end_Pos, bool isTouchDefence, FlyingType type, UnityAction action)
	{
		Vector3[] starts = new Vector3[objs.Length];
		for (int i = 0; i < objs.Length; i++)
		{
			starts[i] = objs[i].transform.position;
		}

		SetInfo(objs, starts, speed, end_Pos, isTouchDefence, type, action);
	}

	private void SetInfo(GameObject[] objs, Vector3[] starts, float speed, Vector3 end_Pos, bool isTouchDefence, FlyingType type, UnityAction action)
	{
		m_objs				= objs;
		m_startPos			= starts;
		m_duration			= speed;
		m_endPos			= end_Pos;
		m_isTouchDefence	= isTouchDefence;
		m_type				= type;
		m_action			= action;
	}

	protected override void OnIn()
	{
		if (touchDefence_Obj != null)
		{
			touchDefence_Obj.SetActive(m_isTouchDefence);
		}

		StartCoroutine(Fly());
	}

	private System.Collections.IEnumerator Fly()
	{
		float time = 0f;
		while (time < m_duration)
		{
			SetProgress(time / m_duration);
			yield return null;
			time += Time.deltaTime;
		}

		SetProgress(1f);

		if (m_type != FlyingType.Out)
		{
			foreach (GameObject obj in m_objs)
			{
				SetAlpha(obj, 1f);
				obj.SetActive(false);
			}
		}

		if (touchDefence_Obj != null)
		{
			touchDefence_Obj.SetActive(false);
		}

		if (m_action != null)
		{
			m_action();
		}

		GamePanelManager.Instance.ClosePopup(this);
	}

	private void SetProgress(float rate)
	{
		for (int i = 0; i < m_objs.Length; i++)
		{
			m_objs[i].transform.position = Vector3.Lerp(m_startPos[i], m_endPos, rate);
			if (m_type != FlyingType.Out)
			{
				SetAlpha(m_objs[i], 1f - rate);
			}
		}
	}

	private void SetAlpha(GameObject obj, float alpha)
	{
		UIWidget widget = obj.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = alpha;
		}
	}
}
