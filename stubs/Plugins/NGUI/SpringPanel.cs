// Stand-in for NGUI's SpringPanel (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Springs a panel's transform to a target local position over the frames (in unscaled time,
/// so it also runs while the game is paused), keeping the panel's clipping region in place.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Mathf.Min(delta, 1f)));
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		transform.localPosition = after;

		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			Vector2 co = mPanel.clipOffset;
			mPanel.clipOffset = new Vector2(co.x - moved.x, co.y - moved.y);
		}

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
