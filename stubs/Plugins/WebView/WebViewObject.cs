// Stands in for the unity-webview plug-in's WebViewObject: no browser here; it keeps the URL, margins and visibility, and a page load answers through the error callback.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_onJS;
	Action<string> m_onError;
	Action<string> m_onLoaded;
	string m_url;
	bool m_visibility;
	int m_left, m_top, m_right, m_bottom;

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
		m_onJS = cb;
		m_onError = err;
		m_onLoaded = ld;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		m_left = left;
		m_top = top;
		m_right = right;
		m_bottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		m_visibility = v;
	}

	public bool GetVisibility()
	{
		return m_visibility;
	}

	// No page is ever loaded, so the error callback reports it and the loaded callback is never called.
	public void LoadURL(string url)
	{
		if (string.IsNullOrEmpty(url))
			return;
		m_url = url;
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
