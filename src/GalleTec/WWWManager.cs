// The maker's download manager: runs WWW loads as coroutines on one kept object and calls back when each one ends.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWManager : MonoBehaviour
{
	#region Singleton
	private static WWWManager m_instance = null;
	const string GAME_OBJECT_NAME = "_WWWManager";
	public static WWWManager Instance
	{
		get
		{
			if (null == m_instance)
			{
				GameObject go = new GameObject(GAME_OBJECT_NAME);
				m_instance = go.AddComponent<WWWManager>();

				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}
	#endregion

	#region Types
	public delegate void CallbackLoadComplete(WWWObject wwwObject);

	/// <summary>One load: its url, the engine's WWW, and whether it ran out of time.</summary>
	public class WWWObject
	{
		public string url;
		public WWW www;
		public bool isTimeout;
		public double startTime;

		private Texture2D m_texture = null;
		public Texture2D Texture
		{
			get
			{
				if (m_texture == null && www != null && www.isDone)
					m_texture = www.texture;
				return m_texture;
			}
		}
	}

	/// <summary>Post fields gathered for the next posted load; that load takes them and clears them.</summary>
	public class RequestData
	{
		private List<KeyValuePair<string, string>> m_postData = new List<KeyValuePair<string, string>>();

		public void AddPostData(string key, string value)
		{
			m_postData.Add(new KeyValuePair<string, string>(key, value));
		}

		public WWWForm TakeForm()
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> pair in m_postData)
				form.AddField(pair.Key, pair.Value);
			m_postData.Clear();
			return form;
		}
	}

	private class LoadInfo
	{
		public WWWObject wwwObject;
		public Coroutine coroutine;
	}
	#endregion

	#region Fields
	/// <summary>Seconds a load may run before it ends as failed, counted on the wall clock as the network runs.</summary>
	public const double TIMEOUT = 30.0;

	private RequestData m_request = new RequestData();
	private List<LoadInfo> m_loadList = new List<LoadInfo>();

	public RequestData WWWRequest { get { return m_request; } }
	#endregion

	#region Load
	public void LoadWWWAsync(string url, CallbackLoadComplete callback)
	{
		LoadWWWAsync(url, false, callback);
	}

	/// <summary>Starts a load; with isPost the fields added through WWWRequest are posted with it.</summary>
	public void LoadWWWAsync(string url, bool isPost, CallbackLoadComplete callback)
	{
		WWWObject wwwObject = new WWWObject();
		wwwObject.url = url;
		wwwObject.startTime = Now;
		wwwObject.www = isPost ? new WWW(url, m_request.TakeForm()) : new WWW(url);

		LoadInfo info = new LoadInfo();
		info.wwwObject = wwwObject;
		m_loadList.Add(info);
		info.coroutine = StartCoroutine(Load(info, callback));
	}

	private IEnumerator Load(LoadInfo info, CallbackLoadComplete callback)
	{
		WWWObject wwwObject = info.wwwObject;
		// As in Unity, a download never completes in the frame that starts it.
		yield return null;
		while (!wwwObject.www.isDone)
		{
			if (Now - wwwObject.startTime > TIMEOUT)
			{
				wwwObject.isTimeout = true;
				break;
			}
			yield return null;
		}
		m_loadList.Remove(info);

		if (callback != null)
			callback(wwwObject);
	}

	/// <summary>Stops every running load of this url; its callback is not called.</summary>
	public void StopWWW(string url)
	{
		for (int i = m_loadList.Count - 1; i >= 0; --i)
		{
			if (m_loadList[i].wwwObject.url == url)
				StopLoad(i);
		}
	}

	public void StopAllLoadWWW()
	{
		for (int i = m_loadList.Count - 1; i >= 0; --i)
			StopLoad(i);
	}

	private void StopLoad(int index)
	{
		LoadInfo info = m_loadList[index];
		m_loadList.RemoveAt(index);
		if (info.coroutine != null)
			StopCoroutine(info.coroutine);
		info.wwwObject.www.Dispose();
	}

	/// <summary>Restarts the time-out count of the running loads.</summary>
	public void ForceResetTimer()
	{
		double now = Now;
		foreach (LoadInfo info in m_loadList)
			info.wwwObject.startTime = now;
	}
	#endregion

	private static double Now { get { return System.Diagnostics.Stopwatch.GetTimestamp() / (double)System.Diagnostics.Stopwatch.Frequency; } }

	#region Static
	/// <summary>True when the path names its own protocol (http://, file:// ...) and so is a whole URL.</summary>
	public static bool IsProtocolPath(string path)
	{
		return !string.IsNullOrEmpty(path) && path.Contains("://");
	}

	public static bool IsSuccessWWWObject(WWWObject wwwObject)
	{
		if (wwwObject == null || wwwObject.www == null || wwwObject.isTimeout)
			return false;
		return wwwObject.www.isDone && string.IsNullOrEmpty(wwwObject.www.error);
	}
	#endregion
}
