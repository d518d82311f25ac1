// Stand-in for UnityEngine.SceneManagement (Unity engine stand-in). Scene contents are not written:
// a load destroys the objects not kept by DontDestroyOnLoad, makes the new scene active and raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_name; internal int m_index;
        public string name { get { return m_name ?? ""; } }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
    }

    public static partial class SceneManager
    {
        static Scene s_active = new Scene { m_name = "", m_index = 0 };
        /// <summary>Scene names in build order; a load by index looks here.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        /// <summary>Stand-in: every scene loaded so far, in order.</summary>
        public static readonly List<string> LoadedHistory = new List<string>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return s_active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int index) { LoadScene(index < BuildScenes.Count ? BuildScenes[index] : "Scene" + index, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(() => Load(sceneName, mode)); }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var old = s_active;
            if (mode == LoadSceneMode.Single) { Engine.DestroySceneObjects(); sceneUnloaded?.Invoke(old); }
            int index = BuildScenes.IndexOf(sceneName);
            s_active = new Scene { m_name = sceneName, m_index = index };
            LoadedHistory.Add(sceneName);
            Time.LevelLoaded();
            Debug.Log("Loaded scene " + sceneName);
            sceneLoaded?.Invoke(s_active, mode);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

}
