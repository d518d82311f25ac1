// The maker's resource patcher: keeps the resource version and downloads the patch files the server lists into the persistent data folder.
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ResourceManager : MonoBehaviour
{
	#region Singleton
	private static ResourceManager m_instance = null;
	const string GAME_OBJECT_NAME = "_ResourceManager";
	public static ResourceManager Instance
	{
		get
		{
			if (null == m_instance)
			{
				GameObject go = new GameObject(GAME_OBJECT_NAME);
				m_instance = go.AddComponent<ResourceManager>();

				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}
	#endregion

	#region Fields
	const string RESOURCE_VERSION_KEY = "ResourceVersion";

	private Queue<string> m_patchFiles = new Queue<string>();
	private int m_patchCount = 0;
	private int m_patchVersion = 0;
	private bool m_isPatching = false;

	/// <summary>The version of the resources held in the persistent data folder; 0 before the first patch.</summary>
	public int ResourceVersion
	{
		get { return PlayerPrefs.GetInt(RESOURCE_VERSION_KEY, 0); }
		private set { PlayerPrefs.SetInt(RESOURCE_VERSION_KEY, value); PlayerPrefs.Save(); }
	}

	public bool IsPatching { get { return m_isPatching; } }

	/// <summary>Done fraction of the running patch, 0..1; 1 when no patch runs.</summary>
	public float PatchProcess
	{
		get
		{
			if (!m_isPatching || m_patchCount == 0)
				return 1f;
			return (float)(m_patchCount - m_patchFiles.Count) / m_patchCount;
		}
	}
	#endregion

	#region Patch
	/// <summary>Downloads the listed files one after another; the version is taken once all have arrived.</summary>
	public void ProcessPatch(int version, string[] files)
	{
		m_patchFiles.Clear();
		foreach (string file in files)
			m_patchFiles.Enqueue(file);
		m_patchCount = m_patchFiles.Count;
		m_patchVersion = version;
		m_isPatching = true;
		NextFile();
	}

	private void NextFile()
	{
		if (m_patchFiles.Count == 0)
		{
			ResourceVersion = m_patchVersion;
			m_isPatching = false;
			return;
		}
		WWWManager.Instance.LoadWWWAsync(m_patchFiles.Peek(), PatchFileLoadComplete);
	}

	/// <summary>A failed file ends the patch without taking the new version, so the next check asks for it again.</summary>
	private void PatchFileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			m_patchFiles.Clear();
			m_isPatching = false;
			return;
		}
		string path = Path.Combine(Application.persistentDataPath, Path.GetFileName(new System.Uri(wwwObject.url).LocalPath));
		File.WriteAllBytes(path, wwwObject.www.bytes);
		m_patchFiles.Dequeue();
		NextFile();
	}
	#endregion
}
