/*
 * Hides itself at start when the screen is at least as tall, relative to its width, as 640x960.
 * For example, 1080x1920 gives 1.78, which is at least 1.5, so the cover hides.
 */
using UnityEngine;

public class UICover : MonoBehaviourObject
{
	public const float DEFAULT_SCREEN_WIDTH = 640f;

	public const float DEFAULT_SCREEN_HEIGHT = 960f;

	private void Start()
	{
		float num = Screen.width;
		float num2 = Screen.height;
		float num3 = num2 / num;
		float num4 = DEFAULT_SCREEN_HEIGHT / DEFAULT_SCREEN_WIDTH;
		if (num4 <= num3)
		{
			SetActive(false);
		}
	}
}
