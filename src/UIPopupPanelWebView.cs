using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GalleTec;

/// <summary>
/// Ui popup panel web view.
/// </summary>
public class UIPopupPanelWebView : UIPopupPanel
{
	/// <summary>
	/// The URL.
	/// </summary>
	private string m_URL;

	/// <summary>
	/// The anchor.
	/// </summary>
	public Transform anchor;

	/// <summary>
	/// The camera.
	/// </summary>
	public Camera camera;

	/// <summary>
	/// The web view object.
	/// </summary>
	public WebViewObject webViewObject;

	/// <summary>
	/// 버튼 => 닫기.
	/// </summary>
	public GameObject btn_Close;

	/// <summary>
	/// Sets the URL.
	/// </summary>
	/// <param name="url">URL.</param>
	public void SetURL(string url)
	{
		m_URL = url;
	}

	// Use this for initialization
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(btn_Close).onClick += OnClickFunction;

		// Messages from JavaScript, errors and page loads are only logged.
		webViewObject.Init(
			(msg) =>
			{
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},
			false,
			"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
			(msg) =>
			{
				Debug.Log(string.Format("CallOnError[{0}]", msg));
			},
			(msg) =>
			{
				Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
			},
			true);

		Vector3 veci = camera.WorldToScreenPoint(anchor.position);
		// The anchor's screen position is used as all four margins, which keeps the view centered
		// inside it.
		webViewObject.SetMargins((int)veci.x, (int)veci.y, (int)veci.x, (int)veci.y);
	}

	/// <summary>
	/// Raises the in event.
	/// </summary>
	/// <param name="isFirstCall">If set to <c>true</c> is first call.</param>
	protected override void OnIn(bool isFirstCall)
	{
		StartCoroutine(ShowWebView());
	}

	/// <summary>
	/// Raises the out event.
	/// </summary>
	protected override void OnOut()
	{
		StopWebView();
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	protected override void OnUpdate()
	{
		// Back key goes back in the page history first and closes the popup only at the first
		// page.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
		{
			if (webViewObject.CanGoBack())
			{
				webViewObject.GoBack();
			} else
			{
				Out();
			}
		}
	}

	/// <summary>
	/// Showwebs this instance.
	/// </summary>
	IEnumerator ShowWebView()
	{
		// Anything not starting with "http" is read as a path under StreamingAssets.
		if (m_URL.StartsWith("http"))
		{
			webViewObject.LoadURL(m_URL.Replace(" ", "%20"));
		} else
		{
			// The ".jpg" with the same name is copied first so the page can find its image next to
			// it; the ".html" is copied, then loaded.
			string[] exts = { ".jpg", ".html" };
			foreach (string ext in exts)
			{
				var url = m_URL.Replace(".html", ext);
				var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
				var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
				byte[] result = null;
				if (src.Contains("://"))
				{  // for Android
					var www = new WWW(src);
					yield return www;
					result = www.bytes;
				} else
				{
					result = System.IO.File.ReadAllBytes(src);
				}
				System.IO.File.WriteAllBytes(dst, result);
				if (ext == ".html")
				{
					webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
					break;
				}
			}
		}
		// Shown only once loading has started; a local page is shown after its files are copied.
		webViewObject.SetVisibility(true);
	}

	/// <summary>
	/// Stops the web view.
	/// </summary>
	void StopWebView()
	{
		webViewObject.SetVisibility(false);
	}

	/// <summary>
	/// Raises the click function event.
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickFunction(GameObject go)
	{
		if (go == btn_Close)
		{
			// Closes the popup; the view is hidden when it goes out.
			Out();
		}
	}
}
