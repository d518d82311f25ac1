// Plain stand-in for the game server's logic: the CSApi endpoints, per-user state kept in memory, replies in the client's packet encoding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed partial class Game
    {
        // eErrorCode values (CheerySportsCommon.cs): positional from 0.
        const int Successed = 1, LackGameMoney = 8, LackCash = 9, NotExistsChar = 11, AlreadyHave = 15, LackStamina = 16, NotExistsUser = 4, NotExistsEquip = 7, NotExistsTargetUser = 23, AlreadyMaxLev = 12, NoPermission = 14, PassedDateLimitSales = 18, NotExistsGift = 22, GiftBoxFull = 25, DeniedReceiveStamina = 24, NotExistsPurchaseToken = 27, VerifyPurchase = 29, InvalidToken = 31, LackGiftPoint = 33, InvalidSelectedIndex = 34, LackExp = 32, Fail = 60;

        sealed class User
        {
            public string UID, Name = "", ProfileURL = "", Country = "UN", FirebaseToken = "";
            public int BuyCashCount;
            public readonly HashSet<string> Orders = new HashSet<string>();
            public int PlayCount, Token, GameMoney = 1000, Cash = 50, GiftPoint, Stamina = 10, MaxStamina = 10, Level = 1, Exp, LoginCount, GameToken, Score, PetLevel, PetExp, Boasts, Ads;
            public bool ReceiveStamina = true, OpenProfile = true, ReceiveChallenge = true;
            public int LoginBonusDays; public DateTime LoginBonusDate, FreeRouletteDate;
            public readonly HashSet<int> Chars = new HashSet<int>();
            public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
            public readonly Dictionary<int, int> CharLevels = new Dictionary<int, int>();
            public readonly List<Dictionary<string, object>> Equips = new List<Dictionary<string, object>>();
            public readonly Dictionary<int, Avatar> Avatars = new Dictionary<int, Avatar>();
            public readonly List<Chest> Chests = new List<Chest>();
            public int CurrentAvatar = Roster[0], GachaCount, ShopCoin = 100, NextChestID = 1;
            public readonly Dictionary<int, int> OfferBought = new Dictionary<int, int>();
            public User()
            {
                for (int i = 0; i < Roster.Length; i++) Avatars[Roster[i]] = new Avatar { Id = Roster[i], Unlock = RosterUnlock[i] };
                // A new player starts with a copper chest ready to open and a locked silver one.
                Chests.Add(new Chest { Id = NextChestID++, Slot = 1, Quality = 1, OpenSeconds = 0, OpensAt = DateTime.UtcNow });
                Chests.Add(new Chest { Id = NextChestID++, Slot = 2, Quality = 2, OpenSeconds = 3600 });
            }
        }

        sealed class Avatar { public int Id, Unlock, Rank = 1, Exp; public readonly Dictionary<int, int> Points = new Dictionary<int, int>(); }
        sealed class Chest { public int Id, Slot, Quality, OpenSeconds; public DateTime? OpensAt; }

        // Characters: a fixed roster, each unlocked from a user level; certificates are the items keyed by the avatar id.
        static readonly int[] Roster = { 1001, 1002, 1003 }, RosterUnlock = { 1, 5, 99 };
        const int EquipSpace = 100, MaxRank = 4, RankExp = 2, MaxSkillPoint = 10, SportCount = 16, SkillCoin = 100, SkillTicket = 10, ChestSecondsPerGem = 600, AdSeconds = 600;
        // Chests sit in four slots (c15, from 1). The cash shop (Type 1 coins, 2 gems, 5 a chest; PayType 1 coins, 2 gems, 3 store money), its hot deals and the rank shop.
        static readonly object[][] ShopCatalog = {
            new object[] { 1, 3, 1, "coin_1000", 1, 1000, 2, 10, "" }, new object[] { 2, 3, 2, "gem_100", 2, 100, 3, 0, "0.99" },
            new object[] { 3, 3, 3, "chest_gold", 5, 3, 2, 50, "" } };
        static readonly object[][] OfferCatalog = { new object[] { 1, 1, 5000, 2, 40, 1 } };
        static readonly int[][] RankShopCatalog = { new[] { 1, 0, 30, 0 }, new[] { 2, 14, 50, 1 } };

        delegate int Handler(User u, Dictionary<string, object> req, Dictionary<string, object> rep);

        // Prices the stand-in charges where the client sends only an id (the real tables are encrypted and not read here).
        const int StaminaPriceCash = 5, StaminaPack = 5, MaxStaminaPriceCash = 20, GameMoneyPackCash = 10, GameMoneyPack = 1000;
        const int FinalItemCoin = 1000, FinalItemCash = 10, CharPriceGameMoney = 500, EquipPriceGameMoney = 300, ItemPriceGameMoney = 100, LevUpGameMoney = 200, RepairGameMoney = 50, GachaCash = 30, GachaCoin = 300, CashPack = 100, GiftPointSendStamina = 10;
        // The random buffs by id (Resources/RandomBuff.txt): type 0 score, 1 coins, 2 experience, and the rate in percent.
        static readonly (int type, int rate)[] RandomBuffs = { (0, 10), (1, 10), (2, 10) };
        const int StaminaRecoverySec = 300, GiftPointForReward = 100, GiftPointBoast = 10, DailyBoasts = 5, BoastPetExp = 2, PetMaxLevel = 5, PetLevelCoins = 100, RandBuffGameMoney = 100, BuffGames = 3, AdCoins = 100, DailyAds = 5;

        readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
        readonly Dictionary<string, Handler> m_handlers;
        readonly object m_lock = new object();
        readonly Random m_random = new Random(1);
        int m_nextToken = 1000, m_nextEquipUID = 1;

        public Game()
        {
            m_handlers = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase)
            {
                { "VersionCheck", VersionCheck }, { "ResourceVersionCheck", ResourceVersionCheck }, { "Login", Login },
                { "LoginFacebook", (u, q, r) => { LobbyOf(u).FbID = Str(q, "a54"); r["x07"] = SocialOf(u).Mails.Cast<object>().ToList(); return Successed; } },
                { "StartGame", StartGame }, { "FinishGame", FinishGame },
                { "BuyStamina", (u, q, r) => Spend(u, 0, StaminaPriceCash, r, () => r["b09"] = u.Stamina += StaminaPack) },
                { "BuyMaxStamina", (u, q, r) => Spend(u, 0, MaxStaminaPriceCash, r, () => { r["a06"] = u.MaxStamina += 1; r["b09"] = u.Stamina; }) },
                { "BuyGameMoney", (u, q, r) => Spend(u, 0, GameMoneyPackCash, r, () => u.GameMoney += GameMoneyPack) },
                { "BuyChar", BuyChar }, { "BuyEquip", BuyEquip }, { "BuyConsumeItem", BuyConsumeItem },
                { "BuyRandBuff", (u, q, r) => { r["a39"] = Int(q, "a39"); r["b49"] = Int(q, "b49"); return Spend(u, RandBuffGameMoney, 0, r, () => LobbyOf(u).Buff = (Int(q, "a39"), Int(q, "b49"))); } },
                { "LevUpChar", (u, q, r) => { int id = Int(q, "a40"); if (!u.Chars.Contains(id)) return NotExistsChar; int lv = u.CharLevels.TryGetValue(id, out int l) ? l : 1; r["a39"] = LobbyOf(u).Sport; r["a40"] = id; r["a05"] = lv + 1; return Spend(u, LevUpGameMoney, 0, r, () => u.CharLevels[id] = lv + 1); } },
                { "BuyGacha", BuyGacha },
                { "AvatarInfo", (u, q, r) => AvatarReply(u, r) }, { "AvatarSkill", AvatarSkill },
                { "AvatarSet", (u, q, r) => { if (!u.Avatars.TryGetValue(Int(q, "c45"), out var a) || !Unlocked(u, a) && u.Chars.Count > 0) return NotExistsChar; if (u.Chars.Count == 0) u.Chars.Add(a.Id); u.CurrentAvatar = a.Id; return AvatarReply(u, r); } },
                { "GiftBoxInfo", (u, q, r) => ChestReply(u, r) }, { "GiftBoxStart", GiftBoxStart }, { "GiftBoxTime", GiftBoxTime }, { "GiftBoxOpen", GiftBoxOpen },
                { "ChooseEquip", ChooseEquip },
                { "MergeShopInfo", MergeShopInfo }, { "BuyShopMerge", BuyShopMerge }, { "ShopInfo", RankShopInfo }, { "BuyShopItem", BuyShopItem },
                { "ChooseCountry", (u, q, r) => { u.Country = Str(q, "a02"); r["a02"] = u.Country; return Successed; } },
                { "Firebase", (u, q, r) => { u.FirebaseToken = Str(q, "c11"); return Successed; } },
                { "ReceiveStaminaOnOff", (u, q, r) => { u.ReceiveStamina = Bool(q, "v04"); r["v04"] = u.ReceiveStamina ? 1 : 0; return Successed; } },
                { "OpenProfileOnOff", (u, q, r) => { u.OpenProfile = Bool(q, "v05"); r["v05"] = u.OpenProfile; return Successed; } },
                { "ReceiveChallengeOnOff", (u, q, r) => { u.ReceiveChallenge = Bool(q, "v11"); r["v11"] = u.ReceiveChallenge; return Successed; } },
                { "WritedReview", (u, q, r) => { u.Cash += 10; return Successed; } },
                { "LeaveGame", (u, q, r) => { u.GameToken = 0; return Successed; } },
                { "BuyCash_Step1", Order }, { "BuyCashShopOrder", Order }, { "RouletteOrder", Order },
                { "BuyCash_Final", BuyCashFinal }, { "BuyCashShopFinal", BuyCashFinal },
                { "AvatarConsumeInfo", (u, q, r) => { r["AvatarConsume"] = Roster.Where(a => !u.Items.ContainsKey(a)).Select(a => new KeyValuePair<int, int>(a, 0)).Concat(u.Items).Select(i => (object)new Dictionary<string, object> { { "ItemID", i.Key }, { "Amount", i.Value } }).ToList(); return Successed; } },
                { "EquipInfo", (u, q, r) => { r["EquipInfo"] = u.Equips.Cast<object>().ToList(); return Successed; } },
                { "EquipSell", EquipSell },
                { "SendStamina", SendStamina },
                { "Equiplock", Equiplock },
                { "CallAdvertisement", (u, q, r) => { r["ADID"] = Int(q, "ADID"); r["ADToken"] = Guid.NewGuid().ToString("N"); r["ADType"] = 4; r["BonusType"] = 1; r["Item"] = 0; r["BonusIcon"] = "ICON_coin"; r["ADBonusName"] = r["ADBonusDesc"] = ""; r["GiveAmount"] = AdCoins; r["GetBonusCount"] = DailyAds; r["TodayBonusCount"] = u.Ads; return Successed; } },
                { "CallAdvertisementBonus", (u, q, r) => { if (u.Ads >= DailyAds) return Fail; u.Ads++; u.GameMoney += AdCoins; r["GetBonusCount"] = DailyAds; r["TodayBonusCount"] = u.Ads; return Successed; } },
                { "GetRoulette", GetRoulette }, { "StartRoulette", StartRoulette },
                { "GetLoginBonusUserLog", (u, q, r) => { LoginBonusLog(u, r); return Successed; } }, { "GetLoginBonus", GetLoginBonus },
                { "GiftPointBoxList", GiftPointBoxList }, { "SelectGiftPointBox", SelectGiftPointBox }, { "BoastToFriend", BoastToFriend }, { "LevUpSocialPet", LevUpSocialPet },
                { "CheckReceiveStaminaOnOff", (u, q, r) => { if (!m_users.TryGetValue(Str(q, "a70"), out var to)) return NotExistsTargetUser; r["v04"] = to.ReceiveStamina ? 1 : 0; return Successed; } },
            };
            AddSocialEndpoints();
            AddLobbyEndpoints();
        }

        /// <summary>One request: path names the endpoint ("Login.aspx"), body carries MSG, the client's encoded JSON.</summary>
        public string Handle(string path, string body, string address)
        {
            string name = Path.GetFileNameWithoutExtension(path ?? "");
            if (name.Length == 0) return null;
            var req = ParseRequest(body);
            var rep = new Dictionary<string, object>();
            lock (m_lock)
            {
                User user = null;
                string uid = Str(req, "UID");
                bool needsUser = !(name.Equals("VersionCheck", StringComparison.OrdinalIgnoreCase) || name.Equals("ResourceVersionCheck", StringComparison.OrdinalIgnoreCase) || name.Equals("Login", StringComparison.OrdinalIgnoreCase) || name.Equals("CheckReceiveStaminaOnOff", StringComparison.OrdinalIgnoreCase) || name.Equals("CheckReceiveChallengeOnOff", StringComparison.OrdinalIgnoreCase) || name.Equals("RecommendMercenary", StringComparison.OrdinalIgnoreCase));
                int err;
                if (needsUser && (uid.Length == 0 || !m_users.TryGetValue(uid, out user))) err = NotExistsUser;
                else if (needsUser && req.ContainsKey("TOK") && Int(req, "TOK") != user.Token) err = InvalidToken;
                else
                {
                    if (name.Equals("VersionCheck", StringComparison.OrdinalIgnoreCase)) rep["a64"] = "http://" + address + "/";
                    err = m_handlers.TryGetValue(name, out var h) ? h(user, req, rep) : Fail;
                }
                if (user == null && err == Successed) m_users.TryGetValue(uid, out user);
                if (user != null) Balances(user, rep);
                rep["RET"] = err == Successed;
                rep["ERR"] = err;
            }
            return PacketEncryptor.Encrypt(JsonSerializer.Serialize(rep));
        }

        #region Endpoints
        int VersionCheck(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["v24"] = false;
            r["c12"] = "";
            return Successed;
        }

        // A client below the patch's version gets the patch's version and every file to download; one at it gets no files.
        int ResourceVersionCheck(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["a65"] = Patch.Version;
            r["x09"] = Int(q, "a62") < Patch.Version ? Patch.Files().Select(f => (object)(Patch.Url + f)).ToList() : new List<object>();
            return Successed;
        }

        int Login(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            string uid = Str(q, "UID");
            if (uid.Length == 0) return NotExistsUser;
            bool first = !m_users.TryGetValue(uid, out u);
            if (first) m_users[uid] = u = new User { UID = uid };
            u.Name = Str(q, "a67"); u.ProfileURL = Str(q, "a66");
            if (Str(q, "a02").Length > 0) u.Country = Str(q, "a02");
            u.Token = ++m_nextToken;
            r["TOK"] = u.Token;
            r["a03"] = u.LoginCount++;
            // A new player's starter in each sport is that sport's module (index + 1), the equip<module>.ab bundle the patch serves for it.
            if (first) { r["b45"] = u.GameMoney; r["b46"] = u.Cash; r["b47"] = 0; for (int s = 0; s < SportCount; s++) NewEquip(u, s + 1, s, 1); }
            r["a02"] = u.Country;
            r["v05"] = true;
            r["v04"] = u.ReceiveStamina ? 1 : 0;
            r["b07"] = 0.0; r["w04"] = 0.0;
            r["a85"] = u.Level;
            LoginLobby(u, r, first);
            // Game rules the client takes from the server: stamina recovery seconds, limits and costs.
            int[] rules = { StaminaRecoverySec, 3600, 1, 1, 100, RepairGameMoney, MaxStaminaPriceCash, 10, 10, 10, 10, 5, 5, 5, 5, 100, 5, 1, 5, 5, 10, 10, 10, 10, 100, 3600, 10, 99, FinalItemCoin, FinalItemCash };
            string[] ruleKeys = { "w01", "w02", "w07", "w08", "w09", "w10", "w11", "w12", "w13", "w14", "w15", "w16", "w17", "w18", "w19", "w20", "w21", "w22", "w23", "w25", "w26", "w27", "w28", "w29", "w30", "w31", "w32", "w33", "w34", "w35" };
            for (int i = 0; i < ruleKeys.Length; i++) r[ruleKeys[i]] = rules[i];
            r["w32"] = u.MaxStamina;
            // What the server keeps none of: last week's rank rewards, coin rewards for challenges, a chat ban (a33 0: chat on), a sale, the bonus buff grade, a ladder score, event items.
            foreach (var k in new[] { "w38", "w39", "w40", "w41", "w42", "w43", "w48", "w49", "a33", "a73", "b06", "b52", "b71" })
                r[k] = 0;
            // No super item held (a71/a72: ConsumeItemType.None). The weekly boards' end (w06), the social pet's level and experience (a86/a88),
            // the character of the sport last played (a94), the upgrade items held (b24 prevent, b25 assist); LoginLobby set the attendance (b38-b40).
            r["a71"] = r["a72"] = -1;
            r["w06"] = WeekEndSeconds(); r["a86"] = u.PetLevel; r["a88"] = u.PetExp; r["a94"] = CurrentChar(u, LobbyOf(u).Sport); r["b24"] = LobbyOf(u).Prevent; r["b25"] = LobbyOf(u).Assist;
            // The gacha's costs: the normal pull coins (w44 0: CostType.GameMoney), the special one gems (w46 1: CostType.Cash).
            r["w44"] = 0; r["w45"] = GachaCoin; r["w46"] = 1; r["w47"] = GachaCash; r["c06"] = u.ShopCoin;
            foreach (var k in new[] { "v07", "v08", "v13", "v16", "v26" }) r[k] = false;
            // AccountManager.Login takes these by position: a09 game money, a10 cash, a22 gift points, a12 best score, b81 gem purchases.
            r["a09"] = u.GameMoney; r["a10"] = u.Cash; r["a22"] = u.GiftPoint; r["a12"] = (double)u.Score; r["b81"] = u.BuyCashCount;
            foreach (var k in new[] { "x06", "x07", "x08", "x19", "x20" }) r.TryAdd(k, new List<object>());
            r["EquipInfo"] = u.Equips.Cast<object>().ToList();
            AvatarReply(u, r);
            LoginBonusLog(u, r);
            // Experience each level needs, as FinishGame counts it: 100 x level.
            r["UserLevelEffect"] = new List<object> { Enumerable.Range(1, 99).ToDictionary(l => l.ToString(), l => (object)(l * 100)) };
            // Per-level bonuses (Title.cs reads them at login; CommonDefine takes level 1's box bonus): none here.
            r["UserBonusLvInfo"] = Enumerable.Range(1, 99).Select(l => (object)new Dictionary<string, object> { { "UserLv", l }, { "Exp", l * 100 }, { "TimeBonus", 0 }, { "BalloonBonus", 0 }, { "BoxBonus", 0 } }).ToList();
            // The sixteen sports (CommonDefine.Game 0..15) and whether their out-game mode is open; Boxing has no scene.
            r["x26"] = Sports.Select(i => (object)new Dictionary<string, object> { { "b34", i }, { "v19", i != 9 } }).ToList();
            r["EquipSpacelMax"] = EquipSpace;
            return Successed;
        }

        // One stamina a game; the items the client names are used up, and what is left is listed back.
        int StartGame(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.Stamina < 1) return LackStamina;
            u.Stamina -= 1;
            var left = new List<object>();
            foreach (var item in List(q, "x08"))
            {
                int id = Convert.ToInt32(item);
                u.Items.TryGetValue(id, out int n);
                u.Items[id] = Math.Max(0, n - 1);
                left.Add(new Dictionary<string, object> { { "a56", id }, { "a57", u.Items[id] } });
            }
            u.GameToken = m_random.Next(1, int.MaxValue);
            r["b33"] = u.GameToken;
            r["a07"] = u.Stamina;
            r["x08"] = left;
            r["b06"] = 0; r["b07"] = 0.0; r["a38"] = 0; r["a50"] = 0;
            return Successed;
        }

        // The game money and experience the client reports are added; 100 experience a level.
        int FinishGame(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.GameToken == 0 || Int(q, "b33") != u.GameToken) return InvalidToken;
            u.GameToken = 0;
            int coin = Math.Max(0, Int(q, "a09")), exp = Math.Max(0, Int(q, "a04")), score = Int(q, "a13");
            // A random buff bought for this sport raises this finish's score, coins or experience by its rate, then is used up;
            // the raised score is the one the rest of the finish records (bests, rooms, challenges).
            var buff = LobbyOf(u).Buff;
            if (buff.game == Int(q, "a39") && buff.id >= 0 && buff.id < RandomBuffs.Length)
            {
                var (type, rate) = RandomBuffs[buff.id];
                if (type == 0) q["a13"] = score = score * (100 + rate) / 100;
                else if (type == 1) coin = coin * (100 + rate) / 100;
                else exp = exp * (100 + rate) / 100;
                LobbyOf(u).Buff = (-1, -1);
            }
            u.GameMoney += coin; u.Exp += exp; u.Score = Math.Max(u.Score, score);
            while (u.Exp >= u.Level * 100) { u.Exp -= u.Level * 100; u.Level++; }
            // The client reads a04 as the total experience, a05 as the level, a74 as the game money, b06/b07 as the bonus buff, b82 as the sport's play count (LobbyFinished); every third game offers a random buff (v10).
            r["a04"] = (double)u.Exp; r["a05"] = u.Level; r["a74"] = u.GameMoney;
            r["b06"] = 0; r["b07"] = 0.0;
            r["b71"] = 0; u.PlayCount++; r["PkCount"] = 0; r["v10"] = u.PlayCount % BuffGames == 0; r["b64"] = 0; r["v17"] = false;
            return Successed;
        }

        // The gift boxes a full gift point gauge buys: coins, gems and stamina, in the order of their index (b34).
        static readonly int[][] GiftBoxes = { new[] { 1, 100 }, new[] { 2, 5 }, new[] { 4, 1 } };

        int GiftPointBoxList(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.GiftPoint < GiftPointForReward) return LackGiftPoint;
            r["x17"] = GiftBoxes.Select((b, i) => (object)new Dictionary<string, object> { { "b31", b[0] }, { "b34", i }, { "a57", b[1] } }).ToList();
            return Successed;
        }

        // The chosen box's reward is added for one gauge of gift points; b14 and b13 are the amounts before and after.
        int SelectGiftPointBox(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int i = Int(q, "b32");
            if (i < 0 || i >= GiftBoxes.Length) return InvalidSelectedIndex;
            if (u.GiftPoint < GiftPointForReward) return LackGiftPoint;
            u.GiftPoint -= GiftPointForReward;
            int type = GiftBoxes[i][0], amount = GiftBoxes[i][1];
            int before = type == 1 ? u.GameMoney : type == 2 ? u.Cash : u.Stamina;
            if (type == 1) u.GameMoney += amount; else if (type == 2) u.Cash += amount; else u.Stamina += amount;
            r["b31"] = type; r["b14"] = before; r["b13"] = before + amount;
            return Successed;
        }

        // A boast to a friend who takes stamina earns gift points and social pet experience, a few times a day.
        int BoastToFriend(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (Str(q, "a70").Length == 0) { int[] g = ShareReward(LobbyOf(u).ShareIndex); if (g[0] == 13) u.Cash += g[1]; else u.GameMoney += g[1]; LobbyOf(u).ShareIndex = LobbyOf(u).ShareIndex % ShareRewards + 1; }
            else if (!m_users.TryGetValue(Str(q, "a70"), out var to)) return NotExistsTargetUser;
            else if (!to.ReceiveStamina) return DeniedReceiveStamina;
            if (u.Boasts < DailyBoasts) { u.Boasts++; u.GiftPoint += GiftPointBoast; u.PetExp += BoastPetExp; }
            r["b17"] = u.GiftPoint; r["b16"] = u.PetExp;
            return Successed;
        }

        // The social pet levels up on the experience its level needs ((level + 1) x 10, as Resources/SocialPet.txt holds) up to its top level; each new level pays coins (b31 1: game money, b13 the new total).
        int LevUpSocialPet(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.PetLevel >= PetMaxLevel) return AlreadyMaxLev;
            int need = (u.PetLevel + 1) * 10;
            if (u.PetExp < need) return LackExp;
            u.PetExp -= need; u.PetLevel++; u.GameMoney += PetLevelCoins * u.PetLevel;
            r["a86"] = u.PetLevel; r["a88"] = u.PetExp; r["b31"] = 1; r["b13"] = u.GameMoney;
            return Successed;
        }

        int BuyChar(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a40");
            if (u.Chars.Contains(id)) return AlreadyHave;
            r["a39"] = LobbyOf(u).Sport; r["a40"] = id; r["a05"] = 1;
            return Spend(u, CharPriceGameMoney, 0, r, () => { u.Chars.Add(id); LobbyOf(u).CharSport[id] = LobbyOf(u).Sport; });
        }

        int BuyEquip(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a49");
            r["a39"] = LobbyOf(u).Sport; r["a49"] = id; r["a05"] = MaxDurability; r["a50"] = 1;
            return Spend(u, EquipPriceGameMoney, 0, r, () => NewEquip(u, id, LobbyOf(u).Sport, 1));
        }

        Dictionary<string, object> NewEquip(User u, int id, int sport, int quality)
        {
            var e = new Dictionary<string, object> {
                { "EquipUID", m_nextEquipUID++ }, { "EquipID", id }, { "EquipSportsType", sport }, { "EquipQuality", quality }, { "EquipBaseScore", 5 * quality }, { "EquipMaxAttack", 20 * quality }, { "EquipMinAttack", 10 * quality },
                { "module_id", id }, { "sell_price", EquipPriceGameMoney / 2 * quality }, { "equip_get_time", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                { "Using", u.Equips.Any(x => (int)x["EquipSportsType"] == sport) ? 0 : 1 }, { "equip_lock", 0 }, { "Level", 1 }, { "Durability", MaxDurability } };
            u.Equips.Add(e);
            return e;
        }

        // The equipment the client names becomes the one used for its sport.
        int ChooseEquip(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var equip = q.ContainsKey("EquipUID") ? u.Equips.FirstOrDefault(e => (int)e["EquipUID"] == Int(q, "EquipUID")) : FindEquip(u, Int(q, "a49"));
            if (equip == null) return NotExistsEquip;
            foreach (var e in u.Equips.Where(e => Equals(e["EquipSportsType"], equip["EquipSportsType"]))) e["Using"] = 0;
            equip["Using"] = 1;
            return Successed;
        }

        #region Characters
        // A new player has no character unlocked (the lobby then shows the first pick, tutorial 200); AvatarSet keeps its first pick, any character offered.
        static bool Unlocked(User u, Avatar a) { return u.Chars.Count > 0 && u.Level >= a.Unlock || u.Chars.Contains(a.Id); }

        // One entry an avatar and grade: the grade's skills (slot j opens at grade j + 1), the avatar's rank and, on its first entry, its sport skills
        // with AvatarUsing 1 where it is the sport's character, 2 in the sport last played (the lobby's current game).
        int AvatarReply(User u, Dictionary<string, object> r)
        {
            var list = new List<object>();
            foreach (var a in u.Avatars.Values)
                for (int g = 1; g <= MaxRank; g++)
                {
                    var d = new Dictionary<string, object> { { "c22", a.Id }, { "c23", "char_" + a.Id }, { "c24", "charstory_" + a.Id }, { "v31", Unlocked(u, a) }, { "Unlock", a.Unlock }, { "GradeID", g },
                        { "c39", a.Rank }, { "c40", a.Exp }, { "c41", Math.Min(a.Rank + 1, MaxRank) }, { "c42", a.Rank * RankExp }, { "v32", a.Rank == MaxRank } };
                    for (int j = 0; j < 3 && j < g; j++)
                        d["c2" + (5 + j)] = new Dictionary<string, object> { { "c29", j + 1 }, { "c30", "skill_" + (j + 1) }, { "c31", "" }, { "c32", 5 * g }, { "AvatarSkillOpen", j + 1 } };
                    if (g == 1)
                        d["x37"] = Enumerable.Range(0, SportCount).Select(s => { a.Points.TryGetValue(s, out int p); return (object)new Dictionary<string, object> {
                            { "c33", s }, { "SkillType", s % 3 + 1 }, { "c34", p }, { "c35", 2 * p }, { "c36", 2 * (p + 1) }, { "c37", SkillCoin * (p + 1) }, { "c38", SkillTicket * (p + 1) },
                            { "v29", p >= MaxSkillPoint }, { "AvatarUsing", a.Id != CurrentChar(u, s) ? 0 : s == LobbyOf(u).Sport ? 2 : 1 } }; }).ToList();
                    list.Add(d);
                }
            r["x36"] = list;
            return Successed;
        }

        // A sport skill point costs coins and the avatar's certificates; every point is rank experience.
        int AvatarSkill(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "c22"), sport = Int(q, "c33");
            if (!u.Avatars.TryGetValue(id, out var a) || !Unlocked(u, a)) return NotExistsChar;
            a.Points.TryGetValue(sport, out int p);
            u.Items.TryGetValue(id, out int tickets);
            if (p >= MaxSkillPoint) return AlreadyMaxLev;
            if (tickets < SkillTicket * (p + 1)) return NoPermission;
            int err = Spend(u, SkillCoin * (p + 1), 0, r, () => { u.Items[id] = tickets - SkillTicket * (p + 1); a.Points[sport] = p + 1; });
            if (err != Successed) return err;
            if (a.Rank < MaxRank && ++a.Exp >= a.Rank * RankExp) { a.Exp = 0; a.Rank++; }
            r["RemainTicket"] = u.Items[id]; r["AvatarID"] = id; r["RemainGameMoney"] = u.GameMoney;
            return AvatarReply(u, r);
        }
        #endregion

        #region Chests
        static int ChestRemain(Chest c) { return c.OpensAt == null ? c.OpenSeconds : Math.Max(0, (int)Math.Ceiling((c.OpensAt.Value - DateTime.UtcNow).TotalSeconds)); }

        int ChestReply(User u, Dictionary<string, object> r)
        {
            string[] sprites = { "supply_copper", "supply_silver", "supply_gold" };
            r["x35"] = u.Chests.Select(c => { int q = c.Quality, left = ChestRemain(c); return (object)new Dictionary<string, object> {
                { "c15", c.Slot }, { "c14", c.Id }, { "c16", sprites[Math.Min(q, 3) - 1] }, { "c17", "box_name_" + q }, { "c18", q }, { "v27", c.OpensAt != null && left > 0 }, { "c19", left }, { "v28", c.OpensAt != null && left == 0 },
                { "CoinMinimumAmount", 100 * q }, { "CharItemMinimumAmount", 10 * q }, { "EquipMinimumAmount", q >= 2 ? 1 : 0 }, { "ItemIcon_1", "ICON_coin" }, { "ItemIcon_2", "ICON_card" }, { "ItemIcon_3", "ICON_equip" },
                { "ItemAmount_1", 100 * q }, { "ItemAmount_2", 10 * q }, { "ItemAmount_3", q >= 2 ? 1 : 0 }, { "AdvertisementBonus", AdSeconds }, { "GiftboxUnLockTime", c.OpenSeconds },
                { "PurchaseCash", (left + ChestSecondsPerGem - 1) / ChestSecondsPerGem }, { "OpenID", q }, { "GetGiftBoxType", 1 } }; }).ToList();
            r["ToDayAdvertisementMax"] = 0;
            return Successed;
        }

        // One chest opens at a time.
        int GiftBoxStart(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var c = u.Chests.FirstOrDefault(x => x.Id == Int(q, "c14"));
            if (c == null) return NotExistsGift;
            if (c.OpensAt == null && !u.Chests.Any(x => x.OpensAt != null && ChestRemain(x) > 0)) c.OpensAt = DateTime.UtcNow.AddSeconds(c.OpenSeconds);
            return ChestReply(u, r);
        }

        // c20 0: an ad takes AdvertisementBonus seconds off; 2: gems finish it now.
        int GiftBoxTime(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var c = u.Chests.FirstOrDefault(x => x.Id == Int(q, "c14"));
            if (c == null) return NotExistsGift;
            int left = ChestRemain(c);
            if (Int(q, "c20") == 2)
            {
                int err = Spend(u, 0, (left + ChestSecondsPerGem - 1) / ChestSecondsPerGem, r, () => c.OpensAt = DateTime.UtcNow);
                if (err != Successed) return err;
                r["RemainCash"] = u.Cash;
            }
            else c.OpensAt = DateTime.UtcNow.AddSeconds(Math.Max(0, left - AdSeconds));
            return ChestReply(u, r);
        }

        // A ready chest gives its coins, certificates of the avatar in use and, from silver up, a piece of equipment.
        int GiftBoxOpen(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var c = u.Chests.FirstOrDefault(x => x.Id == Int(q, "c14"));
            if (c == null) return NotExistsGift;
            if (c.OpensAt == null || ChestRemain(c) > 0) return NoPermission;
            int k = c.Quality;
            u.Chests.Remove(c);
            u.GameMoney += 100 * k;
            u.Items.TryGetValue(u.CurrentAvatar, out int n); u.Items[u.CurrentAvatar] = n + 10 * k;
            var items = new List<object> { new Dictionary<string, object> { { "Type", 1 }, { "Amount", 100 * k } }, new Dictionary<string, object> { { "Type", 3 }, { "Item", u.CurrentAvatar }, { "Amount", 10 * k } } };
            if (k >= 2) { var e = new Dictionary<string, object>(NewEquip(u, 100 + k, c.Id % SportCount, k)) { ["Type"] = 4 }; items.Add(e); }
            r["ArrItem"] = items; r["RemainGameMoney"] = u.GameMoney; r["RemainCash"] = u.Cash;
            return ChestReply(u, r);
        }
        #endregion

        #region Shop
        int MergeShopInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["CashShopInfo"] = ShopCatalog.Select(s => (object)new Dictionary<string, object> { { "ShopID", s[0] }, { "ShopType", s[1] }, { "ShopIndex", s[0] }, { "ProductID", s[3] }, { "Icon", s[3] },
                { "Type", s[4] }, { "Item", 0 }, { "GiveAmount", s[5] }, { "Rank", 0 }, { "Userlevel", 1 }, { "OverSellTime", 0 }, { "PayType", s[6] }, { "PayAmount_Game", s[7] },
                { "PayAmount_Type", "USD" }, { "PayAmount_Cash", s[8] }, { "ShopName", s[3] }, { "ShopDesc", "" }, { "GiftBoxInfo", ShopChest((int)s[5]) } }).ToList();
            r["OfferShopInfo"] = OfferCatalog.Select(o => { u.OfferBought.TryGetValue((int)o[0], out int b); return (object)new Dictionary<string, object> { { "OfferID", o[0] }, { "Type", o[1] }, { "GradeRate", 0 },
                { "Item", 0 }, { "Icon", "offer_" + o[0] }, { "GiveAmount", o[2] }, { "OverSellTime", 86400 }, { "PayType", o[3] }, { "PayAmount_Game", o[4] }, { "PayAmount_GameTotal", o[4] }, { "SellAmount", o[5] }, { "BuyAmount", b } }; }).ToList();
            return Successed;
        }

        // What a chest sold in the shop holds, as the lobby's chests of that quality.
        static Dictionary<string, object> ShopChest(int q)
        {
            return new Dictionary<string, object> { { "Module", "supply_" + q }, { "Name", "box_name_" + q }, { "Grade", q }, { "CoinMinimumAmount", 100 * q }, { "CharItemMinimumAmount", 10 * q },
                { "EquipMinimumAmount", q >= 2 ? 1 : 0 }, { "ItemIcon_1", "ICON_coin" }, { "ItemIcon_2", "ICON_card" }, { "ItemIcon_3", "ICON_equip" }, { "ItemAmount_1", 100 * q }, { "ItemAmount_2", 10 * q },
                { "ItemAmount_3", q >= 2 ? 1 : 0 }, { "OpenID", q } };
        }

        // ShopInfoType 1: a cash shop row, 2: a hot deal; store-money rows go through BuyCashShopOrder instead.
        int BuyShopMerge(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            object[] row = Int(q, "ShopInfoType") == 2 ? OfferCatalog.FirstOrDefault(o => (int)o[0] == Int(q, "OfferID")) : ShopCatalog.FirstOrDefault(s => (int)s[0] == Int(q, "ShopID"));
            if (row == null) return NotExistsGift;
            bool offer = Int(q, "ShopInfoType") == 2;
            int type = (int)row[offer ? 1 : 4], give = (int)row[offer ? 2 : 5], payType = (int)row[offer ? 3 : 6], price = (int)row[offer ? 4 : 7];
            u.OfferBought.TryGetValue((int)row[0], out int bought);
            if (payType == 3) return VerifyPurchase;
            if (offer && bought >= (int)row[5]) return PassedDateLimitSales;
            int slot = Enumerable.Range(1, 4).FirstOrDefault(i => u.Chests.All(c => c.Slot != i));
            if (type == 5 && slot == 0) return GiftBoxFull;
            int err = Spend(u, payType == 1 ? price : 0, payType == 2 ? price : 0, r, () =>
            {
                if (type == 1) u.GameMoney += give; else if (type == 2) u.Cash += give;
                else if (type == 5) { var c = new Chest { Id = u.NextChestID++, Slot = slot, Quality = give, OpenSeconds = 3600 * give, OpensAt = DateTime.UtcNow }; u.Chests.Add(c); r["GiftBoxUid"] = c.Id; }
                if (offer) u.OfferBought[(int)row[0]] = bought + 1;
            });
            r["Type"] = type; r["ItemID"] = 0; r["RemainCash"] = u.Cash; r["RemainGameMoney"] = u.GameMoney;
            return err;
        }

        int RankShopInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["ShopInfo"] = RankShopCatalog.Select((s, i) => (object)new Dictionary<string, object> { { "ChipsItemUID", s[0] }, { "ChipsItem", s[1].ToString() }, { "ChipsItemType", 0 },
                { "ChipsPrice", s[2] }, { "ChipsPicture", "" }, { "ChipsLimitOne", s[3] }, { "ChipsIndex", i } }).ToList();
            return Successed;
        }

        // Rank shop items cost the chips (ShopCoin) the player won.
        int BuyShopItem(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var s = RankShopCatalog.FirstOrDefault(x => x[0] == Int(q, "ChipsItemUID"));
            if (s == null) return NotExistsGift;
            if (u.ShopCoin < s[2]) return LackGameMoney;
            u.ShopCoin -= s[2];
            u.Items.TryGetValue(s[1], out int n); u.Items[s[1]] = n + 1;
            r["ShopCoin"] = u.ShopCoin; r["x08"] = new List<object> { new Dictionary<string, object> { { "a56", s[1] }, { "a57", n + 1 } } };
            return Successed;
        }
        #endregion

        // Gacha: b66 even is the normal pull (coins), odd the special (gems). The prize follows a fixed spread over each user's pulls.
        int BuyGacha(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            bool special = Int(q, "b66") % 2 == 1;
            int err = Spend(u, special ? 0 : GachaCoin, special ? GachaCash : 0, r, null);
            if (err != Successed) return err;
            int roll = (u.GachaCount++ * 37 + Int(q, "b66") * 11) % 100;
            int prize = roll < 30 ? 1 : roll < 50 ? 0 : roll < 80 ? 2 : roll < 92 ? 3 : roll < 98 ? 4 : roll < 99 ? 5 : 6;
            r["b67"] = prize;
            if (prize == 0) { r["b68"] = 5 * GachaCash / 3; u.Cash += 5 * GachaCash / 3; }
            else if (prize == 1) { r["b69"] = 2 * GachaCoin; u.GameMoney += 2 * GachaCoin; }
            else { var a = u.Avatars.Values.ElementAt(roll % u.Avatars.Count); u.Chars.Add(a.Id); r["a39"] = roll % SportCount; r["a40"] = a.Id; r["a05"] = prize - 1; }
            return Successed;
        }

        int BuyConsumeItem(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a79");
            return Spend(u, ItemPriceGameMoney, 0, r, () => { u.Items.TryGetValue(id, out int n); u.Items[id] = n + 1; r["a79"] = r["a56"] = id; r["a57"] = n + 1; r["c10"] = u.ShopCoin; });
        }

        // Stamina goes to a friend who takes it; the sender earns gift points.
        int SendStamina(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (!m_users.TryGetValue(Str(q, "a70"), out var to)) return NotExistsTargetUser;
            if (!to.ReceiveStamina) return DeniedReceiveStamina;
            to.Stamina += 1; u.GiftPoint += GiftPointSendStamina; u.PetExp += BoastPetExp;
            r["a70"] = to.UID; r["b16"] = u.PetExp; r["b17"] = u.GiftPoint;
            return Successed;
        }

        // The friends the client names (by user or social id) who play here, with their public state.
        int LoadFriendInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var ids = new HashSet<string>(List(q, "x01").Select(Convert.ToString));
            r["x02"] = m_users.Values.Where(f => f != u && (ids.Contains(f.UID) || ids.Contains(LobbyOf(f).FbID))).Select(f => (object)FriendRow(f)).ToList();
            return Successed;
        }

        // Unlocked equipment the client names is sold for its price (a new player's gear, one piece a sport, is in use).
        int EquipSell(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            foreach (var id in List(q, "EquipUIDs"))
            {
                var equip = u.Equips.FirstOrDefault(e => (int)e["EquipUID"] == Convert.ToInt32(id));
                if (equip == null || (int)equip["equip_lock"] == 1) continue;
                u.Equips.Remove(equip);
                u.GameMoney += (int)equip["sell_price"];
            }
            r["NewCoin"] = u.GameMoney;
            return Successed;
        }

        int Equiplock(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int uid = Int(q, "EquipUID");
            var equip = u.Equips.FirstOrDefault(e => (int)e["EquipUID"] == uid);
            if (equip == null) return NotExistsEquip;
            bool locked = (int)equip["equip_lock"] == 0;
            equip["equip_lock"] = locked ? 1 : 0;
            r["SportsType"] = equip["EquipSportsType"]; r["EquipUID"] = uid; r["EquipID"] = equip["EquipID"]; r["EquipLock"] = locked ? 1 : 0;
            return Successed;
        }

        // Two wheels of eight slots: 1 free once a UTC day, 2 bought in the store; slot j gives 50 x (j + 1) game money.
        static List<object> Wheel() { return Enumerable.Range(0, 8).Select(j => (object)new Dictionary<string, object> { { "Type", 1 }, { "Item", 0 }, { "BonusIcon", "ICON_coin" }, { "ADBonusName", "" }, { "GiveAmount", 50 * (j + 1) }, { "Index", j } }).ToList(); }

        int GetRoulette(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["ShowRoulette"] = u.FreeRouletteDate != DateTime.UtcNow.Date;
            r["RouletteInfo"] = new List<object> {
                new Dictionary<string, object> { { "RouletteType", 1 }, { "PayType", 0 }, { "AssignItem", 0 }, { "PayAmount_Game", 0 }, { "ProductID", "" }, { "SellAmount", 0 }, { "RouletteTypeInfo", Wheel() } },
                new Dictionary<string, object> { { "RouletteType", 2 }, { "PayType", 1 }, { "AssignItem", 0 }, { "PayAmount_Game", 0 }, { "ProductID", "roulette_premium" }, { "SellAmount", 0 }, { "RouletteTypeInfo", Wheel() } } };
            return Successed;
        }

        int StartRoulette(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (Int(q, "RouletteType") != 1 || u.FreeRouletteDate == DateTime.UtcNow.Date) return 40;
            u.FreeRouletteDate = DateTime.UtcNow.Date;
            var slot = (Dictionary<string, object>)Wheel()[m_random.Next(8)];
            foreach (var f in slot) r[f.Key] = f.Value;
            r["SpecialEffect"] = 0;
            u.GameMoney += (int)slot["GiveAmount"];
            r["RemainGameMoney"] = u.GameMoney; r["RemainCash"] = u.Cash;
            return Successed;
        }

        // Seven login days, day d gives 100 x d game money; one claim a UTC day, the eighth starts the week again.
        static void LoginBonusLog(User u, Dictionary<string, object> r)
        {
            bool claimed = u.LoginBonusDate == DateTime.UtcNow.Date;
            r["LoginBonusUserLog"] = Enumerable.Range(1, 7).Select(d => (object)new Dictionary<string, object> { { "Days", d }, { "IsReceive", d <= u.LoginBonusDays }, { "BonusType", 1 }, { "Item", 0 }, { "GiveAmount", 100 * d } }).ToList();
            r["ReLoginItemTimes"] = claimed ? (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds : 0.0;
            r["GetLoginItem"] = !claimed;
        }

        int GetLoginBonus(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.LoginBonusDate == DateTime.UtcNow.Date) return AlreadyHave;
            u.LoginBonusDays = u.LoginBonusDays % 7 + 1; u.LoginBonusDate = DateTime.UtcNow.Date;
            u.GameMoney += 100 * u.LoginBonusDays;
            r["BonusType"] = 1; r["ItemID"] = 0; r["GiveAmount"] = 100 * u.LoginBonusDays;
            LoginBonusLog(u, r);
            return Successed;
        }

        // A store order: the token the payment step must bring back.
        int Order(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            string token = Guid.NewGuid().ToString("N");
            u.Orders.Add(token);
            r["OrderID"] = token; r["PurchaseToken"] = token;
            return Successed;
        }

        // Gems are given once for an order this server issued, and only with the store's receipt (billing answers unpaid, so none comes).
        int BuyCashFinal(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int err = Paid(u, Str(q, "OrderID").Length > 0 ? Str(q, "OrderID") : Str(q, "PurchaseToken"), q);
            if (err != Successed) return err;
            u.Cash += CashPack; u.BuyCashCount++;
            r["b81"] = u.BuyCashCount; r["GiveAmount"] = CashPack;
            return Successed;
        }

        int Paid(User u, string token, Dictionary<string, object> q)
        {
            if (!u.Orders.Remove(token)) return NotExistsPurchaseToken;
            return Str(q, "Receipt").Length == 0 ? VerifyPurchase : Successed;
        }
        #endregion

        #region Helpers
        static int Spend(User u, int gameMoney, int cash, Dictionary<string, object> r, Action give)
        {
            if (u.GameMoney < gameMoney) return LackGameMoney;
            if (u.Cash < cash) return LackCash;
            u.GameMoney -= gameMoney; u.Cash -= cash;
            give?.Invoke();
            return Successed;
        }

        // Every reply to a signed-in user carries the balances the client shows.
        static void Balances(User u, Dictionary<string, object> r)
        {
            if (!r.ContainsKey("a74")) r["a74"] = u.GameMoney;
            r["a75"] = u.Cash; r["a76"] = u.GiftPoint;
            // a06 the stamina maximum and a07 the stamina, as every reply takes them (AccountManager.Login by position too).
            r["a06"] = u.MaxStamina; r["a07"] = u.Stamina; r["b09"] = u.Stamina;
            // a08: seconds until the next stamina point; the stand-in restarts the full recovery interval (w01) while below the maximum.
            if (!r.ContainsKey("a08")) r["a08"] = u.Stamina < u.MaxStamina ? (double)StaminaRecoverySec : 0.0;
        }

        static Dictionary<string, object> ParseRequest(string body)
        {
            foreach (var pair in (body ?? "").Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0 || Uri.UnescapeDataString(pair.Substring(0, eq)) != "MSG") continue;
                string json = PacketEncryptor.Decrypt(Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')));
                using (var doc = JsonDocument.Parse(json))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? (Dictionary<string, object>)ToObject(doc.RootElement) : new Dictionary<string, object>();
            }
            return new Dictionary<string, object>();
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static string Str(Dictionary<string, object> q, string k) { return q.TryGetValue(k, out var v) && v != null ? Convert.ToString(v) : ""; }
        static int Int(Dictionary<string, object> q, string k) { return q.TryGetValue(k, out var v) && v != null && int.TryParse(Convert.ToString(v), out int i) ? i : 0; }
        static bool Bool(Dictionary<string, object> q, string k) { return q.TryGetValue(k, out var v) && v != null && (v is bool b ? b : Int(q, k) != 0); }
        static List<object> List(Dictionary<string, object> q, string k) { return q.TryGetValue(k, out var v) && v is List<object> l ? l : new List<object>(); }
        #endregion
    }
}
