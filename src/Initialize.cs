/*
 * Startup step: sets 60 fps, loads the logo scene and locks portrait orientation.
 */
using UnityEngine;

public class Initialize : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        Application.targetFrameRate = 60;

		SceneManager.Instance.ChangeScene(SceneManager.Scene.GalleTecLogo); 
		
		Screen.orientation = ScreenOrientation.Portrait;
	}
}
