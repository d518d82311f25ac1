using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using History = UnityEngine.SceneManagement.SceneManager;

[Collection("Engine")]
public class StartTitleLobbyTests : GameTestBase, IDisposable
{
    public StartTitleLobbyTests()
    {
        typeof(CSApi).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        AccountManager.Instance.ClearAll();
        PlayerPrefs.DeleteKey("GalleTecSDK_GuestUID");
        PlayerPrefs.SetString("GalleTec_Country", "KR");
        GalleTec.Localization.SetLanguage("en-US");
    }

    public void Dispose() { FreshDataFolder(); }

    #region Scene objects
    // Builds the component on an inactive object and gives each empty public object field a new object, as a scene would.
    static T Build<T>(int depth = 2) where T : Component { return (T)Build(typeof(T), depth, false); }

    static Component Build(Type type, int depth, bool isChild)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        var c = Fill(go.AddComponent(type), depth);
        if (!isChild || !(c is GamePanel)) go.SetActive(true);
        return c;
    }

    static T Add<T>(GameObject go, int depth = 1) where T : Component { return (T)Fill(go.AddComponent<T>(), depth); }

    static Component Fill(Component c, int depth)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType.IsArray && Part(f.FieldType.GetElementType()))
            {
                var a = f.GetValue(c) as Array;
                if (a == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else for (int i = 0; i < a.Length; i++) if (a.GetValue(i) as UnityEngine.Object == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name, depth), i);
            }
            else if (Part(f.FieldType) && f.GetValue(c) as UnityEngine.Object == null && (depth > 0 || f.FieldType == typeof(GameObject)))
                f.SetValue(c, Make(f.FieldType, f.Name, depth));
        }
        return c;
    }

    static T Panel<T>() where T : GamePanel { return (T)Build(typeof(T), 2, true); }

    static bool Part(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract); }

    static object Make(Type t, string name, int depth)
    {
        if (t == typeof(GameObject)) return new GameObject(name);
        if (t == typeof(Transform)) return new GameObject(name).transform;
        return Build(t, depth - 1, true);
    }

    static string Why() { return string.Join("\n", Engine.Exceptions.Select(e => e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", e.StackTrace.Split((char)10).Where(l => l.Contains("/src/")).Take(5)))); }

    static void Click(GameObject button) { UIEventListener.Get(button).OnClick(); }

    // From a fresh data folder, runs the title's start button through the resource download until the login reply meets the encrypted equipment table.
    static Title LogIn()
    {
        FreshDataFolder();
        var title = Build<Title>();
        Engine.Tick();
        Click(title.start_Button);
        Assert.True(RunUntil(() => Engine.Exceptions.Count > 0, 2000));
        return title;
    }

    // The scene's GamePanelManager with its message pop-up, in place of the blank one made on demand.
    static GamePanelManager Panels()
    {
        UnityEngine.Object.DestroyImmediate(GamePanelManager.Instance.gameObject);
        return Build<GamePanelManager>();
    }

    // The title's steps after the login (the roulette and month card queries, the change to the lobby scene) and the scene's panel manager.
    static void SignedIn()
    {
        LogIn();
        Engine.Exceptions.Clear();
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
        Engine.Tick();
        Panels();
        CSApi.Instance.GetRoulette(null);
        CSApi.Instance.MonthCardInfo(null);
    }

    // The lobby scene's objects: the lobby panel group holds the top bar.
    static MainLobby Lobby()
    {
        SignedIn();
        CSApi.Instance.GetCharacterInfo().characters = new[] { new CSApi.Character { id = 1, isUnlocked = true } };
        Engine.Exceptions.Clear();
        var lobby = Build<MainLobby>(3);
        lobby.PopConfirmCountry = Panel<PopPanel_ConfirmCountry>();
        lobby.PopLoginReward = Panel<PopPanel_LoginReward>();
        lobby.mTopPanel.type = PanelType.Top;
        lobby.LobbyPanelManager.gamePanels = new GamePanel[] { lobby.mTopPanel };
        return lobby;
    }
    #endregion

    [Fact]
    public void Job1_Start_InitializeOpensTheLogoSceneAndAsyncChangesGoThroughLoading()
    {
        int before = History.LoadedHistory.Count;
        Make<Initialize>();
        Assert.True(RunUntil(() => History.LoadedHistory.Count > before, 10));
        Assert.Equal("GalleTecLogo", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.GalleTecLogo, SceneManager.Instance.CurrentScene);

        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
        Assert.True(RunUntil(() => History.LoadedHistory.Count > before + 1, 10));
        Assert.Equal("Loading", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.Title, SceneManager.Instance.CurrentScene);
        Assert.Equal(SceneManager.Scene.GalleTecLogo, SceneManager.Instance.PrevScene);
    }

    [Theory]
    [InlineData(CommonDefine.Game.Archery, "Archery")]
    [InlineData(CommonDefine.Game.Curling, "Curling")]
    [InlineData(CommonDefine.Game.Boxing, null)]
    public void SceneManager_GameScenesLoadByNameAndUnregisteredOnesAreIgnored(CommonDefine.Game game, string scene)
    {
        var manager = SceneManager.Instance;
        int before = History.LoadedHistory.Count;
        manager.ChangeGameScene(game);
        Engine.Tick();
        Assert.Equal(scene, History.LoadedHistory.Count > before ? History.LoadedHistory.Last() : null);
        Assert.Equal(scene == null ? SceneManager.Scene.Initialize : (SceneManager.Scene)Enum.Parse(typeof(SceneManager.Scene), scene), manager.CurrentScene);
        if (scene != null) Assert.Equal(game, manager.GetCurrentSceneGame());
    }

    [Fact]
    public void Job2_Title_StartButtonLogsTheGuestInUpToTheEncryptedTables()
    {
        var title = LogIn();
        Assert.True(ResourceManager.Instance.ResourceVersion > 0);
        Assert.Contains("ball BasketBallEquipment", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "equip1.ab")));
        var error = Assert.Single(Engine.Exceptions);
        Assert.IsType<NotSupportedException>(error);
        Assert.Contains("encrypted", error.Message);
        var state = typeof(Title).GetField("m_currentStateInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(title);
        Assert.Equal("Login", ((Delegate)state.GetType().GetField("startFunction").GetValue(state)).Method.Name);
        Assert.Equal("Player", AccountManager.Instance.Name);
        Assert.Equal("KR", AccountManager.Instance.Country);
        Assert.True(AccountManager.Instance.IsFirstLogin);
        Assert.True(AccountManager.Instance.GameMoney > 0);
        Assert.Equal(AccountManager.Instance.FirstLoginGameMoney, AccountManager.Instance.GameMoney);
        Assert.Equal(7, CSApi.Instance.GetLoginRewardInfo().rewards.Length);
    }

    [Fact]
    public void Job3_Country_ConfirmingACountrySendsItAndTheAccountTakesIt()
    {
        var lobby = Lobby();
        var confirm = (PopPanel_ConfirmCountry)lobby.PopConfirmCountry;
        var picker = Panel<PopPanel_SelectCountry>();
        lobby.PopSelectCountry = picker;
        var row = Add<CountryControl>(picker.Country_obj);
        row.mConfirmCountry = confirm;
        row.CountryName_Label.transform.parent = row.transform;
        Engine.Tick();
        lobby.ShowSelectCountry();
        Engine.Tick();
        var rows = picker.CountryList_Grid.GetComponentsInChildren<CountryControl>();
        Assert.Equal(new[] { "China", "Japan", "Korea", "Taiwan", "United States" }, rows.Select(r => r.CountryName_Label.text));
        Click(rows[1].gameObject);
        Engine.Tick();
        Click(confirm.Confirm_btn);
        Assert.False(confirm.IsIn);
        Assert.True(RunUntil(() => AccountManager.Instance.Country == "JP"));
        Assert.Equal(GamePanelManager.Instance.message_Panel, GamePanelManager.Instance.CurrentPopPanel);
    }

    [Fact]
    public void Job4_Lobby_HomeTopBarShowsTheAccountsMoneyGemsAndLevel()
    {
        var lobby = Lobby();
        Assert.True(RunUntil(() => lobby.mTopPanel.IsIn, 300), Why());
        Assert.Equal(AccountManager.Instance.GameMoney.ToString("N0"), lobby.mTopPanel.Money_Label.text);
        Assert.Equal(AccountManager.Instance.Cash.ToString("N0"), lobby.mTopPanel.Dimon_Label.text);
        Assert.Equal(AccountManager.Instance.Level.ToString(), lobby.mTopPanel.LV_Label.text);
    }

    [Fact]
    public void LobbyAfterAGame_ALevelUpRankUpAndUnlockedSportShowTheirPopUps()
    {
        // An experience skill of -91% leaves 1080 of the game's 12000: the server's 100-a-level curve takes level 1 to 5, where Archery unlocks.
        InGameScene.SignInAndStart(CommonDefine.Game.BasketBall, new CSApi.CharacterSkill(2, "exp", "", -91, 0));
        FriendManager.Instance.AddGameFriend("f1", new GameFriendInfo("f1", "", "Lee", "", "KR", true, 3, 10, 10, 0, 0, 0, 0, 0f, 0, 0, 0, true, false, 0, 0));
        FriendManager.Instance.SetGameFriendSportScore(CommonDefine.Game.BasketBall, "f1", 10, 10);
        var (main, sys) = InGameScene.Build<BasketBallMainGame, BasketBallGameSystem>("BasketBall");
        Engine.Tick();
        var ball = new GameObject("ball") { tag = "ball" };
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BasketBall>();
        foreach (var line in new[] { "goalline1", "goalline2" })
            ball.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject(line) { tag = line }.AddComponent<BoxCollider>() });
        new GameObject("detector").AddComponent<BasketBallGoalDetector>().gameObject.SendMessage("OnTriggerExit", ball.AddComponent<SphereCollider>());
        Assert.True(Engine.RunUntil(() => main.mPopPanel_GameResult.IsIn, 2000, 0.1f, 1), Why());
        main.mPopPanel_GameResult.OnClickFunction(main.mPopPanel_GameResult.Confirm_btn);
        Assert.Equal(SceneManager.Scene.EndGame, SceneManager.Instance.CurrentScene);
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
        Engine.Tick();
        var camera = new GameObject("UI Root") { layer = LayerMask.NameToLayer("GUI") };
        camera.AddComponent<Camera>().orthographic = true;
        camera.AddComponent<UICamera>();
        Engine.Exceptions.Clear();
        var lobby = Build<MainLobby>(3);
        lobby.mPopLevelup.Center1.AddComponent<Animation>();
        Engine.Tick();

        Assert.Equal("LV 5", lobby.mPopLevelup.Lv_Label.text);
        Assert.True(lobby.PopSportUnlock.gameObject.activeSelf);
        Assert.Equal("5", lobby.PopSportUnlock.labelLevel.text);
        Assert.Equal(SpriteNames.GetSportIcon(CommonDefine.Game.Archery), lobby.PopSportUnlock.spriteSport.spriteName);
        Assert.Equal("1", lobby.PopSportRankUp.rankUpSlot.labelRank.text);
        Assert.Equal("Lee", lobby.PopSportRankUp.friendRankUpSlot.labelName.text);
    }

    [Fact]
    public void FirstSelect_ANewPlayersPickIsSetOnTheServerAndTheLobbyOpens()
    {
        SignedIn();
        var skills = new System.Collections.Generic.Dictionary<int, CSApi.CharacterSkill[]> { { 1, new[] { new CSApi.CharacterSkill() } } };
        CSApi.Instance.GetCharacterInfo().characters = new[] { 1001, 1002 }.Select(id => new CSApi.Character { id = id, skills = skills }).ToArray();
        var lobby = Build<MainLobby>(3);
        lobby.mTopPanel.type = PanelType.Top;
        lobby.LobbyPanelManager.gamePanels = new GamePanel[] { lobby.mTopPanel };
        var first = lobby.PanelFirstSelect;
        first.selections = new[] { Build<CharacterSelection>(), Build<CharacterSelection>() };
        lobby.FirstSelectPanelManager.gamePanels = new GamePanel[] { first };
        Engine.Tick();
        Assert.True(first.IsIn && lobby.PopTutorial.IsTeaching);
        Engine.Tick();

        Click(first.selections[0].gameObject);
        Assert.True(RunUntil(() => lobby.mTopPanel.IsIn, 600), Why());
        Assert.Equal(1001, CSApi.Instance.GetCurrentInfo().currentChar[(int)CommonDefine.Game.Dart].id);
        Assert.False(lobby.PopTutorial.IsTeaching);
    }

    [Fact]
    public void Job5_LoginReward_ClaimingTodaysStampAddsTheDaysGold()
    {
        var lobby = Lobby();
        var popup = (PopPanel_LoginReward)lobby.PopLoginReward;
        popup.reward_Script = Enumerable.Range(0, 7).Select(i => Build<LoginRewardOneSlot>()).ToArray();
        int money = AccountManager.Instance.GameMoney;
        Assert.True(CSApi.Instance.GetLoginRewardInfo().canGetReward);
        lobby.ShowLoginReward();
        Assert.True(RunUntil(() => AccountManager.Instance.GameMoney != money));
        Assert.Equal(money + CSApi.Instance.GetGetLoginBonus().giveAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(100, CSApi.Instance.GetGetLoginBonus().giveAmount);
        Assert.False(CSApi.Instance.GetLoginRewardInfo().canGetReward);
    }

    [Fact]
    public void LanguageSelect_TheConfirmedChoiceIsSetAndTheTitleReloads()
    {
        var panels = Panels();
        var popup = Panel<PopPanel_LanguageSelect>();
        panels.PlayPopup(popup);
        Engine.Tick();
        Click(popup.toggle_jaJP.gameObject);
        Assert.True(popup.toggle_jaJP.isChecked);
        Assert.False(popup.toggle_enUS.isChecked);
        Assert.Equal("en-US", GalleTec.Localization.GetLanguage());

        Click(popup.btn_Ok);
        Assert.Equal(panels.message_Panel, panels.CurrentPopPanel);
        Click(panels.message_Panel.ok_Btn);
        Engine.Tick();
        Assert.Equal("ja-JP", GalleTec.Localization.GetLanguage());
        Assert.Equal("Loading", History.LoadedHistory.Last());
        Assert.Equal(SceneManager.Scene.Title, SceneManager.Instance.CurrentScene);
    }

    [Theory]
    [InlineData(3, 5, 10f, 5f, "3", true)]
    [InlineData(3, 5, 10f, 11f, "4", true)]
    [InlineData(3, 5, 10f, 311f, "5", false)]
    [InlineData(7, 5, 10f, 311f, "7", false)]
    public void TopBar_StaminaRefillsOnceAnIntervalUpToTheMax(int stamina, int max, float remain, float wait, string shown, bool clock)
    {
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
        Assert.True(RunUntil(() => CSApi.Instance.GetRouletteInfo() != null), Why());
        Assert.Equal(2, CSApi.Instance.GetRouletteInfo().mRolettTypeInfo.Count);
        var popup = Panel<PopPanle_DailyRollBonus>();
        foreach (var button in new[] { popup.Spin_Btn, popup.List_Btn, popup.ChangeTab_Btn }) button.AddComponent<BoxCollider>();
        for (int i = 0; i < popup.RewardRoll_obj.Length; i++)
            Add<RollReward>(popup.RewardRoll_obj[i]).mRewardType = Enumerable.Range(0, 5).Select(n => new GameObject("type" + n)).ToArray();
        popup.mRobotControl.gameObject.AddComponent<Animation>();
        popup.mRobotControl.mPopPanel_Daily = popup;
        GamePanelManager.Instance.PlayPopup(popup);
        Engine.Tick();
        int money = AccountManager.Instance.GameMoney;

        Click(popup.Spin_Btn);
        Assert.True(RunUntil(() => AccountManager.Instance.GameMoney != money), Why());
        var prize = CSApi.Instance.GetRouletteResult();
        Assert.Equal(1, prize.Type);
        Assert.Equal(money + prize.GiveAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(50 * (prize.Index + 1), prize.GiveAmount);

        Click(popup.Spin_Btn);
        Engine.RunFrames(30);
        Assert.Equal(money + prize.GiveAmount, AccountManager.Instance.GameMoney);
    }

    [Fact]
    public void StaminaInfo_BuyingMoreMaximumStaminaPaysItsGemsAfterTheConfirmation()
    {
        SignedIn();
        var root = new GameObject("UI Root") { layer = LayerMask.NameToLayer("GUI") };
        root.AddComponent<Camera>().orthographic = true;
        root.AddComponent<UICamera>();
        UnityEngine.Object.DestroyImmediate(MessageBoxManager.Instance.gameObject);
        var box = Build<MessageBoxManager>(3).messageBox;
        box.btnOk.AddComponent<BoxCollider>();
        box.btnCancel.AddComponent<BoxCollider>();
        var info = Build<UIPopupPanelStaminaInfo>();
        int max = AccountManager.Instance.MaxStaminaCount, cash = AccountManager.Instance.Cash;
        Engine.Tick();
        Assert.Equal(CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost.ToString("N0"), info.price_Label.text);

        Click(info.btnBuy);
        Assert.True(box.gameObject.activeSelf);
        Click(box.btnOk);
        Assert.True(RunUntil(() => AccountManager.Instance.MaxStaminaCount != max), Why());
        Assert.Equal(max + 1, AccountManager.Instance.MaxStaminaCount);
        Assert.Equal(cash - CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost, AccountManager.Instance.Cash);
    }

    [Fact]
    public void Missions_TheLoginBringsTheDaysThreeMissionsAndAWonMissionIsPaidOnce()
    {
        FieldInfo challenges = typeof(ChallengeManager).GetField("m_instace", BindingFlags.NonPublic | BindingFlags.Static);
        challenges.SetValue(null, null);
        SignedIn();
        var missions = ChallengeManager.Instance.GetChallengeMissionlsit();
        Assert.Equal(new[] { CommonDefine.ChallengeMissionGrade.MissionGrade_1, CommonDefine.ChallengeMissionGrade.MissionGrade_2, CommonDefine.ChallengeMissionGrade.MissionGrade_3 }, missions.Select(m => m.MissionGrade));
        var mission = missions[1];
        Assert.Equal(CommonDefine.ChallengeMissionState.Ing, mission.MissionState);
        int money = AccountManager.Instance.GameMoney;

        for (int i = 0; i < 2; i++)
        {
            string done = null;
            CSApi.Instance.StartGame(mission.SportType, CommonDefine.GameSportLeague.Beginner, new string[0], 0, 0, (ok, e, d) =>
                CSApi.Instance.FinishGameChallenge(Convert.ToInt32(((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(d))["b33"]), mission.SportType, mission.Score + 1, 0, 0, new string[0], false, "", 0,
                    CommonDefine.ChallengeType.Mission, mission.ID, "", (ok2, e2, d2) => done = d2));
            Assert.True(RunUntil(() => done != null), Why());
        }
        challenges.SetValue(null, null);
        SignedIn();
        Assert.Equal(money + mission.RewardAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(CommonDefine.ChallengeMissionState.Completed, ChallengeManager.Instance.GetChallengeMissionlsit()[1].MissionState);
    }

    [Fact]
    public void Marquee_TheLobbysTickerShowsASportsTopPlayerOnceSomeoneHasScored()
    {
        var lobby = Lobby();
        string done = null;
        CSApi.Instance.StartGame(CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner, new string[0], 0, 0, (ok, e, d) =>
            CSApi.Instance.FinishGame(Convert.ToInt32(((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(d))["b33"]), CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner, 500, 0, 0, new string[0], false, "", 0, (ok2, e2, d2) => done = d2));
        Assert.True(RunUntil(() => done != null && lobby.mTopPanel.IsIn, 300), Why());
        Engine.Tick(301f);
        Assert.True(RunUntil(() => lobby.mTopPanel.marquee_Label.text.Length > 0, 300), Why());
        Assert.StartsWith("marquee_scoreno1", lobby.mTopPanel.marquee_Label.text);
        Assert.True(lobby.mTopPanel.marquee_Label.gameObject.activeSelf);
    }
}
