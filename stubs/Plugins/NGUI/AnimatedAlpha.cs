// Stand-in for NGUI's AnimatedAlpha (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Hands its alpha, which an animation or the game moves, to the widget or panel on its object.
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void OnEnable()
	{
		LateUpdate();
	}

	void LateUpdate()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = alpha;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.alpha = alpha;
	}
}
