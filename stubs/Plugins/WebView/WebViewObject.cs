// Stands in for the unity-webview plug-in's WebViewObject: no browser here; a page load answers through the error callback.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_onError;

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
		m_onError = err;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	// No page is ever loaded, so the error callback reports it and the loaded callback is never called.
	public void LoadURL(string url)
	{
		if (string.IsNullOrEmpty(url))
			return;
		if (m_onError != null)
			m_onError("no web view here: " + url + " was not loaded");
	}

	// Nothing loads, so there is no history to go back through.
	public bool CanGoBack()
	{
		return false;
	}

	public void GoBack()
	{
	}
}
