using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Stands in for a sport scene: creates the objects its public fields name and links the scene's shared ones.</summary>
static class InGameScene
{
    static List<Component> s_made;
    static string s_prefix;

    /// <summary>Signs a fresh user in on the server stand-in, starts a game there and prepares the sport.</summary>
    public static void SignInAndStart(CommonDefine.Game game, params CSApi.CharacterSkill[] skills)
    {
        Prepare(game, 10, 10, skills);
        CSApi.Instance.SetBaseUrl("http://" + Environment.GetEnvironmentVariable("GAME_SERVER_HOST") + "/");
        string uid = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        bool done = false;
        CSApi.Instance.Login(uid, "P", "", "", "en", (ok, err, data) =>
        {
            Assert.True(ok, "login " + err);
            var d = (Dictionary<string, object>)MiniJSON.Json.Deserialize(data);
            AccountManager.Instance.Login(true, Convert.ToInt32(d["TOK"]), uid, "", "P", "", "UN", false, 0f, 1, 10, 10, 0f, true, 1000, 50, 0f, 0f, 0, 0, 0, 0, 0f, false, 0, 0, 0f, false, false, 0, 0, 0, true, 0, 0);
            CSApi.Instance.StartGame(game, CommonDefine.GameSportLeague.Amateur, new string[0], 1, 1, (ok2, err2, data2) =>
            {
                GameData.Instance.PlayGame(Convert.ToInt32(((Dictionary<string, object>)MiniJSON.Json.Deserialize(data2))["b33"]));
                done = true;
            });
        });
        Assert.True(Engine.RunUntil(() => done, 3000, 1f / 60f, 1), string.Join("\n", Engine.Exceptions));
    }

    /// <summary>Normal mode, the sport chosen, the player's current character and equipment for it (attack minAtk..maxAtk), tutorials seen.</summary>
    public static void Prepare(CommonDefine.Game game, int minAtk = 10, int maxAtk = 10, params CSApi.CharacterSkill[] skills)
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
        info.currentEquip[(int)game] = new CSApi.Equipment { id = 1, uid = 1, baseScore = 0, minAttack = minAtk, maxAttack = maxAtk };
        CSApi.Instance.GetLevelNeedExpList = Enumerable.Range(1, 200).ToDictionary(i => i, i => i * 100);
        while (OptionManager.Instance.IsPlayTutorial(game)) OptionManager.Instance.PlayTutorial(game);
    }

    /// <summary>Builds the sport's main game and game system with every object they name; the scene becomes active at the end.</summary>
    public static (TMain main, TSys sys) Build<TMain, TSys>(string prefix, Action<TMain, TSys> beforeActive = null) where TMain : GameBase where TSys : GameSystemBase
    {
        var root = new GameObject(prefix);
        root.SetActive(false);
        s_made = new List<Component>();
        s_prefix = prefix;
        var sys = (TSys)Make(root, typeof(TSys), "system");
        var main = (TMain)Make(root, typeof(TMain), "main");
        main.m_gameSystemBase = sys;
        Fill(main, 2);
        Fill(sys, 2);
        foreach (var c in s_made.ToArray()) Fill(c, 0);
        sys.feverSystem.oneAddPoint = new[] { 1f, 1f, 1f, 1f };
        sys.feverSystem.feverTerm = new[] { 0f, 3f, 6f, 9f };
        sys.feverSystem.decreaseGaugeInSecond = new[] { 0.01f, 0.01f, 0.01f, 0.01f };
        sys.feverSystem.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        sys.luckySystem.luckyInfo = new LuckySystem.LuckyInfo[0];
        main.mPopPanel_GameResult.ExpNum_Label.gameObject.AddComponent<AnimatedAlpha>();
        beforeActive?.Invoke(main, sys);
        UiRoot();
        root.SetActive(true);
        return (main, sys);
    }

    /// <summary>Runs the first frames until the ready pop-up has played out and the round plays.</summary>
    public static void Play(GameBase main) { Assert.True(Engine.RunUntil(() => main.CurrentGameState == GameBase.GameState.Play, 60), string.Join("\n", Engine.Exceptions)); }

    /// <summary>The scene's NGUI camera, under which the pop-up manager hangs its levels.</summary>
    public static void UiRoot()
    {
        var ui = new GameObject("UI Root") { layer = LayerMask.NameToLayer("GUI") };
        ui.AddComponent<Camera>().orthographic = true;
        ui.AddComponent<UICamera>();
    }

    public static T Get<T>() where T : Component { return (T)s_made.First(c => c is T); }

    static Component Make(GameObject parent, Type t, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.AddComponent<Animation>();
        var c = t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
        s_made.Add(c);
        return c;
    }

    static bool Shared(Type t)
    {
        return t.IsAbstract || typeof(GamePanel).IsAssignableFrom(t) || typeof(GameBase).IsAssignableFrom(t) || typeof(GameSystemBase).IsAssignableFrom(t)
            || t == typeof(ItemManager) || t.Name.StartsWith(s_prefix);
    }

    static object Create(Component owner, Type t, string name, int depth)
    {
        if (t == typeof(GameObject)) { var go = Make(owner.gameObject, typeof(Transform), name).gameObject; return go; }
        if (!typeof(Component).IsAssignableFrom(t)) return null;
        if (Shared(t)) { var found = s_made.FirstOrDefault(t.IsInstanceOfType); if (found != null || t.IsAbstract) return found; }
        var c = Make(owner.gameObject, t, name);
        if (typeof(GamePanel).IsAssignableFrom(t) || typeof(UIPopupPanel).IsAssignableFrom(t)) c.gameObject.SetActive(false);
        if (depth > 0) Fill(c, depth - 1);
        return c;
    }

    /// <summary>Sets each empty public field naming a GameObject or component, and the empty slots of such arrays.</summary>
    static void Fill(Component c, int depth)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType;
            if (t.IsArray)
            {
                var e = t.GetElementType();
                if (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e)) continue;
                var arr = (Array)f.GetValue(c) ?? Array.CreateInstance(e, 0);
                for (int i = 0; i < arr.Length; i++) if (arr.GetValue(i) == null) arr.SetValue(Create(c, e, f.Name + i, depth), i);
                f.SetValue(c, arr);
            }
            else if (f.GetValue(c) == null || (f.GetValue(c) is UnityEngine.Object o && o == null))
            {
                var v = Create(c, t, f.Name, depth);
                if (v != null) f.SetValue(c, v);
            }
        }
    }
}

