/*
 * Drives the lobby's screens and managers against the test game server: the social pet and its
 * gift boxes, options and push, profile, friend share, sport and league pick, the pre-game item
 * and buff screens, tutorials, ads, background and notification timing, the spin wheel, supporters
 * and random buffs. Each test builds only the panels it touches and fills by hand the component
 * fields that Panel leaves empty. It signs players in where the server is needed and waits on
 * frames until the server's answer reaches the screen. The five table managers are reset around
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalleTec.SDK;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LobbyServicesTests : GameTestBase, IDisposable
{
	static readonly Type[] Singletons = { typeof(GameSportManager), typeof(SocialPetInfoManager), typeof(ConsumeItemManager), typeof(GameCharacterInfoManager), typeof(RandomBuffManager) };

	// Fresh table managers (their tables are read on first use) before and after each test.
	public LobbyServicesTests() { Dispose(); }

	/// <summary>
	/// xUnit makes a new instance for every test and calls Dispose after it. Together with the
	/// constructor's call, this clears the managers on both sides of each test.
	/// </summary>
	public void Dispose()
	{
		foreach (var t in Singletons) t.GetField("m_instance", Any).SetValue(null, null);
	}

	#region Scene objects
	// The guide robot, from its shipped prefab as the game loads it.
	static ClesScript Cles()
	{
		return TutorialManagerCles.Instance().transform.Find("PanelTutorial").GetComponent<ClesScript>();
	}

	#endregion

	[Fact]
	public void Job19_SocialPet_PickingAGiftBoxSpendsAGaugeOfGiftPointsForItsReward()
	{
		UiRoot();
		// Called only for its side effect: the guide robot's tutorial manager is loaded before the
		// pet screens open.
		Cles();
		// The first sign-in makes the friend. The second leaves CSApi and AccountManager holding
		// the acting player's session.
		string friend = SignIn(); SignIn();
		// Ten stamina sends to the friend gather the gift points that picking a box later spends
		// down to 0.
		for (int i = 0; i < 10; i++) Call(cb => CSApi.Instance.SendStamina(friend, cb));
		AccountManager.Instance.SetGameMoney(1000, false);
		var reward = Panel<UIPopupPanelSocialPetReward>();
		// At depth 0 Panel fills only object and widget fields, so other component fields, such as
		// the reward slot and the result's three slots, are built and filled here. The slot on the
		// gift template is parented under the grid.
		Fill(reward.gift_Obj.AddComponent<RewardItemSlot>()).transform.parent = reward.uiGrid.transform;
		var result = reward.uiPopupPanelPetRewardResult = Panel<UIPopupPanelSocialPetRewardResult>();
		result.characterInfo = Fill(new GameObject("char").AddComponent<RewardResultCharacterSlot>());
		result.characterLevUpInfo = Fill(new GameObject("lev").AddComponent<RewardResultUpgradeCharacterSlot>());
		result.itemInfo = Fill(new GameObject("item").AddComponent<RewardResultItemSlot>());

		UIPopupPanelManager.PlayPopup(reward);
		// The grid must show four entries before a box is picked; the box at index 1 carries the
		// game money reward.
		Until(() => reward.gameObject.activeSelf && reward.uiGrid.transform.childCount == 4);
		var box = reward.uiGrid.transform.GetChild(1).gameObject;
		Assert.Equal(CommonDefine.SocialPetRewardType.GameMoney, box.GetComponent<RewardItemSlot>().SocialRewardType);
		Click(box);

		// The gold box pays 100, so 1000 becomes 1100 once the server answers.
		Until(() => AccountManager.Instance.GameMoney == 1100);
		Assert.Equal(0, AccountManager.Instance.GiftPoint);
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal("item_gold", result.state_Label.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SocialPet_LevellingUpOnBoastExperiencePaysCoinsUpToTheEncryptedCharacterTable()
	{
		UiRoot();
		Cles();
		// With the character table file present, the level-up path reaches its read, which ends in
		// the NotSupportedException asserted below.
		Tables(GameCharacterInfoManager.commoninfo_filename);
		string friend = SignIn(), me = SignIn();
		Dictionary<string, object> rep = null;
		// Five boasts earn the pet experience. The last reply's b16 goes to the pet manager as its
		// experience at level 0.
		for (int i = 0; i < 5; i++) rep = Call(cb => CSApi.Instance.BoastToFriend(friend, cb));
		SocialPetInfoManager.Instance.SetSocialPet(0, Convert.ToInt32(rep["b16"]));
		AccountManager.Instance.SetGameMoney(1000, false);
		var pet = Panel<UIPopupPanelSocialPet>();
		var info = Panel<UIPopupPanelSocialPetInfo>();
		info.uiPopupPanelLevelUp = Panel<UIPopupPanelSocialPetLevelUp>();
		foreach (var button in new[] { info.btnLevel, info.btnGold, info.btnCompensation }) Child(button.transform, "Background").AddComponent<UISprite>();
		pet.uiPopupPanelSocialPetInfo = info;
		pet.In();
		Click(pet.btnSocialPetInfo);
		// At level 0 the experience bar is full, so the level button's collider is enabled.
		Assert.Equal("0", info.labelLevel.text);
		Assert.Equal(1f, info.spriteExpBar.fillAmount);
		Assert.True(info.btnLevel.GetComponent<BoxCollider>().enabled);

		Click(info.btnLevel);

		Until(() => SocialPetInfoManager.Instance.GetSocialPetLevel() == 1);
		Assert.Equal(0, SocialPetInfoManager.Instance.GetSocialPetExp());
		// Levelling up pays 100 coins and starts the new level's experience at 0.
		Assert.Equal(1100, AccountManager.Instance.GameMoney);
		Assert.Contains(Engine.Exceptions, e => e is NotSupportedException && e.StackTrace.Contains("GameCharacterInfoManager"));

		// Started again, the player sends stamina, which earns the pet experience; the next start answers the level and experience kept, which the title files.
		SignIn(me);
		Call(cb => CSApi.Instance.SendStamina(friend, cb));
		SignIn(me);
		SocialPetInfoManager.Instance.SetSocialPet(Convert.ToInt32(LoginReply["a86"]), Convert.ToInt32(LoginReply["a88"]));
		// Level 1 comes from the level-up; experience is the level's 0 plus the one send's 2.
		Assert.Equal((1, 2), (SocialPetInfoManager.Instance.GetSocialPetLevel(), SocialPetInfoManager.Instance.GetSocialPetExp()));
	}

	[Fact]
	public void SocialPet_GaugeShowsTheRemainderTowardTheNextGiftBox()
	{
		var pet = Panel<UIPopupPanelSocialPet>();
		pet.feedbackAnimationObject = Fill(new GameObject("feedback").AddComponent<AnimationObject>());
		// Gift boxes come at every 100 points, so 250 gives two boxes with 50 left over: a
		// half-full gauge.
		AccountManager.Instance.SetGiftPoint(250);
		pet.In();
		Assert.Equal("50", pet.labelGiftPoint.text);
		Assert.Equal("2", pet.labelGiftPointMaxCount.text);
		Assert.Equal(0.5f, pet.spriteGiftPoint.fillAmount, 3);
	}

	static UIPopupPanelOption Options()
	{
		var option = Panel<UIPopupPanelOption>();
		// The checkbox fields are plain objects, so each one gets the UIToggle that the panel
		// reads and sets.
		foreach (var box in new[] { option.checkboxBGMOn, option.checkboxBGMOff, option.checkboxEffectOn, option.checkboxEffectOff, option.checkboxPushOn, option.checkboxPushOff })
			box.AddComponent<UIToggle>();
		return option;
	}

	[Fact]
	public void Job20_Options_TurningMusicOffMutesItAndSavesTheSetting()
	{
		UiRoot();
		// A looping music clip plays with music on, so turning music off must mute its audio
		// source.
		var clip = new AudioClip();
		OptionManager.Instance.SetBgm(true);
		AudioManager.Instance.PlayBGAClip(clip, true);
		var navi = Panel<UIPopupPanelNavi>();
		var option = Options();
		navi.uiPopupPanelOption = option;
		navi.In();
		Click(navi.btnOption);
		Assert.True(option.gameObject.activeSelf);
		Assert.True(option.checkboxBGMOn.GetComponent<UIToggle>().isChecked);

		Click(option.checkboxBGMOff);

		Assert.False(OptionManager.Instance.IsBgm);
		Assert.True(option.checkboxBGMOff.GetComponent<UIToggle>().isChecked);
		Assert.True(AudioManager.Instance.FindAudioSource(clip).mute);
		// The setting is written to the option file in the data folder. Clearing the OptionManager
		// instance makes the next Instance call read that file back.
		Assert.Contains("\"bgm\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, "option")));
		typeof(OptionManager).GetField("m_instance", Any).SetValue(null, null);
		Assert.False(OptionManager.Instance.IsBgm);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Options_AnEmptySettingsFileStartsFromTheDefaults()
	{
		// An empty option file must still give music on and Bowling's tutorial still to play.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "option"), new byte[0]);
		typeof(OptionManager).GetField("m_instance", Any).SetValue(null, null);
		Assert.True(OptionManager.Instance.IsBgm);
		Assert.True(OptionManager.Instance.IsPlayTutorial(CommonDefine.Game.Bowling));
	}

	[Fact]
	public void Options_TheLobbysNotificationSwitchShowsAndStoresPushAsTheOptionsDo()
	{
		SignIn();
		// Push starts off. After one frame the lobby switch shows the Menu_set_ON sprite on its
		// close side.
		OptionManager.Instance.SetPush(false);
		var setting = Panel<PopPanel_GameSetting>();
		setting.In();
		Engine.Tick();
		Assert.Equal("Menu_set_ON", setting.Close_Sprite.spriteName);

		Click(setting.ToggleOpen_btn);

		// Each side of the switch sets push at once, without waiting on a frame.
		Assert.True(OptionManager.Instance.IsPush);
		Assert.Equal("Menu_set_ON", setting.Open_Sprite.spriteName);
		Click(setting.ToggleClose_btn);
		Assert.False(OptionManager.Instance.IsPush);
	}

	[Fact]
	public void Options_PushOffIsSavedAndTheTogglesRedrawOnTheServersAnswer()
	{
		SignIn();
		OptionManager.Instance.SetPush(true);
		var option = Options();
		option.In();
		Assert.True(option.checkboxPushOn.GetComponent<UIToggle>().isChecked);

		Click(option.checkboxPushOff);

		// The setting changes at once, but the toggles redraw only when the server's answer
		// arrives, so the check waits for it.
		Assert.False(OptionManager.Instance.IsPush);
		Until(() => option.checkboxPushOff.GetComponent<UIToggle>().isChecked);
		Assert.False(option.checkboxPushOn.GetComponent<UIToggle>().isChecked);
	}

	[Fact]
	public void Profile_OpensOnTheRankingReplyWithTheLevelBonusAndAHistoryRowPerSport()
	{
		string uid = SignIn();
		var panels = new GameObject("GamePanelManager").AddComponent<GamePanelManager>();
		GameData.Instance.CurrentGame = CommonDefine.Game.Golf;
		// Golf is keyed 10 here, the same key its character and equipment are set under. Two
		// sports are open, and the first bonus row carries balloon 5 and time 2.
		AccountManager.Instance.SetSportsData(new Dictionary<string, bool> { { "10", true }, { "5", true } });
		CSApi.Instance.SetUserBonusInfo(new CSApi.UserBonusInfo(new[] { new CSApi.UserBonus { balloonBonus = 5, boxBonus = 3, timeBonus = 2 }, new CSApi.UserBonus { balloonBonus = 8 } }));
		// Only the first of four skills has an id (7). The other three are -1, so only the first
		// skill sprite shows.
		var skills = Enumerable.Range(0, 4).Select(i => new CSApi.CharacterSkill(i == 0 ? 7 : -1, "", "", 1, 0)).ToArray();
		CSApi.Instance.SetCurrentCharacter(10, new CSApi.Character { id = 3, name = "char_3", rank = 0, isUnlocked = true, skills = new Dictionary<int, CSApi.CharacterSkill[]> { { 0, skills } } });
		CSApi.Instance.SetCurrentInfo(10, new CSApi.Equipment { id = 5, quality = 2, sportType = 10, minAttack = 10, maxAttack = 1200 });
		var profile = Panel<PopPanel_Profile>();
		profile.Skill_Sprite = Enumerable.Range(0, 4).Select(i => new GameObject("skill" + i).AddComponent<UISprite>()).ToArray();
		profile.EquipSkill_Sprite = Enumerable.Range(0, 2).Select(i => new GameObject("equipSkill" + i).AddComponent<UISprite>()).ToArray();
		profile.mPlayerControl = Fill(new GameObject("player").AddComponent<SimplePlayerControl>());
		profile.mEquip = Fill(new GameObject("equip").AddComponent<ChestEquipControl>());
		// The history row template sits in the grid itself, so the grid ends with it plus one row
		// per open sport: 1 + 2 = 3.
		Fill(profile.history_Obj.AddComponent<HistoryControl>()).transform.parent = profile.ui_Grid.transform;

		panels.PlayPopup(profile);

		Until(() => profile.IsIn);
		Assert.Equal("N" + uid, profile.UserName_Label.text);
		Assert.Equal("LV 1", profile.Lv_Label.text);
		// balloonBonus 5 reads +5% and timeBonus 2 reads -2 s. The attack label shows minAttack to
		// maxAttack formatted with N0.
		Assert.Equal("+5%", profile.skillEffect_1_Label.text);
		Assert.Equal("-2 s", profile.skillEffect_3_Label.text);
		Assert.True(profile.Skill_Sprite[0].gameObject.activeSelf);
		Assert.False(profile.Skill_Sprite[1].gameObject.activeSelf);
		Assert.Equal("10 ~ " + 1200.ToString("N0"), profile.AtkNum_Label.text);
		Assert.Equal(3, profile.ui_Grid.transform.childCount);
	}

	[Theory]
	[InlineData("btn_Bind", "switch_error")]
	[InlineData("btn_Transfer", "transfer_error")]
	[InlineData("btn_WebLogin", "guest_account")]
	public void Options_AccountButtonsTellThePlayerWhenThePlatformHasNoAccountService(string button, string message)
	{
		var box = MessageBox();
		var option = Options();
		option.In();

		// The button is looked up by its field name. With no account service, each button answers
		// with its message box key and the scene stays at Initialize.
		Click((GameObject)typeof(UIPopupPanelOption).GetField(button).GetValue(option));

		Until(() => box.gameObject.activeSelf, 30);
		Assert.Equal(message, box.labelText.text);
		Assert.Equal(SceneManager.Scene.Initialize, SceneManager.Instance.CurrentScene);
	}

	static GameFriendInfo Friend(string uid, string name, bool takesStamina, float weeklyBest)
	{
		// weeklyBest fills two score arguments. takesStamina decides whether this friend can be
		// picked for a boast.
		return new GameFriendInfo(uid, "", name, "", "KR", takesStamina, 3, weeklyBest, weeklyBest, 0, 0, 0, 0, 0f, 0, 0, 0, true, false, 0, 0);
	}

	[Fact]
	public void Job21_Share_BoastingToAFriendFromTheListEarnsGiftPointsAndPetExperience()
	{
		UiRoot();
		// Kim and Park are real players on the server; the third sign-in is the player who boasts.
		string kim = SignIn(), park = SignIn(); SignIn();
		FriendManager.Instance.ClearAll();
		FriendManager.Instance.AddGameFriend(kim, Friend(kim, "Kim", true, 400f));
		FriendManager.Instance.AddGameFriend(park, Friend(park, "Park", false, 900f));
		RankManager.Instance.UpdateTotalRank();
		var one = Panel<UIPopupPanelShareOne>();
		one.shareOneFriendOne = Fill(new GameObject("friend").AddComponent<ShareOneFriendOne>());
		var share = Panel<UIPopupPanelShare>();
		var slot = Fill(share.oneSlotOriginalObject.AddComponent<ShareFriendOne>());
		slot.uiPopupPanelShareOne = one;
		share.oneSlotOriginalObject.SetActive(false);
		share.SetInfo("look at my score");
		UIPopupPanelManager.PlayPopup(share);
		// Only Kim, who takes stamina, is listed. Park, with the higher best of 900, still ranks
		// first, so Kim shows rank 2.
		Assert.Equal(1, share.uiGrid.transform.childCount);
		var kimSlot = share.uiGrid.transform.GetChild(0).GetComponent<ShareFriendOne>();
		Assert.Equal("Kim", kimSlot.labelName.text);
		Assert.Equal("2", kimSlot.labelRank.text);

		Click(kimSlot.btnShare);
		Assert.Equal("Kim", one.shareOneFriendOne.labelName.text);
		Click(one.btnSend);

		// A boast earns 10 gift points and 2 pet experience, the same as the stamina send in the
		// FinalFeverStamina test.
		Until(() => one.IsShareEnd);
		Assert.Equal(10, AccountManager.Instance.GiftPoint);
		Assert.Equal(2, SocialPetInfoManager.Instance.GetSocialPetExp());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Share_AFriendWhoRefusesStaminaGetsNoBoast()
	{
		string friend = SignIn();
		// The friend turns stamina receiving off on the server before the acting player signs in.
		// The boast is then refused there, and the box shows the error key.
		Call(cb => CSApi.Instance.ReceiveStaminaOnOff(false, cb));
		SignIn();
		var box = MessageBox();
		FriendManager.Instance.AddGameFriend(friend, Friend(friend, "Lee", false, 0f));
		var share = Panel<UIPopupPanelShareOne>();
		share.shareOneFriendOne = Fill(new GameObject("friend").AddComponent<ShareOneFriendOne>());
		share.In();
		share.SetInfo(friend, "", 1);

		Click(share.btnSend);

		Until(() => box.gameObject.activeSelf);
		Assert.False(share.IsShareEnd);
		Assert.Equal("MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina", box.labelText.text);
	}

	// The encrypted tables a sport pick reads, present as downloaded.
	static void Tables(params string[] names)
	{
		// Each named file gets the same four bytes; reading one ends in the NotSupportedException
		// the tests expect.
		foreach (var n in names) File.WriteAllBytes(Path.Combine(Application.persistentDataPath, n), new byte[] { 7, 1, 2, 3 });
	}

	static void Slots(Component panel)
	{
		// Panel leaves SportLeagueSlotInfo fields empty at depth 0, so every such field gets a
		// built and filled slot.
		foreach (var f in panel.GetType().GetFields().Where(f => f.FieldType == typeof(SportLeagueSlotInfo)))
			f.SetValue(panel, Fill(new GameObject(f.Name).AddComponent<SportLeagueSlotInfo>()));
	}

	// The sports menu of three sports, Golf's weekly score known, with its carousel and league panels.
	static UIPopupPanelSportSelect SportsMenu()
	{
		SignIn();
		AccountManager.Instance.SetTutorial(100);
		// Three open sports; only key 10 gets a weekly score, 4321, which the carousel shows
		// first.
		AccountManager.Instance.SetSportsData(new Dictionary<string, bool> { { "10", true }, { "12", true }, { "5", true } });
		var rank = new SelfRankingInfo();
		rank.score = 4321;
		RankManager.Instance.UpdateSelfGlobalRankingInfo("10", rank);
		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		// The static menu type picks the panel the menu opens on. The select panel becomes the
		// menu's own sport select through MainMenu.
		Mainmenu.m_menuType = Mainmenu.MenuType.Sports;
		var select = Panel<UIPopupPanelSportSelect>();
		var menu = select.mainMenu = MainMenu(select);
		Slots(menu.uiPopupPanelSportLeague);
		Slots(menu.uiPopupPanelSportLeague.uiPopupPanelSportLeagueLock = Panel<UIPopupPanelSportLeagueLock>());
		select.play_Background.AddComponent<UISprite>();
		Fill(select.sport_Obj.AddComponent<SportSelectSportButton>());
		select.sport_Obj.AddComponent<Animation>();
		new GameObject("Icon").transform.parent = select.sport_Obj.transform;
		return select;
	}

	[Fact]
	public void Job22_SportSelect_PickingASportAndItsOpenLeagueSetsUpTheGame()
	{
		UiRoot();
		Tables(GameCharacterInfoManager.commoninfo_filename);
		// Tennis and AllStar are set first, so the Golf and Beginner read at the end can only come
		// from the pick.
		GameData.Instance.CurrentGame = CommonDefine.Game.Tennis;
		GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.AllStar);
		var select = SportsMenu();
		var league = select.mainMenu.uiPopupPanelSportLeague;

		UIPopupPanelManager.PlayPopup(select);
		Until(() => select.score_Label.text == "4321");
		Assert.Equal(3, select.sport_Grid.transform.childCount);
		Assert.Contains(Engine.Exceptions, e => e is NotSupportedException && e.StackTrace.Contains("GameCharacterInfoManager"));
		// Releasing the play button opens the league panel.
		select.OnPress(select.btn_Play, false);
		Assert.True(league.gameObject.activeSelf);
		// For a new player, Beginner is open, Amateur locked and Pro closed; Beginner costs 1
		// stamina.
		Assert.False(league.sportBeginner.lock_Obj.activeSelf);
		Assert.True(league.sportAmature.lock_Obj.activeSelf);
		Assert.True(league.sportPro.close_Obj.activeSelf);
		Assert.Equal("1", league.sportBeginner.labelStamina.text);
		// A locked league opens the lock panel at its Amateur notice instead of starting.
		Click(league.sportAmature.gameObject);
		Assert.True(league.uiPopupPanelSportLeagueLock.lockAmateur.activeSelf);

		Click(league.sportBeginner.gameObject);

		Assert.Equal(CommonDefine.Game.Golf, GameData.Instance.CurrentGame);
		Assert.Equal(CommonDefine.GameSportLeague.Beginner, GameData.Instance.CurrentSportLeague);
		Until(() => !league.gameObject.activeSelf);
	}

	[Fact]
	public void SportSelect_TheArrowTurnsTheCarouselToTheNextSportAndItsScore()
	{
		UiRoot();
		var select = SportsMenu();
		var rank = new SelfRankingInfo();
		rank.score = 77;
		RankManager.Instance.UpdateSelfGlobalRankingInfo("12", rank);
		UIPopupPanelManager.PlayPopup(select);
		Until(() => select.score_Label.text == "4321");

		// The left arrow turns to sport key 12, whose score of 77 was set before the popup played.
		select.OnPress(select.btn_Left, false);

		Until(() => select.score_Label.text == "77");
	}

	[Fact]
	public void SportSelect_TheBuffDrawnAfterAGameIsOfferedOnceBackInTheMenu()
	{
		UiRoot();
		Cles();
		var menu = SportsMenu().mainMenu;
		menu.GameStartBackGround.AddComponent<UISprite>();
		menu.ConsumerItemStartBackGround.AddComponent<UISprite>();
		menu.uiPopupPanelWebView = Panel<UIPopupPanelWebView>(1);
		// A buff drawn before the menu starts is offered once the menu is enabled. After that,
		// TakeOffer returns false, so the buff is offered only once.
		RandomBuffManager.Instance.MakeRandomBuff();
		menu.enabled = true;

		Until(() => menu.uiPopupPanelBuff.gameObject.activeSelf);
		Assert.False(RandomBuffManager.Instance.TakeOffer());
	}

	[Fact]
	public void Quit_TheBackKeyOnTheSportsMenuAsksFirstAndQuitsOnOk()
	{
		var box = MessageBox();
		var menu = SportsMenu().mainMenu;
		menu.GameStartBackGround.AddComponent<UISprite>();
		menu.ConsumerItemStartBackGround.AddComponent<UISprite>();
		menu.StartPanel(Mainmenu.MenuType.Sports);
		Assert.True(menu.uiPopupPanelSportSelect.gameObject.activeSelf);

		// The back key opens the message box first; the quit request is made only by its OK
		// button.
		menu.StartBackPanel();
		Assert.True(box.gameObject.activeSelf);
		Assert.False(Engine.QuitRequested);
		Click(box.btnOk);

		Assert.True(Engine.QuitRequested);
	}

	// Brings a fresh user to the item screen of a Golf beginner game, nothing selected.
	Mainmenu ReadyToPlay()
	{
		SignIn();
		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		GameData.Instance.CurrentGame = CommonDefine.Game.Golf;
		GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Beginner);
		ConsumeItemManager.Instance.ClearSelected();
		return Panel<Mainmenu>();
	}

	[Fact]
	public void Job23_GameReady_StartingAGameSpendsOneStaminaAndLoadsTheSport()
	{
		var menu = ReadyToPlay();

		// A new player starts with 10 stamina. The server's start takes one, leaving 9 when the
		// Golf scene loads.
		menu.PlayGame();

		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal(9, AccountManager.Instance.CurrentStaminaCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GameReady_EachBoosterPickedAddsItsCoinCostToTheTotal()
	{
		GameData.Instance.CurrentGame = CommonDefine.Game.Golf;
		var lobby = Panel<MainLobby>();
		lobby.PopTutorial = Panel<PopPanel_Tutorial>();
		lobby.gameObject.SetActive(true);
		// Disabled before its first frame, the lobby is awake but never started.
		lobby.enabled = false;
		CSApi.Instance.TutorialList.Add(400);
		var ready = Panel<RightPanel_GameReady>();
		// Five item controls, each filled by hand and pointed back at the ready panel; index 1 is
		// the time-up booster and index 3 is fever start.
		ready.Item_obj = Enumerable.Range(0, 5).Select(i => Fill(new GameObject("item" + i).AddComponent<ItemControl>()).gameObject).ToArray();
		foreach (var item in ready.Item_obj) item.GetComponent<ItemControl>().mGameReady = ready;
		ready.In();
		Engine.Tick();
		var timeUp = ready.Item_obj[1].GetComponent<ItemControl>();
		var feverStart = ready.Item_obj[3].GetComponent<ItemControl>();
		Assert.Equal("match_item_Golf", ready.Item_obj[0].GetComponent<ItemControl>().ItemKind_Sprite.spriteName);
		Assert.Equal(100.ToString("N0"), timeUp.Price_Label.text);
		Assert.Empty(ConsumeItemManager.Instance.GetSelected());

		// Two boosters of 100 coins each show 200. Picking time-up again takes it off, leaving 100
		// and only FeverStart selected.
		Click(timeUp.ItemSelect_Btn);
		Click(feverStart.ItemSelect_Btn);
		Assert.Equal("200", ready.Coin_Label.text);
		Click(timeUp.ItemSelect_Btn);

		Assert.Equal(100, ready.TotalCoin);
		Assert.Equal(new[] { ((int)CommonDefine.StoreConsumeItemID.FeverStart).ToString() }, ConsumeItemManager.Instance.GetSelected());
	}

	[Fact]
	public void GameReady_BuyingABoosterOnTheItemScreenPaysItsCoinsAndAddsOne()
	{
		SignIn();
		AccountManager.Instance.SetTutorial(100);
		GameData.Instance.CurrentGame = CommonDefine.Game.Golf;
		var info = Panel<ItemSelectItemInfo>();
		// Every ItemSelectItemSlot field gets a built slot, since Panel leaves such fields empty
		// at depth 0.
		foreach (var f in typeof(ItemSelectItemInfo).GetFields().Where(f => f.FieldType == typeof(ItemSelectItemSlot)))
			f.SetValue(info, Fill(new GameObject(f.Name).AddComponent<ItemSelectItemSlot>()));
		info.superItemInfo = Fill(new GameObject("super").AddComponent<ItemSelectSuperItemInfo>());
		info.superItemInfo.itemSelectSuperItemNoItem = Fill(new GameObject("none").AddComponent<ItemSelectSuperItemNoItem>());
		info.gameObject.SetActive(true);
		var items = Panel<UIPopupPanelItemSelect>();
		items.itemSelectItemInfo = info;
		items.itemSelectNoSelect = Fill(new GameObject("noSelect").AddComponent<ItemSelectNoSelect>());
		items.In();

		Click(info.timeUp.gameObject);
		Assert.True(items.btnBuy.activeSelf);
		Assert.Equal(100.ToString("N0"), items.labelPrice.text);
		// The buy goes through the server: the time-up booster costs 100, so 1000 becomes 900 and
		// the count becomes 1.
		Click(items.btnBuy);

		Until(() => ConsumeItemManager.Instance.GetItemCount(ConsumeItemManager.ConsumeItemType.TimeUp) == 1);
		Assert.Equal(900, AccountManager.Instance.GameMoney);
		Assert.Equal("1", info.timeUp.labelItemCnt.text);
	}

	[Fact]
	public void GameReady_BuyingTheOfferedBuffPaysItsPriceAndStartsItsSport()
	{
		UiRoot();
		SignIn();
		RandomBuffManager.Instance.BuyRandomBuff(CommonDefine.Game.Dart, 1);
		var buff = Panel<UIPopupPanelBuff>();
		var started = CommonDefine.Game.None;
		buff.SetStartFunc(g => started = g);
		UIPopupPanelManager.PlayPopup(buff);
		// This buff is priced in game money, so that button shows and the cash one stays hidden.
		Assert.True(buff.btnBuyGameMoney.activeSelf);
		Assert.False(buff.btnBuyCash.activeSelf);

		// Paying takes 100 of 1000, leaving 900, and the start function is called with the buff's
		// sport, Dart.
		Click(buff.btnBuyGameMoney);

		Until(() => started == CommonDefine.Game.Dart);
		Assert.Equal(900, AccountManager.Instance.GameMoney);
		Assert.Equal(1, RandomBuffManager.Instance.CurMakeRandomBuffId);
	}

	[Fact]
	public void GameReady_TheNewLobbysStartKeepsTheStaminaTheServerLeft()
	{
		ReadyToPlay();
		var lobby = Panel<MainLobby>();

		// The lobby's own start, with -1 for both trailing arguments, reaches the Golf scene with
		// the same one stamina spent.
		lobby.StartGame(CommonDefine.Game.Golf, CommonDefine.GameSportLeague.Beginner, new string[0], -1, -1);

		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal(9, AccountManager.Instance.CurrentStaminaCount);
	}

	[Fact]
	public void GameReady_WithNoStaminaLeftOffersInviteOrTheStaminaShop()
	{
		var menu = ReadyToPlay();
		// Ten server starts use up the new player's 10 stamina, so the next PlayGame finds none
		// left.
		for (int i = 0; i < 10; i++) Call(cb => CSApi.Instance.StartGame(CommonDefine.Game.Golf, CommonDefine.GameSportLeague.Beginner, new string[0], -1, -1, cb));
		var box = MessageBox();
		Make<CashShopManager>();

		menu.PlayGame();

		Until(() => box.gameObject.activeSelf);
		Assert.Equal("stamina_invite", box.labelText.text);
		Assert.True(box.btnCancel.activeSelf);
		Assert.NotEqual(SceneManager.Scene.Golf, SceneManager.Instance.CurrentScene);
	}

	[Fact]
	public void Job40_Tutorials_TappingTheSpotlightWalksTheStepsAndRunsTheLastStepsAction()
	{
		var cles = Cles();
		var first = new GameObject("first").transform;
		var second = new GameObject("second").transform;
		// The second step's target sits at x 0.5, so the guide hand must move there for that step.
		second.position = new Vector3(0.5f, -0.25f, 0f);
		bool done = false;
		TutorialManagerCles.Instance().SetTutorial(new Dictionary<int, Tutorial> {
			{ 0, new Tutorial(first, "tap here", new Vector2(200f, 200f), Vector2.zero) },
			{ 1, new Tutorial(second, "then here", new Vector2(300f, 300f), Vector2.zero, false, false, () => done = true) } });

		TutorialManagerCles.Instance().ShowTutorial();
		Assert.True(cles.IsTutorial());
		// Each tap waits until the spotlight collider is enabled, as it is only once a step is
		// ready.
		Until(() => cles.spotLightCollider.enabled);
		Click(cles.spotLightCollider.gameObject);
		Assert.Equal("then here", cles.tutorial_Label.text);
		Until(() => cles.spotLightCollider.enabled);
		Assert.Equal(0.5f, cles.hand_Transform.position.x, 3);
		Assert.False(done);
		// The last step's action runs only after its own tap, not when the step shows.
		Click(cles.spotLightCollider.gameObject);

		Until(() => done);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Counts the message that callWhenFinished names on the event receiver.
	/// </summary>
	class TutorialEnd : MonoBehaviour { public int Count; void OnTutorialEnd() { Count++; } }

	[Fact]
	public void GameTutorial_OpensItsPanelsInTurnAndReportsTheEnd()
	{
		var tutorial = Make<UIGameTutorial>();
		var end = Make<TutorialEnd>();
		tutorial.tutorialPanels = Enumerable.Range(0, 3).Select(i => new UIGameTutorial.TutorialPanel { uiPanelObject = new GameObject("page" + i) }).ToArray();
		foreach (var p in tutorial.tutorialPanels) p.uiPanelObject.SetActive(false);
		tutorial.eventReceiver = end.gameObject;
		tutorial.callWhenFinished = "OnTutorialEnd";

		// Each AnimationFinished message closes the open page and opens the next. After the third
		// page's message, all pages are closed and the end is reported once.
		tutorial.Play();
		Assert.True(tutorial.tutorialPanels[0].uiPanelObject.activeSelf);
		tutorial.gameObject.SendMessage("AnimationFinished");
		Assert.False(tutorial.tutorialPanels[0].uiPanelObject.activeSelf);
		Assert.True(tutorial.tutorialPanels[1].uiPanelObject.activeSelf);
		Assert.Equal(0, end.Count);
		tutorial.gameObject.SendMessage("AnimationFinished");
		tutorial.gameObject.SendMessage("AnimationFinished");

		Assert.Equal(1, end.Count);
		Assert.All(tutorial.tutorialPanels, p => Assert.False(p.uiPanelObject.activeSelf));
	}

	[Fact]
	public void Job41_Ads_WithNoVideoToShowTheAdPopupRunsItsFailedActionAndPaysNothing()
	{
		SignIn();
		var ad = Panel<PopPanel_AD>();
		// Each reward object gets the title and amount labels the panel finds by name.
		foreach (var obj in new[] { ad.coin_Obj, ad.gem_Obj, ad.card_Obj, ad.equip_Obj, ad.chest_Obj, ad.item_Obj })
			foreach (var n in new[] { "GemTitle_Label", "Amount_Label" })
				new GameObject(n).AddComponent<UILabel>().transform.parent = obj.transform;
		var panels = new GameObject("GamePanelManager").AddComponent<GamePanelManager>();
		panels.ad_Panel = ad;
		int failed = 0, rewarded = 0;

		// Ad type 3 shows the coin reward of 100. With no video, the failed action runs once and
		// the reward action never runs.
		panels.CheckAD(3, () => failed++, () => rewarded++);
		Until(() => ad.IsIn);
		Assert.True(ad.coin_Obj.activeSelf);
		Assert.False(ad.gem_Obj.activeSelf);
		Assert.Equal("X 100", ad.coin_Obj.transform.Find("Amount_Label").GetComponent<UILabel>().text);
		Engine.Tick();
		Click(ad.ad_Btn);

		Until(() => failed == 1, 30);
		Assert.Equal(0, rewarded);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WebLogin_WithNoWebLoginServiceShowsDashesAndOffersToBindTheAccount()
	{
		var panels = new GameObject("GamePanelManager").AddComponent<GamePanelManager>();
		panels.message_Panel = Panel<PopPanel_Message>();
		var web = Panel<PopPanel_WebLogin>();

		// With no web login service, the account and code show dashes and the message panel opens
		// with the buy_first_desc key.
		panels.PlayPopup(web);

		Until(() => web.IsIn, 30);
		Assert.Equal("----------", web.GameAccount_Label.text);
		Assert.Equal("----------", web.LoginCode_Label.text);
		Assert.True(panels.message_Panel.IsIn);
		Assert.Equal("buy_first_desc", panels.message_Panel.content_Label.text);
	}

	[Fact]
	public void Panel_BroughtBackWhileItsOutIsStillPlayingStaysShown()
	{
		var panel = Panel<UIPopupPanel>();
		// Out is still playing when BackIn runs; after one frame the panel must still be active.
		panel.In();
		panel.Out();
		panel.BackIn();
		Engine.Tick();
		Assert.True(panel.gameObject.activeSelf);
	}

	[Fact]
	public void PopupManager_WokenBeforeTheGUICameraBuildsItsLevelsOnceTheCameraIsThere()
	{
		// The manager is cleared and a frame runs before any GUI camera exists. The camera comes
		// only afterwards, and a popup must still open with no exception.
		typeof(UIPopupPanelManager).GetField("m_instance", Any).SetValue(null, null);
		Assert.Equal(0, UIPopupPanelManager.CurrentLevel);
		Engine.Tick();
		UiRoot();
		var panel = Panel<UIPopupPanel>();
		Engine.Tick();
		UIPopupPanelManager.PlayPopup(panel);
		Until(() => panel.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WebView_TheNewsPageShowsWithNoBrowserHere()
	{
		UiRoot();
		var menu = MainMenu();
		var web = Panel<UIPopupPanelWebView>();
		web.webViewObject = new GameObject("webView").AddComponent<WebViewObject>();
		menu.uiPopupPanelWebView = web;

		menu.ShowNews();

		Until(() => web.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
		// Closing plays its out animation, so up to 120 frames are allowed before the panel hides.
		Click(web.btn_Close);
		Until(() => !web.gameObject.activeSelf, 120);
	}

	// A user in the lobby with the app running; the background service sits on a kept object.
	BackGroundService InLobby()
	{
		SignIn();
		// The scene change and one frame put the player in the lobby before the background service
		// is made.
		SceneManager.Instance.ChangeScene(SceneManager.Scene.Mainmenu);
		Engine.Tick();
		Cles();
		return Make<BackGroundService>();
	}

	[Fact]
	public void Job42_Background_ReturningAfterHalfAnHourGoesBackToTheTitle()
	{
		var service = InLobby();
		OptionManager.Instance.SetPush(false);
		// A leftover notification that returning to the app must clear.
		GalleTecSDK.LocalNotifications.Add(new KeyValuePair<string, int>("left over", 60));

		service.gameObject.SendMessage("OnApplicationPause", true);
		// One 1900 s frame passes while the app is paused, more than the half hour of 1800 s.
		Engine.Tick(1900f);
		service.gameObject.SendMessage("OnApplicationPause", false);

		Assert.Empty(GalleTecSDK.LocalNotifications);
		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Title, 120);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Background_WithPushOnSchedulesStaminaSaveGoldAndTournamentRemindersEarliestFirst()
	{
		var service = InLobby();
		// Stamina refills every 600 s and saved gold caps at 1000. The player has 8 stamina with
		// 100 s to the next point, and the pet is at level 1.
		CommonDefine.ContentsDefine.i32StaminaRecoverySec = 600;
		CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax = 1000;
		AccountManager.Instance.SetStamina(8, 100f);
		SocialPetInfoManager.Instance.SetSocialPet(1, 0);
		OptionManager.Instance.SetPush(true);
		GalleTecSDK.LocalNotifications.Clear();

		service.gameObject.SendMessage("OnApplicationPause", true);

		var delays = GalleTecSDK.LocalNotifications.Select(n => n.Value).ToArray();
		Assert.Equal(3, delays.Length);
		// Stamina: 100 s to reach 9, then 600 s to reach 10, so (10 - 9) × 600 + 100 = 700. Saved
		// gold: 1000 at 20 a minute plus one minute, 51 × 60 = 3060 s. The tournament reminder
		// comes last, between 8 hours and 9 hours plus the tournament's remaining time.
		Assert.Equal((10 - 9) * 600 + 100, delays[0]);
		Assert.Equal((1000 / 20 + 1) * 60, delays[1]);
		Assert.InRange(delays[2], 28800, 32400 + (int)AccountManager.Instance.TournamentRemainTime);
	}

	[Theory]
	[InlineData(true, 2)]
	[InlineData(false, 0)]
	public void Notifications_LeavingTheAppSchedulesTheChestAndTwoDayRemindersWhenPushIsOn(bool push, int scheduled)
	{
		SignIn();
		OptionManager.Instance.SetPush(push);
		var info = new CSApi.ChestInfo();
		// Only the opening chest, 900 s from done, gets a reminder; the other, not opening, gets
		// none. The second reminder is two days later, 172800 s.
		info.chests = new[] { new CSApi.Chest { isOpening = true, remainTime = 900 }, new CSApi.Chest { remainTime = 60 } };
		CSApi.Instance.SetChestInfo(info);
		NotificationManager.Init();

		NotificationManager.Instance().gameObject.SendMessage("OnApplicationFocus", false);

		Assert.Equal(scheduled, GalleTecSDK.LocalNotifications.Count);
		if (push) Assert.Equal(new[] { 900, 172800 }, GalleTecSDK.LocalNotifications.Select(n => n.Value));
		// Regaining focus clears every scheduled notification.
		NotificationManager.Instance().gameObject.SendMessage("OnApplicationFocus", true);
		Assert.Empty(GalleTecSDK.LocalNotifications);
	}

	[Fact]
	public void SpinWheel_TheGamesFirstSpinIsFreeAndStopsOnAPrizeOfTheServersWheel()
	{
		var wheel = ShowSpinWheel();
		// The money before the spin; a free first spin must leave it unchanged.
		int money = AccountManager.Instance.GameMoney;

		UIEventListener.Get(wheel.btn_Spin).OnPress(false);
		Until(() => wheel.currentReward != null);
		Assert.Equal(money, AccountManager.Instance.GameMoney);
		Assert.Contains(wheel.item_Transforms, t => t.name == wheel.currentReward.name);
		Assert.InRange(wheel.currentReward.amount, 1, 100);
		// The wheel may turn for up to 400 frames before it stops and shows its normal button and
		// info.
		Until(() => !wheel.isSpinning, 400);
		Assert.True(wheel.normal_SpinButton.activeSelf && wheel.info_Transform.gameObject.activeSelf);
		Assert.True(Engine.Exceptions.Count == 0, Why());
	}

	[Fact]
	public void SpinWheel_ASpinTheServerRefusesGivesTheWheelBack()
	{
		var wheel = ShowSpinWheel();
		// A stale game token: the server refuses the spin.
		GameData.Instance.PlayGame(GameData.Instance.GameToken + 1);
		UIEventListener.Get(wheel.btn_Spin).OnPress(false);
		// A refused spin must leave the wheel idle: not spinning, its normal button shown and
		// every collider enabled.
		Until(() => !wheel.isSpinning && wheel.normal_SpinButton.activeSelf && wheel.colliders.All(c => c.enabled), 120);
	}

	/// <summary>Opens the spin wheel of a golf game just started, its slots filled from the server's wheel.</summary>
	static UIPopupPanelSpinWheel ShowSpinWheel()
	{
		// The started game gives the token the spin is sent with; a changed token makes the server
		// refuse it.
		SignInAndStart(CommonDefine.Game.Golf);
		AccountManager.Instance.AddShareReward(new AccountManager.ShareReward(AccountManager.Instance.CurrentShareReward, 1, 100));
		var wheel = BuildSportScene<TempMainGame, TempGameSystem>("Temp").main.uiPopupPanelSpinWheel;
		Cles();
		// The wheel's ac curve runs from 0 at time 0 to 1 at time 1, and two audio clips are
		// given.
		wheel.spinWheel.ac = new AnimationCurve { keys = new[] { new Keyframe(), new Keyframe { time = 1, value = 1 } } };
		wheel.spinWheel.audio_Clips = new[] { new AudioClip(), new AudioClip() };
		// The coin and experience boxes each get Left and Right sides holding the named parts.
		// Names ending in Label get a UILabel; the rest get a UISprite.
		foreach (var (box, parts) in new[] { (wheel.coinScore_Obj, new[] { "Icon", "Number_Label" }), (wheel.exp_Obj, new[] { "Level_Label", "Exp_Label", "Exp_Sprite" }) })
			foreach (var side in new[] { Child(box.transform, "Left"), Child(box.transform, "Right") })
				foreach (var part in parts)
				{
					var o = Child(side.transform, part);
					if (part.EndsWith("Label")) o.AddComponent<UILabel>(); else o.AddComponent<UISprite>();
				}
		// Eight slots, each with Score, EXP, Coin and Fever children carrying an Icon sprite. All
		// slots become active once the wheel has filled them.
		wheel.item_Transforms = Enumerable.Range(0, 8).Select(i => new GameObject("slot" + i).transform).ToArray();
		foreach (var slot in wheel.item_Transforms)
			foreach (var kind in new[] { "Score", "EXP", "Coin", "Fever" })
			{
				var k = new GameObject(kind); k.transform.parent = slot;
				new GameObject("Icon").AddComponent<UISprite>().transform.parent = k.transform;
			}
		UIPopupPanelManager.PlayPopup(wheel);
		Until(() => wheel.item_Transforms.All(t => t.gameObject.activeSelf));
		return wheel;
	}

	[Fact]
	public void FinalFeverStamina_SendingAFriendStaminaKeepsTheGiftPointsAndPetExperienceTheServerCounted()
	{
		UiRoot();
		string friend = SignIn(); SignIn();
		var popup = Panel<UIPopupPanelFinalFeverStamina>();

		// The popup's own send keeps the server's count: 10 gift points, 2 pet experience and a
		// next send time for the friend.
		popup.SendStamina(friend);

		Until(() => popup.m_isStaminaSuccess);
		Assert.Equal(10, AccountManager.Instance.GiftPoint);
		Assert.Equal(2, SocialPetInfoManager.Instance.GetSocialPetExp());
		Assert.NotEqual(0, RequestFriendTime.Instance.GetNextStaminaSendTime(friend));
	}
	[Fact]
	public void Supporter_ARecommendedPlayerHelpsForFreeAndTheSportsNextGameUsesHimUpAndRestsTheSport()
	{
		// The other player signs in first; ReadyToPlay then signs in the acting player.
		string other = SignIn();
		var menu = ReadyToPlay();
		Tables(GameCharacterInfoManager.commoninfo_filename);
		var slot = Panel<SupporterSlot>();
		slot.mCharacterReadySupportInfo = Make<CharacterReadySupportInfo>();
		// The slot holds the player before it reads the encrypted character table (the accepted stop).
		Assert.Throws<NotSupportedException>(() => slot.PlayFriendSlot(other, other, "", "US", 1001, 1, 0, 0, false));

		// The button makes the held player Golf's supporter. A recommended player costs nothing,
		// so money stays at 1000.
		Click(slot.button_Obj);

		Until(() => SupporterManager.Instance.GetCurrentSupporter(CommonDefine.Game.Golf)?.UID == other);
		Assert.Equal(1000, AccountManager.Instance.GameMoney);
		menu.PlayGame();
		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal(other, SupporterManager.Instance.CurrentGameSupporter.UID);
		// The sport rests for an hour. The cooldown ends 3590 to 3600 s from now, the slack
		// covering the frames run since the start.
		Assert.InRange(SupporterManager.Instance.GetCooltime(CommonDefine.Game.Golf) - TimeHelper.realtimeSinceStartup, 3590, 3600);
	}
	[Fact]
	public void RandomBuff_TheBuffBoughtIsKeptByTheServerAndComesBackWithTheNextStart()
	{
		UiRoot();
		var menu = ReadyToPlay();
		// Buff 2 for Dart, bought for 100 game money.
		RandomBuffManager.Instance.BuyRandomBuff(CommonDefine.Game.Dart, 2);
		var buff = Panel<UIPopupPanelBuff>();
		UIPopupPanelManager.PlayPopup(buff);
		Click(buff.btnBuyGameMoney);
		Until(() => AccountManager.Instance.GameMoney == 900);
		// Clearing the manager drops the bought buff on this side, so after the next start it can
		// only come from the server's reply.
		typeof(RandomBuffManager).GetField("m_instance", Any).SetValue(null, null);

		menu.PlayGame();

		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal((CommonDefine.Game.Dart, 2), (RandomBuffManager.Instance.BuffGame, RandomBuffManager.Instance.CurMakeRandomBuffId));

		// Buff 2 raises experience by 10 percent (Resources/RandomBuff.txt): the Golf game's finish keeps its 20, Dart's next one
		// makes it 22, and the buff is used up then.
		Assert.Equal(20.0, Finish(CommonDefine.Game.Golf, GameData.Instance.GameToken, 20));
		// a04 adds up across finishes: 20, then 20 + 22 = 42, then 42 + 20 = 62 once the buff is
		// spent.
		Assert.Equal(42.0, Finish(CommonDefine.Game.Dart, StartGame(CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner), 20));
		Assert.Equal(62.0, Finish(CommonDefine.Game.Dart, StartGame(CommonDefine.Game.Dart, CommonDefine.GameSportLeague.Beginner), 20));
	}

	// Finishes the game on the server with the experience it earned; the reply's experience toward the next level (100 at level 1).
	static double Finish(CommonDefine.Game game, int token, int exp)
	{
		return Convert.ToDouble(Call(cb => CSApi.Instance.FinishGame(token, game, CommonDefine.GameSportLeague.Beginner, 100, exp, 0, new string[0], false, "", 0, cb))["a04"]);
	}
}
