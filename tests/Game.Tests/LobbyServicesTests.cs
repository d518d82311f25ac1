using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalleTec.SDK;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LobbyServicesTests : GameTestBase
{
	// A fresh CSApi per test: its reply cache is timed on the engine clock, which every test restarts at zero.
	public LobbyServicesTests()
	{
		typeof(CSApi).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		CSApi.Instance.SetBaseUrl("http://" + Server.Address + "/");
	}

	#region Scene objects and sign-in
	static readonly Type[] Widgets = { typeof(UILabel), typeof(UISprite), typeof(UITexture), typeof(UIGrid), typeof(UISlider), typeof(UIWidget), typeof(UIToggle), typeof(Camera), typeof(Animation), typeof(BoxCollider), typeof(ParticleSystem) };

	// Gives each unset object, transform and widget field a child of its own, as the scene would; arrays start empty.
	static T Fill<T>(T c) where T : Component
	{
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(c);
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			Type t = f.FieldType;
			if (t.IsArray) { f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
			if (t != typeof(GameObject) && t != typeof(Transform) && !Widgets.Contains(t)) continue;
			var go = new GameObject(f.Name);
			go.transform.SetParent(c.transform);
			if (t == typeof(GameObject))
			{
				go.AddComponent<BoxCollider>();
				new GameObject("Background").AddComponent<UISprite>().transform.SetParent(go.transform);
				f.SetValue(c, go);
			}
			else f.SetValue(c, t == typeof(Transform) ? (object)go.transform : go.AddComponent(t));
		}
		return c;
	}

	// A panel as the scene holds it: inactive until shown, its fields set before it wakes.
	static T Panel<T>() where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return Fill(go.AddComponent<T>());
	}

	static void Click(GameObject go) { UIEventListener.Get(go).OnClick(); }

	// The NGUI camera the popup manager hangs its levels under.
	static void UiRoot()
	{
		var cam = new GameObject("UI Root");
		cam.layer = LayerMask.NameToLayer("GUI");
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<UICamera>();
	}

	// The guide robot prefab (Cles): its tutorial panel, pet and collider.
	static ClesScript Cles()
	{
		var root = new GameObject("Cles");
		var panel = new GameObject("PanelTutorial");
		panel.transform.SetParent(root.transform);
		panel.SetActive(false);
		var pet = new GameObject("PetRoot");
		pet.transform.SetParent(panel.transform);
		var col = new GameObject("Cles");
		col.transform.SetParent(pet.transform);
		col.AddComponent<BoxCollider>();
		new GameObject("Camera").transform.SetParent(root.transform);
		var cles = Fill(panel.AddComponent<ClesScript>());
		cles.dialog_Transform.gameObject.AddComponent<UIWidget>();
		cles.robot_Anim = Fill(new GameObject("Robot").AddComponent<RobotAnimation>());
		panel.SetActive(true);
		TutorialManagerCles._instance = root.AddComponent<TutorialManagerCles>();
		return cles;
	}

	static void Until(Func<bool> condition, int frames = 3000)
	{
		Assert.True(RunUntil(condition, frames), string.Join("\n", Engine.Exceptions.Select(e => e.ToString().Split('\n')[0] + e.StackTrace?.Split('\n')[0])));
	}

	static UIPopupPanelMessageBox MessageBox()
	{
		return new GameObject("MessageBoxManager").AddComponent<MessageBoxManager>().messageBox = Panel<UIPopupPanelMessageBox>();
	}

	static Dictionary<string, object> Call(Action<CSApi.ResponseCallback> send)
	{
		Dictionary<string, object> rep = null;
		send((ok, err, data) => rep = MiniJSON.Json.Deserialize(data) as Dictionary<string, object> ?? new Dictionary<string, object>());
		Until(() => rep != null);
		return rep;
	}

	// Signs a new user in at the server stand-in and keeps the session in AccountManager.
	static string LogIn()
	{
		string uid = "j4" + Guid.NewGuid().ToString("N").Substring(0, 10);
		var rep = Call(cb => CSApi.Instance.Login(uid, uid, "", "", "US", cb));
		Assert.True(rep.ContainsKey("TOK"), string.Join(",", rep.Select(p => p.Key + "=" + p.Value)));
		AccountManager.Instance.Login(true, Convert.ToInt32(rep["TOK"]), uid, "", uid, "", "US", false, 0f, 1, 10, 10, 0f, true, 1000, 50,
			0f, 0f, 0, 0, 0, 0, 0f, false, 0, 0, 0f, false, false, 0, 0, 0, true, 0, 0);
		return uid;
	}
	#endregion

	[Fact]
	public void Job19_SocialPet_PickingAGiftBoxSpendsAGaugeOfGiftPointsForItsReward()
	{
		UiRoot(); Cles();
		string friend = LogIn(); LogIn();
		for (int i = 0; i < 10; i++) Call(cb => CSApi.Instance.SendStamina(friend, cb));
		AccountManager.Instance.SetGameMoney(1000, false);
		var reward = Panel<UIPopupPanelSocialPetReward>();
		Fill(reward.gift_Obj.AddComponent<RewardItemSlot>()).transform.SetParent(reward.uiGrid.transform);
		var result = reward.uiPopupPanelPetRewardResult = Panel<UIPopupPanelSocialPetRewardResult>();
		result.characterInfo = Fill(new GameObject("char").AddComponent<RewardResultCharacterSlot>());
		result.characterLevUpInfo = Fill(new GameObject("lev").AddComponent<RewardResultUpgradeCharacterSlot>());
		result.itemInfo = Fill(new GameObject("item").AddComponent<RewardResultItemSlot>());

		UIPopupPanelManager.PlayPopup(reward);
		Until(() => reward.gameObject.activeSelf && reward.uiGrid.transform.childCount == 4);
		var box = reward.uiGrid.transform.GetChild(1).gameObject;
		Assert.Equal(CommonDefine.SocialPetRewardType.GameMoney, box.GetComponent<RewardItemSlot>().SocialRewardType);
		Click(box);

		Until(() => AccountManager.Instance.GameMoney == 1100);
		Assert.Equal(0, AccountManager.Instance.GiftPoint);
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal("item_gold", result.state_Label.text);
	}

	[Theory]
	[InlineData(250, "50", "2", 0.5f)]
	[InlineData(99, "99", "0", 0.99f)]
	[InlineData(300, "0", "3", 0f)]
	public void SocialPet_GaugeShowsTheRemainderTowardTheNextGiftBox(int points, string remainder, string boxes, float fill)
	{
		var pet = Panel<UIPopupPanelSocialPet>();
		pet.feedbackAnimationObject = Fill(new GameObject("feedback").AddComponent<AnimationObject>());
		AccountManager.Instance.SetGiftPoint(points);
		pet.In();
		Assert.Equal(remainder, pet.labelGiftPoint.text);
		Assert.Equal(boxes, pet.labelGiftPointMaxCount.text);
		Assert.Equal(fill, pet.spriteGiftPoint.fillAmount, 3);
	}

	[Fact]
	public void Job20_Options_TurningMusicOffMutesItAndSavesTheSetting()
	{
		var clip = new AudioClip();
		OptionManager.Instance.SetBgm(true);
		AudioManager.Instance.PlayBGAClip(clip, true);
		var option = Panel<UIPopupPanelOption>();
		foreach (var box in new[] { option.checkboxBGMOn, option.checkboxBGMOff, option.checkboxEffectOn, option.checkboxEffectOff, option.checkboxPushOn, option.checkboxPushOff })
			box.AddComponent<UIToggle>();
		option.In();
		Assert.True(option.checkboxBGMOn.GetComponent<UIToggle>().isChecked);

		Click(option.checkboxBGMOff);

		Assert.False(OptionManager.Instance.IsBgm);
		Assert.True(option.checkboxBGMOff.GetComponent<UIToggle>().isChecked);
		Assert.True(AudioManager.Instance.FindAudioSource(clip).mute);
		Assert.Contains("\"bgm\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, "option")));
	}

	[Theory]
	[InlineData("btn_Bind", "switch_error")]
	[InlineData("btn_Transfer", "transfer_error")]
	[InlineData("btn_WebLogin", "guest_account")]
	public void Options_AccountButtonsTellThePlayerWhenThePlatformHasNoAccountService(string button, string message)
	{
		UiRoot();
		var box = MessageBox();
		var option = Panel<UIPopupPanelOption>();
		foreach (var b in new[] { option.checkboxBGMOn, option.checkboxBGMOff, option.checkboxEffectOn, option.checkboxEffectOff, option.checkboxPushOn, option.checkboxPushOff })
			b.AddComponent<UIToggle>();
		option.In();

		Click((GameObject)typeof(UIPopupPanelOption).GetField(button).GetValue(option));

		Until(() => box.gameObject.activeSelf, 30);
		Assert.Equal(message, box.labelText.text);
		Assert.Equal(SceneManager.Scene.Initialize, SceneManager.Instance.CurrentScene);
	}

	[Fact]
	public void Job21_Share_BoastingToAFriendEarnsGiftPointsAndPetExperience()
	{
		string friend = LogIn(); LogIn();
		FriendManager.Instance.AddGameFriend(friend, new GameFriendInfo(friend, "", "Kim", "", "KR", true, 3, 500f, 400f, 0, 0, 0, 0, 0f, 0, 0, 0, true, false, 0, 0));
		var share = Panel<UIPopupPanelShareOne>();
		share.shareOneFriendOne = Fill(new GameObject("friend").AddComponent<ShareOneFriendOne>());
		share.In();
		share.SetInfo(friend, "look at my score", 2);
		Assert.Equal("Kim", share.shareOneFriendOne.labelName.text);

		Click(share.btnSend);

		Until(() => share.IsShareEnd);
		Assert.Equal(10, AccountManager.Instance.GiftPoint);
		Assert.Equal(1, SocialPetInfoManager.Instance.GetSocialPetExp());
	}

	[Fact]
	public void Share_AFriendWhoRefusesStaminaGetsNoBoast()
	{
		string friend = LogIn();
		Call(cb => CSApi.Instance.ReceiveStaminaOnOff(false, cb));
		LogIn();
		UiRoot();
		var box = MessageBox();
		FriendManager.Instance.AddGameFriend(friend, new GameFriendInfo(friend, "", "Lee", "", "KR", false, 3, 0f, 0f, 0, 0, 0, 0, 0f, 0, 0, 0, true, false, 0, 0));
		var share = Panel<UIPopupPanelShareOne>();
		share.shareOneFriendOne = Fill(new GameObject("friend").AddComponent<ShareOneFriendOne>());
		share.In();
		share.SetInfo(friend, "", 1);

		Click(share.btnSend);

		Until(() => box.gameObject.activeSelf);
		Assert.False(share.IsShareEnd);
		Assert.Equal("MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina", box.labelText.text);
	}

	[Fact]
	public void Job22_SportSelect_ChoosingASportStopsAtTheEncryptedLeagueTable()
	{
		UiRoot();
		AccountManager.Instance.SetTutorial(100);
		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		var menu = Panel<Mainmenu>();
		var league = menu.uiPopupPanelSportLeague = Panel<UIPopupPanelSportLeague>();
		foreach (var f in typeof(UIPopupPanelSportLeague).GetFields().Where(f => f.FieldType == typeof(SportLeagueSlotInfo)))
			f.SetValue(league, Fill(new GameObject(f.Name).AddComponent<SportLeagueSlotInfo>()));

		var ex = Assert.Throws<NotSupportedException>(() => menu.PlaySport(CommonDefine.Game.Golf));

		Assert.Contains("encrypted", ex.Message);
		Assert.True(league.gameObject.activeSelf);
	}

	// Brings a fresh user to the item screen of a Golf beginner game, nothing selected.
	Mainmenu ReadyToPlay()
	{
		LogIn();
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

		menu.PlayGame();

		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal(9, AccountManager.Instance.CurrentStaminaCount);
	}

	[Fact]
	public void GameReady_TheNewLobbysStartKeepsTheStaminaTheServerLeft()
	{
		ReadyToPlay();
		var lobby = Panel<MainLobby>();

		lobby.StartGame(CommonDefine.Game.Golf, CommonDefine.GameSportLeague.Beginner, new string[0], -1, -1);

		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Golf);
		Assert.Equal(9, AccountManager.Instance.CurrentStaminaCount);
	}

	[Fact]
	public void GameReady_WithNoStaminaLeftOffersInviteOrTheStaminaShop()
	{
		var menu = ReadyToPlay();
		for (int i = 0; i < 10; i++) Call(cb => CSApi.Instance.StartGame(CommonDefine.Game.Golf, CommonDefine.GameSportLeague.Beginner, new string[0], -1, -1, cb));
		UiRoot();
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
		second.position = new Vector3(0.5f, -0.25f, 0f);
		bool done = false;
		TutorialManagerCles.Instance().SetTutorial(new Dictionary<int, Tutorial> {
			{ 0, new Tutorial(first, "tap here", new Vector2(200f, 200f), Vector2.zero) },
			{ 1, new Tutorial(second, "then here", new Vector2(300f, 300f), Vector2.zero, false, false, () => done = true) } });

		TutorialManagerCles.Instance().ShowTutorial();
		Assert.True(cles.IsTutorial());
		Until(() => cles.spotLightCollider.enabled);
		Click(cles.spotLightCollider.gameObject);
		Assert.Equal("then here", cles.tutorial_Label.text);
		Until(() => cles.spotLightCollider.enabled);
		Assert.Equal(0.5f, cles.hand_Transform.position.x, 3);
		Assert.False(done);
		Click(cles.spotLightCollider.gameObject);

		Until(() => done);
	}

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
		LogIn();
		var ad = Panel<PopPanel_AD>();
		foreach (var obj in new[] { ad.coin_Obj, ad.gem_Obj, ad.card_Obj, ad.equip_Obj, ad.chest_Obj, ad.item_Obj })
			foreach (var n in new[] { "GemTitle_Label", "Amount_Label" })
				new GameObject(n).AddComponent<UILabel>().transform.SetParent(obj.transform);
		var panels = new GameObject("GamePanelManager").AddComponent<GamePanelManager>();
		panels.ad_Panel = ad;
		int failed = 0, rewarded = 0;

		panels.CheckAD(3, () => failed++, () => rewarded++);
		Until(() => ad.IsIn);
		Assert.True(ad.coin_Obj.activeSelf);
		Assert.False(ad.gem_Obj.activeSelf);
		Assert.Equal("X 100", ad.coin_Obj.transform.Find("Amount_Label").GetComponent<UILabel>().text);
		Engine.Tick();
		Click(ad.ad_Btn);

		Until(() => failed == 1, 30);
		Assert.Equal(0, rewarded);
		Assert.Equal(1000, Convert.ToInt32(Call(cb => CSApi.Instance.ReceiveStaminaOnOff(true, cb))["a74"]));
	}

	[Fact]
	public void WebLogin_WithNoWebLoginServiceShowsDashesAndOffersToBindTheAccount()
	{
		var panels = new GameObject("GamePanelManager").AddComponent<GamePanelManager>();
		panels.message_Panel = Panel<PopPanel_Message>();
		var web = Panel<PopPanel_WebLogin>();

		panels.PlayPopup(web);

		Until(() => web.IsIn, 30);
		Assert.Equal("----------", web.GameAccount_Label.text);
		Assert.Equal("----------", web.LoginCode_Label.text);
		Assert.True(panels.message_Panel.IsIn);
		Assert.Equal("buy_first_desc", panels.message_Panel.content_Label.text);
	}

	// A user in the lobby with the app running; the background service sits on a kept object.
	BackGroundService InLobby()
	{
		LogIn();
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
		GalleTecSDK.LocalNotifications.Add(new KeyValuePair<string, int>("left over", 60));

		service.gameObject.SendMessage("OnApplicationPause", true);
		Engine.Tick(1900f);
		service.gameObject.SendMessage("OnApplicationPause", false);

		Assert.Empty(GalleTecSDK.LocalNotifications);
		Until(() => SceneManager.Instance.CurrentScene == SceneManager.Scene.Title, 120);
	}

	[Fact]
	public void Background_ShortAbsenceStaysInTheLobby()
	{
		var service = InLobby();
		OptionManager.Instance.SetPush(false);

		service.gameObject.SendMessage("OnApplicationPause", true);
		Engine.Tick(1700f);
		service.gameObject.SendMessage("OnApplicationPause", false);
		Engine.RunFrames(60);

		Assert.Equal(SceneManager.Scene.Mainmenu, SceneManager.Instance.CurrentScene);
	}

	[Fact]
	public void Background_WithPushOnSchedulesTheFullPetStorage()
	{
		var service = InLobby();
		OptionManager.Instance.SetPush(true);
		GalleTecSDK.LocalNotifications.Clear();

		service.gameObject.SendMessage("OnApplicationPause", true);

		// The level 0 pet saves 10 a minute: (1000 / 10 + 1) * 60 s.
		Assert.Contains(GalleTecSDK.LocalNotifications, n => n.Value == 6060);
	}

	[Theory]
	[InlineData(true, 2)]
	[InlineData(false, 0)]
	public void Notifications_LeavingTheAppSchedulesTheChestAndTwoDayRemindersWhenPushIsOn(bool push, int scheduled)
	{
		LogIn();
		OptionManager.Instance.SetPush(push);
		var info = new CSApi.ChestInfo();
		info.chests = new[] { new CSApi.Chest { isOpening = true, remainTime = 900 }, new CSApi.Chest { remainTime = 60 } };
		CSApi.Instance.SetChestInfo(info);
		NotificationManager.Init();

		NotificationManager.Instance().gameObject.SendMessage("OnApplicationFocus", false);

		Assert.Equal(scheduled, GalleTecSDK.LocalNotifications.Count);
		if (push) Assert.Equal(new[] { 900, 172800 }, GalleTecSDK.LocalNotifications.Select(n => n.Value));
		NotificationManager.Instance().gameObject.SendMessage("OnApplicationFocus", true);
		Assert.Empty(GalleTecSDK.LocalNotifications);
	}
}
