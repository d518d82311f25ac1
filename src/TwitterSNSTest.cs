/*
 * Debug screen that lays out OnGUI buttons in rows of up to three, each calling one TwitterSNS
 * method.
 */
using UnityEngine;
using System.Collections;

public class TwitterSNSTest : MonoBehaviour
{
	/// <summary>
	/// Three buttons with four 10-pixel gaps fit the shorter screen side; a 720-pixel side gives
	/// (720 - 40) / 3 ≈ 226.7 pixels each.
	/// </summary>
	private float _buttonWidth =  (Mathf.Min(Screen.height, Screen.width) - 40) / 3;
	private float _buttonHeight = 60;

	void OnGUI ()
	{
		if( GUI.Button( new Rect ( 10, 10, _buttonWidth, _buttonHeight ) , "Post Message\n(Without Link)" ) )
		{
			// Appending Random.value makes every test post's text different.
			TwitterSNS.Instance().PostMessage ("This is a test message. (TEST MSGID: " + Random.value + ")");
		}
		
		if( GUI.Button( new Rect ( 20 + _buttonWidth, 10, _buttonWidth, _buttonHeight ) , "Post Message\n(With Link)" ) )
		{
			TwitterSNS.Instance().PostMessage ("Cool unity3d plugins here. (TEST MSGID: " + Random.value + ")", "http://www.neatplug.com");
		}
		
		if( GUI.Button( new Rect ( 30 + (2 * _buttonWidth), 10, _buttonWidth, _buttonHeight ) , "Post ScreenShot" ) )
		{
			TwitterSNS.Instance().PostScreenShot("ScreenShot Description");
		}
		
		
		
		if( GUI.Button( new Rect ( 10, 80, _buttonWidth, _buttonHeight ) , "Post Image" ) )
		{
			StartCoroutine (LoadImageFromWeb("http://www.neatplug.com/img/neatplug-app-icon.png"));
		}
		
		if( GUI.Button( new Rect ( 20 + _buttonWidth, 80, _buttonWidth, _buttonHeight ) , "Follow User" ) )
		{
			TwitterSNS.Instance().FollowUser("neatplug");
		}
		
		if( GUI.Button( new Rect ( 30 + (2 * _buttonWidth), 80, _buttonWidth, _buttonHeight ) , "Login" ) )
		{
			TwitterSNS.Instance().Login();
		}
		
	
		
		if( GUI.Button( new Rect ( 10, 150, _buttonWidth, _buttonHeight ) , "Logout" ) )
		{
			TwitterSNS.Instance().Logout();
		}
		
		if( GUI.Button( new Rect ( 20 + _buttonWidth, 150, _buttonWidth, _buttonHeight ) , "Is User Logged In?" ) )
		{
			Debug.Log ("TwitterSNS.Instance().IsUserLoggedIn(): " + TwitterSNS.Instance().IsUserLoggedIn());
		}
	}
	
	        
    /// <summary>
    /// Escape, which the Android back button also sends, quits the app.
    /// </summary>
    void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	/// <summary>
	/// Waits for the download to finish, then passes the raw response bytes to PostImage.
	/// </summary>
	IEnumerator LoadImageFromWeb(string url)
	{
		WWW www = new WWW (url);
		yield return www;
		
		byte[] imgBytes = www.bytes;
		
		TwitterSNS.Instance ().PostImage(imgBytes, "Image description");
	}
}
