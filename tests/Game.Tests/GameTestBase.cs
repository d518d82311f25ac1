using System;
using UnityEngine;

/// <summary>Each test starts from an empty engine; the game server stand-in runs once for the whole test run.</summary>
public abstract class GameTestBase
{
    static GameServer.Server s_server;
    protected static GameServer.Server Server { get { return s_server; } }

    protected GameTestBase()
    {
        Engine.Reset();
        // CSApi is a plain singleton whose reply cache is timed on the engine clock, which Reset restarts.
        typeof(CSApi).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        if (s_server == null) s_server = new GameServer.Server().Start();
    }

    /// <summary>Ticks frames (1/60 s of game time, 1 ms of real time each) until the condition holds.</summary>
    protected static bool RunUntil(Func<bool> condition, int maxFrames = 3000) { return Engine.RunUntil(condition, maxFrames, 1f / 60f, 1); }

    /// <summary>Empties the data folder and forgets the downloaded resource version, as on a new device.</summary>
    protected static void FreshDataFolder()
    {
        foreach (var file in System.IO.Directory.GetFiles(Application.persistentDataPath)) System.IO.File.Delete(file);
        PlayerPrefs.DeleteKey("ResourceVersion");
    }

    /// <summary>A fresh data folder filled as the title fills it: the server's resource check, its file list through ResourceManager's patch.</summary>
    protected static void Download()
    {
        FreshDataFolder();
        CSApi.Instance.SetBaseUrl("http://" + Environment.GetEnvironmentVariable("GAME_SERVER_HOST") + "/");
        CSApi.Instance.ResourceVersionCheck(0, (ok, err, data) =>
        {
            var reply = (System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(data);
            ResourceManager.Instance.ProcessPatch(Convert.ToInt32(reply["a65"]), ((System.Collections.Generic.List<object>)reply["x09"]).ConvertAll(Convert.ToString).ToArray());
        });
        if (!RunUntil(() => ResourceManager.Instance.ResourceVersion > 0)) throw new TimeoutException("resource download");
    }

    protected static T Make<T>(string name = null) where T : Component { return new GameObject(name ?? typeof(T).Name).AddComponent<T>(); }
}
