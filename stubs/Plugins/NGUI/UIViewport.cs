// Stand-in for NGUI's UIViewport (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Sizes the orthographic camera it sits on: fullSize is the view's height over the full
/// screen, scaled down with the part of the screen the camera's rect covers.
public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;

	void LateUpdate()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;
		float size = fullSize * cam.rect.height;
		if (cam.orthographicSize != size) cam.orthographicSize = size;
	}
}