public class InGameTests : GameTestBase
{
    static void Tick(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Tick(1f / 60f); }

    [Fact]
    public void Job24_InGame_PauseResumeTimeUpFinishAndResult()
    {
        InGameScene.SignInAndStart(CommonDefine.Game.ClayShooting);
        var (main, sys) = InGameScene.Build<TempMainGame, TempGameSystem>("Temp");
        InGameScene.Play(main);
        Assert.Equal(GameBase.GameState.Play, main.CurrentGameState);
        Assert.Equal(60f, main.LimitTime);

        Tick(60);
        main.mPopInGameUI.OnClickFunction(main.mPopInGameUI.Pause_btn);
        Assert.True(main.IsPaused && main.mPopPanel_Pause.IsIn);
        float paused = main.CurrentTime;
        Tick(60);
        Assert.Equal(paused, main.CurrentTime);
        main.mPopPanel_Pause.OnClickFunction(main.mPopPanel_Pause.Continue_btn);
        Assert.True(main.IsPlaying && !main.mPopPanel_Pause.IsIn);

        int money = AccountManager.Instance.GameMoney;
        Assert.True(Engine.RunUntil(() => main.mPopPanel_GameResult.IsIn, 2000, 0.1f, 1));
        Assert.Equal(GameBase.GameState.Finish, main.CurrentGameState);
        Assert.Equal(money + sys.TotalGameMoney, AccountManager.Instance.GameMoney);
        Assert.True(AccountManager.Instance.IsLastGameLevelUp);
        Assert.Equal(AccountManager.Instance.Level.ToString(), main.mPopPanel_GameResult.Lv_Label.text);
    }

    [Theory]
    [InlineData(2, 0f, 0)]
    [InlineData(3, 0f, 1)]
    [InlineData(2, 0.5f, 1)]
    [InlineData(4, 0.5f, 2)]
    [InlineData(9, 0f, 3)]
    public void Fever_EachHitAddsOnePointRaisedByTheGaugeBonusAndTheLevelFollowsTheTerms(int hits, float bonus, int level)
    {
        var fever = Make<FeverSystem>();
        fever.oneAddPoint = new[] { 1f, 1f, 1f, 1f };
        fever.feverTerm = new[] { 0f, 3f, 6f, 9f };
        fever.decreaseGaugeInSecond = new[] { 1f, 1f, 1f, 1f };
        fever.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        fever.AddFeverGaugeBonus(bonus);
        for (int i = 0; i < hits; i++) fever.AddFeverPoint();
        Assert.Equal(level, fever.CurrentFever);
        Assert.Equal(level == 3, fever.IsMaxFever);
        Assert.Equal(fever.feverBonusScore[level], fever.CurrentScoreBonus);
    }

