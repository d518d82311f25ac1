// Plain stand-in for the game server's lobby endpoints: per-sport state, rankings by sport, the marquee, banners, tutorials, attendance, missions, the spin wheel, supporters, the social pet and equipment upgrades.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class Game
    {
        const int MaxDurability = 100, EquipMaxLevel = 10, RestoreCash = 10, ChallengeBonusGames = 10, AttendanceDays = 7, ShareRewards = 10, WheelSlots = 8, WheelCoin = 100, WheelGems = 5, MercenaryCooldown = 3600, SupporterCoin = 100, MaxPetSavings = 1000;
        // Points a ranking place earns (up to this rank, points); mission grades: NPC score factor and coins.
        static readonly int[][] RankPoints = { new[] { 1, 100 }, new[] { 2, 50 }, new[] { 3, 30 }, new[] { 10, 10 }, new[] { 50, 5 } };
        static readonly double[] MissionFactor = { 1.5, 1.0, 0.6 };

        sealed class Lobby
        {
            public int Sport, ShareIndex = 1, Recommends, InvitesRewarded, AttendanceDays, Wins, Losses, ChallengeBonusTaken, WheelToken, WheelRenews, Assist, Prevent;
            public bool Reserved, WheelFree;
            public DateTime AttendanceDate, PetCollected = DateTime.UtcNow, MissionDate;
            public string FbID = "";
            public List<int[]> Wheel;
            public (int game, int id) Buff = (-1, -1);
            public List<(int id, int sport, int grade, int score, int coins)> Missions;
            public readonly HashSet<int> WheelSpins = new HashSet<int>();
            public (Dictionary<string, object> equip, int level) LostLevel;
            public readonly int[] Medals = new int[3];
            public readonly HashSet<int> Tutorials = new HashSet<int>(), MissionsDone = new HashSet<int>();
            public readonly Dictionary<int, int> Best = new Dictionary<int, int>(), Char = new Dictionary<int, int>(), CharSport = new Dictionary<int, int>(), Plays = new Dictionary<int, int>();
            public readonly Dictionary<(int week, int sport), int> WeekBest = new Dictionary<(int, int), int>();
            public readonly Dictionary<int, (int type, string uid, int ch, int equip)> Supporters = new Dictionary<int, (int, string, int, int)>();
            public readonly Dictionary<string, DateTime> FriendCooldown = new Dictionary<string, DateTime>();
            public readonly Dictionary<int, DateTime> SportCooldown = new Dictionary<int, DateTime>();
        }

        readonly Dictionary<string, Lobby> m_lobby = new Dictionary<string, Lobby>();
        Lobby LobbyOf(User u) { if (!m_lobby.TryGetValue(u.UID, out var l)) m_lobby[u.UID] = l = new Lobby(); return l; }
        int Best(User u, int sport, int week = -1) { return week < 0 ? (LobbyOf(u).Best.TryGetValue(sport, out int b) ? b : 0) : (LobbyOf(u).WeekBest.TryGetValue((week, sport), out int w) ? w : 0); }
        int CurrentChar(User u, int sport) { return LobbyOf(u).Char.TryGetValue(sport, out int c) ? c : u.CurrentAvatar; }
        static Dictionary<string, object> UsedEquip(User u, int sport) { return u.Equips.FirstOrDefault(e => (int)e["EquipSportsType"] == sport && (int)e["Using"] == 1); }
        static int EquipField(User u, int sport, string k) { var e = UsedEquip(u, sport); return e == null ? 0 : (int)e[k]; }
        static Dictionary<string, object> FindEquip(User u, int id) { return u.Equips.FirstOrDefault(e => (int)e["EquipUID"] == id) ?? u.Equips.FirstOrDefault(e => (int)e["EquipID"] == id && (int)e["Using"] == 1) ?? u.Equips.FirstOrDefault(e => (int)e["EquipID"] == id); }
        static IEnumerable<int> Sports { get { return Enumerable.Range(0, SportCount); } }
        static double Seconds(DateTime t) { return Math.Max(0, (t - DateTime.UtcNow).TotalSeconds); }
        static int WeekEndSeconds() { return (int)(DateTime.UnixEpoch.AddDays(7 * (Week(0) + 1)) - DateTime.UtcNow).TotalSeconds; }

        void AddLobbyEndpoints()
        {
            Handler start = m_handlers["StartGame"], finish = m_handlers["FinishGame"];
            m_handlers["StartGame"] = (u, q, r) => { LobbyOf(u).Sport = Int(q, "a39"); var e = FindEquip(u, Int(q, "EquipUID")); int err = start(u, q, r); if (err == Successed && e != null) r["a50"] = e["Durability"] = Math.Max(0, (int)e["Durability"] - 1); if (err == Successed) { UseSupporter(u, LobbyOf(u).Sport, r); UseBuff(u, r); } return err; };
            m_handlers["FinishGame"] = (u, q, r) => { int err = finish(u, q, r); if (err == Successed) LobbyFinished(u, q, r); return err; };
            m_handlers["FriendsInfo"] = LoadFriendInfo;
            m_handlers["MarqueeInfo"] = Marquee;
            m_handlers["BannerInfo"] = (u, q, r) => { long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds(); r["Banner"] = OfferCatalog.Select((o, i) => (object)new Dictionary<string, object> { { "StartBannerTime", now }, { "EndBannerTime", now + 86400 }, { "BannerID", o[0] }, { "Index", i }, { "BannerType", o[1] }, { "URL", "" } }).ToList(); return Successed; };
            m_handlers["Novice"] = (u, q, r) => { foreach (var id in List(q, "Novice")) LobbyOf(u).Tutorials.Add(Convert.ToInt32(id)); r["Schedule"] = LobbyOf(u).Tutorials.OrderBy(t => t).Cast<object>().ToList(); return Successed; };
            m_handlers["NoviceInfo"] = (u, q, r) => { r["Schedule"] = LobbyOf(u).Tutorials.OrderBy(t => t).Cast<object>().ToList(); return Successed; };
            m_handlers["MonthCardInfo"] = (u, q, r) => { foreach (var k in new[] { "BonusBox", "BonusType_1", "Item_1", "GiveAmount_1", "BonusType_2", "Item_2", "GiveAmount_2", "Timeleft" }) r[k] = 0; r["TodayUsingBox"] = r["Using"] = false; return Successed; };
            m_handlers["BoastReward"] = (u, q, r) => { r["b34"] = LobbyOf(u).ShareIndex; return Successed; };
            m_handlers["GetChallengeBonus"] = GetChallengeBonus;
            m_handlers["SportRanking"] = SportRanking;
            m_handlers["CheckGiftRouletteOnOff"] = (u, q, r) => { bool on = u.GameToken != 0 && Int(q, "b33") == u.GameToken && LobbyOf(u).WheelToken != u.GameToken; r["v21"] = on; bool free = LobbyOf(u).WheelFree = Int(q, "a56") != 0; r["c03"] = free ? 0 : WheelGems; r["c04"] = free ? 0 : WheelCoin; r["v23"] = u.Ads < DailyAds; return Successed; };
            m_handlers["RenewGiftRouletteReward"] = RenewWheel;
            m_handlers["GainGiftRouletteReward"] = SpinWheel;
            m_handlers["ChooseChar"] = ChooseChar;
            m_handlers["RouletteFinal"] = (u, q, r) => Paid(u, Str(q, "PurchaseToken"), q);
            m_handlers["RepairEquip"] = (u, q, r) => { var e = FindEquip(u, Int(q, "a49")); if (e == null) return NotExistsEquip; r["a49"] = Int(q, "a49"); int err = Spend(u, RepairGameMoney, 0, r, () => e["Durability"] = MaxDurability); r["a50"] = e["Durability"]; return err; };
            m_handlers["LevUpEquip"] = LevUpEquip;
            m_handlers["RestoreEquip"] = RestoreEquip;
            m_handlers["BuyFinalMatchItem"] = (u, q, r) => Spend(u, Int(q, "a78") == 0 ? FinalItemCoin : 0, Int(q, "a78") == 1 ? FinalItemCash : 0, r, null);
            m_handlers["RecommendMercenary"] = RecommendMercenary;
            m_handlers["SummonMercenary"] = SummonMercenary;
            m_handlers["GainGameMoneySocialPet"] = (u, q, r) => { u.GameMoney += PetSavings(u); LobbyOf(u).PetCollected = DateTime.UtcNow; return Successed; };
            m_handlers["RecommendToFriend"] = RecommendToFriend;
            m_handlers["CheckRecommendToFriend"] = (u, q, r) => LobbyOf(u).InvitesRewarded < InviteRewards.Length ? Successed : Fail;
            m_handlers["Profile"] = (u, q, r) => { r["a05"] = u.Level; r["a12"] = (double)u.Score; r["a13"] = (double)Best(u, -1, Week(0)); for (int i = 0; i < 3; i++) r["a" + (18 + i)] = LobbyOf(u).Medals[i]; r["x03"] = Sports.Select(s => (object)new Dictionary<string, object> { { "a34", s }, { "a12", (double)Best(u, s) }, { "a13", (double)Best(u, s, Week(0)) }, { "a37", CurrentChar(u, s) } }).ToList(); return Successed; };
            m_handlers["FriendEventRank"] = FriendEventRank;
            m_handlers["ReceiveChallengeList"] = (u, q, r) => { var x = new Dictionary<string, object>(); ChallengeList(u, q, x); r["x22"] = x["x22"]; return Successed; };
            m_handlers["CheckSendChallenge"] = CheckSendChallenge;
            m_handlers["CheckReceiveChallengeOnOff"] = (u, q, r) => { if (!m_users.TryGetValue(Str(q, "a70"), out var to)) return NotExistsTargetUser; r["v11"] = to.ReceiveChallenge; return Successed; };
            m_handlers["AdvanceReservation"] = (u, q, r) => { if (LobbyOf(u).Reserved) return AlreadyHave; LobbyOf(u).Reserved = true; u.Cash += 10; return Successed; };
            m_handlers["ChooseSocialWallpaper"] = (u, q, r) => { r["a96"] = "wallpaper_" + Int(q, "a34") + "_" + Int(q, "a39") + "_" + Int(q, "a40"); return Successed; };
            m_handlers["TrainingProgress"] = (u, q, r) => { LobbyOf(u).Tutorials.Add(Int(q, "b34")); return Successed; };
            m_handlers["FriendlyMatchInvite"] = FriendlyMatchInvite;
            m_handlers["GlobalRanking"] = (u, q, r) => { int s = Int(q, "a34"); r["x27"] = Board(u, s, x => true, -1, m_users.Values.ToList())["x27"]; return Successed; };
            m_handlers["GlobalRecord"] = (u, q, r) => { r["x03"] = Sports.Select(s => (object)new Dictionary<string, object> { { "a34", s }, { "a12", m_users.Values.Max(x => Best(x, s)) } }).ToList(); return Successed; };
        }

        // A finished game counts in its sport (b82) and sets the sport's best and week's best; a won mission pays its coins once (v12 whether it did).
        void LobbyFinished(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            int sport = Int(q, "a39"), score = Int(q, "a13");
            r["b82"] = l.Plays[sport] = l.Plays.GetValueOrDefault(sport) + 1;
            l.Best[sport] = Math.Max(score, Best(u, sport)); l.WeekBest[(Week(0), sport)] = Math.Max(score, Best(u, sport, Week(0)));
            l.WeekBest[(Week(0), -1)] = Math.Max(score, Best(u, -1, Week(0)));
            var m = Int(q, "b62") == 4 ? MissionList(u).FirstOrDefault(x => x.id == Int(q, "b74")) : default;
            bool won = m.id != 0 && score > m.score && l.MissionsDone.Add(m.id);
            if (Int(q, "b62") == 4) r["v12"] = won;
            if (won) r["a74"] = u.GameMoney += m.coins;
        }

        #region Login parts
        // One entry a sport as LoadSports reads it: best, week's best, games played, character and equipment in use, supporter and its cooldown.
        List<object> SportsReply(User u)
        {
            return Sports.Select(s => { var sup = LobbyOf(u).Supporters.TryGetValue(s, out var x) ? x : (255, "", 0, 0);
                return (object)new Dictionary<string, object> { { "a34", s }, { "a12", (double)Best(u, s) }, { "a13", (double)Best(u, s, Week(0)) }, { "a37", CurrentChar(u, s) }, { "a38", EquipField(u, s, "EquipID") },
                    { "b82", LobbyOf(u).Plays.GetValueOrDefault(s) }, { "a98", sup.Item1 }, { "a97", sup.Item2 }, { "a99", sup.Item3 }, { "b04", 1 }, { "b01", sup.Item4 }, { "b05", sup.Item4 }, { "a35", (int)Seconds(LobbyOf(u).SportCooldown.GetValueOrDefault(s)) } }; }).ToList();
        }

        // A friend's public state, per sport too; a54 is the social id the client knows the friend by.
        Dictionary<string, object> FriendRow(User f)
        {
            var d = new Dictionary<string, object> { { "UID", f.UID }, { "a05", f.Level }, { "a12", (double)f.Score }, { "a13", (double)Best(f, -1, Week(0)) }, { "v04", f.ReceiveStamina }, { "v11", f.ReceiveChallenge }, { "v14", true },
                { "a02", f.Country }, { "a54", LobbyOf(f).FbID.Length > 0 ? LobbyOf(f).FbID : f.UID }, { "GradeLevel", SocialOf(f).Grade }, { "Score", f.Score }, { "a18", LobbyOf(f).Medals[0] }, { "a19", LobbyOf(f).Medals[1] }, { "a20", LobbyOf(f).Medals[2] },
                { "b50", LobbyOf(f).Wins }, { "b51", LobbyOf(f).Losses } };
            foreach (var k in new[] { "a40", "a95", "b52" }) d[k] = 0;
            d["x03"] = Sports.Select(s => (object)new Dictionary<string, object> { { "a34", s }, { "a12", (double)Best(f, s) }, { "a13", (double)Best(f, s, Week(0)) }, { "a40", CurrentChar(f, s) }, { "b02", 1 },
                { "a49", EquipField(f, s, "EquipID") }, { "b03", EquipField(f, s, "EquipUID") }, { "EquipQuality", EquipField(f, s, "EquipQuality") }, { "ModuleID", EquipField(f, s, "module_id") } }).ToList();
            return d;
        }

        // Daily attendance: the first login of a later UTC day gives the day's reward (day d: 100 x d coins, the seventh 10 gems); a new account's first day has its welcome gift (b45, b46) instead.
        void Attendance(User u, Dictionary<string, object> r, bool first)
        {
            var l = LobbyOf(u);
            if (first) l.AttendanceDate = DateTime.UtcNow.Date;
            r["v09"] = l.AttendanceDate != DateTime.UtcNow.Date;
            if (!(bool)r["v09"]) return;
            l.AttendanceDate = DateTime.UtcNow.Date; l.AttendanceDays = l.AttendanceDays % AttendanceDays + 1;
            if (l.AttendanceDays == AttendanceDays) u.Cash += 10; else u.GameMoney += 100 * l.AttendanceDays;
            r["b38"] = AttendanceDays; r["b39"] = l.AttendanceDays; r["b40"] = WeekEndSeconds() % 86400;
            r["x19"] = Enumerable.Range(1, AttendanceDays).Select(d => (object)new Dictionary<string, object> { { "b39", d }, { "b41", d == AttendanceDays ? 2 : 0 }, { "a57", d == AttendanceDays ? 10 : 100 * d } }).ToList();
        }

        // Today's three NPC missions, one a grade, set at the day's first ask: the NPC's score follows the player's best in the sport then.
        List<(int id, int sport, int grade, int score, int coins)> MissionList(User u)
        {
            int day = (int)(DateTime.UtcNow - DateTime.UnixEpoch).TotalDays;
            if (LobbyOf(u).MissionDate == DateTime.UtcNow.Date) return LobbyOf(u).Missions;
            LobbyOf(u).MissionDate = DateTime.UtcNow.Date; LobbyOf(u).MissionsDone.Clear();
            return LobbyOf(u).Missions = Enumerable.Range(0, 3).Select(g => { int s = (day + 5 * g) % SportCount == 9 ? 10 : (day + 5 * g) % SportCount;
                return (day * 3 + g, s, g, (int)(Math.Max(100, Best(u, s)) * MissionFactor[g]), 100 * (3 - g)); }).ToList();
        }

        void LoginLobby(User u, Dictionary<string, object> r, bool first)
        {
            var l = LobbyOf(u);
            r["a87"] = (double)u.Exp; r["a13"] = (double)Best(u, -1, Week(0)); r["a90"] = PetMinutes(u); r["a26"] = r["b84"] = l.Recommends; r["b48"] = l.Buff.game; r["b49"] = l.Buff.id; r["b50"] = l.Wins; r["b51"] = l.Losses;
            for (int i = 0; i < 3; i++) r["a" + (18 + i)] = l.Medals[i];
            r["v11"] = u.ReceiveChallenge;
            r["x03"] = SportsReply(u);
            r["x04"] = u.Chars.Select(c => (object)new Dictionary<string, object> { { "a39", l.CharSport.TryGetValue(c, out int s) ? s : 0 }, { "a40", c }, { "a05", u.CharLevels.TryGetValue(c, out int lv) ? lv : 1 } }).ToList();
            r["x18"] = l.FriendCooldown.Where(f => f.Value > DateTime.UtcNow).Select(f => (object)new Dictionary<string, object> { { "b36", f.Key }, { "b37", (int)Seconds(f.Value) } }).ToList();
            r["x32"] = InviteRewards.Select(i => (object)new Dictionary<string, object> { { "FriendCnt", i[0] }, { "GameMoney", i[1] }, { "Cash", i[2] } }).ToList();
            r["x34"] = Enumerable.Range(1, ShareRewards).Select(i => (object)new Dictionary<string, object> { { "b34", i }, { "b22", ShareReward(i)[0] }, { "a57", ShareReward(i)[1] } }).ToList();
            // A mission's state (b79): Ing (0) open, Completed (1) won; the challenge list rows neither (its mission rows stop at the encrypted character table).
            r["x24"] = MissionList(u).Select(m => (object)new Dictionary<string, object> { { "b74", m.id }, { "a41", m.grade }, { "a39", m.sport }, { "b75", "npc_" + m.grade }, { "a40", Roster[m.grade] }, { "b76", m.score },
                { "b77", 1 }, { "b78", m.coins }, { "b79", l.MissionsDone.Contains(m.id) ? 1 : 0 }, { "b80", (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds } }).ToList();
            Attendance(u, r, first);
        }
        #endregion

        #region Lobby
        // The top player of each sport played, as the lobby's ticker shows it.
        int Marquee(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["MarqueeInfo"] = Sports.Select(s => (s, top: m_users.Values.OrderByDescending(x => Best(x, s)).First())).Where(t => Best(t.top, t.s) > 0)
                .Select(t => (object)new Dictionary<string, object> { { "MarqueeKey", "marquee_scoreno1" }, { "UserName", t.top.Name }, { "Score", Best(t.top, t.s) }, { "SportType", t.s } }).ToList();
            return Successed;
        }

        // Ten challenge games earn a chest, ready at once (the lobby opens it straight away).
        int GetChallengeBonus(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (Progress(u, "challenge") - LobbyOf(u).ChallengeBonusTaken < ChallengeBonusGames) return NoPermission;
            LobbyOf(u).ChallengeBonusTaken += ChallengeBonusGames;
            var c = new Chest { Id = u.NextChestID++, Quality = 2, OpensAt = DateTime.UtcNow };
            u.Chests.Add(c);
            r["Item"] = c.Id;
            return Successed;
        }

        static int[] ShareReward(int i) { return i % 5 == 0 ? new[] { 13, 5 } : new[] { 1, 100 * i }; }
        static readonly int[][] InviteRewards = { new[] { 1, 500, 0 }, new[] { 5, 0, 10 }, new[] { 10, 2000, 20 } };

        // Invites sent through the platform count up; each reward row reached is paid once. The reply carries what the invite pop-up reads (a26/b84 the count, b16 pet experience, b17 gift points).
        int RecommendToFriend(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            l.Recommends += Math.Max(0, Int(q, "a26"));
            for (; l.InvitesRewarded < InviteRewards.Length && l.Recommends >= InviteRewards[l.InvitesRewarded][0]; l.InvitesRewarded++) { u.GameMoney += InviteRewards[l.InvitesRewarded][1]; u.Cash += InviteRewards[l.InvitesRewarded][2]; }
            r["RecommendCnt"] = r["a26"] = r["b84"] = l.Recommends; r["b16"] = u.PetExp; r["b17"] = u.GiftPoint;
            return Successed;
        }

        // The player's friends (those it invited to the game, by count) ranked by how many play.
        int FriendEventRank(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var ranked = m_users.Values.OrderByDescending(x => LobbyOf(x).Recommends).ToList();
            r["b28"] = ranked.IndexOf(u) + 1; r["b29"] = LobbyOf(u).Recommends;
            r["x16"] = ranked.Take(RankRows).Select((x, i) => (object)new Dictionary<string, object> { { "b26", i + 1 }, { "a66", x.ProfileURL }, { "a67", x.Name }, { "b27", LobbyOf(x).Recommends }, { "v05", x.OpenProfile } }).ToList();
            return Successed;
        }

        // The social pet saves SaveGameMoney (Resources/SocialPet.txt: 10 x (level + 1)) coins a minute since the last collect, up to the cap.
        int PetMinutes(User u) { return (int)(DateTime.UtcNow - LobbyOf(u).PetCollected).TotalMinutes; }
        int PetSavings(User u) { return Math.Min(MaxPetSavings, 10 * (u.PetLevel + 1) * PetMinutes(u)); }

        // The character (or, from the quick select, the avatar for the sport named) becomes the one used in the sport.
        int ChooseChar(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = q.ContainsKey("Avatar") ? Int(q, "Avatar") : Int(q, "a40"), sport = q.ContainsKey("SportsType") ? Int(q, "SportsType") : LobbyOf(u).Sport;
            if (!u.Chars.Contains(id) && !(u.Avatars.TryGetValue(id, out var a) && Unlocked(u, a))) return NotExistsChar;
            LobbyOf(u).Char[sport] = id;
            r["a39"] = sport; r["a40"] = id;
            return Successed;
        }
        #endregion

        #region Rankings by sport
        // One board of the players the filter keeps who have a score, with the top rows (b34 the player's index in x31); the player's place is 0 without a score.
        Dictionary<string, object> Board(User u, int sport, Func<User, bool> who, int week, List<User> players)
        {
            var ranked = players.Where(x => who(x) && Best(x, sport, week) > 0).OrderByDescending(x => Best(x, sport, week)).ToList();
            int me = ranked.IndexOf(u) + 1;
            return new Dictionary<string, object> { { "b26", me }, { "b93", me == 0 ? 100.0 : 100.0 * me / ranked.Count }, { "b94", ranked.Count }, { "a12", Best(u, sport, week) },
                { "x27", ranked.Take(RankRows).Select((x, i) => (object)new Dictionary<string, object> { { "b34", players.IndexOf(x) }, { "b26", i + 1 }, { "a12", Best(x, sport, week) }, { "v20", x == u } }).ToList() } };
        }

        // b95 picks the boards (8 world, 16 the player's country, 32 the countries); b14 0 is this week, else all time.
        int SportRanking(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int kinds = Int(q, "b95"), week = Int(q, "b14") == 0 ? Week(0) : -1;
            var players = m_users.Values.ToList();
            r["b10"] = r["b11"] = WeekEndSeconds();
            r["x31"] = players.Select((x, i) => (object)new Dictionary<string, object> { { "b34", i }, { "a67", x.Name }, { "a66", x.ProfileURL }, { "a02", x.Country } }).ToList();
            r["x29"] = Enumerable.Range(1, RankRows).Select(rank => (object)new Dictionary<string, object> { { "b34", rank }, { "a80", RankPoints.First(p => rank <= p[0])[1] } }).ToList();
            r["x03"] = Sports.Select(s =>
            {
                var d = new Dictionary<string, object> { { "a34", s } };
                if ((kinds & 8) != 0) d["b98"] = Board(u, s, x => true, week, players);
                if ((kinds & 16) != 0) d["b99"] = Board(u, s, x => x.Country == u.Country, week, players);
                if ((kinds & 32) != 0) d["b97"] = new Dictionary<string, object> { { "x27", players.GroupBy(x => x.Country).Select(g => (c: g.Key, sum: (int)Math.Min(int.MaxValue, g.Sum(x => (long)Best(x, s, week))))).Where(c => c.sum > 0).OrderByDescending(c => c.sum)
                    .Select((c, i) => (object)new Dictionary<string, object> { { "a02", c.c }, { "b26", i + 1 }, { "a12", c.sum }, { "v20", c.c == u.Country } }).ToList() } };
                return (object)d;
            }).ToList();
            return Successed;
        }

        // Hall of fame (x42): 1 everyone, 2 the friends named; a sport's list holds this week's board from the top (1, the leaderboard's Top view) and around the player (2, its Self view).
        List<object> HallOfFame(User u, List<User> all, List<User> friends)
        {
            return new[] { 1, 2 }.Select(kind => (object)new Dictionary<string, object> { { "c49", kind }, { "x42", Sports.Select(s =>
            {
                var pool = kind == 1 ? all : friends;
                var now = pool.Where(x => Best(x, s, Week(0)) > 0 || x == u).OrderByDescending(x => Best(x, s, Week(0))).ToList();
                Func<int, List<object>> rows = from => now.Select((x, i) => (object)RankRow(x, i + 1, u, Best(x, s, Week(0)), s)).Skip(from).Take(RankRows).ToList();
                return (object)new Dictionary<string, object> { { "c49", s }, { "c50", now.Count }, { "x42", new List<object> {
                    new Dictionary<string, object> { { "c49", 1 }, { "x42", rows(0) } },
                    new Dictionary<string, object> { { "c49", 2 }, { "x42", rows(Math.Max(0, now.IndexOf(u) - RankRows / 2)) } } } } };
            }).ToList() } }).ToList();
        }
        #endregion

        #region Challenges
        // The sender learns how a challenge ended: 255 settled (the winner's gem was paid when the reply came), 0 still waiting; b64 the gems won.
        int CheckSendChallenge(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var c = m_challenges.FirstOrDefault(x => x.ID == Int(q, "b65") && x.Source == u.UID);
            if (c == null) return NotExistsChallenge;
            bool done = c.TargetScore >= 0;
            r["b65"] = c.ID; r["b53"] = c.Target; r["b54"] = done ? 255 : 0; r["a39"] = c.Game; r["b55"] = c.SourceScore; r["b56"] = Math.Max(0, c.TargetScore);
            r["b64"] = done && c.SourceScore >= c.TargetScore ? ChallengeGem : 0;
            if (done) { m_challenges.Remove(c); if (c.SourceScore >= c.TargetScore) LobbyOf(u).Wins++; else LobbyOf(u).Losses++; }
            return Successed;
        }

        // Players who keep their profile open, best in the sport first (the request names no player).
        int RecommendMercenary(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int s = Int(q, "a39");
            r["x10"] = m_users.Values.Where(x => x.OpenProfile).OrderByDescending(x => Best(x, s)).Take(10).Select(x => (object)new Dictionary<string, object> { { "UID", x.UID }, { "a67", x.Name }, { "a40", CurrentChar(x, s) },
                { "b02", 1 }, { "a49", EquipField(x, s, "EquipID") }, { "b03", EquipField(x, s, "EquipQuality") }, { "a96", x.ProfileURL }, { "a02", x.Country }, { "v05", x.OpenProfile } }).ToList();
            return Successed;
        }

        // A supporter for the sport's next game: a friend (0) or another player (1) is free, but not while the friend or the sport rests; a special one (2) costs its table price (Resources/SpecialSupporter.txt: 100 coins).
        int SummonMercenary(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int type = Int(q, "a98"), s = Int(q, "a39"); string uid = Str(q, "a97");
            if (type != 2 && !m_users.ContainsKey(uid)) return NotExistsTargetUser;
            if (Seconds(type == 0 ? LobbyOf(u).FriendCooldown.GetValueOrDefault(uid) : type == 1 ? LobbyOf(u).SportCooldown.GetValueOrDefault(s) : default) > 0) return NoPermission;
            return Spend(u, type == 2 ? SupporterCoin : 0, 0, r, () => LobbyOf(u).Supporters[s] = (type, uid, Int(q, "a40"), Int(q, "a49")));
        }

        // The random buff held (b48 its sport, b49 its id, -1 none) is answered at the start of a game; the finish of a game of its sport applies it and uses it up (FinishGame).
        void UseBuff(User u, Dictionary<string, object> r)
        {
            r["b48"] = LobbyOf(u).Buff.game; r["b49"] = LobbyOf(u).Buff.id;
        }

        // A game uses up the sport's supporter (a98 its type, a97 the player, 255 none); the sport and a friend who supported rest an hour (a35 the sport's rest).
        void UseSupporter(User u, int s, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            bool used = l.Supporters.Remove(s, out var sup);
            if (used) l.SportCooldown[s] = DateTime.UtcNow.AddSeconds(MercenaryCooldown);
            if (used && sup.type == 0) l.FriendCooldown[sup.uid] = l.SportCooldown[s];
            r["a98"] = used ? sup.type : 255; r["a97"] = used ? sup.uid : ""; r["a35"] = (int)Seconds(l.SportCooldown.GetValueOrDefault(s));
        }

        // A waiting room's players invite friends from their friend list (named by user or social id) who play here.
        int FriendlyMatchInvite(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var room = SocialOf(u).Room;
            if (room == null || room.Status != 1) return NoPermission;
            var named = new HashSet<string>(List(q, "x01").Select(Convert.ToString));
            return m_users.Values.Any(f => f != u && (named.Contains(f.UID) || named.Contains(LobbyOf(f).FbID))) ? Successed : NotExistsTargetUser;
        }
        #endregion

        #region Spin wheel
        // After a game the wheel holds eight prizes (b77: 14 score, 15 experience, 16 coins, 17 a booster); the first roll for a game is free, a new roll costs gems.
        int RenewWheel(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            if (u.GameToken == 0 || Int(q, "b33") != u.GameToken) return InvalidToken;
            bool again = l.Wheel != null && l.WheelRenews == u.GameToken;
            int err = Spend(u, 0, again && !l.WheelFree ? WheelGems : 0, r, () =>
            {
                l.WheelRenews = u.GameToken;
                l.Wheel = Enumerable.Range(0, WheelSlots).Select(i => { int t = 14 + m_random.Next(4); return new[] { i + 1, t, t == 17 ? 1 : 10 * (1 + m_random.Next(10)) }; }).ToList();
            });
            if (err != Successed) return err;
            r["x07"] = l.Wheel.Select(w => (object)new Dictionary<string, object> { { "b34", w[0] }, { "b77", w[1] }, { "a57", w[2] } }).ToList();
            return Successed;
        }

        // A game's first spin is free, a78 0 spins after it cost coins (c04, none with a wheel booster), 2 and 3 (after an invite or an ad) come once each;
        // the prize is the percent bonus the client adds to the score, coins or experience of the game it then finishes (or its final fever).
        int SpinWheel(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            int kind = Int(q, "a78");
            if (u.GameToken == 0 || Int(q, "b33") != u.GameToken || l.WheelRenews != u.GameToken) return NoPermission;
            if (l.WheelToken != u.GameToken) { l.WheelToken = u.GameToken; l.WheelSpins.Clear(); }
            if (kind != 0 && l.WheelSpins.Contains(kind)) return NoPermission;
            var w = l.Wheel[m_random.Next(l.Wheel.Count)];
            int err = Spend(u, kind == 0 && l.WheelSpins.Contains(0) && !l.WheelFree ? WheelCoin : 0, 0, r, () => l.WheelSpins.Add(kind));
            r["b32"] = w[0];
            return err;
        }
        #endregion

        #region Equipment upgrades
        // A level-up costs coins by level; it succeeds with 100 - 10 x level percent (+20 with an assist item), else the level drops by one unless a prevent item is used.
        int LevUpEquip(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var l = LobbyOf(u);
            var e = FindEquip(u, Int(q, "a49"));
            if (e == null) return NotExistsEquip;
            int level = (int)e["Level"];
            if (level >= EquipMaxLevel) return AlreadyMaxLev;
            bool assist = Bool(q, "v02") && l.Assist > 0, prevent = Bool(q, "v01") && l.Prevent > 0;
            int err = Spend(u, LevUpGameMoney * level, 0, r, () =>
            {
                if (assist) l.Assist--;
                if (prevent) l.Prevent--;
                bool ok = m_random.Next(100) < 100 - 10 * level + (assist ? 20 : 0);
                int result = ok ? 0 : prevent || level == 1 ? 1 : 2;
                if (result == 2) l.LostLevel = (e, level);
                e["Level"] = ok ? level + 1 : result == 2 ? level - 1 : level;
                e["Durability"] = MaxDurability;
                r["a93"] = result;
            });
            r["a49"] = Int(q, "a49"); r["a05"] = e["Level"]; r["a50"] = e["Durability"]; r["b24"] = l.Prevent; r["b25"] = l.Assist;
            return err;
        }

        // Gems give back the level the last failed upgrade took.
        int RestoreEquip(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var lost = LobbyOf(u).LostLevel;
            if (lost.equip == null) return NotExistsEquip;
            int err = Spend(u, 0, RestoreCash, r, () => { lost.equip["Level"] = lost.level; LobbyOf(u).LostLevel = default; });
            r["a39"] = lost.equip["EquipSportsType"]; r["a49"] = lost.equip["EquipID"]; r["a05"] = lost.equip["Level"]; r["a50"] = lost.equip["Durability"];
            return err;
        }
        #endregion
    }
}
