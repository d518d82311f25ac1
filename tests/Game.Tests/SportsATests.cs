/*
 * Drives six sports end to end through the engine loop. Each test fills a data folder, signs a
 * player in and starts the sport, then builds its scene, placing extra objects in the callback
 * handed to the scene builder. It then plays one scoring action and one failing one, using touches
 * and physics messages delivered by hand, and plays on to the result. Tap and the Start helper
 * work on the static Engine and Input, so each test steps frames itself between inputs and
 * assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SportsATests : GameTestBase
{
    /// <summary>
    /// Creates a named child of parent at a world position, so scene pieces hang under the
    /// component that owns them.
    /// </summary>
    static Transform At(Component parent, string name, Vector3 pos)
    {
        var t = new GameObject(name).transform;
        t.parent = parent.transform;
        t.position = pos;
        return t;
    }

    [Fact]
    public void Job30_ClayShooting_ATapOnTheFlyingTargetHitsItAndATapBesideBreaksTheCombo()
    {
        // One difficulty band from time 0, at most one target, a fixed one-second round delay and
        // only default targets (double and bomb chances are zero) make the first target
        // predictable.
        var (main, sys) = Start<ClayMaingame, ClayGameSystem>(CommonDefine.Game.ClayShooting, "Clay", (m, s) =>
        {
            s.difficultyTimes = new[] { 0f };
            s.targetMaxCount = new[] { 1 };
            s.nextRoundDelayMin = s.nextRoundDelayMax = new[] { 1f };
            s.defaultTargetChance = new[] { 1f };
            s.doubleTargetChance = s.bombTargetChance = new[] { 0f };
            s.endPositionSize01 = new[] { 0.5f };
            var tm = m.clayTargetManager;
            // Eight target groups are built, one per index and each typed by
            // ClayDefine.IndexToTargetType; the group that maps to the Item type also becomes the
            // item manager's item box.
            tm.clayTargetGroups = Enumerable.Range(0, 8).Select(i =>
            {
                var g = At(tm, "group" + i, Vector3.zero).gameObject;
                var t = At(g.transform, "target", Vector3.zero).gameObject.AddComponent<ClayTarget>();
                t.gameObject.AddComponent<Rigidbody>();
                t.targetType = ClayDefine.IndexToTargetType(i);
                if (t.targetType == ClayDefine.TargetType.Item) m.itemManager.itemBox = t.gameObject.AddComponent<ClayItemBox>();
                return g;
            }).ToArray();
            // Every force flies a target from x = ±5 at ground level to (±5, 5, 20), so a target
            // always rises and moves away along +z.
            tm.clayTargetForces = Enumerable.Range(0, 8).Select(i =>
            {
                var f = At(tm, "force" + i, Vector3.zero).gameObject.AddComponent<ClayTargetForce>();
                f.infos = new[] { new ClayTargetForce.Info { startPositionsLeft = new[] { At(f, "sl", new Vector3(-5, 0, 0)) }, startPositionsRight = new[] { At(f, "sr", new Vector3(5, 0, 0)) },
                    endPositionsLeft = new[] { At(f, "el", new Vector3(-5, 5, 20)) }, endPositionsRight = new[] { At(f, "er", new Vector3(5, 5, 20)) } } };
                return f;
            }).ToArray();
        });
        // includeInactive is true because the group's target can be inactive until it is launched.
        var target = main.clayTargetManager.clayTargetGroups[0].GetComponentsInChildren<ClayTarget>(true)[0];
        Engine.Tick();
        // Waits until both target and game are in play; 45 more frames then carry the target
        // partway along its arc before the shot.
        Assert.True(Engine.RunUntil(() => target.IsPlaying && main.IsPlaying, 200, 1f / 60f));
        Engine.RunFrames(45);

        var fire = main.clayTargetManager.clayFire;
        fire.gameCamera.transform.position = new Vector3(0, 0, -30);
        Tap(fire.gameCamera.WorldToScreenPoint(target._position));
        // All three asserts hold straight after the tap with no further frames, so the hit is
        // scored inside the tap's own ticks.
        Assert.False(target.IsPlaying);
        Assert.Equal(2f, sys.LastQuickShotBonus);
        Assert.Equal(20f, sys.Score);
        Assert.Equal(1, sys.Combo);
        Engine.RunFrames(30);
        // Thirty frames later, a tap at screen point (5, 5) near the bottom-left corner lands on
        // no target and resets the combo to 0.
        Tap(new Vector3(5, 5, 0));
        Assert.Equal(0, sys.Combo);
        PlayToResult(main, sys);
    }

    /// <summary>A data folder the title's download filled, a player signed in with the sport started on the server stand-in, and the sport's scene.</summary>
    static (TMain, TSys) Start<TMain, TSys>(CommonDefine.Game game, string prefix, System.Action<TMain, TSys> beforeActive = null) where TMain : GameBase where TSys : GameSystemBase
    {
        Download();
        SignInAndStart(game);
        return BuildSportScene(prefix, beforeActive);
    }

    static void Tap(Vector3 at)
    {
        // WorldToScreenPoint puts the depth from the camera in z, so z is zeroed to give a plain
        // screen point for the mouse.
        at.z = 0;
        // Press and release each get their own tick, so the game sees the button down in one frame
        // and up in the next.
        Input.SetMouse(0, true, at);
        Engine.Tick();
        Input.SetMouse(0, false, at);
        Engine.Tick();
    }

    [Fact]
    public void Job31_Dart_ASwipeThrowsTheDartAndLandingInTheTripleRingScoresThreeTimesTheLine()
    {
        var (main, sys) = Start<DartMaingame, DartGameSystem>(CommonDefine.Game.Dart, "Dart", (m, s) =>
        {
            // The pin hangs under the pin manager with a Rigidbody and a BoxCollider; the board is
            // the game's only dart target.
            var pin = At(m.dartPlayer.dartPinManager, "pin", Vector3.zero).gameObject;
            pin.AddComponent<DartPin>(); pin.AddComponent<Rigidbody>(); pin.AddComponent<BoxCollider>();
            var b = At(m, "board", Vector3.zero).gameObject;
            b.AddComponent<AnimationTimeLine>();
            m.dartTargets = new[] { b.AddComponent<DartTarget>() };
        });
        var board = main.dartTargets[0];
        // The score centre is at (0, 2, 10) and the up marker one unit above it, which gives the
        // board's centre and up direction.
        board.scoreCenterTransform = At(board, "center", new Vector3(0, 2, 10));
        board.scoreCenterUpTransform = At(board, "up", new Vector3(0, 3, 10));
        WaitForPlay(main);

        var dart = main.dartPlayer.CurrentArrow;
        Swipe(360, 300, 900, 10);
        // The swipe must give the dart forward speed along +z, toward the board at z = 10.
        Assert.True(dart.GetComponent<Rigidbody>().velocity.z > 0f);
        // The dart is put 0.27 above the centre on the board's plane, and the trigger is then sent
        // by hand as a physics contact would send it; the test expects that spot to be the triple
        // ring.
        dart.transform.position = new Vector3(0, 2.27f, 10);
        board.gameObject.SendMessage("OnTriggerEnter", dart.GetComponent<Collider>());

        Assert.Equal(6000f, sys.Score);
        Assert.Equal(1, sys.Combo);
        Assert.Equal(3f, sys.LastScoreBonus);
        PlayToResult(main, sys);
    }

    [Fact]
    public void Job27_Baseball_ASwingThatMeetsThePitchAtThePlateIsAHomerunOf125Metres()
    {
        var (main, sys) = Start<BaseballMaingame, BaseballGameSystem>(CommonDefine.Game.Baseball, "Baseball", (m, s) =>
        {
            // The pitch runs from (0, 1, 18) toward a strike zone between (-0.5, 1.5, 0) and (0.5,
            // 0.5, 0), using one straight pitch profile: no curve, fly time 1.
            var bm = m.baseballBallManager;
            bm.startPosition = At(bm, "start", new Vector3(0, 1, 18));
            bm.endPositionLT = At(bm, "lt", new Vector3(-0.5f, 1.5f, 0));
            bm.endPositionRB = At(bm, "rb", new Vector3(0.5f, 0.5f, 0));
            bm.ballPitchInfos = new[] { new BaseballBallManager.BallPitchInfo { time = 0, curveDistance = 0, zoneDistance = 0, twoCurvePercent = 0, flyTime = 1 } };
            var b = At(bm, "ball", Vector3.zero).gameObject;
            b.AddComponent<Rigidbody>();
            var ball = b.AddComponent<BaseballBall>();
            // radiusPoint sits 0.3 above the ball; the ball has one default look and no two-curve
            // looks.
            ball.radiusPoint = At(b.transform, "radius", new Vector3(0, 0.3f, 0));
            ball.defaultBallResource = new[] { At(b.transform, "look", Vector3.zero).gameObject.AddComponent<BaseballBallResource>() };
            ball.twoCurveBallResource = new BaseballBallResource[0];
            m.baseballPitcher.pitchAnimation = "default";
            m.baseballPitcher.feverAnimation = "fever";
            // The pitcher's animation object gets clips under the names used for its pitch and
            // fever animations.
            Clips(m.baseballPitcher.animationObject.gameObject, "default", "fever");
            m.baseballUI.uiMiss.AddComponent<BaseballMiss>();
        });
        Engine.Tick();
        // First waits for a pitched ball still beyond z = 10, then for it to reach z ≤ 0.9, so the
        // swing meets it at the plate.
        Assert.True(Engine.RunUntil(() => main.baseballBallManager.CurrentBall != null && main.baseballBallManager.CurrentBall.IsPitching
            && main.baseballBallManager.CurrentBall._position.z > 10f, 200, 1f / 60f));
        Assert.True(Engine.RunUntil(() => main.baseballBallManager.CurrentBall._position.z <= 0.9f, 200, 1f / 60f));

        // The press starts the swing, and one tick lets the game take it before the ball is hit.
        Input.SetMouse(0, true, new Vector3(360, 640, 0));
        Engine.Tick();
        // The swing's ray finds the ball at the plate; the stand-in's Physics.RaycastAll answers nothing, so its find is handed on as the ray would.
        main.baseballBallManager.CurrentBall.Hit();
        Input.SetMouse(0, false, new Vector3(360, 640, 0));

        Assert.True(sys.IsLastHitHomerun);
        // The score matches the 125 m distance one for one, the same ratio the next test checks
        // for BaseballDefine.MeterToScore.
        Assert.Equal(125f, sys.LastHitMeter, 2);
        Assert.Equal(125f, sys.Score, 1);
        Assert.Equal(1, sys.Combo);
        PlayToResult(main, sys);
    }

    [Fact]
    public void Baseball_AHitScoresAtLeastOnePointAMetreWhateverTheBatsAttackDraw()
    {
        Prepare(CommonDefine.Game.Baseball);
        // The bat equipped for baseball gets an attack range of 9 to 11 before the ratio is read.
        var bat = CSApi.Instance.GetCurrentInfo().currentEquip[(int)CommonDefine.Game.Baseball];
        bat.minAttack = 9;
        bat.maxAttack = 11;
        // The read is repeated 100 times, so any change between reads fails the test.
        for (int i = 0; i < 100; i++)
            Assert.Equal(1f, (float)BaseballDefine.MeterToScore);
    }

    [Fact]
    public void Job28_Basketball_ABallPickedAndSwipedUpThroughBothGoalLinesWithoutTheRingIsACleanGoal()
    {
        Download();
        SignInAndStart(CommonDefine.Game.BasketBall);
        var (main, sys) = BasketBallScene();
        WaitForPlay(main);
        // The picker must be active once play starts; two more frames pass before the swipe.
        Assert.True(main.basketBallPicker.gameObject.activeSelf);
        Engine.RunFrames(2);

        var ball = main.basketBallManager.NextBasketBall;
        Swipe(360, 200, 900, 10);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.y > 0f);
        // Both goal lines are touched in order, each a fresh tagged collider handed to the ball's
        // collision handler; no ring collision is ever sent.
        foreach (var line in new[] { "goalline1", "goalline2" })
        {
            var c = At(main, line, Vector3.zero).gameObject.AddComponent<BoxCollider>();
            c.tag = line;
            ball.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = c });
        }
        // The detector at (0, 3, 5) then sees the ball leave it, which closes the goal and marks
        // the ball processed.
        var detector = At(main, "detector", new Vector3(0, 3, 5)).gameObject.AddComponent<BasketBallGoalDetector>();
        detector.gameObject.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());

        Assert.Equal(BasketBallDefine.GoalType.Clean, sys.LastGoalType);
        Assert.Equal(30f, sys.Score);
        Assert.Equal(1, sys.Combo);
        Assert.True(ball.IsProcessed);
        PlayToResult(main, sys);
    }

    [Fact]
    public void Job26_AFootball_AnUpwardSwipeKicksTheBallOntoThePointTargetAndTheNextOneOverTheDeadLineMisses()
    {
        var (main, sys) = Start<AFootballMainGame, AFootballGameSystem>(CommonDefine.Game.AFootball, "AFootball", (m, s) => m.aFootball.gameObject.AddComponent<Rigidbody>());
        var ball = main.aFootball;
        // Waits until play has started and the ball's shadow shows before the kick.
        Assert.True(Engine.RunUntil(() => main.IsPlaying && ball.shadowObject.activeSelf, 200, 1f / 60f));
        Engine.RunFrames(2);

        Swipe(360, 100, 740, 15);
        var v = ball.GetComponent<Rigidbody>().velocity;
        // A swipe straight up the screen at x = 360 gives no sideways speed, and the kick's rise
        // must be half its forward speed to two decimals.
        Assert.True(v.z > 10f && v.y > 0f && v.x == 0f, v.ToString());
        Assert.Equal(0.5f * v.z, v.y, 2);
        // The ball's own ray finds the point target; the stand-in's Physics.RaycastAll answers nothing, so its find is handed on as the ray would.
        main.aFootballBackGroundManager.pointTarget.Hit(false, ball.luckyType);
        Assert.Equal(1973f, sys.Score);
        Assert.Equal(1, sys.Combo);

        // The next ball is ready once the goal flag clears and the shadow shows again; a trigger
        // tagged "balldeadline" on the second kick counts a miss and breaks the combo.
        Assert.True(Engine.RunUntil(() => !sys.IsGoal && ball.shadowObject.activeSelf, 300, 1f / 60f));
        Swipe(360, 100, 740, 15);
        var line = new GameObject("deadline").AddComponent<BoxCollider>();
        line.tag = "balldeadline";
        ball.gameObject.SendMessage("OnTriggerEnter", line);
        Assert.True(sys.IsMiss);
        Assert.Equal(0, sys.Combo);
        PlayToResult(main, sys);
    }

    [Fact]
    public void Job29_Bowling_AThrowFromTheArmRollsTheBallAndSevenFallenPinsScoreSevenHundred()
    {
        var (main, sys) = Start<BowlingMainGame, BowlingGameSystem>(CommonDefine.Game.Bowling, "Bowling", (m, s) =>
        {
            // The drag helper, the catch arm with its UI camera, and the ball parented to the arm
            // set up a throw from the arm.
            At(m, "drag", Vector3.zero).gameObject.AddComponent<DragHelper>();
            var arm = At(m, "arm", Vector3.zero).gameObject.AddComponent<BowlingBallCatchArm>();
            arm.uiCamera = m.bowlingCamera.gameObject.AddComponent<Camera>();
            m.bowlingBall.transform.parent = arm.transform;
            m.bowlingBall.gameObject.AddComponent<Rigidbody>();
            m.bowlingBall.bowingBallLuckyA = new GameObject("luckyA");
            m.bowlingBall.bowingBallLuckyB = new GameObject("luckyB");
            m.bowlingBackground.feverAnimations = new string[4];
            // Ten pins stand in a row from z = -18 backward in steps of 0.3, on the -z side the
            // ball rolls toward.
            m.pins = Enumerable.Range(0, 10).Select(i => At(m, "pin" + i, new Vector3(0, 0, -18 - i * 0.3f))).ToArray();
            // One TempItemBox serves as both the bowling item box and the item manager's box.
            m.itemManager.itemBox = m.bowlingItemBox = At(m, "box", Vector3.zero).gameObject.AddComponent<TempItemBox>();
        });
        var ball = main.bowlingBall;
        Assert.True(Engine.RunUntil(() => main.IsPlaying, 200, 1f / 60f));
        Engine.RunFrames(2);

        Swipe(360, 300, 900, 10);

        Assert.True(ball.IsStart);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.z < 0f);
        // Seven pins are tipped 90° about x so they lie fallen, and a collision with a
        // "pin"-tagged collider tells the ball it has reached them.
        for (int i = 0; i < 7; i++) main.pins[i].rotation = Quaternion.Euler(90, 0, 0);
        var pinHit = new GameObject("pinHit") { tag = "pin" }.AddComponent<BoxCollider>();
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = pinHit });
        Assert.True(ball.IsProcessed);
        // Reaching the pins only marks the ball processed; the score arrives later, so the test
        // steps until it is non-zero.
        Assert.Equal(0f, sys.Score);

        Assert.True(Engine.RunUntil(() => sys.Score > 0f, 200, 1f / 60f));
        // Seven fallen pins give 700 points, no strike and a combo of 0, and the pins stand
        // upright again once scored.
        Assert.Equal(700f, sys.Score);
        Assert.False(sys.IsLastRoundStrike);
        Assert.Equal(0, sys.Combo);
        Assert.Equal(Quaternion.identity, main.pins[0].rotation);
        PlayToResult(main, sys);
    }
}
