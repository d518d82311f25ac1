/*
 * Runs a round of the plain Temp sport from its ready pop-up through pause, time up and the result
 * screen, and checks the fever, lucky, character skill, pause and item box rules. Round tests set
 * the sport up with SignInAndStart or Prepare before BuildSportScene. The scene goes active only
 * at the end of that call, and its game code reads the prepared data from then on. The fever and
 * lucky tests use bare components made with Make and need neither scene nor server.
 */
using UnityEngine;
using Xunit;

public class InGameTests : GameTestBase
{
    [Fact]
    public void Job24_InGame_PauseResumeTimeUpFinishAndResult()
    {
        SignInAndStart(CommonDefine.Game.ClayShooting);
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        WaitForPlay(main);
        Assert.Equal(GameBase.GameState.Play, main.CurrentGameState);
        Assert.Equal(60f, main.LimitTime);

        Engine.RunFrames(60);
        main.mPopInGameUI.OnClickFunction(main.mPopInGameUI.Pause_btn);
        Assert.True(main.IsPaused && main.mPopPanel_Pause.IsIn);
        float paused = main.CurrentTime;
        Engine.RunFrames(60);
        Assert.Equal(paused, main.CurrentTime);
        main.mPopPanel_Pause.OnClickFunction(main.mPopPanel_Pause.Continue_btn);
        Assert.True(main.IsPlaying && !main.mPopPanel_Pause.IsIn);

        // Steps 0.1 s frames until the result screen settles, then checks that the finish reply
        // paid exactly the round's TotalGameMoney.
        PlayToResult(main, sys);
        Assert.True(AccountManager.Instance.IsLastGameLevelUp);
        Assert.Equal(AccountManager.Instance.Level.ToString(), main.mPopPanel_GameResult.Lv_Label.text);
    }

    [Fact]
    public void FinishRefused_TheRoundLeavesForTheLobby()
    {
        SignInAndStart(CommonDefine.Game.ClayShooting);
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        WaitForPlay(main);
        // A stale token: the server refuses the wheel's offer and the finish of this round.
        GameData.Instance.PlayGame(GameData.Instance.GameToken + 1);
        // With 0.1 s frames the 60 s round can run out within 3000 frames; it must end in Exit,
        // not Finish.
        Assert.True(Engine.RunUntil(() => main.CurrentGameState == GameBase.GameState.Exit, 3000, 0.1f, 1), Why());
    }

    /// <summary>
    /// Four levels, entered at 0, 3, 6 and 9 points. The drain is 1 point a second, against the
    /// scene's 0.01, so whole points go within seconds.
    /// </summary>
    static FeverSystem Fever()
    {
        var fever = Make<FeverSystem>();
        fever.oneAddPoint = new[] { 1f, 1f, 1f, 1f };
        fever.feverTerm = new[] { 0f, 3f, 6f, 9f };
        fever.decreaseGaugeInSecond = new[] { 1f, 1f, 1f, 1f };
        fever.feverBonusScore = new[] { 1f, 1.5f, 2f, 3f };
        return fever;
    }

    [Fact]
    public void Fever_EachHitAddsOnePointRaisedByTheGaugeBonusAndTheLevelFollowsTheTerms()
    {
        var fever = Fever();
        // A 0.5 bonus makes each hit worth 1.5, so four hits give 6 points. That reaches the 6
        // term but not 9: level 2, not max, with feverBonusScore[2] = 2.
        fever.AddFeverGaugeBonus(0.5f);
        for (int i = 0; i < 4; i++) fever.AddFeverPoint();
        Assert.Equal(2, fever.CurrentFever);
        Assert.False(fever.IsMaxFever);
        Assert.Equal(2f, fever.CurrentScoreBonus);
    }

    [Fact]
    public void Fever_GaugeDrainsFromTheLastGainAndTheLevelDropsOnlyWhenItIsEmpty()
    {
        var fever = Fever();
        // Four points pass the 3 term: level 1. Two seconds drain 2, leaving 2 points of the last
        // term's 9, yet the level holds. 4.5 s more empties the gauge, and only then does the
        // level fall to 0.
        fever.AddFeverPoints(4);
        fever.UpdateTime(2f);
        Assert.Equal(1, fever.CurrentFever);
        Assert.Equal(2f / 9f, fever.FeverGauge, 3);
        fever.UpdateTime(4.5f);
        Assert.Equal(0, fever.CurrentFever);
        Assert.Equal(0f, fever.FeverGauge);
    }

