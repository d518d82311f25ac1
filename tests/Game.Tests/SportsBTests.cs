/*
 * Drives nine more sports through the engine loop. Each scene is built from bare components the
 * test places itself: cameras, balls, pools, hit positions and audio clips. Open then downloads
 * data, signs in, starts the sport, builds the scene and waits for the game to leave Ready. Each
 * test performs a scoring action and a failing one with Press, Swipe or the mouse state. Physics
 * contacts are delivered by SendMessage and ray results by direct calls or reflection, before
 * score and combo are checked and the game is played to its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests in the same collection one at a time, so these tests never step the shared
/// engine and input at the same time as each other.
/// </summary>
[Collection("Engine")]
public class SportsBTests : GameTestBase
{
    #region scene
    /// <summary>
    /// Builds n items from their indices, in order.
    /// </summary>
    static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

    /// <summary>
    /// Bare GameObjects named name0, name1 and so on.
    /// </summary>
    static GameObject[] Objects(int n, string name) { return Many(n, i => new GameObject(name + i)); }

    /// <summary>Fills a fresh data folder as the title's download does, signs a player in, starts the sport on the server stand-in and opens its scene around the objects the test placed, filled six deep.</summary>
    static (TMain main, TSys sys) Open<TMain, TSys>(CommonDefine.Game game, string sport, Action<TMain, TSys> beforeActive = null) where TMain : GameBase where TSys : GameSystemBase
    {
        Download();
        SignInAndStart(game);
        // The scene is filled six deep; Open then ticks once and allows up to 30 steps for the
        // game to leave Ready, returning even if it has not.
        var scene = BuildSportScene<TMain, TSys>(sport, beforeActive, 6);
        Engine.Tick();
        Engine.RunUntil(() => scene.main.CurrentGameState != GameBase.GameState.Ready, 30);
        return scene;
    }

    static Camera MainCamera()
    {
        // The "MainCamera" tag makes this the camera that Camera.main returns.
        var cam = new GameObject("MainCamera").AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";
        return cam;
    }
    #endregion

    /// <summary>
    /// A collision whose collider is a fresh box on an object named name.
    /// </summary>
    static Collision Touch(string name) { return new Collision { collider = new GameObject(name).AddComponent<BoxCollider>() }; }

    /// <summary>
    /// Holds the button down across two ticks and releases it without a tick, so the release is
    /// seen on whatever frame the caller steps next.
    /// </summary>
    static void Press() { Input.SetMouse(0, true, new Vector3(100, 100, 0)); Engine.Tick(); Engine.Tick(); Input.SetMouse(0, false, new Vector3(100, 100, 0)); }

    GolfMainGame Golf()
    {
        // The golf follow camera sits on the main camera; the three balls get ids 1 to 3, with the
        // normal ball in play.
        MainCamera().gameObject.AddComponent<GolfSmoothFollowCamera>();
        var game = Place<GolfMainGame>();
        GolfBall Ball(int id) { var b = Place<GolfBall>(); b.gameObject.AddComponent<Rigidbody>(); b.m_idnr = id; return b; }
        game.m_normalBall = Ball(1); game.m_luckyBall1 = Ball(2); game.m_luckyBall2 = Ball(3); game.m_current_ball = game.m_normalBall;
        // Four hole boards with colliders and their lights, two base lands, cups and greens, and
        // three land colliders are all placed before Open.
        game.m_holeTarget = Objects(4, "board"); foreach (var b in game.m_holeTarget) b.AddComponent<BoxCollider>();
        game.m_holeTarget_light = Objects(4, "light");
        game.m_baseland = Objects(2, "land"); game.m_collider_holecup = Objects(2, "cup"); game.m_collider_green = Objects(2, "green"); foreach (var g in game.m_collider_green) g.AddComponent<BoxCollider>();
        game.m_collider_land = Objects(3, "landCollider"); foreach (var b in game.m_collider_land) b.AddComponent<BoxCollider>();
        Child(game, "GolfClub");
        return Open<GolfMainGame, GolfGameSystem>(CommonDefine.Game.Golf, "Golf").main;
    }

    static void Swing(GolfBall ball)
    {
        // Five frames pass before the press, then the swing must get the ball moving faster than 1
        // within 60 steps.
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
        // Staying on "green_holecup" straight after the swing scores at once: 50000 points and
        // combo 2, after which the test waits for the ball to finish taking points.
        ball.gameObject.SendMessage("OnCollisionStay", Touch("green_holecup"));
        Assert.Equal(50000f, GolfGameSystem.Instance.Score);
        Assert.Equal(2, GolfGameSystem.Instance.Combo);
        Assert.True(RunUntil(() => ball.get_istakepointend(), 120));

        // Two more swings each end on "LandException"; the second swing must still launch after
        // the first ball went out of bounds, and neither adds to the score.
        Swing(ball);
        ball.gameObject.SendMessage("OnCollisionEnter", Touch("LandException"));
        Swing(ball);
        ball.gameObject.SendMessage("OnCollisionEnter", Touch("LandException"));
        Assert.Equal(50000f, GolfGameSystem.Instance.Score);
        PlayToResult(game, GolfGameSystem.Instance);
    }

    TablePlayer Table()
    {
        var camera = MainCamera();
        // The camera stands three units back along -z so that ball positions can be projected for
        // the drag.
        camera.transform.position = new Vector3(0, 0, -3);
        Place<TableGameSystem>();
        var balls = Place<TableBallManager>();
        // One beat with a maximum hit delay of 1; the lucky ball is TypeA with a sphere collider,
        // and two plain balls go under the manager.
        balls.bitTimeInfos = new[] { new TableBallManager.BitTimeInfo { maxHitDelay = 1f } };
        var lucky = Place<TableBall>();
        lucky.gameObject.AddComponent<SphereCollider>();
        lucky.luckyType = LuckySystem.LuckyType.TypeA;
        balls.luckyTableBalls = new[] { lucky };
        for (int i = 0; i < 2; i++) Place<TableBall>(balls).gameObject.AddComponent<SphereCollider>();
        var player = Place<TablePlayer>();
        player.gameCamera = camera;
        Place<TableMaingame>().tableBallManager = balls;
        Open<TableMaingame, TableGameSystem>(CommonDefine.Game.TableTennis, "Table");
        return player;
    }

    /// <summary>Waits for the next ball in play (not the one given) to come within a frame or two of its hit time.</summary>
    static TableBall BallAtHitTime(TableBall after)
    {
        TableBall ball = null;
        // The assignment inside the lambda keeps the found ball for the time check and the return;
        // the excluded ball, balls already hit and balls without a hit time are skipped, and 0.03
        // s is the lead allowed.
        Assert.True(RunUntil(() => (ball = UnityEngine.Object.FindObjectsOfType(typeof(TableBall)).Cast<TableBall>().FirstOrDefault(b => b != after && !b.IsHit && b.HitTime > 0f)) != null
            && TableGameSystem.Instance.CurrentTime >= ball.HitTime - 0.03f, 300));
        return ball;
    }

    [Fact]
    public void Job36_TableTennis_ThePaddleDraggedOntoTheBallReturnsItForItsBonusAndAnUnreturnedBallBreaksTheCombo()
    {
        var player = Table();
        var ball = BallAtHitTime(null);
        // The touch starts 50 pixels below the ball's screen point and is dragged onto it on the
        // next tick.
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

        // The next ball is left alone; within 600 steps it goes unreturned, which counts one miss
        // and resets the combo.
        Assert.True(RunUntil(() => TableGameSystem.Instance.MissCount == 1, 600));
        Assert.Equal(0, TableGameSystem.Instance.Combo);
        PlayToResult(UnityEngine.Object.FindObjectOfType<TableMaingame>(), TableGameSystem.Instance);
    }

    [Fact]
    public void Job37_Tennis_TheEnemyServesAndAReturnedBallScoresItsPoints()
    {
        MainCamera();
        // Four scoring zones with colliders are shared by the ball and the main game; the ball
        // sits under the game's "Balls" child and refers to the enemy.
        var zones = Objects(4, "zone"); foreach (var z in zones) z.AddComponent<BoxCollider>();
        var enemy = Place<TennisEnemy>();
        var game = Place<TennisMainGame>();
        var ball = Place<TennisBall>(Child(game, "Balls").transform);
        ball.gameObject.AddComponent<TrailRenderer>(); ball.gameObject.AddComponent<Rigidbody>();
        ball.m_colider_score = zones; ball.m_charenemy = enemy.gameObject;
        ball.m_landcolider = Child(ball, "land"); ball.m_landcolider.AddComponent<BoxCollider>();
        ball.m_colider_playerplane = Child(ball, "plane"); ball.m_colider_playerplane.AddComponent<BoxCollider>();
        game.m_colider_score = zones; game.m_eplayer = enemy; game.m_luckyball = Objects(2, "lucky");
        Child(game, "Player");
        Open<TennisMainGame, TennisGameSystem>(CommonDefine.Game.Tennis, "Tennis");

        // Once the serve puts the ball in play, the note must hold this same ball as current.
        Assert.True(RunUntil(() => ball.isPlaying(), 120));
        Assert.Equal(ball, game.m_tennisnote.m_currentball);
        // A swipe returns the ball only over the player's court, which the ball finds by Collider.Raycast; the stand-in's answers nothing, so the return's scoring is handed in.
        ball.add_tennisscore();

        Assert.Equal(15000f, TennisGameSystem.Instance.Score);
        Assert.Equal(1, TennisGameSystem.Instance.Combo);
        // After the return, the ball must stop playing within 300 steps before the result.
        Assert.True(RunUntil(() => !ball.isPlaying(), 300));
        PlayToResult(game, TennisGameSystem.Instance);
    }

    static GameObject Holder<T>(int n, Component parent) where T : Component
    {
        // The holder is named after the type plus "s", for example "HurdleHurdles", with n
        // instances under it.
        var root = Child(parent, typeof(T).Name + "s");
        for (int i = 0; i < n; i++) Place<T>(root.transform);
        return root;
    }

    HurdleTrack Hurdle()
    {
        MainCamera();
        var pool = Place<HurdlePool>();
        // Six hurdles, four balloons, two notices, two item boxes, two coins and seven track
        // pieces fill the pool; the track gets no balance entries.
        pool.hurdleRoots[0] = Holder<HurdleHurdle>(6, pool);
        pool.ballons = Holder<HurdleBallon>(4, pool);
        pool.notices = Holder<HurdleNotice>(2, pool);
        pool.itemBoxes = Holder<HurdleItemBox>(2, pool);
        pool.itemCoins = Holder<HurdleItemCoin>(2, pool);
        pool.tracks = Holder<HurdleTrackBottom>(7, pool);
        var track = Place<HurdleTrack>();
        track.hurdleBalance = new HurdleTrack.HurdleBalance[0];
        // The character object is placed under the player.
        Place<HurdleCharacterObject>(Place<HurdlePlayer>());
        Open<HurdleMainGame, HurdleGameSystem>(CommonDefine.Game.Hurdle, "Hurdle");
        return track;
    }

    [Fact]
    public void Job34_Hurdle_AJumpOverTheHurdleScoresAPassAndRunningIntoTheNextBreaksTheCombo()
    {
        var track = Hurdle();
        var system = HurdleGameSystem.Instance;

        // The distance to the current hurdle is its local z plus the track's own local z; the test
        // jumps once it drops under 2.2.
        float Ahead() { return track.CurrentHurdle._localPosition.z + track._localPosition.z; }
        Assert.True(RunUntil(() => Ahead() < 2.2f, 300));
        Press();
        Assert.True(RunUntil(() => system.HurdlePassCount == 1, 60));
        Assert.Equal(0, system.HurdleHitCount);
        Assert.True(system.LastHurdlePassScoreBonus >= 1f);
        // The pass score is 500 times the pass bonus, which must be at least 1.
        Assert.Equal(500f * system.LastHurdlePassScoreBonus, system.Score);
        Assert.Equal(1, system.Combo);

        // With no second press, the runner meets the next hurdle, which counts a hit and resets
        // the combo while the pass count stays 1.
        Assert.True(RunUntil(() => system.HurdleHitCount == 1, 300));
        Assert.Equal(0, system.Combo);
        Assert.Equal(1, system.HurdlePassCount);
        PlayToResult(UnityEngine.Object.FindObjectOfType<HurdleMainGame>(), system);
    }

    static Transform[] Points(Component owner, string name, params Vector3[] at)
    {
        // Named children at the given world positions, in order.
        return at.Select((p, i) => { var t = Child(owner, name + i).transform; t.position = p; return t; }).ToArray();
    }

    [Fact]
    public void Job35_SkiJump_AHeldRunTakesOffByItsGaugeAndTheLandingScoresByItsGrade()
    {
        MainCamera();
        Place<SkiJumpGameSystem>();
        var player = Place<SkiJumpPlayer>();
        var course = Place<Transform>();
        // Runway points descend from (0, 10, 0) to (0, 5, 15); landing points run from z = 100
        // back to z = 0.
        player.m_RnuwayPoint = Points(course, "run", new Vector3(0, 10, 0), new Vector3(0, 8, 5), new Vector3(0, 6, 10), new Vector3(0, 5, 15));
        player.m_LandingPoint = Points(course, "land", new Vector3(0, 0, 100), new Vector3(0, 0, 60), new Vector3(0, 0, 40), new Vector3(0, 0, 20), new Vector3(0, 0, 0));
        // The jumper's meshes are the scene's (its model and the two lucky ones), with the scene's clips.
        string[] clips = { SkiJumpDefine.PLAYER_ANIMATION_IDLE, SkiJumpDefine.PLAYER_ANIMATION_RNUWAY, SkiJumpDefine.PLAYER_ANIMATION_PLANING, SkiJumpDefine.PLAYER_ANIMATION_DESCENT, SkiJumpDefine.PLAYER_ANIMATION_LANDING, SkiJumpDefine.PLAYER_ANIMATION_FINISH };
        // Three meshes, each carrying every clip in clips.
        player.m_Mesh = Many(3, i => Clips(Child(player, "mesh" + i), clips));
        player.m_Fly = Child(course, "fly").transform;
        for (int i = 0; i < 3; i++)
        {
            // Each of three flight paths has four points and ends at z = 45, 46 or 47.
            Points(Child(player.m_Fly, "Fly" + i).transform, "FlyPoint", new Vector3(0, 5, 15), new Vector3(0, 8, 25), new Vector3(0, 4, 35), new Vector3(0, -10, 45 + i));
        }
        var balloonManager = Place<SkiJumpBalloonManager>();
        balloonManager.m_BalloonContainer = Holder<SkiJumpBalloon>(4, balloonManager).transform;
        var gaugeUI = Place<SkiJumpJumpGaugeUI>();
        // The gauge needs a perfect stick with a bar child and a perfect bar that has a sprite.
        gaugeUI.m_PerfectStick = Child(gaugeUI, "stick").transform;
        Child(gaugeUI.m_PerfectStick, "bar");
        gaugeUI.m_GaugePerfectBar = Child(gaugeUI, "perfect"); gaugeUI.m_GaugePerfectBar.AddComponent<UISprite>();
        var (game, system) = Open<SkiJumpMainGame, SkiJumpGameSystem>(CommonDefine.Game.SkiJump, "SkiJump");
        Assert.Equal(SkiJumpDefine.EPlayerState.READY, player.State);
        // A piece of equipment in use puts its bundle's model in mesh 0's place: the placeholder model names the same clips.
        var model = (GameObject)AssetBundle.LoadFromFile(EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.SkiJump)).LoadAsset("equip");
        Assert.All(clips, n => Assert.NotNull(model.GetComponent<Animation>()[n]));

        // Steps are 1/30 s here: after ten frames the button is held until the gauge passes 0.86,
        // then released, and the take-off must grade PERFECT at gauge level 2.
        Engine.RunFrames(10, 1f / 30f);
        Input.SetMouse(0, true, new Vector3(100, 100, 0));
        Assert.True(Engine.RunUntil(() => system.JumpGauge > 0.86f, 200, 1f / 30f));
        Input.SetMouse(0, false, new Vector3(100, 100, 0));
        Assert.True(Engine.RunUntil(() => player.State == SkiJumpDefine.EPlayerState.PLANING, 200, 1f / 30f));
        Assert.Equal(SkiJumpDefine.EAccuracy.PERFECT, system.Accuracy);
        Assert.Equal(SkiJumpDefine.EJumpGaugeLevel.LEVEL_2, system.JumpGaugeLevel);

        float flight = 0f;
        // flight keeps the score from every step before the state turns LANDING, so it holds only
        // the points earned in the air, which must equal three balloons.
        Assert.True(Engine.RunUntil(() => { if (player.State != SkiJumpDefine.EPlayerState.LANDING) flight = system.Score; return player.State == SkiJumpDefine.EPlayerState.LANDING; }, 200, 1f / 30f));
        Assert.Equal(3 * SkiJumpDefine.BALLOON_SCORE, flight);
        var grade = system.Accuracy;
        // The array runs miss, good, perfect and is indexed by the accuracy's integer value, so
        // the total adds the landing points and the JUMP_SCORE entry for the gauge level and
        // grade.
        int[] points = { SkiJumpDefine.LANDING_MISS_SCOER, SkiJumpDefine.LANDING_GOOD_SCOER, SkiJumpDefine.LANDING_PERFECT_SCOER };
        Assert.Equal(flight + points[(int)grade] + SkiJumpDefine.JUMP_SCORE[(int)system.JumpGaugeLevel, (int)grade], system.Score);
        // Only a perfect landing gives a combo of 1.
        Assert.Equal(grade == SkiJumpDefine.EAccuracy.PERFECT ? 1 : 0, system.Combo);
        Assert.True(Engine.RunUntil(() => player.State == SkiJumpDefine.EPlayerState.READY, 100, 1f / 30f));
        PlayToResult(game, system);
    }

    [Fact]
    public void Job32_FigureSkating_TouchingANoteOfTheChartOnItsBeatScoresAJustAndAMissedNoteIsAFail()
    {
        MainCamera();
        // Nine hit positions, each under a note named FigureNote0 to FigureNote8, with the hit
        // objects renamed "HitPos".
        var hits = Many(9, i => { var note = Place<Transform>(); note.name = "FigureNote" + i; return Place<FigureUIHitPos>(note); });
        foreach (var h in hits) h.name = "HitPos";
        var bga = Place<FigureIngameBga>();
        // Both clips last 120 s at 44100 samples per second (5,292,000 samples), which keeps the
        // chart's sample positions inside the track.
        bga.playAudioClip = new AudioClip { length = 120f, samples = 120 * 44100 };
        bga.feverAudioClip = new AudioClip { length = 120f, samples = 120 * 44100 };
        Place<FigureNoteManager>();
        var (game, system) = Open<FigureMainGame, FigureGameSystem>(CommonDefine.Game.Figure, "Figure");
        // The skater is the downloaded placeholder model, its clips named in its file.
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<FigureSkaterObject>() != null, 10));
        var skater = UnityEngine.Object.FindObjectOfType<FigureSkaterObject>().skaterAnimation;

        // The easy chart's first notes: position 1 at 2 s (88200 samples), position 2 at 3 s.
        Assert.True(RunUntil(() => system.bgaPcm >= 88200, 300));
        // The note at position 1 is pressed once the play position reaches 88200 samples.
        hits[1].sprite.gameObject.SendMessage("OnPress", true);
        Assert.Equal(15000f, system.Score);
        Assert.Equal(1, system.Combo);
        Assert.Contains(FigureDefine.STR_SUCCESS_ANIM_SET, skater.IsPlaying);

        // Position 2 is never pressed; the wait runs to 132300 + 19845 samples, 0.45 s past its 3
        // s beat, and expects no new points and the miss marker showing.
        Assert.True(RunUntil(() => system.bgaPcm > 132300 + 19845, 120));
        Assert.Equal(15000f, system.Score);
        Assert.True(system.figureMainGame.figureUI.goMiss.activeSelf);
        PlayToResult(game, system);
    }

    [Fact]
    public void Job39_Curling_APressThrowsTheStoneThatScoresByItsRingAndComesBackForTheNextThrow()
    {
        MainCamera();
        var stone = Place<stoneBall>();
        stone.gameObject.AddComponent<Rigidbody>();
        stone.houseCenter = Place<Transform>();
        // The house centre is 40 units along z; the thrower component is placed before Open.
        stone.houseCenter.position = new Vector3(0, 0, 40);
        var thrower = Place<Curling_stone>();
        var (game, system) = Open<CurlingMainGame, CurlingGameSystem>(CommonDefine.Game.Curling, "Curling");

        // Each throw is stopped by hand at a set distance from the house centre: 0.2 away earns
        // 3000 and combo 1, while 3.0 away adds nothing and resets the combo.
        foreach (var (distance, score, combo) in new[] { (0.2f, 3000f, 1), (3.0f, 3000f, 0) })
        {
            // Five frames before each throw give the thrower time to become ready; forty frames
            // after the press let the throw run before the stone is moved.
            Engine.RunFrames(5);
            Assert.True(thrower.IsReadyStone);
            Press();
            Assert.True(stone.IsGoShooter);
            Assert.True(stone.GetComponent<Rigidbody>().velocity.z > 0f);
            Engine.RunFrames(40);
            stone.transform.position = stone.houseCenter.position + new Vector3(distance, 0, 0);
            stone.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Two frames with the stone at rest give the game time to score it.
            Engine.RunFrames(2);
            Assert.Equal(score, system.Score);
            Assert.Equal(combo, system.Combo);
        }
        PlayToResult(game, system);
    }

    [Fact]
    public void Job38_Soccer_ASwipeKicksTheBallIntoATargetRingThenOneGoesWideAndTheRoundFinishes()
    {
        MainCamera();
        var target = Place<SoccerTarget>();
        var ui = Place<SoccerUI>();
        var ball = Place<SoccerBall>();
        ball.gameObject.AddComponent<Rigidbody>();
        // The ball starts 20 units back along -z; a TempItemBox and the drag helper complete the
        // scene.
        ball.transform.position = new Vector3(0, 0, -20);
        Place<TempItemBox>();
        Place<SoccerDragHelper>();
        var (game, system) = Open<SoccerMainGame, SoccerGameSystem>(CommonDefine.Game.Soccer, "Soccer");
        Assert.True(RunUntil(() => game.IsPlaying, 300));

        Swipe(360, 100, 740, 15);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.z > 0f);
        // The ball is moved just off the target centre and a trigger tagged "soccer_target2" is
        // delivered, which scores 3000 and lights the target's first hit marker.
        ball.transform.position = target.transform.position + new Vector3(0.2f, 0.1f, 0);
        ball.gameObject.SendMessage("OnTriggerEnter", Tagged("soccer_target2"));
        Assert.Equal(3000f, system.Score);
        Assert.Equal(1, system.Combo);
        Assert.True(target.TargetHit[0].activeSelf);
        // One tick later, the goal-in UI shows its first target as well.
        Engine.Tick();
        Assert.True(ui.uiIngameGoalin.Target[0].activeSelf);

        // The ball must return to z = -20 and the hit marker go out before the second kick, which
        // a "balldeadline" trigger sends wide.
        Assert.True(RunUntil(() => ball.transform.position.z == -20f && !target.TargetHit[0].activeSelf, 120));
        Swipe(360, 100, 740, 15);
        ball.gameObject.SendMessage("OnTriggerEnter", Tagged("balldeadline"));
        Assert.Equal(0, system.Combo);
        Assert.True(ui.uiIngameMiss.gameObject.activeSelf);
        PlayToResult(game, system);
    }

    /// <summary>
    /// A box collider whose object name and tag are both tag.
    /// </summary>
    static Collider Tagged(string tag) { var c = new GameObject(tag).AddComponent<BoxCollider>(); c.tag = tag; return c; }

    /// <summary>What the arrow's ray finds: the stand-in's Physics.RaycastAll answers nothing, so the hit is handed to the arrow as its raycast would.</summary>
    static void RayHit(ArcheryArrow arrow, Collider collider)
    {
        // GetCollision is private, so it is reached by reflection, with a hit at the arrow's own
        // position and a normal along -z.
        typeof(ArcheryArrow).GetMethod("GetCollision", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(arrow, new object[] { new RaycastHit { collider = collider, point = arrow._position, normal = Vector3.back } });
    }

    [Fact]
    public void Job25_Archery_ADrawnAndReleasedBowShootsAnArrowThatScoresByItsRingOrMisses()
    {
        MainCamera();
        Place<ArcheryTimer>();
        BoxCollider board = null;
        var (game, system) = Open<ArcheryMainGame, ArcheryGameSystem>(CommonDefine.Game.Archery, "Archery", (m, s) =>
        {
            // Every arrow, active or not, gets a mesh renderer at ArrowResource/arrow_wing.
            foreach (var a in m.archeryArrowManager.GetComponentsInChildren<ArcheryArrow>(true))
                Child(Child(a, "ArrowResource").transform, "arrow_wing").AddComponent<MeshRenderer>();
            Child(m.archeryPlayer, "ArcheryBow").AddComponent<ArcheryBow>();
            Child(m.archeryUI.m_crossHair, "Cross").AddComponent<UILabel>();
            m.archeryFollowCamera.gameObject.AddComponent<Camera>(); m.archeryCamera.gameObject.AddComponent<Camera>();
            // The target gets a collider tagged "soccer_target1", which RayHit later reports as
            // what the arrow struck.
            board = m.archeryTarget.gameObject.AddComponent<BoxCollider>();
            board.tag = "soccer_target1";
        });
        Assert.True(RunUntil(() => game.IsPlaying, 300));

        // Each pass holds the button until zoomed in, releases to shoot, finds the flying arrow,
        // moves it beside the target centre and hands it the hit: 0.05 off scores 100, while 3 off
        // adds nothing.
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
            // The next pass waits until an arrow is back in HOLD.
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(ArcheryArrow)).Cast<ArcheryArrow>().Any(a => a.CurrentState == ArcheryArrow.State.HOLD), 300));
        }
        // The missed second arrow leaves the combo at 0.
        Assert.Equal(0, system.Combo);
        PlayToResult(game, system);
    }
}
