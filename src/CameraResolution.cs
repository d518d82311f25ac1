/*
 * Fits this camera's view to the screen in Start, for a 1080 by 1920 portrait design. It compares
 * the screen's height/width rate with the design's. When the screen is relatively taller, or a
 * WIDTH_BASE option is set, it scales the view by the ratio of the two rates: through a UIViewport
 * if one is attached, else through orthographicSize, else through the perspective field of view.
 * cameraOption then picks which edge stays in place by moving the camera.
 */
using UnityEngine.SceneManagement;

using UnityEngine;

public class CameraResolution : MonoBehaviour
{
	public float DEFAULT_SCREEN_WIDTH = 1080;
	public float DEFAULT_SCREEN_HEIGHT = 1920;
	
	public CameraOption cameraOption = CameraOption.CENTER;
	public enum CameraOption
    {
		UP,
		DOWN,
		LEFT,
		RIGHT,
		CENTER,
		WIDTH_BASE_CENTER,
		WIDTH_BASE_UP,
    }

	void Start()
	{
        // Either branch sets the same design size, replacing any value given to the public fields
        // in the Inspector.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Mainmenu")
        {
            DEFAULT_SCREEN_HEIGHT = 1920;
            DEFAULT_SCREEN_WIDTH = 1080;
        }
        else {
            DEFAULT_SCREEN_HEIGHT = 1920;
            DEFAULT_SCREEN_WIDTH = 1080;
        }
		
		useGUILayout = false;					// 왜 좀 느린지 모르지만 속도향상
		float ORI_WIDTH = Screen.width;
		float ORI_HEIGHT = Screen.height;
		// A larger rate means a narrower screen: the design gives 1920/1080 ≈ 1.778 and a 1080 by
		// 2340 screen gives ≈ 2.167, so the view grows by 2.167/1.778 ≈ 1.219.
		float HEIGHT_WIDHT_RATE = ORI_HEIGHT/ORI_WIDTH;
		float DEFAULT_HEIGHT_WIDHT_RATE = DEFAULT_SCREEN_HEIGHT/DEFAULT_SCREEN_WIDTH;

		// Nothing to do when the aspects match exactly, or when the screen is wider than the
		// design and a height-based option is set.
		if(DEFAULT_HEIGHT_WIDHT_RATE == HEIGHT_WIDHT_RATE ||
			(DEFAULT_HEIGHT_WIDHT_RATE > HEIGHT_WIDHT_RATE && 
			(cameraOption != CameraOption.WIDTH_BASE_CENTER && cameraOption != CameraOption.WIDTH_BASE_UP)))
		{
			return;
		}

		UIViewport viewport = gameObject.GetComponent<UIViewport>();
		if(viewport != null)
		{
			viewport.fullSize = viewport.fullSize*(ORI_HEIGHT/ORI_WIDTH)/(DEFAULT_SCREEN_HEIGHT/DEFAULT_SCREEN_WIDTH);
		}
		else if(gameObject.GetComponent<Camera>().orthographic == true)
		{
			float oriOrthographicSize = gameObject.GetComponent<Camera>().orthographicSize;
			if(cameraOption == CameraOption.WIDTH_BASE_UP || cameraOption == CameraOption.WIDTH_BASE_CENTER ||
				DEFAULT_HEIGHT_WIDHT_RATE < HEIGHT_WIDHT_RATE)
			{
				// Orthographic size is half the visible height, so scaling it by the ratio keeps
				// the design width in view: 9.6 becomes about 11.7.
				gameObject.GetComponent<Camera>().orthographicSize *= (HEIGHT_WIDHT_RATE/DEFAULT_HEIGHT_WIDHT_RATE);
			}

			float newOrthographicSize = gameObject.GetComponent<Camera>().orthographicSize;
			// Shrink of the visible half-width in world units, used as a sideways shift; zero when
			// the size change kept the design width visible.
			float changedSize_height = oriOrthographicSize/DEFAULT_HEIGHT_WIDHT_RATE - newOrthographicSize/HEIGHT_WIDHT_RATE ;
			Vector3 newPosition = gameObject.transform.position;

			// CENTER and WIDTH_BASE_CENTER have no case here, so those options leave the position
			// unchanged.
			switch(cameraOption)
			{
				case CameraOption.UP:
				case CameraOption.WIDTH_BASE_UP:
					// Moving down by the growth keeps the top edge fixed: the top is y + ori
					// before and y - (new - ori) + new = y + ori after. DOWN does the same for the
					// bottom edge.
					newPosition.y -= (newOrthographicSize - oriOrthographicSize);
					break;
				case CameraOption.DOWN:
					newPosition.y += (newOrthographicSize - oriOrthographicSize);
					break;
				case CameraOption.LEFT:
					newPosition.x -= changedSize_height;
					break;
				case CameraOption.RIGHT:
					newPosition.x += changedSize_height;
					break;
			}
			gameObject.transform.position = newPosition;
		}
		else
		{
			float oriViewFieldAngle = gameObject.GetComponent<Camera>().fov;
			if(cameraOption == CameraOption.WIDTH_BASE_UP || cameraOption == CameraOption.WIDTH_BASE_CENTER ||
				DEFAULT_HEIGHT_WIDHT_RATE < HEIGHT_WIDHT_RATE)
			{
				gameObject.GetComponent<Camera>().fov = oriViewFieldAngle*(HEIGHT_WIDHT_RATE/DEFAULT_HEIGHT_WIDHT_RATE);
			}

			Vector3 newPosition = gameObject.transform.position;
			// Both offsets divide by the field of view after scaling. With the example rates and
			// 60 degrees scaled to about 73.1, the width offset is (2340 - 1920) / 73.1 ≈ 5.7.
			float changedSize_width = 
				(HEIGHT_WIDHT_RATE*DEFAULT_SCREEN_WIDTH - DEFAULT_HEIGHT_WIDHT_RATE*DEFAULT_SCREEN_WIDTH) /
					gameObject.GetComponent<Camera>().fov;

			float changedSize_height = 
				(HEIGHT_WIDHT_RATE*DEFAULT_SCREEN_HEIGHT - DEFAULT_HEIGHT_WIDHT_RATE*DEFAULT_SCREEN_HEIGHT) /
					gameObject.GetComponent<Camera>().fov;
			
			switch(cameraOption)
			{
				case CameraOption.UP:
				case CameraOption.WIDTH_BASE_UP:
					newPosition.y -= changedSize_height;
					break;
				case CameraOption.DOWN:
					newPosition.y += changedSize_height;
					break;
				case CameraOption.LEFT:
					newPosition.x -= changedSize_width;
					break;
				case CameraOption.RIGHT:
					newPosition.x += changedSize_width;
					break;
			}
			gameObject.transform.position = newPosition;

		}

	}
}
