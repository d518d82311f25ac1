using System;
using System.Linq;
using UnityEngine;
using Xunit;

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

    /// <summary>Presses at (x, y0), drags up to (x, y1) over the frames and lets go.</summary>
    protected static void Swipe(float x, float y0, float y1, int frames)
    {
        Input.SetMouse(0, true, new Vector3(x, y0, 0));
        Engine.Tick();
        for (int i = 1; i <= frames; i++) { Input.SetMouse(0, true, new Vector3(x, y0 + (y1 - y0) * i / frames, 0)); Engine.Tick(); }
        Input.SetMouse(0, false, new Vector3(x, y1, 0));
        Engine.RunFrames(2);
    }

    /// <summary>Plays the round on to time up and the result screen; the server stand-in's reply to the finish pays the round's coins.</summary>
    protected static void PlayToResult(GameBase main, GameSystemBase sys)
    {
        int money = AccountManager.Instance.GameMoney;
        Assert.True(Engine.RunUntil(() => main.mPopPanel_GameResult.IsIn, 3000, 0.1f, 1), string.Join("\n", Engine.Exceptions.Take(3)));
        Assert.Equal(GameBase.GameState.Finish, main.CurrentGameState);
        Assert.Equal(money + sys.TotalGameMoney, AccountManager.Instance.GameMoney);
    }
}
