// Stand-in for UnityEngine.SceneManagement (Unity engine stand-in). Scene contents are not written:
// a load destroys the objects not kept by DontDestroyOnLoad, makes the new scene active and raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_name;
        public string name { get { return m_name ?? ""; } }
    }

    public static partial class SceneManager
    {
        static Scene s_active = new Scene { m_name = "" };
        /// <summary>Stand-in: every scene loaded so far, in order.</summary>
        public static readonly List<string> LoadedHistory = new List<string>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(() => Load(sceneName, mode)); }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Engine.DestroySceneObjects();
            s_active = new Scene { m_name = sceneName };
            LoadedHistory.Add(sceneName);
            Debug.Log("Loaded scene " + sceneName);
            sceneLoaded?.Invoke(s_active, mode);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
