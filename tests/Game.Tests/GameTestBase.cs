using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Each test starts from an empty engine; the game server stand-in runs once for the whole test run. The helpers sign players in, build screens and sport scenes as their scenes would, and wait on the frame loop.</summary>
public abstract class GameTestBase
{
    protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static GameServer.Server s_server;
    protected static GameServer.Server Server { get { return s_server; } }

    protected GameTestBase()
    {
        Engine.Reset();
        // CSApi is a plain singleton whose reply cache is timed on the engine clock, which Reset restarts.
        typeof(CSApi).GetField("m_instance", Any).SetValue(null, null);
        if (s_server == null) s_server = new GameServer.Server().Start();
        s_sceneComponents = null;
    }

    #region Frames
    /// <summary>Ticks frames (1/60 s of game time, 1 ms of real time each) until the condition holds.</summary>
    protected static bool RunUntil(Func<bool> condition, int maxFrames = 3000) { return Engine.RunUntil(condition, maxFrames, 1f / 60f, 1); }

    /// <summary>Runs frames until the condition holds; a failure names the (first eight different) exceptions the game code threw, with their lines in src/.</summary>
    protected static void Until(Func<bool> condition, int maxFrames = 3000) { Assert.True(RunUntil(condition, maxFrames), Why()); }