    [Fact]
    public void Fever_GaugeDrainsFromTheLastGainAndTheLevelDropsOnlyWhenItIsEmpty()
    {
        var fever = Make<FeverSystem>();
        fever.oneAddPoint = new[] { 1f, 1f, 1f, 1f };
        fever.feverTerm = new[] { 0f, 3f, 6f, 9f };
        fever.decreaseGaugeInSecond = new[] { 1f, 1f, 1f, 1f };
        fever.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        fever.AddFeverPoints(4);
        fever.UpdateTime(2f);
        Assert.Equal(1, fever.CurrentFever);
        Assert.Equal(2f / 9f, fever.FeverGauge, 3);
        fever.UpdateTime(4.5f);
        Assert.Equal(0, fever.CurrentFever);
        Assert.Equal(0f, fever.FeverGauge);
    }

    [Theory]
    [InlineData(3, new[] { false, true, false, false, true })]
    [InlineData(2, new[] { true, false, true, false, true })]
    public void Lucky_DueEveryLuckyCountUpdatesCountingFromOne(int luckyCount, bool[] due)
    {
        var lucky = Make<LuckySystem>();
        lucky.luckyInfo = new[] { new LuckySystem.LuckyInfo { sportLeague = CommonDefine.GameSportLeague.Pro, luckyCount = luckyCount,
            luckyItemInfo = new[] { new LuckySystem.LuckyItemInfo { luckyType = LuckySystem.LuckyType.TypeA, bonusRate = 0.5f, createRate = 0f },
                                    new LuckySystem.LuckyItemInfo { luckyType = LuckySystem.LuckyType.TypeB, bonusRate = 2f, createRate = 1f } } } };
        lucky.InitLuckySystem(CommonDefine.GameSportLeague.Pro);
        foreach (bool d in due)
        {
            lucky.UpdateLuckyCount();
            Assert.Equal(d, lucky.IsMakeLucky());
            if (d) Assert.Equal(LuckySystem.LuckyType.TypeB, lucky.MakeLuckyType);
        }
        Assert.Equal(2f, lucky.GetBonusScore(LuckySystem.LuckyType.TypeB));
        lucky.InitLuckySystem(CommonDefine.GameSportLeague.Beginner);
        lucky.UpdateLuckyCount();
        Assert.False(lucky.IsMakeLucky());
        Assert.Equal(0f, lucky.GetBonusScore(LuckySystem.LuckyType.TypeB));
    }

    [Theory]
    [InlineData(1, 0.2f)]
    [InlineData(2, 0f)]
    public void CharacterSkill_GameMoneyBonusCountsOnlyOnceItsRankIsReached(int unlockLevel, float bonus)
    {
        InGameScene.Prepare(CommonDefine.Game.Dart, 10, 10, new CSApi.CharacterSkill(-1, "", "", 0, 1), new CSApi.CharacterSkill(1, "coin", "", 20, unlockLevel));
        var (main, sys) = InGameScene.Build<TempMainGame, TempGameSystem>("Temp");
        Tick();
        Assert.Equal(bonus, sys.GameMoneyBonus, 3);
        sys.AddCoin();
        Assert.Equal((int)(CommonDefine.one_coin_gamemoney * (1 + bonus)), sys.GameMoney);
        Assert.Equal((int)((0 / CommonDefine.score_gamemoney + CommonDefine.score_default_gamemoney) * (1 + bonus)), sys.ScoreGameMoney);
    }

    [Theory]
    [InlineData(GameData.GameMode.Normal, GameBase.GameState.Pause)]
    [InlineData(GameData.GameMode.Guest, GameBase.GameState.Play)]
    public void Pause_OnlyARunningRoundOutsideGuestModePauses(GameData.GameMode mode, GameBase.GameState after)
    {
        InGameScene.Prepare(CommonDefine.Game.Dart);
        GameData.Instance.ChangeGameMode(mode);
        var (main, sys) = InGameScene.Build<TempMainGame, TempGameSystem>("Temp");
        InGameScene.Play(main);
        sys.PauseGame();
        Assert.Equal(after, main.CurrentGameState);
        sys.PauseGame();
        Assert.Equal(after, main.CurrentGameState);
    }

    [Fact]
    public void ItemBox_HitByTheBallAppliesItsItemOnTheNextFrame()
    {
        InGameScene.Prepare(CommonDefine.Game.Dart);
        var (main, sys) = InGameScene.Build<TempMainGame, TempGameSystem>("Temp");
        InGameScene.Play(main);
        main.tempItemBox.Play(main.CurrentTime);
        main.tempItemBox.SetItemType(CommonDefine.ItemType.AddTimeLimit);
        var ball = new GameObject("ball") { tag = "ball" }.AddComponent<SphereCollider>();
        main.tempItemBox.OnTriggerEnter(ball);
        Assert.Equal(60f, main.LimitTime);
        Tick();
        Assert.Equal(65f, main.LimitTime);
        Assert.False(main.tempItemBox.is_play());
    }
}
