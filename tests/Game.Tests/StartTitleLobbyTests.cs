/*
 * Runs the game's start-up in tests, from the first scene through the title's guest login into the
 * lobby. It also covers the lobby's pop-ups: country, login reward, attendance, first pick,
 * roulette, stamina, missions, invites and the marquee. The helpers build on each other. LogIn
 * runs the title until its login step stops with an exception. SignedIn clears that exception and
 * pushes the title on to the main menu. Lobby then builds the lobby's panels on top. All tests
 * share singletons (AccountManager, CSApi, SceneManager, GamePanelManager) and Engine.Exceptions,
 * so the constructor and Dispose reset shared state, and some tests null a singleton's instance
 * field by reflection to force a fresh one. Server replies arrive later, so most checks wait with
 * Until before asserting.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using History = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// xUnit runs tests of one collection one after another, which these need because they all share
/// singletons and the engine's exception list.
/// </summary>
[Collection("Engine")]
public class StartTitleLobbyTests : GameTestBase, IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before every test: accounts are emptied
    /// and the saved guest key is dropped. Country KR and language en-US are set because Job2 and
    /// the language test assert exactly these starting values.
    /// </summary>
    public StartTitleLobbyTests()
    {
        AccountManager.Instance.ClearAll();
        PlayerPrefs.DeleteKey("GalleTecSDK_GuestUID");
        PlayerPrefs.SetString("GalleTec_Country", "KR");
        GalleTec.Localization.SetLanguage("en-US");
    }

    /// <summary>
    /// Runs after every test so files written by a download or login do not carry into the next
    /// test.
    /// </summary>
    public void Dispose() { FreshDataFolder(); }

    #region Title and lobby
    // From a fresh data folder, runs the title's start button through the resource download until the login reply meets the encrypted equipment table.
    static Title LogIn()
    {
        // Starting from an empty data folder makes the resource download run in full; Job2 then
        // reads the equip1.ab file it writes.
        FreshDataFolder();
        var title = Build<Title>();
        // One tick lets the title run its start-up before the button is pressed.
        Engine.Tick();
        Click(title.start_Button);
        // The wait ends on the first recorded exception, not on a state, so callers must clear
        // Engine.Exceptions before asserting it is empty.
        Until(() => Engine.Exceptions.Count > 0, 2000);
        return title;
    }

    // The scene's GamePanelManager with its message pop-up, in place of the blank one made on demand.
    static GamePanelManager Panels()
    {
        // Destroying the instance already there lets Build make the scene's manager, so later code
        // reaching Instance gets the one with message_Panel.
        UnityEngine.Object.DestroyImmediate(GamePanelManager.Instance.gameObject);
        return Build<GamePanelManager>();
    }

    // The title's own steps after the login, up to its change to the lobby scene, and the scene's panel manager: the title goes on from the refused login once CSApi lets go of its reply, as a scene change does.
    static void SignedIn()
    {
        var title = LogIn();
        // The login's exception is cleared first, so later Assert.Empty checks see only what
        // happens after sign-in.
        Engine.Exceptions.Clear();
        CSApi.Instance.StopAll();
        // NextState is invoked by reflection to advance the title's state machine past the stalled
        // login step.
        typeof(Title).GetMethod("NextState", Any).Invoke(title, null);
        Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu);
        // One tick after the scene change lets the main menu start before the panel manager is
        // rebuilt.
        Engine.Tick();
        Panels();
    }

    // The lobby scene's objects: the lobby panel group holds the top bar.
    static MainLobby Lobby()
    {
        SignedIn();
        // The character info gets exactly one unlocked character, id 1, so the lobby starts with a
        // character to show.
        CSApi.Instance.GetCharacterInfo().characters = new[] { new CSApi.Character { id = 1, isUnlocked = true } };
        var lobby = Build<MainLobby>(3);
        lobby.PopConfirmCountry = Panel<PopPanel_ConfirmCountry>(2);
        lobby.PopLoginReward = Panel<PopPanel_LoginReward>(2);
        // Typing the top panel as Top and making it the group's only panel lets the lobby's panel
        // manager bring it in; Job4 and the marquee test wait for its IsIn.
        lobby.mTopPanel.type = PanelType.Top;
        lobby.LobbyPanelManager.gamePanels = new GamePanel[] { lobby.mTopPanel };
        return lobby;
    }
    #endregion

    [Fact]
    public void Job1_Start_InitializeOpensTheLogoSceneAndAsyncChangesGoThroughLoading()
    {
        // The count is taken first so the wait below notices any new load, whatever earlier tests
        // loaded.
        int before = History.LoadedHistory.Count;
        Make<Initialize>();
        Until(() => History.LoadedHistory.Count > before, 10);
        Assert.Equal("GalleTecLogo", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.GalleTecLogo, SceneManager.Instance.CurrentScene);

        // An async change records the Loading scene as the last load, while CurrentScene already
        // reads Title and PrevScene keeps the logo scene.
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
        Until(() => History.LoadedHistory.Count > before + 1, 10);
        Assert.Equal("Loading", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.Title, SceneManager.Instance.CurrentScene);
        Assert.Equal(SceneManager.Scene.GalleTecLogo, SceneManager.Instance.PrevScene);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Archery loads a scene of the same name. Boxing loads nothing: the null marks it, and
    /// CurrentScene must stay Initialize.
    /// </summary>
    [Theory]
    [InlineData(CommonDefine.Game.Archery, "Archery")]
    [InlineData(CommonDefine.Game.Boxing, null)]
    public void SceneManager_GameScenesLoadByNameAndUnregisteredOnesAreIgnored(CommonDefine.Game game, string scene)
    {
        var manager = SceneManager.Instance;
        int before = History.LoadedHistory.Count;
        manager.ChangeGameScene(game);
        Engine.Tick();
        // A missing new load maps to null, so one assertion covers both cases.
        Assert.Equal(scene, History.LoadedHistory.Count > before ? History.LoadedHistory.Last() : null);
        // For "Archery", Enum.Parse gives SceneManager.Scene.Archery as the expected current
        // scene; for null the scene must not have moved from Initialize.
        Assert.Equal(scene == null ? SceneManager.Scene.Initialize : (SceneManager.Scene)Enum.Parse(typeof(SceneManager.Scene), scene), manager.CurrentScene);
        if (scene != null) Assert.Equal(game, manager.GetCurrentSceneGame());
    }

    [Fact]
    public void Job2_Title_StartButtonLogsTheGuestInUpToTheEncryptedTables()
    {
        var title = LogIn();
        // A version above zero and the table's text in equip1.ab show the download finished before
        // the login.
        Assert.True(ResourceManager.Instance.ResourceVersion > 0);
        Assert.Contains("ball BasketBallEquipment", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "equip1.ab")));
        var error = Assert.Single(Engine.Exceptions);
        Assert.IsType<NotSupportedException>(error);
        Assert.Contains("encrypted", error.Message);
        // The title's private state info is read by reflection to prove the state machine stopped
        // inside its Login step, not before it.
        var state = typeof(Title).GetField("m_currentStateInfo", Any).GetValue(title);
        Assert.Equal("Login", ((Delegate)state.GetType().GetField("startFunction").GetValue(state)).Method.Name);
        Assert.Equal("Player", AccountManager.Instance.Name);
        Assert.Equal("KR", AccountManager.Instance.Country);
        Assert.True(AccountManager.Instance.IsFirstLogin);
        Assert.True(AccountManager.Instance.GameMoney > 0);
        // Equal amounts mean the first-login gift was the only money added.
        Assert.Equal(AccountManager.Instance.FirstLoginGameMoney, AccountManager.Instance.GameMoney);
        // Assert.Same needs the very same object, so the last used character must be the one filed
        // for the current game.
        Assert.Same(CSApi.Instance.GetCurrentInfo().lastUsedChar, CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame]);

        // The guest comes back the next day: the login files the day's attendance, which the attendance pop-up shows.
        NextDay(AccountManager.Instance.UID);
        // Destroying the title and nulling CSApi's instance makes the second login build a new
        // client that must ask the server again, not reuse the first reply.
        UnityEngine.Object.DestroyImmediate(title.gameObject);
        typeof(CSApi).GetField("m_instance", Any).SetValue(null, null);
        Engine.Exceptions.Clear();
        LogIn();
        Assert.False(AccountManager.Instance.IsFirstLogin);
        UiRoot();
        var attendance = Panel<UIPopupPanelDailyReward>(1);
        // Seven slots are built, one per day, each with the children the pop-up looks up by name.
        attendance.reward_Objs = Enumerable.Range(0, 7).Select(i => DailyRewardSlot()).ToArray();
        UIPopupPanelManager.PlayPopup(attendance);
        Assert.Equal("reward_get_1", attendance.state_Label.text);
        Assert.Equal("DailyReward_EffectInfo", attendance.next_Label.text);
        // The first slot holds today's stamp: its count reads 100 in N0 format and its animation
        // plays.
        Assert.Equal(100.ToString("N0"), attendance.reward_Objs[0].transform.Find("Count_Label").GetComponent<UILabel>().text);
        Assert.True(attendance.reward_Objs[0].GetComponent<Animation>().isPlaying);
    }

    // One day of the attendance pop-up: its animation, stamp, icon and labels.
    static GameObject DailyRewardSlot()
    {
        var slot = new GameObject("day");
        // The clip is named get, and the children carry the names the pop-up finds them by;
        // Count_Label is looked up by that name in Job2.
        slot.AddComponent<Animation>().clip = new AnimationClip { name = "get" };
        Child(slot.transform, "Get");
        Child(slot.transform, "Icon").AddComponent<UISprite>();
        foreach (var label in new[] { "Type_Label", "Count_Label" }) Child(slot.transform, label).AddComponent<UILabel>();
        return slot;
    }

    [Fact]
    public void Job3_Country_ConfirmingACountrySendsItAndTheAccountTakesIt()
    {
        var lobby = Lobby();
        var confirm = (PopPanel_ConfirmCountry)lobby.PopConfirmCountry;
        var picker = Panel<PopPanel_SelectCountry>(2);
        lobby.PopSelectCountry = picker;
        // One row is added as the list's template, and linking it to the confirm pop-up makes a
        // clicked row open that pop-up.
        var row = Fill(picker.Country_obj.AddComponent<CountryControl>(), 1);
        row.mConfirmCountry = confirm;
        // Putting the label under the row keeps it inside the row's object tree, where the grid
        // lookup below finds rows and reads their labels.
        row.CountryName_Label.transform.parent = row.transform;
        Engine.Tick();
        lobby.ShowSelectCountry();
        Engine.Tick();
        var rows = picker.CountryList_Grid.GetComponentsInChildren<CountryControl>();
        // The list is alphabetical, so rows[1] is Japan and the account must end with JP.
        Assert.Equal(new[] { "China", "Japan", "Korea", "Taiwan", "United States" }, rows.Select(r => r.CountryName_Label.text));
        Click(rows[1].gameObject);
        Engine.Tick();
        Click(confirm.Confirm_btn);
        // The confirm pop-up closes at once on the click. The country changes only when the server
        // answers, which the wait covers, and the message panel is shown after that.
        Assert.False(confirm.IsIn);
        Until(() => AccountManager.Instance.Country == "JP");
        Assert.Equal(GamePanelManager.Instance.message_Panel, GamePanelManager.Instance.CurrentPopPanel);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Job4_Lobby_HomeTopBarShowsTheAccountsMoneyGemsAndLevel()
    {
        var lobby = Lobby();
        // The top bar slides in over several ticks, so the labels are read only once IsIn holds.
        Until(() => lobby.mTopPanel.IsIn, 300);
        // Money and gems use N0 grouping; the level is shown as a plain number.
        Assert.Equal(AccountManager.Instance.GameMoney.ToString("N0"), lobby.mTopPanel.Money_Label.text);
        Assert.Equal(AccountManager.Instance.Cash.ToString("N0"), lobby.mTopPanel.Dimon_Label.text);
        Assert.Equal(AccountManager.Instance.Level.ToString(), lobby.mTopPanel.LV_Label.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LobbyAfterAGame_ALevelUpRankUpAndUnlockedSportShowTheirPopUps()
    {
        // The game's 12000 experience takes level 1 to 16 on the server's 100-a-level curve, past 5, where Archery unlocks.
        Download();
        SignInAndStart(CommonDefine.Game.BasketBall);
        // The friend has a basketball score of 10, so the player's game lifts them past Lee and
        // the rank-up pop-up names Lee.
        FriendManager.Instance.AddGameFriend("f1", new GameFriendInfo("f1", "", "Lee", "", "KR", true, 3, 10, 10, 0, 0, 0, 0, 0f, 0, 0, 0, true, false, 0, 0));
        FriendManager.Instance.SetGameFriendSportScore(CommonDefine.Game.BasketBall, "f1", 10, 10);
        var (main, sys) = BasketBallScene();
        WaitForPlay(main);
        var ball = main.basketBallManager.NextBasketBall.gameObject;
        // Hitting goalline1 and then goalline2, then leaving the detector's trigger, is the order
        // of events that counts a goal.
        foreach (var line in new[] { "goalline1", "goalline2" })
            ball.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject(line) { tag = line }.AddComponent<BoxCollider>() });
        new GameObject("detector").AddComponent<BasketBallGoalDetector>().gameObject.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());
        PlayToResult(main, sys);
        // Confirming the result moves the game to the EndGame scene; the test then returns to the
        // main menu by hand.
        main.mPopPanel_GameResult.OnClickFunction(main.mPopPanel_GameResult.Confirm_btn);
        Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.EndGame, 60);
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
        Engine.Tick();
        UiRoot();
        var lobby = Build<MainLobby>(3);
        // The level-up pop-up needs an Animation on Center1 to play its opening.
        lobby.mPopLevelup.Center1.AddComponent<Animation>();
        Engine.Tick();

        Assert.Equal("LV 16", lobby.mPopLevelup.Lv_Label.text);
        Assert.True(lobby.mPopSportUnlock.gameObject.activeSelf);
        Assert.Equal("5", lobby.mPopSportUnlock.labelLevel.text);
        Assert.Equal(SpriteNames.GetSportIcon(CommonDefine.Game.Archery), lobby.mPopSportUnlock.spriteSport.spriteName);
        Assert.Equal("1", lobby.mPopSportRankUp.rankUpSlot.labelRank.text);
        Assert.Equal("Lee", lobby.mPopSportRankUp.friendRankUpSlot.labelName.text);
        // Why() supplies the failure message, so a failing run shows the recorded exceptions.
        Assert.True(Engine.Exceptions.Count == 0, Why());
    }

    [Fact]
    public void SignIn_TheSportSelectOpensStraightAfterWithTheServersScores()
    {
        // Another player's bowling game this week: bowling, on the page the select opens at, gets a top row. The app starts afresh (no game played, no mission known).
        typeof(GameData).GetField("m_instance", Any).SetValue(null, null);
        typeof(ChallengeManager).GetField("m_instace", Any).SetValue(null, null);
        SignIn();
        // StartGame returns the token FinishGame needs; the finished bowling game of 500 becomes
        // the week's score that the rankings return.
        int token = StartGame(CommonDefine.Game.Bowling, CommonDefine.GameSportLeague.Beginner);
        Call(cb => CSApi.Instance.FinishGame(token, CommonDefine.Game.Bowling, CommonDefine.GameSportLeague.Beginner, 500, 0, 0, new string[0], false, "", 0, cb));
        // Signing in again runs the title's ranking step after the game, so the select pop-up sees
        // the bowling score.
        SignedIn();
        UiRoot();
        var menu = Panel<Mainmenu>(1);
        var select = Panel<UIPopupPanelSportSelect>();
        // Menu and select are linked both ways because each calls back into the other.
        menu.uiPopupPanelSportSelect = select;
        select.mainMenu = menu;
        var button = Fill(select.sport_Obj.AddComponent<SportSelectSportButton>());
        select.sport_Obj.AddComponent<Animation>();
        // The slot's top three as the scene holds them: crown and flag, photo and the picture that loads the profile.
        button.country_Transforms = Enumerable.Range(0, 3).Select(i => Child(button, "Country" + i).transform).ToArray();
        foreach (var row in button.country_Transforms)
        {
            Child(Child(row, "Flag").transform, "Rank").AddComponent<UISprite>();
            Child(row.Find("Flag"), "Icon").AddComponent<UITexture>();
            Child(Child(row, "ProfilePic").transform, "Photo");
            Child(row.Find("ProfilePic"), "Default").AddComponent<LoadProfile>();
        }
        // These backgrounds are used as sprites, so each needs a UISprite before the menu opens.
        foreach (var sprite in new[] { select.play_Background, menu.GameStartBackGround, menu.ConsumerItemStartBackGround }) sprite.AddComponent<UISprite>();
        var missions = menu.uiPopupPanelNewMission;
        missions.missionInfo1 = Fill(Child(missions, "1").AddComponent<NewMissionSlotInfo>());
        missions.missionInfo2 = Fill(Child(missions, "2").AddComponent<NewMissionSlotInfo>());
        missions.missionInfo3 = Fill(Child(missions, "3").AddComponent<NewMissionSlotInfo>());
        // Activating the menu starts its opening sequence, which opens the sport select and the
        // mission, reward and invite pop-ups.
        menu.gameObject.SetActive(true);
        Until(() => select.gameObject.activeSelf && select.score_Label.text.Length > 0, 300);
        // The day's missions, new to the player, open on the first lobby (a game count divisible by three).
        Assert.True(missions.gameObject.activeSelf && missions.missionInfo3.gameObject.activeSelf);
        // Beside it, once: the first reward and the invite of a player not logged in to Facebook.
        Assert.True(menu.uiPopupPanelFirstReward.gameObject.activeSelf && menu.uiPopupPanelInvite.gameObject.activeSelf);
        // From the rankings that the title's ranking step loads: the week's leader in bowling, and the new player's score in basketball, where the carousel settles; the character beside it stops at the encrypted character table.
        Assert.Equal("Country_CrownNO1_icon", select.sport_Grid.transform.Find("1/Country0/Flag/Rank").GetComponent<UISprite>().spriteName);
        Assert.Equal("0", select.score_Label.text);
        // Only the encrypted-table failures are allowed, so any other exception fails the test.
        Assert.All(Engine.Exceptions, e => Assert.Contains("encrypted", e.Message));
    }

    [Fact]
    public void FirstSelect_ANewPlayersPickIsSetOnTheServerAndTheLobbyOpens()
    {
        SignedIn();
        var lobby = Build<MainLobby>(3);
        lobby.mTopPanel.type = PanelType.Top;
        lobby.LobbyPanelManager.gamePanels = new GamePanel[] { lobby.mTopPanel };
        var first = lobby.PanelFirstSelect;
        // Two selections are built; clicking the second picks the character checked below.
        first.selections = new[] { Build<CharacterSelection>(), Build<CharacterSelection>() };
        lobby.FirstSelectPanelManager.gamePanels = new GamePanel[] { first };
        Engine.Tick();
        // The first tick brings in the first-select panel with the tutorial teaching; the second
        // lets the selections finish setting up before the click.
        Assert.True(first.IsIn && lobby.PopTutorial.IsTeaching);
        Engine.Tick();

        Click(first.selections[1].gameObject);
        Until(() => lobby.mTopPanel.IsIn, 600);
        // The pick is written on the server as the dart character with id 1002, and the lobby's
        // top bar then comes in.
        Assert.Equal(1002, CSApi.Instance.GetCurrentInfo().currentChar[(int)CommonDefine.Game.Dart].id);
        Assert.False(lobby.PopTutorial.IsTeaching);
    }

    [Fact]
    public void Job5_LoginReward_ClaimingTodaysStampAddsTheDaysGold()
    {
        var lobby = Lobby();
        var popup = (PopPanel_LoginReward)lobby.PopLoginReward;
        popup.reward_Script = Enumerable.Range(0, 7).Select(i => Build<LoginRewardOneSlot>()).ToArray();
        int money = AccountManager.Instance.GameMoney;
        // The reward must be claimable before opening, or the gain checked below would never come.
        Assert.True(CSApi.Instance.GetLoginRewardInfo().canGetReward);
        lobby.ShowLoginReward();
        Until(() => AccountManager.Instance.GameMoney != money);
        // The gain must equal the server's giveAmount exactly, and the flag then turns false so
        // the same day cannot be claimed twice.
        Assert.Equal(money + CSApi.Instance.GetGetLoginBonus().giveAmount, AccountManager.Instance.GameMoney);
        Assert.False(CSApi.Instance.GetLoginRewardInfo().canGetReward);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoginReward_AClaimTheServerRefusesShowsTheCloseButton()
    {
        var lobby = Lobby();
        var popup = (PopPanel_LoginReward)lobby.PopLoginReward;
        popup.reward_Script = Enumerable.Range(0, 7).Select(i => Build<LoginRewardOneSlot>()).ToArray();
        // Today's stamp was claimed elsewhere; the lobby still shows it claimable.
        Call(cb => CSApi.Instance.GetLoginBonus(cb));
        CSApi.Instance.GetLoginRewardInfo().canGetReward = true;
        lobby.ShowLoginReward();
        // A refused claim must leave the pop-up closable; the test passes once closeButton_Obj is
        // active within the wait.
        Until(() => popup.closeButton_Obj.activeSelf, 300);
    }

    [Fact]
    public void LanguageSelect_TheConfirmedChoiceIsSetAndTheTitleReloads()
    {
        var panels = Panels();
        var popup = Panel<PopPanel_LanguageSelect>(2);
        panels.PlayPopup(popup);
        Engine.Tick();
        Click(popup.toggle_jaJP.gameObject);
        Assert.True(popup.toggle_jaJP.isChecked);
        Assert.False(popup.toggle_enUS.isChecked);
        // Checking a toggle changes nothing yet; the language is only set after the confirm
        // message is accepted.
        Assert.Equal("en-US", GalleTec.Localization.GetLanguage());

        Click(popup.btn_Ok);
        Assert.Equal(panels.message_Panel, panels.CurrentPopPanel);
        // Accepting the message sets ja-JP and reloads the title through the Loading scene.
        Click(panels.message_Panel.ok_Btn);
        Engine.Tick();
        Assert.Equal("ja-JP", GalleTec.Localization.GetLanguage());
        Assert.Equal("Loading", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.Title, SceneManager.Instance.CurrentScene);
    }

    [Theory]
    [InlineData(3, 5, 10f, 11f, "4", true)]
    [InlineData(3, 5, 10f, 311f, "5", false)]
    [InlineData(7, 5, 10f, 311f, "7", false)]
    public void TopBar_StaminaRefillsOnceAnIntervalUpToTheMax(int stamina, int max, float remain, float wait, string shown, bool clock)
    {
        // With a 300-second interval, 3 of 5 with 10 seconds left gains one after 11 seconds and
        // shows 4. The clock keeps running, with (10 - 11 + 300) % 300 = 299 left. After 311
        // seconds, refills at 10 and 310 reach the maximum of 5 and the clock hides. A count of 7,
        // already above the maximum of 5, stays 7 with no clock.
        CommonDefine.ContentsDefine.i32StaminaRecoverySec = 300;
        AccountManager.Instance.SetMaxStaminaCount(max);
        AccountManager.Instance.SetStamina(stamina, remain);
        var bar = Build<UIPopupPanelTopBar>();
        bar.In();
        Engine.Tick(wait);
        Assert.Equal(shown, bar.labelStamina.text);
        Assert.Equal(clock, bar.staminaClockObject.activeSelf);
        if (clock) Assert.Equal((remain - wait % 300 + 300) % 300, AccountManager.Instance.StaminaRemainTime, 1);
    }

    [Fact]
    public void DailyRollBonus_TheFreeSpinPaysTheServersPrizeOnce()
    {
        SignedIn();
        // The roulette info comes from the sign-in's server calls, so the pop-up is built only
        // once it is there.
        Until(() => CSApi.Instance.GetRouletteInfo() != null);
        var popup = Panel<PopPanle_DailyRollBonus>(2);
        // Click needs a collider on each button.
        foreach (var button in new[] { popup.Spin_Btn, popup.List_Btn, popup.ChangeTab_Btn }) button.AddComponent<BoxCollider>();
        for (int i = 0; i < popup.RewardRoll_obj.Length; i++)
            Fill(popup.RewardRoll_obj[i].AddComponent<RollReward>(), 1).mRewardType = Enumerable.Range(0, 5).Select(n => new GameObject("type" + n)).ToArray();
        popup.mRobotControl.gameObject.AddComponent<Animation>();
        popup.mRobotControl.mPopPanel_Daily = popup;
        GamePanelManager.Instance.PlayPopup(popup);
        Engine.Tick();
        int money = AccountManager.Instance.GameMoney;

        Click(popup.Spin_Btn);
        Until(() => AccountManager.Instance.GameMoney != money);
        var prize = CSApi.Instance.GetRouletteResult();
        // A type 1 prize is the one the test sees paid into game money.
        Assert.Equal(1, prize.Type);
        Assert.Equal(money + prize.GiveAmount, AccountManager.Instance.GameMoney);

        // The second spin waits 30 frames and must leave the money unchanged, since the free spin
        // pays only once.
        Click(popup.Spin_Btn);
        Engine.RunFrames(30);
        Assert.Equal(money + prize.GiveAmount, AccountManager.Instance.GameMoney);
    }

    [Fact]
    public void StaminaInfo_BuyingMoreMaximumStaminaPaysItsGemsAfterTheConfirmation()
    {
        SignedIn();
        UiRoot();
        // The existing message box manager is replaced by a built one, so the confirmation box has
        // its OK and cancel buttons.
        UnityEngine.Object.DestroyImmediate(MessageBoxManager.Instance.gameObject);
        var box = Build<MessageBoxManager>(3).messageBox;
        box.btnOk.AddComponent<BoxCollider>();
        box.btnCancel.AddComponent<BoxCollider>();
        var info = Build<UIPopupPanelStaminaInfo>();
        int max = AccountManager.Instance.MaxStaminaCount, cash = AccountManager.Instance.Cash;
        Engine.Tick();
        Assert.Equal(CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost.ToString("N0"), info.price_Label.text);

        Click(info.btnBuy);
        // The box must open before any payment; the gems are taken only after OK.
        Assert.True(box.gameObject.activeSelf);
        Click(box.btnOk);
        Until(() => AccountManager.Instance.MaxStaminaCount != max);
        // One purchase adds exactly one to the maximum and takes exactly the configured gem cost.
        Assert.Equal(max + 1, AccountManager.Instance.MaxStaminaCount);
        Assert.Equal(cash - CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost, AccountManager.Instance.Cash);
    }

    [Fact]
    public void Missions_TheLoginBringsTheDaysThreeMissionsAndAWonMissionIsPaidOnce()
    {
        FieldInfo challenges = typeof(ChallengeManager).GetField("m_instace", Any);
        // Nulling the instance makes the sign-in load missions from the server instead of keeping
        // older ones.
        challenges.SetValue(null, null);
        SignedIn();
        var missions = ChallengeManager.Instance.GetChallengeMissionlsit();
        Assert.Equal(new[] { CommonDefine.ChallengeMissionGrade.MissionGrade_1, CommonDefine.ChallengeMissionGrade.MissionGrade_2, CommonDefine.ChallengeMissionGrade.MissionGrade_3 }, missions.Select(m => m.MissionGrade));
        var mission = missions[1];
        // The middle mission starts in progress, and two games beating its score by one are
        // finished against it.
        Assert.Equal(CommonDefine.ChallengeMissionState.Ing, mission.MissionState);
        int money = AccountManager.Instance.GameMoney;

        for (int i = 0; i < 2; i++)
        {
            int token = StartGame(mission.SportType, CommonDefine.GameSportLeague.Beginner);
            Call(cb => CSApi.Instance.FinishGameChallenge(token, mission.SportType, mission.Score + 1, 0, 0, new string[0], false, "", 0, CommonDefine.ChallengeType.Mission, mission.ID, "", cb));
        }
        // The manager is reset again so the next sign-in reloads the missions and pays the win.
        challenges.SetValue(null, null);
        SignedIn();
        // Only one RewardAmount is added despite two winning games, and the mission reads
        // Completed.
        Assert.Equal(money + mission.RewardAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(CommonDefine.ChallengeMissionState.Completed, ChallengeManager.Instance.GetChallengeMissionlsit()[1].MissionState);
    }

    [Fact]
    public void Invite_FriendsInvitedAddUpInTheInvitePopupBesideTheLoginsRewardRows()
    {
        SignedIn();
        AccountManager.Instance.SetTutorial(500);
        var popup = Panel<UIPopupPanelInvite>();
        popup.scrollView = popup.gameObject.AddComponent<UIScrollView>();
        Fill(popup.reward_Obj.AddComponent<InviteRewardSlot>());
        // Invites of 3 and 2 friends add up to the 5 shown in the pop-up.
        Call(cb => CSApi.Instance.RecommendToFriend(3, cb, null));
        Call(cb => CSApi.Instance.RecommendToFriend(2, cb, null));

        popup.In();

        Assert.Equal("5", popup.labelInviteNum.text);
        // The reward rows come from the login's reward data, not from the invites, so they read 1,
        // 5 and 10.
        Assert.Equal(new[] { "1", "5", "10" }, popup.uiGrid.GetComponentsInChildren<InviteRewardSlot>().Select(r => r.friend_Label.text));
    }

    [Fact]
    public void Marquee_TheLobbysTickerShowsASportsTopPlayerOnceSomeoneHasScored()
    {
        var lobby = Lobby();
        int token = StartGame(CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner);
        Call(cb => CSApi.Instance.FinishGame(token, CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner, 500, 0, 0, new string[0], false, "", 0, cb));
        Until(() => lobby.mTopPanel.IsIn, 300);
        // Game time moves 301 seconds ahead so the lobby's timed updates run before the label is
        // awaited.
        Engine.Tick(301f);
        Until(() => lobby.mTopPanel.marquee_Label.text.Length > 0, 300);
        // The ticker text begins with the top-scorer entry, which appears once someone has a
        // score, here the dart game of 500.
        Assert.StartsWith("marquee_scoreno1", lobby.mTopPanel.marquee_Label.text);
        Assert.True(lobby.mTopPanel.marquee_Label.gameObject.activeSelf);
    }
}