    protected static string Why() { return string.Join("\n", Engine.Exceptions.Select(e => e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split((char)10).Where(l => l.Contains("/src/")).Take(5))).Distinct().Take(8)); }
    #endregion

    #region Server
    /// <summary>The reply to the last SignIn.</summary>
    protected static Dictionary<string, object> LoginReply { get; private set; }

    /// <summary>Signs a player (a new one unless the uid is given) in through CSApi.Login on a fresh CSApi and keeps the session, balances and a blank level bonus table in AccountManager, and fetches the daily tasks as the title does; the name is "N" + uid.</summary>
    protected static string SignIn(string uid = null)
    {
        uid = uid ?? "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
        typeof(CSApi).GetField("m_instance", Any).SetValue(null, null);
        CSApi.Instance.SetBaseUrl("http://" + Server.Address + "/");
        var j = LoginReply = Call(cb => CSApi.Instance.Login(uid, "N" + uid, "", "", "UN", cb));
        CSApi.Instance.SetUserBonusInfo(new CSApi.UserBonusInfo(new[] { new CSApi.UserBonus(), new CSApi.UserBonus() }));
        AccountManager.Instance.Login(true, Convert.ToInt32(j["TOK"]), uid, "", "N" + uid, "", "UN", false, 0, 1, 10, 10, 0, true,
            Convert.ToInt32(j["a74"]), Convert.ToInt32(j["a75"]), 0, 0, 0, 0, 0, 0, 0, false, 0, 0, 0, false, false, 0, 0, 0, true, 0, 0);
        Call(cb => CSApi.Instance.DailyTasksInfo(cb));
        return uid;
    }

    /// <summary>Runs a CSApi request to its answer, which must be a success, and returns the reply.</summary>
    protected static Dictionary<string, object> Call(Action<CSApi.ResponseCallback> request)
    {
        Dictionary<string, object> reply = null;
        request((ok, err, data) => { Assert.True(ok, "error " + err); reply = MiniJSON.Json.Deserialize(data) as Dictionary<string, object> ?? new Dictionary<string, object>(); });
        Until(() => reply != null);
        return reply;
    }

    protected static void Call(Action<CSApi.OnCallback> request) { Assert.True(Answer(request)); }

    /// <summary>Runs a CSApi request to its answer and tells whether it succeeded.</summary>
    protected static bool Answer(Action<CSApi.OnCallback> request)
    {
        bool? result = null;
        request((ok, data) => result = ok);
        Until(() => result != null);
        return result.Value;
    }

    /// <summary>A day passes for the player on the server stand-in, which keeps the day of its last attendance: that day moves back one.</summary>
    protected static void NextDay(string uid)
    {
        var game = typeof(GameServer.Server).GetField("m_game", Any).GetValue(Server);
        var lobby = ((System.Collections.IDictionary)game.GetType().GetField("m_lobby", Any).GetValue(game))[uid];
        var day = lobby.GetType().GetField("AttendanceDate");
        day.SetValue(lobby, ((DateTime)day.GetValue(lobby)).AddDays(-1));
    }

    /// <summary>Starts a game of the sport on the server and hands back its token.</summary>
    protected static int StartGame(CommonDefine.Game game, CommonDefine.GameSportLeague league) { return Convert.ToInt32(Call(cb => CSApi.Instance.StartGame(game, league, new string[0], 0, 0, cb))["b33"]); }
    #endregion

    #region Screens
    static readonly Type[] s_widgets = { typeof(UIGrid), typeof(UIPanel), typeof(UIInput), typeof(UIPlaySound), typeof(UIScrollView), typeof(UIToggle), typeof(UISlider), typeof(Camera), typeof(Animation), typeof(BoxCollider), typeof(ParticleSystem) };

    /// <summary>The component on a new object whose empty public fields get children as its scene would give them: objects (with a collider), transforms and widgets, other components down to the depth; a panel among them stays hidden.</summary>
    protected static T Build<T>(int depth = 2) where T : Component { return (T)Build(typeof(T), depth, null, typeof(T).Name, false); }

    /// <summary>A scene panel: hidden until shown, its fields filled.</summary>
    protected static T Panel<T>(int depth = 0) where T : Component { return (T)Build(typeof(T), depth, null, typeof(T).Name, true); }

    static Component Build(Type type, int depth, Transform parent, string name, bool hidden)
    {
        var go = Child(parent, name);
        go.SetActive(false);
        var c = Fill(go.GetComponent(type) ?? go.AddComponent(type), depth);
        s_sceneComponents?.Add(c);
        go.SetActive(!hidden);
        return c;
    }

    /// <summary>Fills the empty public object fields of a component, and the empty slots of such arrays (four slots where an array of objects or widgets has none); in a sport scene, a missing array of what it does not share gets four slots, strings named after the field, and the objects it shares are linked, not made.</summary>
    protected static T Fill<T>(T c, int depth = 0) where T : Component
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsNotSerialized))
        {
            Type t = f.FieldType, e = t.GetElementType();
            object v = f.GetValue(c);
            bool part = Part(e ?? t, depth);
            if (e != null && t.GetArrayRank() == 1)
            {
                var items = v as Array;
                if (items == null || items.Length == 0 && s_sceneComponents == null) items = Array.CreateInstance(e, part && (e == typeof(GameObject) || Widget(e)) || s_sceneComponents != null && !Shared(e) ? 4 : 0);
                for (int i = 0; i < items.Length; i++) if (Empty(items.GetValue(i))) items.SetValue(part ? Make(c, e, f.Name + i, depth) : e == typeof(string) ? f.Name + i : null, i);
                f.SetValue(c, items);
            }
            else if (part && Empty(v)) f.SetValue(c, Make(c, t, f.Name, depth));
        }
        return c;
    }

    static bool Empty(object v) { return v == null || v is UnityEngine.Object o && !o; }

    static bool Widget(Type t) { return typeof(UIWidget).IsAssignableFrom(t) || s_widgets.Contains(t); }

    static bool Part(Type t, int depth) { return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Material) || typeof(Component).IsAssignableFrom(t) && (Shared(t) || !t.IsAbstract && (depth > 0 || depth == 0 && (Widget(t) || s_sceneComponents != null))); }

    static object Make(Component owner, Type t, string name, int depth)
    {
        if (t == typeof(Material)) return new Material((Shader)null);
        if (t == typeof(Transform)) return Child(owner, name).transform;
        if (t != typeof(GameObject) && Shared(t)) { var found = s_sceneComponents.FirstOrDefault(t.IsInstanceOfType); if (found != null || t.IsAbstract) return found; }
        if (t != typeof(GameObject)) return Build(t, depth - 1, owner.transform, name, typeof(GamePanel).IsAssignableFrom(t) || typeof(UIPopupPanel).IsAssignableFrom(t));
        var go = Child(owner, name);
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>A new child object; in a sport scene it carries an Animation, as the scene's objects do.</summary>
    protected static GameObject Child(Component parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        if (s_sceneComponents != null) go.AddComponent<Animation>();
        return go;
    }

    /// <summary>The main menu awake (its panels wired) but not started, as far as a test can carry the Mainmenu scene.</summary>
    protected static Mainmenu MainMenu(UIPopupPanel sports = null)
    {
        var menu = Panel<Mainmenu>();
        menu.uiPopupPanelSportSelect = sports;
        menu.uiPopupPanelRank = Panel<UIPopupPanelRank>();
        menu.uiPopupPanelNewMission = Panel<UIPopupPanelNewMission>();
        menu.uiPopupPanelSportLeague = Panel<UIPopupPanelSportLeague>();
        menu.uiPopupPanelBuff = Panel<UIPopupPanelBuff>();
        menu.bgaPlayer = new GameObject("bga").AddComponent<BGAPlayer>();
        menu.GameStartBackGround.AddComponent<UISprite>();
        menu.ConsumerItemStartBackGround.AddComponent<UISprite>();
        menu.gameObject.SetActive(true);
        menu.enabled = false;
        return menu;
    }

    protected static T Make<T>(string name = null) where T : Component { return new GameObject(name ?? typeof(T).Name).AddComponent<T>(); }

    protected static void Click(GameObject button) { UIEventListener.Get(button).OnClick(); }

    protected static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

    /// <summary>The scene's message box manager under the NGUI camera, its box hidden until a message comes.</summary>
    protected static UIPopupPanelMessageBox MessageBox()
    {
        UiRoot();
        typeof(UIPopupPanelManager).GetField("m_instance", Any).SetValue(null, null);
        var manager = Build<MessageBoxManager>();
        typeof(MessageBoxManager).GetField("m_Instance", Any).SetValue(null, manager);
        return manager.messageBox;
    }

    /// <summary>The scene's orthographic NGUI camera, under which the pop-up manager hangs its levels.</summary>
    protected static void UiRoot()
    {
        var ui = new GameObject("UI Root") { layer = LayerMask.NameToLayer("GUI") };
        ui.AddComponent<Camera>().orthographic = true;
        ui.AddComponent<UICamera>();
    }
    #endregion

    #region Sports
    /// <summary>Empties the data folder and forgets the downloaded resource version, as on a new device.</summary>
    protected static void FreshDataFolder()
    {
        foreach (var file in System.IO.Directory.GetFiles(Application.persistentDataPath)) System.IO.File.Delete(file);
        PlayerPrefs.DeleteKey("ResourceVersion");
    }

    /// <summary>A fresh data folder filled as the title fills it: the server's resource check, its file list through ResourceManager's patch; then the flag bundle opened as the title's next step does.</summary>
    protected static void Download()
    {
        FreshDataFolder();
        CSApi.Instance.SetBaseUrl("http://" + Environment.GetEnvironmentVariable("GAME_SERVER_HOST") + "/");
        CSApi.Instance.ResourceVersionCheck(0, (ok, err, data) =>
        {
            var reply = (Dictionary<string, object>)MiniJSON.Json.Deserialize(data);
            ResourceManager.Instance.ProcessPatch(Convert.ToInt32(reply["a65"]), ((List<object>)reply["x09"]).ConvertAll(Convert.ToString).ToArray());
        });
        if (!RunUntil(() => ResourceManager.Instance.ResourceVersion > 0)) throw new TimeoutException("resource download");
        AssetBundleManager.Instance.LoadFlagPrep();
    }

    /// <summary>Signs a new player in, prepares the sport, takes the equipment the server hands out for it and starts a game there.</summary>
    protected static void SignInAndStart(CommonDefine.Game game)
    {
        SignIn();
        Prepare(game);
        AccountManager.Instance.SetSportsData(Enumerable.Range(0, (int)CommonDefine.Game.All).ToDictionary(i => i.ToString(), i => true));
        Call(cb => CSApi.Instance.EquipInfo(-1, cb));
        // One attack draw, its least, so that a round scores the same on every run.
        var equip = CSApi.Instance.GetCurrentInfo().currentEquip[(int)game];
        equip.maxAttack = equip.minAttack;
        GameData.Instance.PlayGame(Convert.ToInt32(Call(cb => CSApi.Instance.StartGame(game, CommonDefine.GameSportLeague.Amateur, new string[0], 1, 1, cb))["b33"]));
    }

    /// <summary>Normal mode, the sport chosen, the player's current character and equipment (attack 10) for it, tutorials seen.</summary>
    protected static void Prepare(CommonDefine.Game game, params CSApi.CharacterSkill[] skills)
    {
        CSApi.Instance.StopAll();
        CSApi.Instance.SetUserBonusInfo(new CSApi.UserBonusInfo(new[] { new CSApi.UserBonus(), new CSApi.UserBonus() }));
        GameData.Instance.ChangeGameMode(GameData.GameMode.Normal);
        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Amateur);
        GameData.Instance.CurrentGame = game;
        var info = CSApi.Instance.GetCurrentInfo();
        var chr = new CSApi.Character { id = 1, rank = 1 };
        chr.skills[1] = skills;
        chr.sportSkills[(int)game] = new CSApi.SportSkill((int)game, 0, 0, 0, 0, 0, 0, false, 0);
        info.currentChar[(int)game] = chr;
        info.currentEquip[(int)game] = new CSApi.Equipment { id = 1, uid = 1, baseScore = 0, minAttack = 10, maxAttack = 10 };
        CSApi.Instance.GetLevelNeedExpList = Enumerable.Range(1, 200).ToDictionary(i => i, i => i * 100);
        while (OptionManager.Instance.IsPlayTutorial(game)) OptionManager.Instance.PlayTutorial(game);
    }

    static List<Component> s_sceneComponents;
    static HashSet<Type> s_placedTypes;
    static string s_prefix;
    static GameObject s_root;

    /// <summary>An object the test places in the sport scene before BuildSportScene, its fields left to the scene's filling; the scene's fields of its type link to it.</summary>
    protected static T Place<T>(Component parent = null) where T : Component
    {
        if (s_sceneComponents == null) { s_root = new GameObject("Scene"); s_root.SetActive(false); s_sceneComponents = new List<Component>(); s_placedTypes = new HashSet<Type>(); }
        if (typeof(T) != typeof(Transform)) s_placedTypes.Add(typeof(T));
        var go = Child(parent ?? s_root.transform, typeof(T).Name);
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        s_sceneComponents.Add(c);
        return c;
    }

    /// <summary>Stands in for a sport scene: builds the main game and game system (or takes the placed ones) with every object they and the placed ones name down to the depth, links the scene's shared ones and makes the scene active at the end.</summary>
    protected static (TMain main, TSys sys) BuildSportScene<TMain, TSys>(string prefix, Action<TMain, TSys> beforeActive = null, int depth = 2) where TMain : GameBase where TSys : GameSystemBase
    {
        s_prefix = prefix;
        var sys = s_sceneComponents?.OfType<TSys>().FirstOrDefault() ?? Place<TSys>();
        var main = s_sceneComponents.OfType<TMain>().FirstOrDefault() ?? Place<TMain>();
        main.m_gameSystemBase = sys;
        foreach (var c in new Component[] { main, sys }.Concat(s_sceneComponents.ToArray())) Fill(c, depth);
        foreach (var c in s_sceneComponents.ToArray()) Fill(c, 0);
        sys.feverSystem.oneAddPoint = new[] { 1f, 1f, 1f, 1f };
        sys.feverSystem.feverTerm = new[] { 0f, 3f, 6f, 9f };
        sys.feverSystem.decreaseGaugeInSecond = new[] { 0.01f, 0.01f, 0.01f, 0.01f };
        sys.feverSystem.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        sys.luckySystem.luckyInfo = new LuckySystem.LuckyInfo[0];
        main.mPopPanel_GameResult.ExpNum_Label.gameObject.AddComponent<AnimatedAlpha>();
        Child(main.mPopPanel_GameResult.ad_Btn.transform, "Count_Label").AddComponent<UILabel>();
        beforeActive?.Invoke(main, sys);
        UiRoot();
        s_sceneComponents = null;
        s_root.SetActive(true);
        return (main, sys);
    }

    /// <summary>The object's Animation with the named clips, as the scene's animation art gives them.</summary>
    protected static GameObject Clips(GameObject go, params string[] names)
    {
        var animation = go.GetComponent<Animation>();
        foreach (var n in names) animation.AddClip(new AnimationClip { name = n }, n);
        return go;
    }

    /// <summary>The basketball scene: the hoop stand with its moves' clips, two balls for the ball manager and the drag helper.</summary>
    protected static (BasketBallMainGame main, BasketBallGameSystem sys) BasketBallScene()
    {
        return BuildSportScene<BasketBallMainGame, BasketBallGameSystem>("BasketBall", (m, s) =>
        {
            Child(m, "drag").AddComponent<DragHelper>();
            m.basketBallHoopStand.defaultAnimation = "default";
            m.basketBallHoopStand.feverAnimation = "fever";
            Clips(m.basketBallHoopStand.gameObject, "default", "fever", "BasketBallHoopStandB", "BasketBallHoopStandTB", "BasketBallHoopStandLR");
            for (int i = 0; i < 2; i++)
            {
                var b = Child(m.basketBallManager, "ball");
                b.AddComponent<Rigidbody>(); b.AddComponent<SphereCollider>();
                b.AddComponent<BasketBall>().tag = "ball";
            }
        });
    }

    /// <summary>Runs the first frames until the ready pop-up has played out and the round plays.</summary>
    protected static void WaitForPlay(GameBase main) { Until(() => main.CurrentGameState == GameBase.GameState.Play, 60); }

    static bool Shared(Type t)
    {
        return s_sceneComponents != null && (t.IsAbstract || typeof(GamePanel).IsAssignableFrom(t) || typeof(GameBase).IsAssignableFrom(t) || typeof(GameSystemBase).IsAssignableFrom(t)
            || t == typeof(ItemManager) || t == typeof(FeverSystem) || t == typeof(LuckySystem) || t.Name.StartsWith(s_prefix) || s_placedTypes.Contains(t));
    }

    /// <summary>Presses at (x, y0), drags up to (x, y1) over the frames and lets go.</summary>
    protected static void Swipe(float x, float y0, float y1, int frames)
    {
        Input.SetMouse(0, true, new Vector3(x, y0, 0));
        Engine.Tick();
        for (int i = 1; i <= frames; i++) { Input.SetMouse(0, true, new Vector3(x, y0 + (y1 - y0) * i / frames, 0)); Engine.Tick(); }
        Input.SetMouse(0, false, new Vector3(x, y1, 0));
        Engine.RunFrames(2);
    }

    /// <summary>Plays the round on to time up and the result screen, which plays through to its confirm button with no exception on the way; the server stand-in's reply to the finish pays the round's coins.</summary>
    protected static void PlayToResult(GameBase main, GameSystemBase sys)
    {
        int money = AccountManager.Instance.GameMoney;
        var confirm = main.mPopPanel_GameResult.Confirm_btn.transform;
        Assert.True(Engine.RunUntil(() => main.mPopPanel_GameResult.IsIn && confirm.localPosition.y == -810f, 3000, 0.1f, 1), Why());
        Assert.True(Engine.Exceptions.Count == 0, Why());
        Assert.Equal(GameBase.GameState.Finish, main.CurrentGameState);
        Assert.Equal(money + sys.TotalGameMoney, AccountManager.Instance.GameMoney);
    }
    #endregion
}
