using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CharacterEquipmentShopTests : GameTestBase
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public CharacterEquipmentShopTests()
    {
        typeof(CSApi).GetField("m_instance", Any).SetValue(null, null);
        AccountManager.Instance.ClearAll();
        CSApi.Instance.SetBaseUrl("http://" + Server.Address + "/");
    }

    #region Scene objects
    // The component on an object whose empty public object fields get new objects, as a scene would give them.
    static T Build<T>(int depth = 2) where T : Component { return (T)Build(typeof(T), depth, false); }

    static Component Build(Type type, int depth, bool isChild)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        var c = go.AddComponent(type);
        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType.IsArray && f.GetValue(c) is Array a && Part(f.FieldType.GetElementType()))
            {
                for (int i = 0; i < a.Length; i++) if (a.GetValue(i) as UnityEngine.Object == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name, depth), i);
            }
            else if (Part(f.FieldType) && f.GetValue(c) as UnityEngine.Object == null && (depth > 0 || f.FieldType == typeof(GameObject)))
                f.SetValue(c, Make(f.FieldType, f.Name, depth));
        }
        if (!isChild || !(c is GamePanel || c is UIPopupPanel)) go.SetActive(true);
        return c;
    }

    static bool Part(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract); }

    static object Make(Type t, string name, int depth)
    {
        if (t == typeof(GameObject)) { var g = new GameObject(name); g.AddComponent<BoxCollider>(); return g; }
        if (t == typeof(Transform)) return new GameObject(name).transform;
        return Build(t, depth - 1, true);
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static void Children<T>(Transform parent, params string[] names) where T : Component { foreach (var n in names) Child<T>(parent, n); }

    static void Click(GameObject button) { UIEventListener.Get(button).OnClick(); }

    static bool Wait(Func<bool> done) { return RunUntil(done, 2000); }
    #endregion

    #region Account
    // Signs a new player in through CSApi.Login, keeps the reply's token and balances and loads the certificates and daily tasks, as the title does.
    static string LogIn()
    {
        string uid = "j2-" + Guid.NewGuid().ToString("N");
        Dictionary<string, object> reply = null;
        CSApi.Instance.Login(uid, "Player", "", "", "en", (ok, err, data) => reply = (Dictionary<string, object>)MiniJSON.Json.Deserialize(data));
        Assert.True(Wait(() => reply != null));
        typeof(AccountManager).GetField("m_uid", Any).SetValue(AccountManager.Instance, uid);
        typeof(AccountManager).GetField("m_token", Any).SetValue(AccountManager.Instance, Convert.ToInt32(reply["TOK"]));
        AccountManager.Instance.SetGameMoney(Convert.ToInt32(reply["b45"]), false);
        AccountManager.Instance.SetCash(Convert.ToInt32(reply["b46"]));
        AccountManager.Instance.EquipSpacelMax = Convert.ToInt32(reply["EquipSpacelMax"]);
        CommonDefine.ContentsDefine.gacha_Char_Normal_1_CostType = (CommonDefine.CostType)Convert.ToInt32(reply["w44"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Normal_1_Cost = Convert.ToInt32(reply["w45"]);
        CommonDefine.ContentsDefine.gacha_Char_Special_1_CostType = (CommonDefine.CostType)Convert.ToInt32(reply["w46"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Special_1_Cost = Convert.ToInt32(reply["w47"]);
        AccountManager.Instance.SetSportsData(Enumerable.Range(0, 16).ToDictionary(i => i.ToString(), i => true));
        Call(cb => CSApi.Instance.AvatarConsumeInfo(cb));
        Call(cb => CSApi.Instance.DailyTasksInfo(cb));
        return uid;
    }

    static void Call(Action<CSApi.OnCallback> request)
    {
        bool? result = null;
        request((ok, data) => result = ok);
        Assert.True(Wait(() => result != null), string.Join("\n", Engine.Exceptions));
        Assert.True(result);
    }

    static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

    // Opens the player's locked silver chest at once with gems; it holds a piece of equipment.
    static CSApi.Equipment OpenSilverChest()
    {
        Call(cb => CSApi.Instance.EquipInfo(-1, cb));
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        int id = CSApi.Instance.GetChestInfo().chests.First(c => !c.isReady).id;
        Call(cb => CSApi.Instance.GiftBoxStart(id, cb));
        Call(cb => CSApi.Instance.GiftBoxTime(id, 2, cb));
        Call(cb => CSApi.Instance.GiftBoxOpen(id, cb));
        return CSApi.Instance.GetChestOpenInfo().chestInfos.Single(c => c.type == (int)CSApi.ChestOpen.TYPE.EQUIPMENT).equipment;
    }

    static LeftPanel_Equipment EquipmentPanel()
    {
        var panel = Build<LeftPanel_Equipment>();
        var slot = Build<EquipmentControl>();
        slot.gameObject.AddComponent<BoxCollider>();
        slot.mPanelEquipment = panel;
        slot.mpop.mEquipmentPanel = panel;
        panel.Equip_Slot_obj = slot.gameObject;
        return panel;
    }

    static GameObject Slot(LeftPanel_Equipment panel, int uid)
    {
        return Get<Dictionary<int, GameObject>>(panel, "EquipList").Values.First(g => Get<CSApi.Equipment>(g.GetComponent<EquipmentControl>(), "mEquipInfo")?.uid == uid);
    }

    static CSApi.Character Avatar(int id) { return CSApi.Instance.GetCharacterInfo().characters.First(c => c.id == id); }
    #endregion

    // The lobby's pop-ups that the jobs open and refresh.
    static MainLobby Lobby()
    {
        var lobby = Build<MainLobby>(1);
        lobby.enabled = false;
        lobby.CharacterInfoPanelManager.gamePanels = new GamePanel[0];
        lobby.LobbyPanelManager.gamePanels = new GamePanel[0];
        typeof(MainLobby).GetField("m_Instance", Any).SetValue(null, lobby);
        return lobby;
    }

    [Fact]
    public void Job6_Characters_TrainingASportSkillSpendsCoinsAndCertificatesAndRaisesItsPoint()
    {
        LogIn();
        Lobby();
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        Call(cb => CSApi.Instance.GiftBoxOpen(CSApi.Instance.GetChestInfo().chests.First(c => c.isReady).id, cb));
        Call(cb => CSApi.Instance.AvatarInfo(cb));
        int coins = AccountManager.Instance.GameMoney, certificates = CSApi.Instance.GetCertificateInfo()[1001];

        var popup = Build<PopPanel_SportSkill>();
        Children<UISprite>(popup.sport.exp_Transform, "Background_Slice", "Exp_Sprite");
        Children<UILabel>(popup.sport.exp_Transform, "Exp_Label", "Arrow", "Max_Label", "LevelUp_Sprite");
        var skill = Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling];
        popup.SetInfo(skill, 1001);
        GamePanelManager.Instance.PlayPopup(popup);
        Engine.Tick();
        Click(popup.train_Obj);

        Assert.True(Wait(() => popup.mSportUpShow.IsIn));
        Assert.Equal(skill.point + 1, Avatar(1001).sportSkills[(int)CommonDefine.Game.Bowling].point);
        Assert.Equal(coins - (int)skill.nextCoin, AccountManager.Instance.GameMoney);
        Assert.Equal(certificates - (int)skill.nextTicket, CSApi.Instance.GetCertificateInfo()[1001]);
        Assert.False(popup.IsIn);
    }

    [Fact]
    public void Job8_Equipment_SellingASelectedPieceFromTheListAddsItsPrice()
    {
        LogIn();
        Lobby();
        var item = OpenSilverChest();
        int coins = AccountManager.Instance.GameMoney;
        var panel = EquipmentPanel();
        panel.In();
        Assert.True(Wait(() => Get<Dictionary<int, GameObject>>(panel, "EquipList").Count > 16));
        Engine.Tick();
        int price = CSApi.Instance.GetEquipmentInfo().equipments[-1].Single(e => e.uid == item.uid).price;

        Click(panel.Sell_btn);
        Click(Slot(panel, item.uid));
        Assert.Equal(new[] { item.uid }, panel.SellList);
        Assert.Equal(price, panel.SellTotalPrice);
        Click(panel.ConfirmSell_btn);

        Assert.True(Wait(() => AccountManager.Instance.GameMoney == coins + price));
        Assert.True(Wait(() => CSApi.Instance.GetEquipmentInfo().equipments[-1].All(e => e.uid != item.uid)));
        Assert.Empty(panel.SellList);
        Assert.Equal(LeftPanel_Equipment.EquipStatus.Normal, panel.mStatus);
    }

    // The scene's orthographic GUI camera that UIPopupPanelManager hangs its popup levels under.
    static void PopupCamera()
    {
        var go = new GameObject("UICamera") { layer = LayerMask.NameToLayer("GUI") };
        go.AddComponent<Camera>().orthographic = true;
        go.AddComponent<UICamera>();
        typeof(UIPopupPanelManager).GetField("m_instance", Any).SetValue(null, null);
    }

    static MessageBoxManager MessageBox()
    {
        PopupCamera();
        var box = Build<MessageBoxManager>();
        typeof(MessageBoxManager).GetField("m_Instance", Any).SetValue(null, box);
        return box;
    }

    static PopPanel_ChestOpen ChestOpenPopup()
    {
        var popup = Build<PopPanel_ChestOpen>();
        popup.Reward_obj = Build<ChestRewardControl>().gameObject;
        popup.item_obj = Build<ChestTotalItemControl>().gameObject;
        popup.Total_obj.AddComponent<UIGrid>();
        popup.Total_obj.AddComponent<UIPanel>();
        popup.mRewardlist = new List<GameObject>();
        popup.mTotalItemlist = new List<GameObject>();
        return popup;
    }

    [Fact]
    public void Job9_Chests_TappingAReadyChestOpensItAndShowsWhatItGave()
    {
        LogIn();
        var lobby = Lobby();
        Call(cb => CSApi.Instance.GiftBoxInfo(cb));
        var chests = Build<ChestPanel_Lobby>();
        lobby.PopBoxShow = ChestOpenPopup();
        foreach (var slot in chests.mChest)
        {
            slot.gameObject.AddComponent<BoxCollider>();
            slot.mChestPanel_Lobby = chests;
            slot.mPopPanel_ChestOpen = lobby.PopBoxShow;
        }
        chests.In();
        Engine.Tick();
        Assert.Equal(new[] { 1, 3, 0, 0 }, chests.mChest.Select(c => Get<int>(c, "m_state")));
        int coins = AccountManager.Instance.GameMoney, certificates = CSApi.Instance.GetCertificateInfo()[1001];
        var ready = CSApi.Instance.GetChestInfo().chests.Single(c => c.isReady);

        Click(chests.mChest[0].gameObject);

        Assert.True(Wait(() => lobby.PopBoxShow.IsIn));
        Assert.Equal(coins + ready.coinMinAmount, AccountManager.Instance.GameMoney);
        Assert.Equal(certificates + ready.charItemMinAmount, CSApi.Instance.GetCertificateInfo()[1001]);
        Assert.Equal(2, lobby.PopBoxShow.mRewardlist.Count);
        Assert.Equal("supply_box_" + ready.openID, lobby.PopBoxShow.BotChest_Sprite.spriteName);
        Assert.Equal(new[] { 0, 3, 0, 0 }, chests.mChest.Select(c => Get<int>(c, "m_state")));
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
        Assert.True(shop.gachaInfo.btnBuyGameMoney.activeSelf);
        Assert.False(shop.gachaInfo.btnBuyCash.activeSelf);
        int coins = AccountManager.Instance.GameMoney, cash = AccountManager.Instance.Cash;

        Click(shop.gachaInfo.btnBuyGameMoney);
        Engine.Tick();
        Click(box.messageBox.btnOk);

        var result = shop.uiPopupPanelCharacterGachaResult;
        Assert.True(Wait(() => result._activeSelf));
        Assert.True(result.itemGoldInfo._activeSelf);
        Assert.False(result.itemCashInfo._activeSelf || result.characterInfo._activeSelf);
        Assert.Equal(coins - shop.gachaInfo.Price + 2 * shop.gachaInfo.Price, AccountManager.Instance.GameMoney);
        Assert.Equal(cash, AccountManager.Instance.Cash);
    }
}
