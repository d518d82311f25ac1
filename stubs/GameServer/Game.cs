// Plain stand-in for the game server's logic: the CSApi endpoints, per-user state kept in memory, replies in the client's packet encoding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed class Game
    {
        // eErrorCode values (CheerySportsCommon.cs): positional from 0.
        const int Successed = 1, LackGameMoney = 8, LackCash = 9, NotExistsChar = 11, AlreadyHave = 15, LackStamina = 16, NotExistsUser = 4, NotExistsEquip = 7, NotExistsTargetUser = 23, DeniedReceiveStamina = 24, NotExistsPurchaseToken = 27, VerifyPurchase = 29, InvalidToken = 31;

        sealed class User
        {
            public string UID, Name = "", ProfileURL = "", Country = "UN", FirebaseToken = "";
            public int BuyCashCount;
            public readonly HashSet<string> Orders = new HashSet<string>();
            public int PlayCount, Token, GameMoney = 1000, Cash = 50, GiftPoint, Stamina = 10, MaxStamina = 10, Level = 1, Exp, LoginCount, GameToken, Score;
            public bool ReceiveStamina = true, OpenProfile = true, ReceiveChallenge = true;
            public readonly HashSet<int> Chars = new HashSet<int>();
            public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
            public readonly List<Dictionary<string, object>> Equips = new List<Dictionary<string, object>>();
        }

        delegate int Handler(User u, Dictionary<string, object> req, Dictionary<string, object> rep);

        // Prices the stand-in charges where the client sends only an id (the real tables are encrypted and not read here).
        const int StaminaPriceCash = 5, StaminaPack = 5, MaxStaminaPriceCash = 20, GameMoneyPackCash = 10, GameMoneyPack = 1000;
        const int CharPriceGameMoney = 500, EquipPriceGameMoney = 300, ItemPriceGameMoney = 100, LevUpGameMoney = 200, RepairGameMoney = 50, GachaCash = 30, CashPack = 100, GiftPointSendStamina = 10;

        // Reply fields the client's callbacks read without a check, for endpoints answered with no state of their own here.
        static readonly Dictionary<string, Dictionary<string, object>> Shapes = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase)
        {
            { "BannerInfo", new Dictionary<string, object> { { "Banner", new List<object>() } } },
            { "DailyTasksInfo", new Dictionary<string, object> { { "CompleteCount", 0 }, { "TotalCount", 0 }, { "DailyTasksArray", new List<object>() } } },
            { "MissionGiveBonus", new Dictionary<string, object> { { "CompleteCount", 0 }, { "TotalCount", 0 }, { "DailyTasksArray", new List<object>() } } },
            { "CallAdvertisement", new Dictionary<string, object> { { "ADType", 0 }, { "BonusType", 0 }, { "Item", 0 }, { "BonusIcon", "" }, { "GiveAmount", 0 }, { "ADBonusName", "" }, { "ADBonusDesc", "" }, { "GetBonusCount", 0 }, { "TodayBonusCount", 0 } } },
            { "CallAdvertisementBonus", new Dictionary<string, object> { { "GetBonusCount", 0 }, { "TodayBonusCount", 0 } } },
            { "MonthCardInfo", new Dictionary<string, object> { { "BonusBox", 0 }, { "TodayUsingBox", false }, { "BonusType_1", 0 }, { "Item_1", 0 }, { "GiveAmount_1", 0 }, { "BonusType_2", 0 }, { "Item_2", 0 }, { "GiveAmount_2", 0 }, { "Timeleft", 0 }, { "Using", false } } },
            { "GetRoulette", new Dictionary<string, object> { { "ShowRoulette", false }, { "RouletteInfo", new List<object>() } } },
            { "GetChallengeBonus", new Dictionary<string, object> { { "Item", 0 } } },
            { "TournamentGrade", new Dictionary<string, object> { { "GradeLevel", 0 } } },
            { "GetLoginBonus", new Dictionary<string, object> { { "BonusType", 0 }, { "ItemID", 0 }, { "GiveAmount", 0 } } },
            { "BuyShopMerge", new Dictionary<string, object> { { "Type", 0 } } },
            { "RankingInfo", new Dictionary<string, object> { { "c49", 0 }, { "c50", 0 } } },
            { "BoastReward", new Dictionary<string, object> { { "b34", 0 } } },
        };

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
                { "LoginFacebook", (u, q, r) => { r["x07"] = new List<object>(); return Successed; } },
                { "StartGame", StartGame }, { "FinishGame", FinishGame },
                { "BuyStamina", (u, q, r) => Spend(u, 0, StaminaPriceCash, r, () => u.Stamina += StaminaPack) },
                { "BuyMaxStamina", (u, q, r) => Spend(u, 0, MaxStaminaPriceCash, r, () => u.MaxStamina += 1) },
                { "BuyGameMoney", (u, q, r) => Spend(u, 0, GameMoneyPackCash, r, () => u.GameMoney += GameMoneyPack) },
                { "BuyChar", BuyChar }, { "BuyEquip", BuyEquip }, { "BuyConsumeItem", BuyConsumeItem },
                { "LevUpChar", (u, q, r) => { int id = Int(q, "a40"); if (!u.Chars.Contains(id)) return NotExistsChar; r["a39"] = 0; r["a40"] = id; r["a05"] = 0; return Spend(u, LevUpGameMoney, 0, r, null); } },
                { "RepairEquip", (u, q, r) => { r["a49"] = Int(q, "a49"); return Spend(u, RepairGameMoney, 0, r, null); } },
                { "BuyGacha", (u, q, r) => Spend(u, 0, GachaCash, r, null) },
                { "ChooseCountry", (u, q, r) => { u.Country = Str(q, "a02"); r["a02"] = u.Country; return Successed; } },
                { "Firebase", (u, q, r) => { u.FirebaseToken = Str(q, "c11"); return Successed; } },
                { "ReceiveStaminaOnOff", (u, q, r) => { u.ReceiveStamina = Bool(q, "v04"); r["v04"] = u.ReceiveStamina ? 1 : 0; return Successed; } },
                { "OpenProfileOnOff", (u, q, r) => { u.OpenProfile = Bool(q, "v05"); r["v05"] = u.OpenProfile; return Successed; } },
                { "ReceiveChallengeOnOff", (u, q, r) => { u.ReceiveChallenge = Bool(q, "v11"); r["v11"] = u.ReceiveChallenge; return Successed; } },
                { "WritedReview", (u, q, r) => { u.Cash += 10; return Successed; } },
                { "LeaveGame", (u, q, r) => { u.GameToken = 0; return Successed; } },
                { "BuyCash_Step1", Order }, { "BuyCashShopOrder", Order }, { "RouletteOrder", Order },
                { "BuyCash_Final", BuyCashFinal }, { "BuyCashShopFinal", BuyCashFinal },
                { "AvatarConsumeInfo", (u, q, r) => { r["AvatarConsume"] = u.Items.Select(i => (object)new Dictionary<string, object> { { "ItemID", i.Key }, { "Amount", i.Value } }).ToList(); return Successed; } },
                { "EquipInfo", (u, q, r) => { r["EquipInfo"] = u.Equips.Cast<object>().ToList(); return Successed; } },
                { "EquipSell", EquipSell },
                { "SendStamina", SendStamina }, { "LoadFriendInfo", LoadFriendInfo },
                { "Equiplock", Equiplock },
                { "RankingInfo", (u, q, r) => { r["c46"] = u.Level; r["c47"] = m_users.Count; return Successed; } },
                { "CallAdvertisement", (u, q, r) => { r["ADID"] = Int(q, "ADID"); r["ADToken"] = Guid.NewGuid().ToString("N"); return Successed; } },
                { "DailyTasksInfo", (u, q, r) => { r["SurplusSeconds"] = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds; return Successed; } },
                { "MissionGiveBonus", (u, q, r) => { r["SurplusSeconds"] = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds; return Successed; } },
            };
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
                bool needsUser = !(name.Equals("VersionCheck", StringComparison.OrdinalIgnoreCase) || name.Equals("ResourceVersionCheck", StringComparison.OrdinalIgnoreCase) || name.Equals("Login", StringComparison.OrdinalIgnoreCase));
                int err;
                if (needsUser && (uid.Length == 0 || !m_users.TryGetValue(uid, out user))) err = NotExistsUser;
                else if (needsUser && req.ContainsKey("TOK") && Int(req, "TOK") != user.Token) err = InvalidToken;
                else
                {
                    if (name.Equals("VersionCheck", StringComparison.OrdinalIgnoreCase)) rep["a64"] = "http://" + address + "/";
                    if (Shapes.TryGetValue(name, out var shape)) foreach (var f in shape) rep[f.Key] = f.Value;
                    err = m_handlers.TryGetValue(name, out var h) ? h(user, req, rep) : Successed;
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

        // The client's resources are taken as current: the same version back and no files to patch.
        int ResourceVersionCheck(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["a65"] = Int(q, "a62");
            r["x09"] = new List<object>();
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
            if (first) { r["b45"] = u.GameMoney; r["b46"] = u.Cash; r["b47"] = 0; }
            r["a02"] = u.Country;
            r["v05"] = true;
            r["v04"] = u.ReceiveStamina ? 1 : 0;
            r["a87"] = 0.0; r["a08"] = 0.0; r["a12"] = 0.0; r["a13"] = 0.0; r["a90"] = 0.0; r["b07"] = 0.0; r["w04"] = 0.0;
            r["a85"] = u.Level;
            // Game rules the client takes from the server: stamina recovery seconds, limits and costs.
            int[] rules = { 300, 3600, 1, 1, 100, RepairGameMoney, MaxStaminaPriceCash, 10, 10, 10, 10, 5, 5, 5, 5, 100, 5, 1, 5, 5, 10, 10, 10, 10, 100, 3600, 10, 99, 1000, 10 };
            string[] ruleKeys = { "w01", "w02", "w07", "w08", "w09", "w10", "w11", "w12", "w13", "w14", "w15", "w16", "w17", "w18", "w19", "w20", "w21", "w22", "w23", "w25", "w26", "w27", "w28", "w29", "w30", "w31", "w32", "w33", "w34", "w35" };
            for (int i = 0; i < ruleKeys.Length; i++) r[ruleKeys[i]] = rules[i];
            r["w32"] = u.MaxStamina;
            foreach (var k in new[] { "w06", "w38", "w39", "w40", "w41", "w42", "w43", "w44", "w46", "w48", "w49", "a09", "a10", "a18", "a19", "a20", "a22", "a26", "a33", "a71", "a72", "a73", "a86", "a88", "a94", "b06", "b24", "b25", "b48", "b49", "b50", "b51", "b52", "b71", "b84", "b38", "b39", "b40" })
                r[k] = 0;
            r["w45"] = GachaCash; r["w47"] = GachaCash;
            foreach (var k in new[] { "v07", "v08", "v09", "v11", "v13", "v16", "v26" }) r[k] = false;
            r["b81"] = u.Cash;
            foreach (var k in new[] { "x03", "x04", "x06", "x07", "x08", "x18", "x19", "x20" }) r[k] = new List<object>();
            r["EquipInfo"] = u.Equips.Cast<object>().ToList();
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
            r["x08"] = left;
            r["b06"] = 0; r["b07"] = 0.0; r["a38"] = 0; r["a50"] = 0; r["a35"] = 60;
            r["a98"] = 2; r["a97"] = ""; r["b49"] = 0; r["b48"] = 0;
            return Successed;
        }

        // The game money and experience the client reports are added; 100 experience a level.
        int FinishGame(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (u.GameToken == 0 || Int(q, "b33") != u.GameToken) return InvalidToken;
            u.GameToken = 0;
            int coin = Math.Max(0, Int(q, "a09")), exp = Math.Max(0, Int(q, "a04")), score = Int(q, "a13");
            u.GameMoney += coin; u.Exp += exp; u.Score = Math.Max(u.Score, score);
            while (u.Exp >= u.Level * 100) { u.Exp -= u.Level * 100; u.Level++; }
            // The client reads a04 as the total experience, a05 as the level, a74 as the game money, b06/b07 as the bonus buff, b82 as the play count.
            r["a04"] = (double)u.Exp; r["a05"] = u.Level; r["a74"] = u.GameMoney;
            r["b06"] = 0; r["b07"] = 0.0;
            r["b71"] = 0; r["b82"] = ++u.PlayCount; r["PkCount"] = 0; r["v10"] = false; r["b64"] = 0; r["v17"] = false;
            return Successed;
        }

        int BuyChar(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a40");
            if (u.Chars.Contains(id)) return AlreadyHave;
            r["a39"] = 0; r["a40"] = id; r["a05"] = 1;
            return Spend(u, CharPriceGameMoney, 0, r, () => u.Chars.Add(id));
        }

        int BuyEquip(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a49");
            r["a39"] = 0; r["a49"] = id; r["a05"] = 100; r["a50"] = 0;
            return Spend(u, EquipPriceGameMoney, 0, r, () => u.Equips.Add(new Dictionary<string, object> {
                { "EquipUID", m_nextEquipUID++ }, { "EquipID", id }, { "EquipSportsType", -1 }, { "EquipQuality", 1 }, { "EquipBaseScore", 0 }, { "EquipMaxAttack", 0 }, { "EquipMinAttack", 0 },
                { "module_id", id }, { "sell_price", EquipPriceGameMoney / 2 }, { "equip_get_time", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() }, { "Using", 0 }, { "equip_lock", 0 } }));
        }

        int BuyConsumeItem(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a79");
            return Spend(u, ItemPriceGameMoney, 0, r, () => { u.Items.TryGetValue(id, out int n); u.Items[id] = n + 1; r["a79"] = id; r["a57"] = n + 1; });
        }

        // Stamina goes to a friend who takes it; the sender earns gift points.
        int SendStamina(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (!m_users.TryGetValue(Str(q, "a70"), out var to)) return NotExistsTargetUser;
            if (!to.ReceiveStamina) return DeniedReceiveStamina;
            to.Stamina += 1; u.GiftPoint += GiftPointSendStamina;
            r["a70"] = to.UID;
            return Successed;
        }

        // The friends the client names who play here, with their public state.
        int LoadFriendInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var list = new List<object>();
            foreach (var id in List(q, "x01"))
            {
                if (!m_users.TryGetValue(Convert.ToString(id), out var f)) continue;
                var d = new Dictionary<string, object> { { "UID", f.UID }, { "a05", f.Level }, { "a12", 0.0 }, { "a13", 0.0 }, { "v04", f.ReceiveStamina }, { "v11", false }, { "v14", true },
                    { "a02", f.Country }, { "a54", "" }, { "GradeLevel", 0 }, { "Score", f.Score }, { "x03", new List<object>() } };
                foreach (var k in new[] { "a18", "a19", "a20", "a40", "a95", "b50", "b51", "b52" }) d[k] = 0;
                list.Add(d);
            }
            r["x02"] = list;
            return Successed;
        }

        // Unlocked equipment the client names is sold for its price.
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
            r["SportsType"] = 0; r["EquipUID"] = uid; r["EquipID"] = equip["EquipID"]; r["EquipLock"] = locked ? 1 : 0;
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

        // Gems are given once for an order this server issued; the in-app flow also brings the store's receipt.
        int BuyCashFinal(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            string token = Str(q, "OrderID").Length > 0 ? Str(q, "OrderID") : Str(q, "PurchaseToken");
            if (!u.Orders.Remove(token)) return NotExistsPurchaseToken;
            if (q.ContainsKey("OrderID") && Str(q, "Receipt").Length == 0) return VerifyPurchase;
            u.Cash += CashPack; u.BuyCashCount++;
            r["b81"] = u.BuyCashCount; r["GiveAmount"] = CashPack;
            return Successed;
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
            r["a06"] = u.Stamina; r["a07"] = u.MaxStamina;
            if (!r.ContainsKey("a08")) r["a08"] = 0.0;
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