    [Fact]
    public void Lucky_DueEveryLuckyCountUpdatesCountingFromOne()
    {
        var lucky = Make<LuckySystem>();
        // The one entry is for Pro only and is due every third count. TypeA's create rate is 0 and
        // TypeB's is 1, so TypeB is the type made. Beginner, with no entry, is never due and pays
        // 0.
        lucky.luckyInfo = new[] { new LuckySystem.LuckyInfo { sportLeague = CommonDefine.GameSportLeague.Pro, luckyCount = 3,
            luckyItemInfo = new[] { new LuckySystem.LuckyItemInfo { luckyType = LuckySystem.LuckyType.TypeA, bonusRate = 0.5f, createRate = 0f },
                                    new LuckySystem.LuckyItemInfo { luckyType = LuckySystem.LuckyType.TypeB, bonusRate = 2f, createRate = 1f } } } };
        lucky.InitLuckySystem(CommonDefine.GameSportLeague.Pro);
        foreach (bool d in new[] { false, true, false, false, true })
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
        // The coin skill gives 20 percent once its unlock level is reached. Prepare's character
        // has rank 1, so unlock level 1 gives 0.2 and unlock level 2 gives 0.
        Prepare(CommonDefine.Game.Dart, new CSApi.CharacterSkill(-1, "", "", 0, 1), new CSApi.CharacterSkill(1, "coin", "", 20, unlockLevel));
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        Engine.Tick();
        Assert.Equal(bonus, sys.GameMoneyBonus, 3);
        sys.AddCoin();
        Assert.Equal((int)(CommonDefine.one_coin_gamemoney * (1 + bonus)), sys.GameMoney);
        Assert.Equal((int)((0 / CommonDefine.score_gamemoney + CommonDefine.score_default_gamemoney) * (1 + bonus)), sys.ScoreGameMoney);
    }

    [Fact]
    public void CharacterSkill_ACertainCriticalHitAddsTheCritDamagePercentToTheDouble()
    {
        // A 100 percent critical chance makes the hit certain, and the 50 percent damage adds to
        // the double: 10 × (2 + 0.5) = 25.
        Prepare(CommonDefine.Game.Dart, new CSApi.CharacterSkill(6, "critical", "", 100, 1), new CSApi.CharacterSkill(7, "critical damage", "", 50, 1));
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        Assert.Equal(25f, (float)sys.CheckCri(10f, CommonDefine.Game.Dart));
    }

    [Theory]
    [InlineData(GameData.GameMode.Normal, GameBase.GameState.Pause)]
    [InlineData(GameData.GameMode.Guest, GameBase.GameState.Play)]
    public void Pause_OnlyARunningRoundOutsideGuestModePauses(GameData.GameMode mode, GameBase.GameState after)
    {
        Prepare(CommonDefine.Game.Dart);
        GameData.Instance.ChangeGameMode(mode);
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        WaitForPlay(main);
        // A second call does not resume: Normal stays paused, and Guest never pauses.
        sys.PauseGame();
        Assert.Equal(after, main.CurrentGameState);
        sys.PauseGame();
        Assert.Equal(after, main.CurrentGameState);
    }

    [Fact]
    public void ItemBox_HitByTheBallAppliesItsItemOnTheNextFrame()
    {
        Prepare(CommonDefine.Game.Dart);
        var (main, sys) = BuildSportScene<TempMainGame, TempGameSystem>("Temp");
        WaitForPlay(main);
        // The limit is still 60 right after the ball-tagged collider enters. The next frame adds
        // the box's 5 seconds and stops the box.
        main.tempItemBox.Play(main.CurrentTime);
        main.tempItemBox.SetItemType(CommonDefine.ItemType.AddTimeLimit);
        var ball = new GameObject("ball") { tag = "ball" }.AddComponent<SphereCollider>();
        main.tempItemBox.OnTriggerEnter(ball);
        Assert.Equal(60f, main.LimitTime);
        Engine.Tick();
        Assert.Equal(65f, main.LimitTime);
        Assert.False(main.tempItemBox.is_play());
    }
}
