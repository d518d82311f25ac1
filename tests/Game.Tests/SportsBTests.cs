using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SportsBTests : GameTestBase
{
    #region scene
    // The objects a sport scene holds: the test makes each component and fills its public fields as the scene would.
    GameObject m_root;
    readonly List<Component> m_made = new List<Component>();
    readonly HashSet<Type> m_own = new HashSet<Type>();

    static bool Shared(Type t)
    {
        return typeof(GamePanel).IsAssignableFrom(t) || typeof(GameBase).IsAssignableFrom(t) || typeof(GameSystemBase).IsAssignableFrom(t)
            || t == typeof(FeverSystem) || t == typeof(LuckySystem) || t == typeof(ItemManager);
    }

    T Add<T>(int depth = 6, Transform parent = null) where T : Component { return (T)Add(typeof(T), depth, parent, typeof(T).Name); }

    /// <summary>Makes the component with its fields left empty, for the test to set some before Fill.</summary>
    T Put<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.parent = m_root.transform;
        var made = go.AddComponent<T>();
        go.AddComponent<Animation>();
        m_made.Add(made);
        m_own.Add(typeof(T));
        return made;
    }

    Component Add(Type t, int depth, Transform parent, string name)
    {
        if (Shared(t)) { var old = m_made.FirstOrDefault(c => c.GetType() == t); if (old != null) return old; depth = 6; }
        var go = new GameObject(name);
        go.transform.parent = parent ?? m_root.transform;
        var made = go.AddComponent(t);
        if (go.GetComponent<Animation>() == null) go.AddComponent<Animation>();
        if (typeof(UIPopupPanel).IsAssignableFrom(t) || typeof(GamePanel).IsAssignableFrom(t)) go.SetActive(false);
        m_made.Add(made);
        FillScene(made, depth);
        return made;
    }

    void FillScene(Component c, int depth)
    {
        var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)));
        foreach (var f in fields)
        {
            object v = f.GetValue(c);
            Type t = f.FieldType;
            if (v is Array a && (t.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(t.GetElementType()) && !t.GetElementType().IsAbstract))
                for (int i = 0; i < a.Length; i++)
                    if (!(a.GetValue(i) is UnityEngine.Object e && e)) a.SetValue(Elements(c, t.GetElementType(), f.Name + i, depth - 1, 1).GetValue(0), i);
            if (v is UnityEngine.Object o ? o : v != null) { f.SetValue(c, v); continue; }
            if (t == typeof(GameObject)) f.SetValue(c, SceneChild(c, f.Name));
            else if (t == typeof(Transform)) f.SetValue(c, SceneChild(c, f.Name).transform);
            else if (t == typeof(Material)) f.SetValue(c, new Material((Shader)null));
            else if (t == typeof(Material[])) f.SetValue(c, Many(4, i => new Material((Shader)null)));
            else if (t.IsArray && (t.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(t.GetElementType()) && !t.GetElementType().IsAbstract && depth > 0)) f.SetValue(c, Elements(c, t.GetElementType(), f.Name, depth - 1));
            else if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType())) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 4));
            else if (t == typeof(string[])) f.SetValue(c, Many(4, i => f.Name + i));
            else if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
            else if (m_own.Contains(t)) f.SetValue(c, m_made.First(m => m.GetType() == t));
            else if (depth > 0 || Shared(t)) f.SetValue(c, Add(t, depth - 1, c.transform, f.Name));
        }
    }

    Array Elements(Component c, Type t, string name, int depth, int n = 4)
    {
        var a = Array.CreateInstance(t, n);
        for (int i = 0; i < n; i++) a.SetValue(t == typeof(GameObject) ? (object)SceneChild(c, name + i) : Add(t, depth, c.transform, name + i), i);
        return a;
    }

    static GameObject SceneChild(Component c, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = c.transform;
        go.AddComponent<Animation>();
        return go;
    }

    static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

    GameObject[] Objects(int n, string name) { return Many(n, i => { var g = new GameObject(name + i); g.transform.parent = m_root.transform; return g; }); }

    /// <summary>Fills a fresh data folder as the title's download does, signs a player in and starts the sport on the server stand-in, makes its game system (fever and lucky tables set) and leaves the scene inactive until Open.</summary>
    TSystem Begin<TSystem>(CommonDefine.Game game, int luckyCount = 0) where TSystem : GameSystemBase
    {
        Download();
        SignInAndStart(game);

        m_root = new GameObject("Scene");
        m_root.SetActive(false);
        var fever = Add<FeverSystem>();
        fever.oneAddPoint = new[] { 1f, 1f, 1f, 0f };
        fever.feverTerm = new[] { 0f, 1e6f, 2e6f, 3e6f };
        fever.decreaseGaugeInSecond = new[] { 1f, 1f, 1f, 1f };
        fever.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        var lucky = Add<LuckySystem>();
        lucky.luckyInfo = luckyCount == 0 ? new LuckySystem.LuckyInfo[0] : new[] { new LuckySystem.LuckyInfo {
            sportLeague = CommonDefine.GameSportLeague.Amateur, luckyCount = luckyCount,
            luckyItemInfo = new[] { new LuckySystem.LuckyItemInfo { luckyType = LuckySystem.LuckyType.TypeA, bonusRate = 1f, createRate = 1f } } } };
        return Put<TSystem>();
    }

    void Open(string sport)
    {
        foreach (var c in m_made.ToArray()) FillScene(c, 6);
        foreach (var c in m_made.ToArray())
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType.IsAbstract && typeof(Component).IsAssignableFrom(f.FieldType)))
                if (!(f.GetValue(c) is UnityEngine.Object o && o)) f.SetValue(c, m_made.FirstOrDefault(m => f.FieldType.IsInstanceOfType(m)));
        var result = (PopPanel_Result)m_made.First(c => c is PopPanel_Result);
        result.ExpNum_Label.gameObject.AddComponent<AnimatedAlpha>();
        SceneChild(result.ad_Btn.transform, "Count_Label").AddComponent<UILabel>();
        UiRoot();
        m_root.SetActive(true);
        Engine.Tick();
        Engine.RunUntil(() => m_made.OfType<GameBase>().All(g => g.CurrentGameState != GameBase.GameState.Ready), 30);
        Clean(sport);
    }

    /// <summary>No exception came from the game flow or the sport's classes (scene widgets the test fills by type may still complain).</summary>
    static void Clean(string sport)
    {
        var errors = Engine.Exceptions.Select(e => e.ToString()).Where(e => e.Contains(" GameBase.") || e.Contains(" GameSystemBase.") || e.Contains(" " + sport)).ToList();
        Assert.True(errors.Count == 0, string.Join("\n", errors.Distinct().Take(3)));
    }

    static Camera MainCamera()
    {
        var cam = new GameObject("MainCamera").AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";
        return cam;
    }
    #endregion

    static Collision Touch(string name) { return new Collision { collider = new GameObject(name).AddComponent<BoxCollider>() }; }

    static void Press() { Input.SetMouse(0, true, new Vector3(100, 100, 0)); Engine.Tick(); Engine.Tick(); Input.SetMouse(0, false, new Vector3(100, 100, 0)); }

    GolfMainGame Golf(int luckyCount = 0)
    {
        MainCamera().gameObject.AddComponent<GolfSmoothFollowCamera>();
        Begin<GolfGameSystem>(CommonDefine.Game.Golf, luckyCount);
        var game = Put<GolfMainGame>();
        GolfBall Ball(int id) { var b = Add<GolfBall>(); b.gameObject.AddComponent<Rigidbody>(); b.m_idnr = id; return b; }
        game.m_normalBall = Ball(1); game.m_luckyBall1 = Ball(2); game.m_luckyBall2 = Ball(3); game.m_current_ball = game.m_normalBall;
        game.m_holeTarget = Objects(4, "board"); foreach (var b in game.m_holeTarget) b.AddComponent<BoxCollider>();
        game.m_holeTarget_light = Objects(4, "light");
        game.m_baseland = Objects(2, "land"); game.m_collider_holecup = Objects(2, "cup"); game.m_collider_green = Objects(2, "green"); foreach (var g in game.m_collider_green) g.AddComponent<BoxCollider>();
        game.m_collider_land = Objects(3, "landCollider"); foreach (var b in game.m_collider_land) b.AddComponent<BoxCollider>();
        SceneChild(game, "GolfClub");
        FillScene(game, 6);
        Open("Golf");
        return game;
    }

    static void Swing(GolfBall ball)
    {
        Engine.RunFrames(5);
        Press();
        Assert.True(RunUntil(() => ball.GetComponent<Rigidbody>().velocity.magnitude > 1f, 60));
    }

    [Fact]
    public void Job33_Golf_ASwingIntoTheCupIsAHoleInOneAndAfterABallOutOfBoundsTheNextSwingShoots()
    {
        var game = Golf();
        var ball = game.m_normalBall;
        Swing(ball);
        ball.gameObject.SendMessage("OnCollisionStay", Touch("green_holecup"));
        Assert.Equal(50000f, GolfGameSystem.Instance.Score);
        Assert.Equal(2, GolfGameSystem.Instance.Combo);
        Assert.True(RunUntil(() => ball.get_istakepointend(), 120));

        Swing(ball);
        ball.gameObject.SendMessage("OnCollisionEnter", Touch("LandException"));
        Swing(ball);
        ball.gameObject.SendMessage("OnCollisionEnter", Touch("LandException"));
        Assert.Equal(50000f, GolfGameSystem.Instance.Score);
        PlayToResult(game, GolfGameSystem.Instance);
        Clean("Golf");
    }

    TablePlayer Table(float maxHitDelay, int luckyCount, out TableBallManager balls)
    {
        var camera = MainCamera();
        camera.transform.position = new Vector3(0, 0, -3);
        Begin<TableGameSystem>(CommonDefine.Game.TableTennis, luckyCount);
        balls = Put<TableBallManager>();
        balls.bitTimeInfos = new[] { new TableBallManager.BitTimeInfo { maxHitDelay = maxHitDelay } };
        var lucky = Add<TableBall>();
        lucky.gameObject.AddComponent<SphereCollider>();
        lucky.luckyType = LuckySystem.LuckyType.TypeA;
        balls.luckyTableBalls = new[] { lucky };
        for (int i = 0; i < 2; i++) Add<TableBall>(6, balls.transform).gameObject.AddComponent<SphereCollider>();
        FillScene(balls, 6);
        var player = Add<TablePlayer>();
        player.gameCamera = camera;
        var game = Put<TableMaingame>();
        game.tableBallManager = balls;
        FillScene(game, 6);
        Open("TableGameSystem");
        return player;
    }

    /// <summary>Waits for the next ball in play (not the one given) to come within a frame or two of its hit time.</summary>
    static TableBall BallAtHitTime(TableBall after)
    {
        TableBall ball = null;
        Assert.True(RunUntil(() => (ball = UnityEngine.Object.FindObjectsOfType(typeof(TableBall)).Cast<TableBall>().FirstOrDefault(b => b != after && !b.IsHit && b.HitTime > 0f)) != null
            && TableGameSystem.Instance.CurrentTime >= ball.HitTime - 0.03f, 300));
        return ball;
    }

    [Fact]
    public void Job36_TableTennis_ThePaddleDraggedOntoTheBallReturnsItForItsBonusAndAnUnreturnedBallBreaksTheCombo()
    {
        var player = Table(1f, 0, out var balls);
        var ball = BallAtHitTime(null);
        var at = player.gameCamera.WorldToScreenPoint(ball._position);
        Input.SetMouse(0, true, at + new Vector3(0, -50, 0));
        Engine.Tick();
        Input.SetMouse(0, true, at);
        Engine.Tick();
        // The paddle's ray finds the ball under the touch; the stand-in's Physics.RaycastAll answers nothing, so its find is handed on as the ray would.
        player.gameObject.SendMessage("HitBall", ball);
        Input.SetMouse(0, false, at);
        Assert.True(ball.IsHit);
        Assert.Equal(6500f, TableGameSystem.Instance.Score);
        Assert.Equal(1, TableGameSystem.Instance.Combo);

        Assert.True(RunUntil(() => TableGameSystem.Instance.MissCount == 1, 600));
        Assert.Equal(0, TableGameSystem.Instance.Combo);
        PlayToResult(UnityEngine.Object.FindObjectOfType<TableMaingame>(), TableGameSystem.Instance);
        Clean("Table");
    }

    [Fact]
    public void Job37_Tennis_TheEnemyServesAndAReturnedBallScoresItsPoints()
    {
        MainCamera();
        Begin<TennisGameSystem>(CommonDefine.Game.Tennis);
        var zones = Objects(4, "zone"); foreach (var z in zones) z.AddComponent<BoxCollider>();
        var enemy = Add<TennisEnemy>();
        var holder = new GameObject("Balls"); holder.transform.parent = m_root.transform;
        var ball = Put<TennisBall>();
        ball.transform.parent = holder.transform;
        ball.gameObject.AddComponent<TrailRenderer>(); ball.gameObject.AddComponent<Rigidbody>();
        ball.m_colider_score = zones; ball.m_charenemy = enemy.gameObject;
        ball.m_landcolider = SceneChild(ball, "land"); ball.m_landcolider.AddComponent<BoxCollider>();
        ball.m_colider_playerplane = SceneChild(ball, "plane"); ball.m_colider_playerplane.AddComponent<BoxCollider>();
        FillScene(ball, 6);
        var game = Put<TennisMainGame>();
        game.m_colider_score = zones; game.m_eplayer = enemy; game.m_luckyball = Objects(2, "lucky");
        SceneChild(game, "Player");
        FillScene(game, 6);
        Open("Tennis");

        Assert.True(RunUntil(() => ball.isPlaying(), 120));
        Assert.Equal(ball, game.m_tennisnote.m_currentball);
        // A swipe returns the ball only over the player's court, which the ball finds by Collider.Raycast; the stand-in's answers nothing, so the return's scoring is handed in.
        ball.add_tennisscore();

        Assert.Equal(15000f, TennisGameSystem.Instance.Score);
        Assert.Equal(1, TennisGameSystem.Instance.Combo);
        Assert.True(RunUntil(() => !ball.isPlaying(), 300));
        PlayToResult(game, TennisGameSystem.Instance);
        Clean("Tennis");
    }

    GameObject Holder<T>(int n, Transform parent) where T : Component
    {
        var root = new GameObject(typeof(T).Name + "s");
        root.transform.parent = parent;
        for (int i = 0; i < n; i++) Add<T>(6, root.transform);
        return root;
    }

    HurdleTrack Hurdle()
    {
        MainCamera();
        Begin<HurdleGameSystem>(CommonDefine.Game.Hurdle);
        var pool = Put<HurdlePool>();
        pool.hurdleRoots[0] = Holder<HurdleHurdle>(6, pool.transform);
        pool.ballons = Holder<HurdleBallon>(4, pool.transform);
        pool.notices = Holder<HurdleNotice>(2, pool.transform);
        pool.itemBoxes = Holder<HurdleItemBox>(2, pool.transform);
        pool.itemCoins = Holder<HurdleItemCoin>(2, pool.transform);
        pool.tracks = Holder<HurdleTrackBottom>(7, pool.transform);
        FillScene(pool, 6);
        var track = Put<HurdleTrack>();
        track.hurdlePool = pool; track.hurdleBalance = new HurdleTrack.HurdleBalance[0];
        var player = Put<HurdlePlayer>();
        player.hurdleTrack = track;
        Add<HurdleCharacterObject>(6, player.transform);
        FillScene(player, 6);
        var game = Put<HurdleMainGame>();
        game.hurdleTrack = track; game.hurdlePool = pool;
        FillScene(game, 6);
        Open("Hurdle");
        return track;
    }

    [Fact]
    public void Job34_Hurdle_AJumpOverTheHurdleScoresAPassAndRunningIntoTheNextBreaksTheCombo()
    {
        var track = Hurdle();
        var system = HurdleGameSystem.Instance;

        float Ahead() { return track.CurrentHurdle._localPosition.z + track._localPosition.z; }
        Assert.True(RunUntil(() => Ahead() < 2.2f, 300));
        Press();
        Assert.True(RunUntil(() => system.HurdlePassCount == 1, 60));
        Assert.Equal(0, system.HurdleHitCount);
        Assert.True(system.LastHurdlePassScoreBonus >= 1f);
        Assert.Equal(500f * system.LastHurdlePassScoreBonus, system.Score);
        Assert.Equal(1, system.Combo);

        Assert.True(RunUntil(() => system.HurdleHitCount == 1, 300));
        Assert.Equal(0, system.Combo);
        Assert.Equal(1, system.HurdlePassCount);
        PlayToResult(UnityEngine.Object.FindObjectOfType<HurdleMainGame>(), system);
        Clean("Hurdle");
    }

    static GameObject Clips(GameObject go, params string[] names)
    {
        var animation = go.GetComponent<Animation>();
        foreach (var n in names) animation.AddClip(new AnimationClip { name = n }, n);
        return go;
    }

    Transform[] Points(Component owner, string name, params Vector3[] at)
    {
        return at.Select((p, i) => { var t = SceneChild(owner, name + i).transform; t.position = p; return t; }).ToArray();
    }

    [Fact]
    public void Job35_SkiJump_AHeldRunTakesOffByItsGaugeAndTheLandingScoresByItsGrade()
    {
        MainCamera();
        var system = Begin<SkiJumpGameSystem>(CommonDefine.Game.SkiJump);
        var player = Put<SkiJumpPlayer>();
        system.m_Player = player;
        var course = new GameObject("course").AddComponent<Animation>(); course.transform.parent = m_root.transform;
        player.m_RnuwayPoint = Points(course, "run", new Vector3(0, 10, 0), new Vector3(0, 8, 5), new Vector3(0, 6, 10), new Vector3(0, 5, 15));
        player.m_LandingPoint = Points(course, "land", new Vector3(0, 0, 100), new Vector3(0, 0, 60), new Vector3(0, 0, 40), new Vector3(0, 0, 20), new Vector3(0, 0, 0));
        player.m_Mesh = Many(3, i => Clips(SceneChild(player, "mesh" + i), "Idle", "Rnuway", "Planing", "Descent", "Landing", "Finish"));
        player.m_Fly = SceneChild(course, "fly").transform;
        for (int i = 0; i < 3; i++)
        {
            var curve = new GameObject("Fly" + i); curve.transform.parent = player.m_Fly;
            Points(curve.transform, "FlyPoint", new Vector3(0, 5, 15), new Vector3(0, 8, 25), new Vector3(0, 4, 35), new Vector3(0, -10, 45 + i));
        }
        var balloonManager = Put<SkiJumpBalloonManager>();
        balloonManager.m_BalloonContainer = Holder<SkiJumpBalloon>(4, balloonManager.transform).transform;
        FillScene(player, 6);
        var gaugeUI = Put<SkiJumpJumpGaugeUI>();
        gaugeUI.m_PerfectStick = SceneChild(gaugeUI, "stick").transform;
        SceneChild(gaugeUI.m_PerfectStick, "bar");
        gaugeUI.m_GaugePerfectBar = SceneChild(gaugeUI, "perfect"); gaugeUI.m_GaugePerfectBar.AddComponent<UISprite>();
        FillScene(gaugeUI, 6);
        FillScene(Put<SkiJumpMainGame>(), 6);
        Open("SkiJump");
        Assert.Equal(SkiJumpDefine.EPlayerState.READY, player.State);

        Engine.RunFrames(10, 1f / 30f);
        Input.SetMouse(0, true, new Vector3(100, 100, 0));
        Assert.True(Engine.RunUntil(() => system.JumpGauge > 0.86f, 200, 1f / 30f));
        Input.SetMouse(0, false, new Vector3(100, 100, 0));
        Assert.True(Engine.RunUntil(() => player.State == SkiJumpDefine.EPlayerState.PLANING, 200, 1f / 30f));
        Assert.Equal(SkiJumpDefine.EAccuracy.PERFECT, system.Accuracy);
        Assert.Equal(SkiJumpDefine.EJumpGaugeLevel.LEVEL_2, system.JumpGaugeLevel);

        float flight = 0f;
        Assert.True(Engine.RunUntil(() => { if (player.State != SkiJumpDefine.EPlayerState.LANDING) flight = system.Score; return player.State == SkiJumpDefine.EPlayerState.LANDING; }, 200, 1f / 30f));
        Assert.Equal(3 * SkiJumpDefine.BALLOON_SCORE, flight);
        var grade = system.Accuracy;
        int[] points = { SkiJumpDefine.LANDING_MISS_SCOER, SkiJumpDefine.LANDING_GOOD_SCOER, SkiJumpDefine.LANDING_PERFECT_SCOER };
        Assert.Equal(flight + points[(int)grade] + SkiJumpDefine.JUMP_SCORE[(int)system.JumpGaugeLevel, (int)grade], system.Score);
        Assert.Equal(grade == SkiJumpDefine.EAccuracy.PERFECT ? 1 : 0, system.Combo);
        Assert.True(Engine.RunUntil(() => player.State == SkiJumpDefine.EPlayerState.READY, 100, 1f / 30f));
        PlayToResult(UnityEngine.Object.FindObjectOfType<SkiJumpMainGame>(), system);
        Clean("SkiJump");
    }

    [Fact]
    public void Job32_FigureSkating_TouchingANoteOfTheChartOnItsBeatScoresAJustAndAMissedNoteIsAFail()
    {
        MainCamera();
        var system = Begin<FigureGameSystem>(CommonDefine.Game.Figure);
        var hits = Many(9, i =>
        {
            var note = new GameObject("FigureNote" + i); note.transform.parent = m_root.transform;
            return Add<FigureUIHitPos>(6, note.transform);
        });
        foreach (var h in hits) h.name = "HitPos";
        var bga = Put<FigureIngameBga>();
        bga.playAudioClip = new AudioClip { length = 120f, samples = 120 * 44100 };
        bga.feverAudioClip = new AudioClip { length = 120f, samples = 120 * 44100 };
        FillScene(bga, 6);
        Put<FigureNoteManager>();
        var game = Put<FigureMainGame>();
        FillScene(game, 6);
        Open("Figure");
        // The skater model's clips: the downloaded placeholder model carries its Animation but no animation art.
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<FigureSkaterObject>() != null, 10));
        Clips(UnityEngine.Object.FindObjectOfType<FigureSkaterObject>().skaterAnimation.gameObject, FigureDefine.STR_SUCCESS_ANIM_SET.Concat(new[] { "miss", "move_back", "move_nor", "move_fast" }).ToArray());

        // The easy chart's first notes: position 1 at 2 s (88200 samples), position 2 at 3 s.
        Assert.True(RunUntil(() => system.bgaPcm >= 88200, 300));
        hits[1].sprite.gameObject.SendMessage("OnPress", true);
        Assert.Equal(15000f, system.Score);
        Assert.Equal(1, system.Combo);

        Assert.True(RunUntil(() => system.bgaPcm > 132300 + 19845, 120));
        Assert.Equal(15000f, system.Score);
        Assert.True(system.figureMainGame.figureUI.goMiss.activeSelf);
        PlayToResult(game, system);
        Clean("Figure");
    }

    [Fact]
    public void Job39_Curling_APressThrowsTheStoneThatScoresByItsRingAndComesBackForTheNextThrow()
    {
        MainCamera();
        var system = Begin<CurlingGameSystem>(CommonDefine.Game.Curling);
        var stone = Put<stoneBall>();
        stone.gameObject.AddComponent<Rigidbody>();
        stone.houseCenter = SceneChild(system, "house").transform;
        stone.houseCenter.position = new Vector3(0, 0, 40);
        var thrower = Put<Curling_stone>();
        thrower.curlingstone = stone;
        stone.thrower = thrower;
        FillScene(thrower, 6);
        var game = Put<CurlingMainGame>();
        Open("Curling");

        foreach (var (distance, score, combo) in new[] { (0.2f, 3000f, 1), (3.0f, 3000f, 0) })
        {
            Engine.RunFrames(5);
            Assert.True(thrower.IsReadyStone);
            Press();
            Assert.True(stone.IsGoShooter);
            Assert.True(stone.GetComponent<Rigidbody>().velocity.z > 0f);
            Engine.RunFrames(40);
            stone.transform.position = stone.houseCenter.position + new Vector3(distance, 0, 0);
            stone.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Engine.RunFrames(2);
            Assert.Equal(score, system.Score);
            Assert.Equal(combo, system.Combo);
        }
        PlayToResult(game, system);
        Clean("Curling");
    }

    [Fact]
    public void Job38_Soccer_ASwipeKicksTheBallIntoATargetRingThenOneGoesWideAndTheRoundFinishes()
    {
        MainCamera();
        var system = Begin<SoccerGameSystem>(CommonDefine.Game.Soccer);
        var target = Put<SoccerTarget>();
        var ui = Put<SoccerUI>();
        var ball = Put<SoccerBall>();
        ball.gameObject.AddComponent<Rigidbody>();
        ball.transform.position = new Vector3(0, 0, -20);
        Put<TempItemBox>();
        Put<SoccerDragHelper>();
        var game = Put<SoccerMainGame>();
        Open("Soccer");
        Assert.True(RunUntil(() => game.IsPlaying, 300));

        Swipe(360, 100, 740, 15);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.z > 0f);
        ball.transform.position = target.transform.position + new Vector3(0.2f, 0.1f, 0);
        ball.gameObject.SendMessage("OnTriggerEnter", Tagged("soccer_target2"));
        Assert.Equal(3000f, system.Score);
        Assert.Equal(1, system.Combo);
        Assert.True(target.TargetHit[0].activeSelf);
        Engine.Tick();
        Assert.True(ui.uiIngameGoalin.Target[0].activeSelf);

        Assert.True(RunUntil(() => ball.transform.position.z == -20f && !target.TargetHit[0].activeSelf, 120));
        Swipe(360, 100, 740, 15);
        ball.gameObject.SendMessage("OnTriggerEnter", Tagged("balldeadline"));
        Assert.Equal(0, system.Combo);
        Assert.True(ui.uiIngameMiss.gameObject.activeSelf);
        PlayToResult(game, system);
        Clean("Soccer");
    }

    static Collider Tagged(string tag) { var c = new GameObject(tag).AddComponent<BoxCollider>(); c.tag = tag; return c; }

    /// <summary>What the arrow's ray finds: the stand-in's Physics.RaycastAll answers nothing, so the hit is handed to the arrow as its raycast would.</summary>
    static void RayHit(ArcheryArrow arrow, Collider collider)
    {
        typeof(ArcheryArrow).GetMethod("GetCollision", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(arrow, new object[] { new RaycastHit { collider = collider, point = arrow._position, normal = Vector3.back } });
    }

    [Fact]
    public void Job25_Archery_ADrawnAndReleasedBowShootsAnArrowThatScoresByItsRingOrMisses()
    {
        MainCamera();
        var system = Begin<ArcheryGameSystem>(CommonDefine.Game.Archery);
        var game = Put<ArcheryMainGame>();
        FillScene(game, 6);
        foreach (var a in game.archeryArrowManager.GetComponentsInChildren<ArcheryArrow>(true))
            SceneChild(SceneChild(a, "ArrowResource").transform, "arrow_wing").AddComponent<MeshRenderer>();
        SceneChild(game.archeryPlayer, "ArcheryBow").AddComponent<ArcheryBow>();
        SceneChild(game.archeryUI.m_crossHair, "Cross").AddComponent<UILabel>();
        game.archeryFollowCamera.gameObject.AddComponent<Camera>(); game.archeryCamera.gameObject.AddComponent<Camera>();
        Put<ArcheryTimer>();
        var board = game.archeryTarget.gameObject.AddComponent<BoxCollider>();
        board.tag = "soccer_target1";
        Open("Archery");
        Assert.True(RunUntil(() => game.IsPlaying, 300));

        foreach (var (offset, score) in new[] { (0.05f, 100f), (3f, 100f) })
        {
            ArcheryArrow arrow = null;
            Input.SetMouse(0, true, new Vector3(360, 300, 0));
            Assert.True(RunUntil(() => system.ZoomIn, 200));
            Input.SetMouse(0, false, new Vector3(360, 300, 0));
            Assert.True(RunUntil(() => (arrow = UnityEngine.Object.FindObjectsOfType(typeof(ArcheryArrow)).Cast<ArcheryArrow>().FirstOrDefault(a => a.CurrentState == ArcheryArrow.State.FLY)) != null, 60));
            arrow._position = game.archeryTarget.transform.position + new Vector3(offset, 0, 0);
            RayHit(arrow, board);
            Assert.Equal(score, system.Score);
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(ArcheryArrow)).Cast<ArcheryArrow>().Any(a => a.CurrentState == ArcheryArrow.State.HOLD), 300));
        }
        Assert.Equal(0, system.Combo);
        PlayToResult(game, system);
        Clean("Archery");
    }
}
