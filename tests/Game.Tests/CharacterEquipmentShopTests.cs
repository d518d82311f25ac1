/*
 * End-to-end xUnit tests of the game's character, equipment, chest and shop screens, run on the
 * Engine. A test signs in with LogIn, which copies the login reply into AccountManager, the static
 * CommonDefine.ContentsDefine gacha costs and CSApi's equipment lists. It then builds only the
 * screens and pop-ups it needs, wiring their templates and back-references by hand. It clicks
 * buttons or calls the API through Call, waits with Until, and compares balances, labels, sprite
 * names and active flags with values captured before the action. AccountManager, CSApi and the
 * lobby and panel managers are shared singletons, so Lobby and Panels install their objects as the
 * instance before a screen that uses them opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One xUnit collection runs its tests one at a time. The shared singletons and the static
/// ContentsDefine fields need this, because tests running side by side would read each other's
/// balances.
/// </summary>
[Collection("Engine")]
public class CharacterEquipmentShopTests : GameTestBase
{
    /// <summary>
    /// xUnit builds a new instance for each test, so AccountManager is cleared before every test
    /// and no balance or list is carried over into the next test's before-and-after comparisons.
    /// </summary>
    public CharacterEquipmentShopTests() { AccountManager.Instance.ClearAll(); }

    #region Account and screens
    // Signs a new player in and files the login's balances, costs and equipment lists as the title does; loads the certificates and daily tasks and picks the first character as tutorial 200 does.
    static void LogIn()
    {
        // SignIn comes first because LoginReply holds its answer. Each value below is read under
        // its reply key and converted with Convert.ToInt32.
        SignIn();
        var reply = LoginReply;
        AccountManager.Instance.EquipSpacelMax = Convert.ToInt32(reply["EquipSpacelMax"]);
        AccountManager.Instance.SetMaxStaminaCount(Convert.ToInt32(reply["a07"]));
        AccountManager.Instance.SetStamina(Convert.ToInt32(reply["a06"]));
        AccountManager.Instance.SetRankCurrency(Convert.ToInt32(reply["c06"]));
        // These four are static fields, the cost type and price of one normal and one special
        // character pull, written again from each LogIn's own reply.
        CommonDefine.ContentsDefine.gacha_Char_Normal_1_CostType = (CommonDefine.CostType)Convert.ToInt32(reply["w44"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Normal_1_Cost = Convert.ToInt32(reply["w45"]);
        CommonDefine.ContentsDefine.gacha_Char_Special_1_CostType = (CommonDefine.CostType)Convert.ToInt32(reply["w46"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Special_1_Cost = Convert.ToInt32(reply["w47"]);
        // Every sport index from 0 up to, but not including, CommonDefine.Game.All becomes a key
        // written as its number in text, each set to true. The character room test expects one
        // skill slot per entry.
        AccountManager.Instance.SetSportsData(Enumerable.Range(0, (int)CommonDefine.Game.All).ToDictionary(i => i.ToString(), i => true));
        // The login's equipment by sport, as the title's LoginCallback files it (a chest's equipment joins its sport's list).
        CSApi.Instance.GetEquipmentInfo().equipments = ((List<object>)reply["EquipInfo"]).Select(e => Convert.ToInt32(((Dictionary<string, object>)e)["EquipSportsType"])).Distinct().ToDictionary(s => s, s => new List<CSApi.Equipment>());
        Call(cb => CSApi.Instance.AvatarConsumeInfo(cb));
        // Character 1001 is the one the tests then read through Avatar and
        // GetCertificateInfo()[1001].
        Call(cb => CSApi.Instance.AvatarSet(1001, cb));
    }

    /// <summary>
    /// For each name, adds a child of that name under parent and puts a T on it. For example,
    /// Background_Slice and Exp_Sprite each become a child holding a UISprite.
    /// </summary>
    static void Children<T>(Component parent, params string[] names) where T : Component { foreach (var n in names) Child(parent, n).AddComponent<T>(); }

    /// <summary>
    /// Builds an object with a BoxCollider and one named child per pair. A pair whose type is null
    /// gives a bare child, such as the card's Lock_Sprite, whose active flag the character room
    /// test checks.
    /// </summary>
    static GameObject Parts(string name, params (string name, Type type)[] children)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider>();
        foreach (var c in children) { var child = Child(go.transform, c.name); if (c.type != null) child.AddComponent(c.type); }
        return go;
    }

    // Lets the requests in flight come back, as a player's next tap comes after them.
    static void Settle() { Until(() => Get<object>(CSApi.Instance, "m_currentRequestInfo") == null, 2000); }

    // The lobby's pop-ups that the tests open and refresh.
    static MainLobby Lobby()
    {
        // The lobby is built disabled and with empty panel lists. A test that needs a panel set,
        // such as the character room or the hot deal, fills gamePanels itself afterwards.
        var lobby = Build<MainLobby>(1);
        lobby.enabled = false;
        lobby.CharacterInfoPanelManager.gamePanels = new GamePanel[0];
        lobby.LobbyPanelManager.gamePanels = new GamePanel[0];
        // Writes the static m_Instance field by reflection, with a null target because the field
        // is static. The field is replaced on every call, so each test's lobby is the one the game
        // reaches.
        typeof(MainLobby).GetField("m_Instance", Any).SetValue(null, lobby);
        return lobby;
    }

    static GamePanelManager Panels()
    {
        var panels = Build<GamePanelManager>();
        // Same reflection step for the panel manager. The tests that check CurrentPopPanel and
        // message_Panel call Panels so that they hold the object the game uses.
        typeof(GamePanelManager).GetField("m_Instance", Any).SetValue(null, panels);
        return panels;
    }


    /// <summary>
    /// Reads the character list anew on each call, so a value captured before an action can be
    /// compared with one read after it. First throws if the account has no character with that id.
    /// </summary>
    static CSApi.Character Avatar(int id) { return CSApi.Instance.GetCharacterInfo().characters.First(c => c.id == id); }

    static void OpenReadyChest()
    {
        // GiftBoxInfo fills the chest list first, because GetChestInfo is read from it. The first
        // ready chest is then opened.
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        Call(cb => CSApi.Instance.GiftBoxOpen(CSApi.Instance.GetChestInfo().chests.First(c => c.isReady).id, cb));
    }

    static PopPanel_SportSkill SportSkillPopup()
    {
        var popup = Build<PopPanel_SportSkill>();
        // The exp bar's named sprites and labels are made here, as the character room test makes
        // them for its skill slot.
        Children<UISprite>(popup.sport.exp_Transform, "Background_Slice", "Exp_Sprite");
        Children<UILabel>(popup.sport.exp_Transform, "Exp_Label", "Arrow", "Max_Label", "LevelUp_Sprite");
        // The scene keeps the level-up pop-up beside the skill pop-up, so it plays on once that one closes.
        popup.mSportUpShow.transform.parent = null;
        // The grade-up pop-up hangs off the level-up one. The grade-up test checks that it opens
        // after the training that ranks the character up.
        popup.mSportUpShow.mGradeUpShow = Panel<PopPanel_CharGradeUp>(2);
        return popup;
    }

    static void Train(PopPanel_SportSkill popup, CommonDefine.Game sport)
    {
        // Shows the chosen sport's skill of character 1001. One Tick lets the pop-up open before
        // the train button is clicked, and the reply is left for the caller to wait on.
        popup.SetInfo(Avatar(1001).sportSkills[(int)sport], 1001);
        GamePanelManager.Instance.PlayPopup(popup);
        Engine.Tick();
        Click(popup.train_Obj);
    }

    // Opens the player's locked silver chest at once with gems; it holds a piece of equipment.
    static CSApi.Equipment OpenSilverChest()
    {
        // Loads the equipment list filed under -1, the key the equipment tests read, before the
        // chest list is fetched.
        Call(cb => CSApi.Instance.EquipInfo(-1, cb));
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        // The first chest that is not ready is taken, then started, sped up with GiftBoxTime and
        // opened, in that order. Single throws unless the opening gave exactly one equipment
        // reward.
        int id = CSApi.Instance.GetChestInfo().chests.First(c => !c.isReady).id;
        Call(cb => CSApi.Instance.GiftBoxStart(id, cb));
        Call(cb => CSApi.Instance.GiftBoxTime(id, 2, cb));
        Call(cb => CSApi.Instance.GiftBoxOpen(id, cb));
        return CSApi.Instance.GetChestOpenInfo().chestInfos.Single(c => c.type == (int)CSApi.ChestOpen.TYPE.EQUIPMENT).equipment;
    }

    static LeftPanel_Equipment EquipmentPanel()
    {
        // Builds the list panel and one EquipmentControl as its slot template. The slot and the
        // slot's detail pop-up both point back at the panel.
        var panel = Build<LeftPanel_Equipment>();
        var slot = Build<EquipmentControl>();
        slot.gameObject.AddComponent<BoxCollider>();
        slot.mPanelEquipment = panel;
        slot.mpop.mEquipmentPanel = panel;
        panel.Equip_Slot_obj = slot.gameObject;
        return panel;
    }

    // A new player's equipment list, opened with the piece from the silver chest in it, the patch's bundles downloaded.
    static LeftPanel_Equipment EquipmentList(out CSApi.Equipment item)
    {
        // Download runs before LogIn.
        Download();
        LogIn();
        Lobby();
        item = OpenSilverChest();
        var panel = EquipmentPanel();
        panel.In();
        // The list fills after In returns, so the wait holds until it has more than 16 entries,
        // the count it reaches once the chest's piece is in. One more Tick lets the slots draw.
        Until(() => Get<Dictionary<int, GameObject>>(panel, "EquipList").Count > 16, 2000);
        Engine.Tick();
        return panel;
    }

    static GameObject Slot(LeftPanel_Equipment panel, int uid)
    {
        // Finds the slot showing the given uid. Slots without equipment give null through ?. and
        // never match, and First throws if no slot shows the uid.
        return Get<Dictionary<int, GameObject>>(panel, "EquipList").Values.First(g => Get<CSApi.Equipment>(g.GetComponent<EquipmentControl>(), "mEquipInfo")?.uid == uid);
    }

    static PopPanel_ChestOpen ChestOpenPopup()
    {
        // The reward and total-item templates and two empty lists, which the chest test counts
        // after an opening.
        var popup = Build<PopPanel_ChestOpen>();
        popup.Reward_obj = Build<ChestRewardControl>().gameObject;
        popup.item_obj = Build<ChestTotalItemControl>().gameObject;
        popup.Total_obj.AddComponent<UIGrid>();
        popup.Total_obj.AddComponent<UIPanel>();
        popup.mRewardlist = new List<GameObject>();
        popup.mTotalItemlist = new List<GameObject>();
        return popup;
    }

    // The lobby's four chest slots, filled from the player's chests.
    static ChestPanel_Lobby ChestSlots(MainLobby lobby)
    {
        // The chest list is fetched before In so the four slots fill from it.
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        var chests = lobby.Chest_Lobby = Build<ChestPanel_Lobby>();
        lobby.PopBoxShow = ChestOpenPopup();
        lobby.PopChestInfo = Panel<PopPanel_ChestInfo>(2);
        lobby.PopChestInfo.mChestPanel_Lobby = chests;
        // Each slot gets a collider and its links to the panel and to the opening pop-up. After
        // In, one Tick lets the slots draw.
        foreach (var slot in chests.mChest)
        {
            slot.gameObject.AddComponent<BoxCollider>();
            slot.mChestPanel_Lobby = chests;
            slot.mPopPanel_ChestOpen = lobby.PopBoxShow;
        }
        chests.In();
        Engine.Tick();
        return chests;
    }
    #endregion

    [Fact]
    public void Job6_Characters_TrainingASportSkillSpendsCoinsAndCertificatesAndRaisesItsPoint()
    {
        LogIn();
        Lobby();
        OpenReadyChest();
        Call(cb => CSApi.Instance.AvatarInfo(cb));
        // Coins and character 1001's certificates are captured after the chest and the character
        // info are in, as the starting point for the costs checked below.
        int coins = AccountManager.Instance.GameMoney, certificates = CSApi.Instance.GetCertificateInfo()[1001];
        var popup = SportSkillPopup();
        // The skill is captured before training. Its point, nextCoin and nextTicket are compared
        // with the values read afterwards. Example: point 3, nextCoin 500 and 2000 coins should
        // end as point 4 and 1500 coins.
        var skill = Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling];

        Train(popup, CommonDefine.Game.Bowling);

        // The level-up pop-up opening marks the reply's arrival. By then the skill pop-up must
        // have closed.
        Until(() => popup.mSportUpShow.IsIn, 2000);
        Assert.Equal(skill.point + 1, Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling].point);
        Assert.Equal(coins - (int)skill.nextCoin, AccountManager.Instance.GameMoney);
        Assert.Equal(certificates - (int)skill.nextTicket, CSApi.Instance.GetCertificateInfo()[1001]);
        Assert.False(popup.IsIn);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CharacterRoom_OpeningItLaysOutACardPerCharacterAndShowsTheFocusedOne()
    {
        LogIn();
        var lobby = Lobby();
        CSApi.Instance.TutorialList.Add(900);
        var bot = Panel<CharacterInfoPanel_Bot>(2);
        var left = bot.leftPanel = Panel<LeftPanel_CharacterInfo>(2);
        var right = bot.rightPanel = Panel<RightPanel_CharacterInfo>(2);
        (bot.type, left.type, right.type) = (PanelType.Bottom, PanelType.Left, PanelType.Right);
        bot.gameObject.AddComponent<UIPlaySound>();
        bot.card_Obj = Parts("Card", ("Icon_Sprite", typeof(UISprite)), ("Lock_Sprite", null), ("Character_Texture", typeof(UITexture)));
        bot.card_Obj.AddComponent<UIPanel>();
        // Three skill objects, matched below against the current rank's first three skills.
        left.skill_Objs = Enumerable.Range(0, 3).Select(i => Parts("Skill", ("Icon_Sprite", typeof(UISprite)), ("Lock_Sprite", null))).ToArray();
        foreach (var tab in new[] { right.skillButton_Obj, right.storyButton_Obj })
            foreach (var (n, t) in new[] { ("Tab_Label", typeof(UILabel)), ("Background_Slice", typeof(UISprite)), ("Icon_Sprite", typeof(UISprite)) }) Child(tab.transform, n).AddComponent(t);
        right.lock_Labels = new UILabel[0];
        var slot = Build<SportSkillOneSlot>();
        slot.gameObject.AddComponent<UIPanel>();
        Children<UISprite>(slot.exp_Transform, "Background_Slice", "Exp_Sprite");
        Children<UILabel>(slot.exp_Transform, "Exp_Label", "Arrow", "Max_Label", "LevelUp_Sprite");
        right.originalSkill_Obj = slot.gameObject;
        lobby.CharacterInfoPanelManager.gamePanels = new GamePanel[] { bot, left, right };

        lobby.ShowCharupgraderoom();

        // Frames of real-time length, so the panels' replies land during the cards' opening slide as on a device.
        Assert.True(Engine.RunUntil(() => (right.exp_Label.text ?? "").Contains("/"), 200, 1f / 60f, 10));
        var cards = Get<List<Transform>>(bot, "card_Transforms");
        // Cards are named by position and character id, in list order. Only 1001, the character
        // LogIn sets, shows no lock.
        Assert.Equal(new[] { "0_1001", "1_1002", "2_1003" }, cards.Select(c => c.name));
        Assert.Equal(new[] { false, true, true }, cards.Select(c => c.Find("Lock_Sprite").gameObject.activeSelf));
        var first = Avatar(1001);
        // Exp and next exp are written with N0 and two spaces either side of the slash. Exp 1200
        // and next 3000 read 1,200  /  3,000 in a culture with comma separators.
        Assert.Equal(first.exp.ToString("N0") + "  /  " + first.nextExp.ToString("N0"), right.exp_Label.text);
        // The grade sprite names the next rank, not the current one.
        Assert.Equal("CharacterGrade_" + first.nextRank, right.grade_Sprite.spriteName);
        Assert.Equal(AccountManager.Instance.SportsData.Count, Get<Dictionary<int, GameObject>>(right, "m_slotSkillObjs").Count);
        // A skill of type -1 leaves its object hidden. The first object's lock is hidden.
        Assert.Equal(first.skills[first.rank].Take(3).Select(k => k.type != -1), left.skill_Objs.Select(o => o.activeSelf));
        Assert.False(left.skill_Objs[0].transform.Find("Lock_Sprite").gameObject.activeSelf);
    }

    [Fact]
    public void CharacterGradeUp_TheTrainingThatRanksTheCharacterUpChainsTheGradeUpPopup()
    {
        LogIn();
        Lobby();
        OpenReadyChest();
        OpenSilverChest();
        Call(cb => CSApi.Instance.AvatarInfo(cb));
        var popup = SportSkillPopup();
        // The grade-up pop-up that SportSkillPopup hung off the level-up pop-up.
        var gradeUp = popup.mSportUpShow.mGradeUpShow;

        Train(popup, CommonDefine.Game.Bowling);
        Until(() => popup.mSportUpShow.IsIn, 2000);
        popup.mSportUpShow.ClosePopup();
        // Closing the first level-up and running 30 frames leaves the grade-up shut, because one
        // bowling training does not rank character 1001 up.
        Engine.RunFrames(30);
        Assert.False(gradeUp.IsIn);
        // The golf training is the one that does. After its level-up closes, the grade-up opens
        // and the rank reads 2.
        Train(popup, CommonDefine.Game.Golf);
        Until(() => popup.mSportUpShow.IsIn, 2000);
        popup.mSportUpShow.ClosePopup();

        Until(() => gradeUp.IsIn, 2000);
        Assert.Equal(2, Avatar(1001).rank);
        // The grade sprite shows the old grade 1 until SetNewGrade swaps it to 2. The new-label
        // and skill-lock flags then mark the second and third positions.
        Assert.Equal("CharacterGrade_1", gradeUp.mGrade_Sprite.spriteName);
        gradeUp.SetNewGrade();
        Assert.Equal("CharacterGrade_2", gradeUp.mGrade_Sprite.spriteName);
        Assert.Equal(new[] { false, true, false }, gradeUp.New_Label.Select(l => l.gameObject.activeSelf));
        Assert.Equal(new[] { false, false, true }, gradeUp.SkillLock_obj.Select(o => o.activeSelf));
    }

    [Theory]
    [InlineData(false, 1100, 4)]
    [InlineData(true, 50, 5)]
    public void SportSkill_ShortOfCertificatesOrCoinsTheTrainButtonOffersTheMatchingAdInstead(bool openChest, int coins, int adID)
    {
        LogIn();
        Lobby();
        // Row one skips the ready chest and has 1100 coins, so the certificates fall short: ad 4
        // and a tinted certificate label. Row two opens the chest but has only 50 coins: ad 5 and
        // a tinted coin label.
        if (openChest) OpenReadyChest();
        Call(cb => CSApi.Instance.AvatarInfo(cb));
        AccountManager.Instance.SetGameMoney(coins, false);
        var popup = SportSkillPopup();
        var skill = Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling];

        Train(popup, CommonDefine.Game.Bowling);

        // The ad offer is the awaited answer. The skill's point stays as captured and no level-up
        // pop-up opens.
        Until(() => CSApi.Instance.GetADInfo()?.ADID == adID, 2000);
        Assert.Equal(adID == 4, popup.certificate_Label.color != Color.white);
        Assert.Equal(adID == 5, popup.coin_Label.color != Color.white);
        Assert.Equal(skill.point, Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling].point);
        Assert.False(popup.mSportUpShow.IsIn);
    }

    [Fact]
    public void Job7_CharacterGacha_ConfirmingANormalPullPaysItsCoinsAndShowsThePrize()
    {
        LogIn();
        var box = MessageBox();
        var shop = Build<UIPopupPanelCharacterGachaShop>();
        shop.gacha_Labels = new[] { Build<UILabel>() };
        UIPopupPanelManager.PlayPopup(shop);
        Engine.Tick();
        // A normal pull is offered for coins only.
        Assert.True(shop.gachaInfo.btnBuyGameMoney.activeSelf);
        Assert.False(shop.gachaInfo.btnBuyCash.activeSelf);
        int coins = AccountManager.Instance.GameMoney, cash = AccountManager.Instance.Cash;

        // The buy click asks for confirmation in the message box that MessageBox set up, and its
        // OK confirms.
        Click(shop.gachaInfo.btnBuyGameMoney);
        Engine.Tick();
        Click(box.btnOk);

        var result = shop.uiPopupPanelCharacterGachaResult;
        Until(() => result._activeSelf, 2000);
        Assert.True(result.itemGoldInfo._activeSelf);
        Assert.False(result.itemCashInfo._activeSelf || result.characterInfo._activeSelf);
        // The prize here is coins. The pull costs Price and the gold prize adds twice Price, so
        // with Price 1000 and 5000 coins the balance ends at 6000. Gems stay as they were.
        Assert.Equal(coins - shop.gachaInfo.Price + 2 * shop.gachaInfo.Price, AccountManager.Instance.GameMoney);
        Assert.Equal(cash, AccountManager.Instance.Cash);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CharacterGacha_WithoutTheGemsForASpecialPullTheGemShopIsOffered()
    {
        LogIn();
        var box = MessageBox();
        var shops = Build<CashShopManager>();
        var gacha = Build<UIPopupPanelCharacterGachaShop>();
        gacha.gacha_Labels = new UILabel[0];
        UIPopupPanelManager.PlayPopup(gacha);
        Engine.Tick();
        Assert.True(gacha.gachaSpecialInfo.btnBuyCash.activeSelf);
        // Spends gems on special pulls through the API until fewer remain than one costs. The
        // callback copies the reply's a75 into Cash so that the loop condition sees each pull's
        // cost.
        while (AccountManager.Instance.Cash >= gacha.gachaSpecialInfo.Price)
            Call(cb => CSApi.Instance.BuyGacha(CommonDefine.GachaType.Char_Special_1, (ok, err, data) =>
                { AccountManager.Instance.SetCash(Convert.ToInt32(((Dictionary<string, object>)MiniJSON.Json.Deserialize(data))["a75"])); cb(ok, null); }));

        Click(gacha.gachaSpecialInfo.btnBuyCash);
        Engine.Tick();
        Click(box.btnOk);

        // With too few gems the message turns to diamond_insufficient, the cash shop is set to its
        // Cash type, and no result opens.
        Until(() => box.labelText.text == GalleTec.Localization.GetString("Message", "diamond_insufficient"), 2000);
        Assert.Equal(UIPopupPanelCashShop.CashShopType.Cash, Get<UIPopupPanelCashShop.CashShopType>(shops.uiPopupPanelCashShop, "m_CashShopType"));
        Assert.False(gacha.uiPopupPanelCharacterGachaResult._activeSelf);
    }

    [Fact]
    public void Job8_Equipment_SellingASelectedPieceFromTheListAddsItsPrice()
    {
        // price is the listed price of the chest's piece, the amount the sale should add.
        var panel = EquipmentList(out var item);
        int coins = AccountManager.Instance.GameMoney;
        int price = CSApi.Instance.GetEquipmentInfo().equipments[-1].Single(e => e.uid == item.uid).price;
        // Every piece, the sixteen starters and the chest's, shows its icon: the image of its module's bundle.
        var pieces = Get<Dictionary<int, GameObject>>(panel, "EquipList").Values.Select(g => g.GetComponent<EquipmentControl>()).Where(c => Get<CSApi.Equipment>(c, "mEquipInfo") != null).ToList();
        // The filter drops slots that hold no equipment, so 17 counts pieces, not slot objects.
        Assert.Equal(17, pieces.Count);
        Assert.All(pieces, c => Assert.True(c.ItemIcon_Texture.gameObject.activeSelf && c.ItemIcon_Texture.mainTexture != null));

        // Sell_btn puts the list into selling. Clicking the piece's slot then selects it, so the
        // sell list holds its uid and the total holds its price.
        Click(panel.Sell_btn);
        Click(Slot(panel, item.uid));
        Assert.Equal(new[] { item.uid }, panel.SellList);
        Assert.Equal(price, panel.SellTotalPrice);
        Click(panel.ConfirmSell_btn);

        // Both the coin balance and the list change once the reply arrives. Afterwards the
        // selection is empty and the panel is back to Normal.
        Until(() => AccountManager.Instance.GameMoney == coins + price, 2000);
        Until(() => CSApi.Instance.GetEquipmentInfo().equipments[-1].All(e => e.uid != item.uid), 2000);
        Assert.Empty(panel.SellList);
        Assert.Equal(LeftPanel_Equipment.EquipStatus.Normal, panel.mStatus);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Equipment_CancellingTheSellSelectionDropsItSoTheNextSaleSellsOnlyTheNewPick()
    {
        var panel = EquipmentList(out var item);
        int coins = AccountManager.Instance.GameMoney;

        // Select, cancel and open selling again. The price label is back to 0, and picking the
        // piece anew leaves just its one uid.
        Click(panel.Sell_btn);
        Click(Slot(panel, item.uid));
        Click(panel.CancelSell_btn);
        Click(panel.Sell_btn);
        Assert.Equal("0", panel.SellPrice_Label.text);
        Click(Slot(panel, item.uid));
        Assert.Equal(new[] { item.uid }, panel.SellList);
        int shown = panel.SellTotalPrice;
        Click(panel.ConfirmSell_btn);

        // The sale must add exactly the total the panel showed.
        Until(() => AccountManager.Instance.GameMoney != coins, 2000);
        Assert.Equal(coins + shown, AccountManager.Instance.GameMoney);
    }

    [Fact]
    public void EquipDetail_LockingBlocksSellingAndEquippingMakesThePieceTheSportsCurrentOne()
    {
        Download();
        LogIn();
        Lobby();
        int uid = OpenSilverChest().uid;
        Call(cb => CSApi.Instance.EquipInfo(-1, cb));
        var equip = CSApi.Instance.GetEquipmentInfo().equipments[-1].Single(e => e.uid == uid);
        // The sport's current piece is captured before equipping, to check that it gives up its
        // equipped status.
        var starter = CSApi.Instance.GetCurrentInfo().currentEquip[equip.sportType];
        var list = EquipmentPanel();
        var detail = list.Equip_Slot_obj.GetComponent<EquipmentControl>().mpop;
        detail.SetEquipData(equip);
        GamePanelManager.Instance.PlayPopup(detail);
        Engine.Tick();
        Assert.True(detail.UnEquip_obj.activeSelf);
        Assert.NotNull(detail.ItemIcon_Texture.mainTexture);

        // Locking is confirmed by the lock sprite. A slot that then takes this piece's state and
        // checks it for selling adds nothing to the sell list.
        Click(detail.Lock_btn);
        Until(() => detail.Lock_Sprite.spriteName == "SE_item_lock", 2000);
        Assert.True(equip.isLocked);
        var slot = list.Equip_Slot_obj.GetComponent<EquipmentControl>();
        slot.SetEquipState(equip);
        slot.SetCheckSell();
        Assert.Empty(list.SellList);

        // Equipping makes the piece the sport's current one with equipStatus 1, and the piece it
        // replaced drops to 0.
        Click(detail.Equip_btn);
        Until(() => detail.OnEquip_obj.activeSelf, 2000);
        Assert.Same(equip, CSApi.Instance.GetCurrentInfo().currentEquip[equip.sportType]);
        Assert.Equal(1, equip.equipStatus);
        Assert.Equal(0, starter.equipStatus);
    }

    [Theory]
    [InlineData("character")]
    [InlineData("equipment")]
    public void Choosing_ASecondPickWithinHalfASecondIsNeitherSentNorApplied(string what)
    {
        LogIn();
        // The current character and equipment for bowling are both set to -1 first, so the wait
        // below ends only on an answer.
        GameData.Instance.CurrentGame = CommonDefine.Game.Bowling;
        var equips = ((List<object>)LoginReply["EquipInfo"]).Select(e => Convert.ToInt32(((Dictionary<string, object>)e)["EquipUID"])).ToArray();
        GameCharacterManager.Instance.ChangeCurrentCharacter(CommonDefine.Game.Bowling, -1);
        EquipmentManager.Instance.ChangeCurrentEquipment(CommonDefine.Game.Bowling, -1);
        // sent is the first choice and skipped the second. For equipment they are the first two
        // EquipUID values in the login reply.
        int sent = what == "character" ? 1001 : equips[0], skipped = what == "character" ? 1002 : equips[1];
        Action<int> choose = what == "character" ? Build<ContentsSelectCharacter>().ChooseChar : Build<ContentsSelectEquipment>().ChooseEquip;
        Func<int> current = what == "character" ? () => GameCharacterManager.Instance.GetCurrentCharacterID(CommonDefine.Game.Bowling)
            : () => EquipmentManager.Instance.GetCurrentEquipmentID(CommonDefine.Game.Bowling);

        // The two choices go out back to back. The current id must end as the first choice.
        choose(sent);
        choose(skipped);
        Until(() => current() != -1, 2000);
        Assert.Equal(sent, current());
    }

    [Theory]
    [InlineData("equipment upgrade")]
    [InlineData("character list")]
    [InlineData("coin shop tab")]
    public void EncryptedTables_TheTableDrivenCharacterEquipmentAndShopScreensStopAtXtsDecrypt(string screen)
    {
        // Every table file is overwritten before the screen opens, so each of the three screens
        // reaches reading its table. The read must stop with a NotSupportedException that names
        // encryption and is thrown from XtsDecrypt.
        foreach (var file in new[] { EquipmentInfoManager.levelinfo_filename, EquipmentInfoManager.equipinfo_filename, ExperienceInfo.experienceinfo_filename, GameCharacterInfoManager.commoninfo_filename,
            GameCharacterInfoManager.characterinfo_filename, GameCharacterInfoManager.activeskillinfo_filename, GameCharacterInfoManager.passiveskillinfo_filename, GameCharacterInfoManager.storeinfo_filename, CashShopInfoManager.cashshopinfo_filename })
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, file), new byte[16]);
        // Each row opens one table-driven screen directly, with no login.
        Action open = screen == "equipment upgrade" ? () => Build<ContentsSelectUpgradeEquip>().Play(1)
            : screen == "character list" ? () => Build<ContentsSelectCharacter>().MakeCharacterInfos(CommonDefine.Game.Bowling)
            : () => Build<CashShopGameMoney>().MakeInfo();

        var error = Assert.Throws<NotSupportedException>(open);
        Assert.Contains("encrypted", error.Message);
        Assert.Contains("XtsDecrypt", error.StackTrace);
    }

    [Fact]
    public void Job9_Chests_TappingAReadyChestOpensItAndShowsWhatItGave()
    {
        LogIn();
        var lobby = Lobby();
        var chests = ChestSlots(lobby);
        // Before the tap, slot 0 holds the ready chest, slot 1 the locked one, and slots 2 and 3
        // are empty. The tap leaves slot 0 empty.
        Assert.Equal(new[] { 1, 3, 0, 0 }, chests.mChest.Select(c => Get<int>(c, "m_state")));
        int coins = AccountManager.Instance.GameMoney, certificates = CSApi.Instance.GetCertificateInfo()[1001];
        var ready = CSApi.Instance.GetChestInfo().chests.Single(c => c.isReady);

        Click(chests.mChest[0].gameObject);

        Until(() => lobby.PopBoxShow.IsIn, 2000);
        // The chest adds its minimum coin and certificate amounts. Two reward entries and the
        // chest's own sprite show in the opening pop-up.
        Assert.Equal(coins + ready.coinMinAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(certificates + ready.charItemMinAmount, CSApi.Instance.GetCertificateInfo()[1001]);
        Assert.Equal(2, lobby.PopBoxShow.mRewardlist.Count);
        Assert.Equal("supply_box_" + ready.openID, lobby.PopBoxShow.BotChest_Sprite.spriteName);
        Assert.Equal(new[] { 0, 3, 0, 0 }, chests.mChest.Select(c => Get<int>(c, "m_state")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChestSlot_AReadyChestStaysShutWhileTheEquipmentSpaceIsFull()
    {
        LogIn();
        var lobby = Lobby();
        var panels = Panels();
        var chests = ChestSlots(lobby);
        // The equipment space is made full by setting the cap to what the player holds.
        AccountManager.Instance.EquipSpacelMax = AccountManager.Instance.EquipHaveCount;

        Click(chests.mChest[0].gameObject);

        // The tap is refused at once: the message shows box_open_max, no request is in flight, and
        // the slot keeps state 1.
        Assert.Equal(panels.message_Panel, panels.CurrentPopPanel);
        Assert.Equal(GalleTec.Localization.GetString("Box", "box_open_max"), panels.message_Panel.content_Label.text);
        Assert.Null(Get<object>(CSApi.Instance, "m_currentRequestInfo"));
        Assert.Equal(1, Get<int>(chests.mChest[0], "m_state"));
    }

    [Fact]
    public void ChestInfo_UnlockingALockedChestThenPayingItsGemsMakesItReady()
    {
        LogIn();
        var lobby = Lobby();
        var chests = ChestSlots(lobby);
        var info = lobby.PopChestInfo;
        Click(chests.mChest[1].gameObject);
        Settle();
        // The info pop-up for the locked chest offers unlocking and shows a one-hour timer.
        Assert.True(info.IsIn);
        Assert.True(info.UnLock_Label.gameObject.activeSelf);
        Assert.Equal(GalleTec.Localization.GetString("Common", "time_hr", 1), info.TimerTime_Label.text);

        Click(info.Confirm_Btn);
        // Confirming starts the opening. The button turns to speed-up and the lobby marks a chest
        // as opening.
        Until(() => info.SpeedUp_obj.activeSelf && chests.isOpeningChest, 2000);
        Assert.Equal("Supply-box_accelerate_BTN", info.ConfirmBg_Sprite.spriteName);
        int cash = AccountManager.Instance.Cash, cost = int.Parse(info.Count_Label.text);
        // The speed-up price for the remaining hour is 3600 / 600 = 6 gems, matching the count
        // label.
        Assert.Equal(3600 / 600, cost);
        Settle();
        Click(info.Confirm_Btn);

        // Paying takes those gems, closes the pop-up and makes slot 1 ready again (state 1).
        Until(() => !info.IsIn, 2000);
        Assert.Equal(cash - cost, AccountManager.Instance.Cash);
        Until(() => Get<int>(chests.mChest[1], "m_state") == 1, 2000);
    }

    [Fact]
    public void ChestInfo_AfterBuyingAShopChestThePopupClosesWhateverTheOpeningAnswered()
    {
        LogIn();
        var lobby = Lobby();
        ChestSlots(lobby);
        var info = lobby.PopChestInfo;
        info.mPopPanel_ChestOpen = lobby.PopBoxShow;
        Call(cb => CSApi.Instance.MergeShopInfo(cb));
        // Single throws unless the shop lists exactly one chest_gold product.
        var gold = CSApi.Instance.GetAllShopInfo().shopInfos.Values.SelectMany(s => s).Single(s => s.productID == "chest_gold");
        lobby.ShowShopChestInfo(gold.chestInfo, 1, gold);
        Engine.Tick();
        int cash = AccountManager.Instance.Cash;

        Click(info.buyButton_Obj);
        // Buying takes the chest's payAmount of gems. After the answer is in, the close button
        // must close the pop-up.
        Until(() => AccountManager.Instance.Cash == cash - gold.payAmount, 2000);
        Settle();
        Click(info.Close_btn);
        Assert.False(info.IsIn);
    }

    [Theory]
    [InlineData(0, 0.35f, 0.5f, 0.6f, 0.5f)]
    [InlineData(1, 1f, 1f, 0.91f, 1f)]
    [InlineData(2, 54f / 255f, 85f / 255f, 106f / 255f, 1f)]
    [InlineData(3, 54f / 255f, 85f / 255f, 106f / 255f, 1f)]
    public void ChestSlot_EachStateDrawsItsOwnBottomBarWhateverCameBefore(int state, float r, float g, float b, float a)
    {
        var slot = Build<ChestControl>();
        var chest = new CSApi.Chest { spriteID = "supply_silver", name = "box_name_2", remainTime = 3700, isOpening = state == 2 };
        // The slot is drawn in state 1 first, so each row checks that its own state replaces what
        // state 1 drew: the bar colour and which of the timer, the empty label and the state
        // object show. For example, state 2 (opening) shows only the timer.
        slot.SetChestState(0, 1, chest);
        slot.SetChestState(0, state, chest);
        Assert.Equal(new Color(r, g, b, a), slot.ChestBotStateBg_Sprite.color);
        Assert.Equal(state == 2, slot.Time_obj.activeSelf);
        Assert.Equal(state == 0, slot.NonChest_Label.gameObject.activeSelf);
        Assert.Equal(state == 1 || state == 3, slot.ChestState_obj.activeSelf);
    }

    [Fact]
    public void ChestSlot_AnOpeningChestTurnsReadyWhenItsTimeRunsOutAndALockedOnesDaysShowAsHours()
    {
        var slot = Build<ChestControl>();
        var chest = new CSApi.Chest { spriteID = "supply_silver", name = "box_name_2", remainTime = 3700, isOpening = true };
        slot.SetChestState(0, 2, chest);
        // After ScheduleTimer is called for the chest's timer with 0 and one Tick runs, the chest
        // is no longer opening and the slot shows its state object.
        GalleTec.Utilities.ScheduleTimer("Chest.remainTime", 0);
        Engine.Tick();
        Assert.False(chest.isOpening);
        Assert.True(slot.ChestState_obj.activeSelf);

        // A locked chest with 24 × 3600 = 86400 seconds left shows 24 hours on its top label.
        slot.SetChestState(0, 3, new CSApi.Chest { spriteID = "supply_silver", name = "box_name_2", remainTime = 24 * 3600 });
        Assert.Equal(GalleTec.Localization.GetString("Common", "time_hr", 24), slot.ChestTopState_Label.text);
    }

    [Fact]
    public void Job10_Shop_BuyingACoinPackWithGemsInTheShopPopupAddsTheCoins()
    {
        LogIn();
        var lobby = Lobby();
        var panels = Panels();
        lobby.PopShopInfo = Panel<PopPanel_ShopInfo>(2);
        Call(cb => CSApi.Instance.MergeShopInfo(cb));
        // The first coin pack whose payType is 2. The popup shows its payAmount with N0 and the
        // crystal icon.
        var pack = CSApi.Instance.GetAllShopInfo().shopInfos.Values.SelectMany(s => s).First(s => s.itemType == GalleTec.ItemTypes.COIN && s.payType == 2);
        int coins = AccountManager.Instance.GameMoney, cash = AccountManager.Instance.Cash;
        lobby.ShowShopInfo(1, pack);
        Engine.Tick();
        Assert.Equal(pack.payAmount.ToString("N0"), lobby.PopShopInfo.price_Label.text);
        Assert.Equal("ICON_crystal", lobby.PopShopInfo.price_Sprite.spriteName);

        Click(lobby.PopShopInfo.buyButton_Obj);

        // The reply ends in the message panel with buy_ok, the coins up by giveAmount and the gems
        // down by payAmount.
        Until(() => panels.CurrentPopPanel == panels.message_Panel, 2000);
        Assert.Equal(GalleTec.Localization.GetString("Shop", "buy_ok"), panels.message_Panel.content_Label.text);
        Assert.Equal(coins + pack.giveAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(cash - pack.payAmount, AccountManager.Instance.Cash);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CashShop_AStorePurchaseIsAnsweredUnpaidAndGivesNothing()
    {
        LogIn();
        var lobby = Lobby();
        var panels = Panels();
        lobby.PopShopInfo = Panel<PopPanel_ShopInfo>(2);
        Call(cb => CSApi.Instance.MergeShopInfo(cb));
        // The first product paid through the store (IAP). Its popup hides the gem icon.
        var gems = CSApi.Instance.GetAllShopInfo().shopInfos.Values.SelectMany(s => s).First(s => s.payType == GalleTec.PayTypes.IAP);
        int cash = AccountManager.Instance.Cash;
        lobby.ShowShopInfo(1, gems);
        Engine.Tick();
        Assert.False(lobby.PopShopInfo.price_Sprite.gameObject.activeSelf);

        Click(lobby.PopShopInfo.buyButton_Obj);

        // The store purchase gets an order token but is answered with buy_error, and the gems do
        // not change.
        Until(() => panels.CurrentPopPanel == panels.message_Panel, 2000);
        Assert.Equal(GalleTec.Localization.GetString("Shop", "buy_error"), panels.message_Panel.content_Label.text);
        Assert.False(string.IsNullOrEmpty(CSApi.Instance.GetOrderInfo().purchaseToken));
        Assert.Equal(cash, AccountManager.Instance.Cash);
    }

    [Theory]
    [InlineData("coins", 1000, -10, 0, 0)]
    [InlineData("stamina", 0, -5, 5, 0)]
    public void CashShop_BuyingCoinsOrStaminaWithGemsTakesTheServersBalances(string pack, int coins, int gems, int stamina, int maxStamina)
    {
        // Row one's coin pack adds 1000 coins for 10 gems. Row two's stamina pack adds 5 stamina
        // for 5 gems and leaves the cap unchanged. The four balances are captured in the order the
        // assertion lists them.
        LogIn();
        var box = MessageBox();
        var shop = Build<UIPopupPanelCashShop>();
        var account = AccountManager.Instance;
        int[] before = { account.GameMoney, account.Cash, account.CurrentStaminaCount, account.MaxStaminaCount };
        if (pack == "coins") shop.BuyGameMoney("coin_pack");
        else shop.BuyStamina("stamina_pack");

        // The message box opening marks the reply. All four balances are then compared at once.
        Until(() => box._activeSelf, 2000);
        Assert.Equal(new[] { before[0] + coins, before[1] + gems, before[2] + stamina, before[3] + maxStamina },
            new[] { account.GameMoney, account.Cash, account.CurrentStaminaCount, account.MaxStaminaCount });
    }

    [Fact]
    public void HotDeal_AnOfferBoughtFromTheLobbyShopShowsSoldOutWhenItsStockIsGone()
    {
        LogIn();
        var lobby = Lobby();
        var panels = Panels();
        lobby.PopShopInfo = Panel<PopPanel_ShopInfo>(2);
        // The shop panel has no regular items and one offer slot for the hot deal, and it is the
        // shop manager's only panel.
        var shop = lobby.mLeftPanel_shop = Panel<LeftPanel_Shop>(2);
        shop.shop_Items = new ShopItem[0];
        shop.offer_Item.shop_Infos = new[] { Build<ShopOneSlot>() };
        var deal = shop.offer_Item.shop_Infos[0];
        deal.gameObject.AddComponent<BoxCollider>();
        lobby.ShopPanelManager.gamePanels = new GamePanel[] { shop };
        Call(cb => CSApi.Instance.MergeShopInfo(cb));
        lobby.ShowShop(0);
        Until(() => shop.offer_Item.gameObject.activeSelf, 2000);
        var offer = CSApi.Instance.GetAllShopInfo().offerInfos[0];
        // The deal slot shows the first offer's price with N0.
        Assert.Equal(offer.payAmount.ToString("N0"), deal.price_Label.text);
        int coins = AccountManager.Instance.GameMoney;

        Click(deal.gameObject);
        Engine.Tick();
        Click(lobby.PopShopInfo.buyButton_Obj);
        Until(() => panels.CurrentPopPanel == panels.message_Panel, 2000);
        // After buying, the coins rise by giveAmount and ShouldQueryShop is set.
        Assert.Equal(coins + offer.giveAmount, AccountManager.Instance.GameMoney);
        Assert.True(CSApi.Instance.ShouldQueryShop);

        // Leaving and reopening the shop clears ShouldQueryShop. The offer then shows sold out,
        // with buy_end as its price and its collider off.
        shop.Out();
        lobby.ShowShop(0);
        Until(() => !CSApi.Instance.ShouldQueryShop && deal.soldOut_Obj.activeSelf, 2000);
        Assert.Equal(GalleTec.Localization.GetString("Shop", "buy_end"), deal.price_Label.text);
        Assert.False(deal.GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(100)]
    [InlineData(10)]
    public void RankShop_AnItemIsBoughtWithChipsOnlyWhenThePlayerHoldsItsPrice(int chips)
    {
        // Row one holds 100 chips, row two 10. Whether the chips cover the first slot's m_Price
        // decides which path the test takes.
        LogIn();
        var box = MessageBox();
        var shop = Build<UIPopupPanelCashShop>();
        var rank = shop.cashShopRankCurrency;
        rank.uiPopupPanelCashShop = shop;
        rank.original_Obj = Build<RankShopOneSlot>().gameObject;
        AccountManager.Instance.SetRankCurrency(chips);
        // QueryShop fills the rank shop's slots from the template. The wait is for its two slots.
        shop.QueryShop();
        var slots = Get<List<RankShopOneSlot>>(rank, "m_slotObjects");
        Until(() => slots.Count == 2, 2000);
        var slot = slots[0];
        Assert.Equal(slot.m_Price.ToString("N0"), slot.price_Label.text);

        Click(slot.btn_Buy);
        Engine.Tick();
        bool affordable = chips >= slot.m_Price;
        // An affordable item asks to confirm with OK and Cancel. Otherwise a chips_insufficient
        // message with no Cancel ends the test.
        Assert.Equal(affordable, box.btnCancel.activeSelf);
        if (!affordable)
        {
            Assert.Equal(GalleTec.Localization.GetString("Chips", "chips_insufficient"), box.labelText.text);
            return;
        }
        Click(box.btnOk);
        // Confirming takes m_Price chips and gives one consumable of the type parsed from the
        // slot's itemID. Example: 100 chips and a price of 30 leave 70.
        Until(() => AccountManager.Instance.RankCurrency == chips - slot.m_Price, 2000);
        Assert.Equal(1, ConsumeItemManager.Instance.GetItemCount((ConsumeItemManager.ConsumeItemType)int.Parse(slot.info.itemID)));
    }

    [Fact]
    public void MonthCard_WithoutACardThePopupOffersItAndItsButtonOpensTheShop()
    {
        LogIn();
        var lobby = Lobby();
        lobby.ShopPanelManager.gamePanels = new GamePanel[0];
        // MonthCardInfo fills the card data read below. The account has no card, so isUsing is
        // false.
        Call(cb => CSApi.Instance.MonthCardInfo(cb));
        var card = Panel<PopPanel_MonthCard>(2);
        GamePanelManager.Instance.PlayPopup(card);
        Engine.Tick();
        var info = CSApi.Instance.GetMonthCard();
        Assert.False(info.isUsing);
        // Without a card, the popup shows the offer title, the bonus box count in its third line,
        // an empty count and the on flag hidden.
        Assert.Equal(GalleTec.Localization.GetString("MonthCard", "card_popup_title_2"), card.topTitle_Label.text);
        Assert.Equal(GalleTec.Localization.GetString("MonthCard", "card_desc_3", info.bonusBox), card.item_3_Label.text);
        Assert.Equal(string.Empty, card.count_Label.text);
        Assert.False(card.on_Obj.activeSelf);

        // The go button closes the popup and switches to the shop panel with minType 0.
        Click(card.go_Btn);

        Assert.False(card.IsIn);
        Assert.Equal(lobby.ShopPanelManager.gamePanelType, GamePanelManager.Instance.CurrentPanel.type);
        Assert.Equal(0, lobby.mLeftPanel_shop.minType);
    }
}
