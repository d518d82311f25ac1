// Stands in for the iTween plug-in: MoveTo/Stop/Hash, moving the target's transform over the engine's frames from a component added to it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable m_args;
	bool m_isLocal;
	Vector3 m_from;
	Vector3 m_to;
	float m_time;
	float m_elapsed;
	string m_easeType;
	string m_loopType;
	bool m_reverse;
	bool m_started;

	// Key/value pairs into a Hashtable; keys are matched without regard to case.
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
			throw new ArgumentException("iTween.Hash needs an even number of arguments (key/value pairs).");
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target);
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.m_args = clean;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>
	/// Only islocal, position, x, y, z, speed, time, easetype and looptype are read here, so keys
	/// such as delay and oncomplete are ignored, whereas iTween waits for the delay and calls the
	/// oncomplete method.
	/// </summary>
	void Begin()
	{
		m_started = true;
		m_isLocal = m_args.ContainsKey("islocal") && Convert.ToBoolean(m_args["islocal"]);
		m_from = m_isLocal ? transform.localPosition : transform.position;
		m_to = m_from;
		if (m_args.ContainsKey("position"))
		{
			object position = m_args["position"];
			if (position is Transform t)
				m_to = m_isLocal ? t.localPosition : t.position;
			else
				m_to = (Vector3)position;
		}
		if (m_args.ContainsKey("x")) m_to.x = Convert.ToSingle(m_args["x"]);
		if (m_args.ContainsKey("y")) m_to.y = Convert.ToSingle(m_args["y"]);
		if (m_args.ContainsKey("z")) m_to.z = Convert.ToSingle(m_args["z"]);

		if (m_args.ContainsKey("speed"))
			m_time = Vector3.Distance(m_from, m_to) / Convert.ToSingle(m_args["speed"]);
		else
			m_time = m_args.ContainsKey("time") ? Convert.ToSingle(m_args["time"]) : 1f;

		m_easeType = m_args.ContainsKey("easetype") ? m_args["easetype"].ToString() : "easeOutExpo";
		m_loopType = m_args.ContainsKey("looptype") ? m_args["looptype"].ToString() : "none";
	}

	void Update()
	{
		if (!m_started)
			Begin();

		m_elapsed += Time.deltaTime;
		float percentage = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(m_reverse ? 1f - percentage : percentage);

		if (percentage < 1f)
			return;

		if (string.Equals(m_loopType, "pingPong", StringComparison.OrdinalIgnoreCase))
		{
			m_reverse = !m_reverse;
			m_elapsed = 0f;
		}
		else if (string.Equals(m_loopType, "loop", StringComparison.OrdinalIgnoreCase))
		{
			m_elapsed = 0f;
		}
		else
		{
			enabled = false;
			Destroy(this);
		}
	}

	void Apply(float percentage)
	{
		float t = Ease(percentage);
		Vector3 position = new Vector3(
			m_from.x + (m_to.x - m_from.x) * t,
			m_from.y + (m_to.y - m_from.y) * t,
			m_from.z + (m_to.z - m_from.z) * t);
		if (m_isLocal)
			transform.localPosition = position;
		else
			transform.position = position;
	}

	/// <summary>
	/// Every ease type other than linear falls back to easeOutExpo in this stub, unlike iTween,
	/// which has its own curve for each named type such as easeInOutQuad or spring.
	/// </summary>
	float Ease(float value)
	{
		if (string.Equals(m_easeType, "linear", StringComparison.OrdinalIgnoreCase))
			return value;
		// iTween's default, easeOutExpo.
		return value >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * value);
	}
}
