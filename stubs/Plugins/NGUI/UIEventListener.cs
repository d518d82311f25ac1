// Stand-in for NGUI's UIEventListener (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// One listener a game object: a click, press or drag reaching the object, as NGUI's
/// OnClick / OnPress / OnDrag message, calls the delegate set for it. An object whose
/// collider is switched off takes no input.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	public void OnClick()
	{
		if (isColliderEnabled && onClick != null) onClick(gameObject);
	}

	public void OnPress(bool isPressed)
	{
		if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed);
	}

	public void OnDrag(Vector2 delta)
	{
		if (isColliderEnabled && onDrag != null) onDrag(gameObject, delta);
	}
}
