// Plain stand-in for the game server's social and competition endpoints: mail, gifts, daily missions, rankings, friend matches, tournaments, challenges.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed partial class Game
    {
        const int NotExistsChallenge = 38;
        // GameSportLeague values the client sends in b83; ChallengeType values in b62.
        const int LeagueTournament = 5, LeagueFriend = 7, NewChallenge = 1, ReChallenge = 2, AcceptChallenge = 3;
        const int GiftGameMoney = 100, MissionGameMoney = 100, MailSeconds = 7 * 24 * 3600, RoomPlayers = 4, TournamentPlayers = 4, MatchSeconds = 60, ChallengeGem = 1, RankRows = 50, TournamentPoints = 10;

        sealed class Social
        {
            public readonly List<Dictionary<string, object>> Mails = new List<Dictionary<string, object>>();
            public readonly Dictionary<string, int> Done = new Dictionary<string, int>();
            public readonly HashSet<int> Taken = new HashSet<int>();
            public int Grade;
            public Room Room, Tournament;
            public readonly Dictionary<int, int> WeekBest = new Dictionary<int, int>();
        }

        sealed class Room
        {
            public string ID;
            public int Type, Betting, Sport, Rand, Status = 1, Max, Grade;
            public DateTime End;
            public readonly List<string> Users = new List<string>();
            public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
        }

        sealed class Challenge { public int ID, Game, SourceScore, TargetScore = -1; public string Source, Target; public DateTime End; }

        // Daily missions: id, type (1 daily, 4 the row counting the dailies taken), what is counted, how many.
        static readonly (int id, int type, string count, int target)[] Missions =
            { (1, 4, "taken", 4), (2, 1, "tournament", 1), (3, 1, "challenge", 1), (4, 1, "friendly", 1), (12, 1, "gift", 1) };

        readonly Dictionary<string, Social> m_social = new Dictionary<string, Social>();
        readonly Dictionary<string, Room> m_rooms = new Dictionary<string, Room>();
        readonly List<Challenge> m_challenges = new List<Challenge>();
        Room m_openTournament;
        int m_nextMail = 1, m_nextRoom = 100001, m_nextChallenge = 1;

        Social SocialOf(User u) { if (!m_social.TryGetValue(u.UID, out var s)) m_social[u.UID] = s = new Social(); return s; }
        void Count(User u, string what) { var d = SocialOf(u).Done; d.TryGetValue(what, out int n); d[what] = n + 1; }

        void AddSocialEndpoints()
        {
            Handler finish = m_handlers["FinishGame"];
            m_handlers["FinishGame"] = (u, q, r) => { int e = finish(u, q, r); if (e == Successed) GameFinished(u, q, r); return e; };
            m_handlers["SendGift"] = SendGift;
            m_handlers["GiftBoxList"] = (u, q, r) => { r["x07"] = SocialOf(u).Mails.Cast<object>().ToList(); return Successed; };
            m_handlers["ReceiveGift"] = ReceiveGift;
            m_handlers["DailyTasksInfo"] = (u, q, r) => DailyTasks(u, r);
            m_handlers["MissionGiveBonus"] = MissionGiveBonus;
            m_handlers["RankingInfo"] = RankingInfo;
            m_handlers["FriendsLastWBScore"] = FriendsLastWBScore;
            m_handlers["FriendlyMatchStart"] = FriendlyMatchStart;
            m_handlers["FriendlyMatchSearch"] = FriendlyMatchSearch;
            m_handlers["FriendlyMatchJoin"] = FriendlyMatchJoin;
            m_handlers["FriendlyMatchGet"] = FriendlyMatchGet;
            m_handlers["FriendlyMatchCancel"] = FriendlyMatchCancel;
            m_handlers["FriendlyMatchGameStart"] = (u, q, r) => { var room = SocialOf(u).Room; if (room == null || room.Users[0] != u.UID) return NoPermission; room.Status = 3; room.End = DateTime.UtcNow.AddSeconds(10); r["s1"] = 1; return Successed; };
            m_handlers["FriendlyMatchFinish"] = FriendlyMatchFinish;
            m_handlers["TournamentStart"] = TournamentStart;
            m_handlers["TournamentGet"] = (u, q, r) => { var t = SocialOf(u).Tournament; if (t != null) r["s2"] = RoomJson(t, true); return Successed; };
            m_handlers["TournamentCancel"] = TournamentCancel;
            m_handlers["TournamentFinish"] = TournamentFinish;
            m_handlers["TournamentGrade"] = (u, q, r) => { r["TournamentGrade"] = JsonSerializer.Serialize(new Dictionary<string, int> { { "GradeLevel", SocialOf(u).Grade } }); return Successed; };
            m_handlers["GetChallengeInfo"] = GetChallengeInfo;
            m_handlers["ChallengeList"] = ChallengeList;
        }

        // A finished game counts for the mission of its mode and carries its score to the room, tournament or challenge it was played for;
        // a challenge's reply names it (b65), its rival (b63) and the seconds it has left (a59), an answered one also the score, the player's challenge wins, losses and ladder score as the login sends them, and whether the player won (b56, b50-b52, v12).
        void GameFinished(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int score = Int(q, "a13"), league = Int(q, "b83"), kind = Int(q, "b62");
            var s = SocialOf(u);
            s.WeekBest[Week(0)] = Math.Max(score, s.WeekBest.TryGetValue(Week(0), out int best) ? best : 0);
            if (league == LeagueTournament && s.Tournament != null && s.Tournament.Status == 4)
            {
                var t = s.Tournament;
                t.Scores[u.UID] = score; Count(u, "tournament");
                if (t.Users.All(t.Scores.ContainsKey)) { t.Status = 6; var order = t.Users.OrderByDescending(id => t.Scores[id]).ToList(); SocialOf(m_users[order[0]]).Grade++; for (int i = 0; i < 3 && i < order.Count; i++) LobbyOf(m_users[order[i]]).Medals[i]++; }
            }
            if (league == LeagueFriend && s.Room != null && s.Room.Status != 6) { s.Room.Scores[u.UID] = score; Count(u, "friendly"); if (s.Room.Users.All(s.Room.Scores.ContainsKey)) EndRoom(s.Room); }
            if (kind == NewChallenge || kind == ReChallenge)
            {
                var c = new Challenge { ID = m_nextChallenge++, Source = u.UID, Target = Str(q, "b63"), Game = Int(q, "a39"), SourceScore = score, End = DateTime.UtcNow.AddDays(1) };
                m_challenges.Add(c);
                Count(u, "challenge");
                r["b65"] = c.ID; r["b54"] = 0; r["b63"] = c.Target; r["a59"] = (int)Seconds(c.End);
            }
            else if (kind == AcceptChallenge)
            {
                var c = m_challenges.FirstOrDefault(x => x.ID == Int(q, "b65") && x.Target == u.UID && x.TargetScore < 0);
                if (c == null) return;
                c.TargetScore = score;
                bool won = score > c.SourceScore;
                if (m_users.TryGetValue(won ? c.Target : c.Source, out var winner)) winner.Cash += ChallengeGem;
                Count(u, "challenge");
                if (won) LobbyOf(u).Wins++; else LobbyOf(u).Losses++;
                r["b65"] = c.ID; r["b63"] = c.Source; r["a59"] = (int)Seconds(c.End); r["b56"] = score; r["b50"] = LobbyOf(u).Wins; r["b51"] = LobbyOf(u).Losses; r["b52"] = 0; r["v12"] = won;
            }
        }

        #region Mail and gifts
        // A gift is game money put in the friend's mail box.
        int SendGift(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (!m_users.TryGetValue(Str(q, "a70"), out var to) || to == u) return NotExistsTargetUser;
            if (!to.ReceiveStamina) return DeniedReceiveStamina;
            SocialOf(to).Mails.Add(new Dictionary<string, object> { { "a53", m_nextMail++ }, { "a54", u.UID }, { "a56", 1 }, { "a57", GiftGameMoney }, { "a58", 0 }, { "a59", (double)MailSeconds } });
            u.GiftPoint += GiftPointSendStamina;
            Count(u, "gift");
            r["a70"] = to.UID;
            return Successed;
        }

        // a53 -1 takes every mail; game money and gems are added, the rest is listed back.
        int ReceiveGift(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "a53");
            var mails = SocialOf(u).Mails.Where(m => id == -1 || (int)m["a53"] == id).ToList();
            if (mails.Count == 0) return NotExistsGift;
            foreach (var m in mails)
            {
                SocialOf(u).Mails.Remove(m);
                if ((int)m["a56"] == 1) u.GameMoney += (int)m["a57"];
                if ((int)m["a56"] == 2) u.Cash += (int)m["a57"];
            }
            r["x11"] = mails.Select(m => (object)new Dictionary<string, object> { { "a53", m["a53"] }, { "a56", m["a56"] }, { "a57", m["a57"] } }).ToList();
            return Successed;
        }
        #endregion

        #region Missions
        int Progress(User u, string what) { return what == "taken" ? SocialOf(u).Taken.Count(id => id != 1) : (SocialOf(u).Done.TryGetValue(what, out int n) ? n : 0); }

        int DailyTasks(User u, Dictionary<string, object> r)
        {
            var s = SocialOf(u);
            r["SurplusSeconds"] = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
            r["CompleteCount"] = s.Taken.Count; r["TotalCount"] = Missions.Length;
            r["RemainGameMoney"] = u.GameMoney; r["RemainCash"] = u.Cash;
            r["DailyTasksArray"] = Missions.Select((m, i) => (object)new Dictionary<string, object> {
                { "MissionID", m.id }, { "MissionType", m.type }, { "GamePlay", 0 }, { "SportsType", -1 }, { "Schedule", Math.Min(Progress(u, m.count), m.target) }, { "Complete", m.target },
                { "Type", 1 }, { "Item", 0 }, { "GiveAmount", MissionGameMoney }, { "MissionIcon", "mission_" + m.id }, { "MissionName", "missionname_" + m.id }, { "MissionDesc", "missiondesc_" + m.id },
                { "Index", i }, { "IsReceive", s.Taken.Contains(m.id) ? 1 : 0 } }).ToList();
            return Successed;
        }

        int MissionGiveBonus(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            int id = Int(q, "MissionID");
            var m = Missions.FirstOrDefault(x => x.id == id);
            if (m.id == 0 || Progress(u, m.count) < m.target) return NoPermission;
            if (!SocialOf(u).Taken.Add(id)) return AlreadyHave;
            u.GameMoney += MissionGameMoney;
            return DailyTasks(u, r);
        }
        #endregion

        #region Rankings
        Dictionary<string, object> RankRow(User x, int rank, User self, int score = -1, int sport = -1)
        {
            int s = sport < 0 ? LobbyOf(x).Sport : sport;
            return new Dictionary<string, object> { { "c61", rank }, { "c62", x.Name }, { "c63", x.ProfileURL }, { "c64", x.Country }, { "c65", score < 0 ? x.Score : score }, { "c66", CurrentChar(x, s) }, { "c67", EquipField(x, s, "EquipID") },
                { "v33", x == self }, { "EquipQuality", EquipField(x, s, "EquipQuality") }, { "module_id", EquipField(x, s, "module_id") }, { "SportType", sport } };
        }

        // Everyone by best score, from the top (x38) and around the player (x39); the same for the player with the friends it names (x40, x41).
        int RankingInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var all = m_users.Values.OrderByDescending(x => x.Score).ToList();
            var friendIds = new HashSet<string>(List(q, "x01").Select(Convert.ToString)) { u.UID };
            var friends = all.Where(x => friendIds.Contains(x.UID)).ToList();
            r["c46"] = u.Level; r["c47"] = all.Count; r["c48"] = friends.Count;
            Func<List<User>, int, List<object>> rows = (list, from) => list.Select((x, i) => (object)RankRow(x, i + 1, u)).Skip(from).Take(RankRows).ToList();
            r["x38"] = rows(all, 0); r["x40"] = rows(friends, 0);
            r["x42"] = HallOfFame(u, all, friends);
            r["x39"] = rows(all, Math.Max(0, all.IndexOf(u) - RankRows / 2)); r["x41"] = rows(friends, Math.Max(0, friends.IndexOf(u) - RankRows / 2));
            return Successed;
        }

        static int Week(int ago) { return (int)((DateTime.UtcNow.AddDays(-7 * ago) - DateTime.UnixEpoch).TotalDays / 7); }

        // The player and the friends it names with their best score of last week.
        int FriendsLastWBScore(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var ids = List(q, "x01").Select(Convert.ToString).Where(m_users.ContainsKey).Append(u.UID).Distinct();
            r["x02"] = ids.Select(id => (object)new Dictionary<string, object> { { "UID", id }, { "a40", 0 }, { "a14", SocialOf(m_users[id]).WeekBest.TryGetValue(Week(1), out int best) ? best : 0 } }).ToList();
            return Successed;
        }
        #endregion

        #region Rooms: friend matches and tournaments
        // Once scores come in the players are listed by rank: the client shows the first as the winner and gives the i-th the i-th gift.
        string RoomJson(Room room, bool tournament)
        {
            var ranked = room.Users.OrderByDescending(id => room.Scores.TryGetValue(id, out int sc) ? sc : -1).ToList();
            var users = (room.Scores.Count > 0 ? ranked : room.Users).Select(id => { var x = m_users[id]; room.Scores.TryGetValue(id, out int sc); return (object)new Dictionary<string, object> {
                { "UID", id }, { "Name", x.Name }, { "ProfileURL", x.ProfileURL }, { "LanguageCode", x.Country }, { "Score", sc }, { "avatar_id", CurrentChar(x, room.Sport) },
                { "Rank", room.Scores.Count > 0 ? ranked.IndexOf(id) + 1 : 0 }, { "module_id", EquipField(x, room.Sport, "module_id") }, { "quality", EquipField(x, room.Sport, "EquipQuality") }, { "RoomHost", id == room.Users[0] } }; }).ToList();
            var d = new Dictionary<string, object> { { "endsec", Math.Max(0, (int)(room.End - DateTime.UtcNow).TotalSeconds) }, { "SportType", room.Sport }, { "gameid", room.ID },
                { "NumberofPlayer", room.Max }, { "status", room.Status }, { "Users", users }, { "BettingType", room.Type }, { "Betting", room.Betting }, { "SportsRand", room.Rand }, { "Grade", room.Grade } };
            if (tournament) d["Gifts"] = Enumerable.Range(1, room.Max).Select(rank => (object)new Dictionary<string, object> {
                { "GiftName", "" }, { "Module", "" }, { "Rank", rank }, { "GiftID", "" }, { "RankScore", (room.Max - rank) * TournamentPoints }, { "Grade", room.Grade } }).ToList();
            return JsonSerializer.Serialize(d);
        }

        int Pay(User u, Room room) { return Spend(u, room.Type == 1 ? room.Betting : 0, room.Type == 2 ? room.Betting : 0, new Dictionary<string, object>(), null); }

        int FriendlyMatchStart(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (SocialOf(u).Room != null) { r["s1"] = -6; return Successed; }
            var room = new Room { ID = (m_nextRoom++).ToString(), Type = Int(q, "Type"), Betting = Math.Max(0, Int(q, "Betting")), Sport = Int(q, "SportsType"), Rand = Int(q, "SportsRand"), Max = RoomPlayers, End = DateTime.UtcNow.AddSeconds(MatchSeconds * 10) };
            if (room.Rand == 1) room.Sport = m_random.Next(0, SportCount);
            int e = Pay(u, room);
            if (e != Successed) return e;
            room.Users.Add(u.UID);
            m_rooms[room.ID] = SocialOf(u).Room = room;
            r["s1"] = 1; r["GameRoomNumber"] = room.ID;
            return Successed;
        }

        int FriendlyMatchSearch(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (!m_rooms.TryGetValue(Str(q, "GameRoomNumber"), out var room) || room.Status != 1) { r["s1"] = -1; return Successed; }
            r["s1"] = 1; r["GameID"] = room.ID; r["SportType"] = room.Sport; r["GameStatus"] = room.Status; r["GameUsers"] = room.Users.Count;
            r["GameType"] = room.Type; r["GameBetting"] = room.Betting; r["SportsRand"] = room.Rand;
            return Successed;
        }

        int FriendlyMatchJoin(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            if (!m_rooms.TryGetValue(Str(q, "GameRoomNumber"), out var room) || room.Status != 1 || room.Users.Count >= room.Max || SocialOf(u).Room != null) { r["s1"] = -6; return Successed; }
            int e = Pay(u, room);
            if (e != Successed) return e;
            room.Users.Add(u.UID);
            SocialOf(u).Room = room;
            r["s1"] = 1;
            return Successed;
        }

        int FriendlyMatchGet(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["GameMoneyInfo"] = new List<object> { 100, 500, 1000 }; r["CashInfo"] = new List<object> { 5, 10, 20 };
            if (SocialOf(u).Room != null) r["s2"] = RoomJson(SocialOf(u).Room, false);
            return Successed;
        }

        // Leaving a room that has not started gives the stake back; the host leaving closes it for everyone.
        int FriendlyMatchCancel(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var room = SocialOf(u).Room;
            if (room == null || room.Status != 1) { r["s1"] = -1; return Successed; }
            var leaving = room.Users[0] == u.UID ? room.Users.ToList() : new List<string> { u.UID };
            foreach (var id in leaving)
            {
                var x = m_users[id];
                if (room.Type == 1) x.GameMoney += room.Betting;
                if (room.Type == 2) x.Cash += room.Betting;
                room.Users.Remove(id); SocialOf(x).Room = null;
            }
            if (room.Users.Count == 0) m_rooms.Remove(room.ID);
            r["s1"] = 1;
            return Successed;
        }

        // When every player has a score the room ends (status 6) and the best one takes nine tenths of the stakes.
        void EndRoom(Room room)
        {
            room.Status = 6;
            var winner = m_users[room.Users.OrderByDescending(id => room.Scores[id]).First()];
            int prize = (int)Math.Round(room.Betting * 0.9 * room.Users.Count);
            if (room.Type == 1) winner.GameMoney += prize;
            if (room.Type == 2) winner.Cash += prize;
        }

        int FriendlyMatchFinish(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var room = SocialOf(u).Room;
            if (room == null || room.Status != 6) { r["FinishResult"] = -1; return Successed; }
            SocialOf(u).Room = null;
            if (room.Users.All(id => SocialOf(m_users[id]).Room != room)) m_rooms.Remove(room.ID);
            r["FinishResult"] = 1;
            return Successed;
        }

        // Players wait in one open tournament until it is full; then it starts and the next player opens another.
        int TournamentStart(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var s = SocialOf(u);
            if (s.Tournament == null)
            {
                if (m_openTournament == null)
                    m_openTournament = new Room { ID = "T" + (m_nextRoom++), Sport = m_random.Next(0, SportCount), Max = TournamentPlayers, Grade = s.Grade, End = DateTime.UtcNow.AddSeconds(MatchSeconds) };
                m_openTournament.Users.Add(u.UID);
                s.Tournament = m_openTournament;
                if (m_openTournament.Users.Count == m_openTournament.Max) { m_openTournament.Status = 4; m_openTournament = null; }
            }
            r["s1"] = 1;
            return Successed;
        }

        int TournamentCancel(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var t = SocialOf(u).Tournament;
            bool waiting = t != null && t.Status == 1;
            if (waiting) { t.Users.Remove(u.UID); SocialOf(u).Tournament = null; if (t.Users.Count == 0 && t == m_openTournament) m_openTournament = null; }
            r["CancelResult"] = waiting ? 1 : 0;
            return Successed;
        }

        // The player leaves a tournament that has ended (first place has already raised its grade when the last score came in).
        int TournamentFinish(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            var s = SocialOf(u);
            if (s.Tournament == null || s.Tournament.Status == 1) { r["FinishResult"] = 1; return Successed; }
            s.Tournament = null;
            r["FinishResult"] = 0;
            return Successed;
        }
        #endregion

        #region Challenges
        // The opponent is the other player whose best score is nearest the player's; the reply carries the player's own counts too.
        int GetChallengeInfo(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            r["ChallengeGameCount"] = Progress(u, "challenge") - LobbyOf(u).ChallengeBonusTaken; r["GradeLevel"] = SocialOf(u).Grade; r["TournamentScore"] = u.Score;
            var other = m_users.Values.Where(x => x != u && x.ReceiveChallenge).OrderBy(x => Math.Abs((long)x.Score - u.Score)).FirstOrDefault();
            if (other == null) return NotExistsChallenge;
            r["OtherUID"] = other.UID; r["OtherName"] = other.Name; r["OtherCountry"] = other.Country; r["OtherProfileURL"] = other.ProfileURL;
            int s = LobbyOf(other).Sport;
            r["OtherBScore"] = other.Score; r["OtherUseCharID"] = CurrentChar(other, s); r["OtherUseEquipID"] = EquipField(other, s, "EquipID"); r["OtherQuality"] = EquipField(other, s, "EquipQuality"); r["OtherModuleID"] = EquipField(other, s, "module_id");
            return Successed;
        }

        // Challenges the player sent (x21) and received (x22) that have not run out.
        int ChallengeList(User u, Dictionary<string, object> q, Dictionary<string, object> r)
        {
            m_challenges.RemoveAll(c => c.End < DateTime.UtcNow);
            Func<Challenge, int> left = c => (int)(c.End - DateTime.UtcNow).TotalSeconds;
            r["x21"] = m_challenges.Where(c => c.Source == u.UID).Select(c => (object)new Dictionary<string, object> {
                { "b65", c.ID }, { "b53", c.Target }, { "b54", c.TargetScore < 0 ? 0 : 1 }, { "a39", c.Game }, { "b55", c.SourceScore }, { "b56", Math.Max(0, c.TargetScore) }, { "a59", left(c) } }).ToList();
            r["x22"] = m_challenges.Where(c => c.Target == u.UID && c.TargetScore < 0).Select(c => (object)new Dictionary<string, object> {
                { "b65", c.ID }, { "a54", c.Source }, { "a39", c.Game }, { "b58", c.SourceScore }, { "b59", 0 }, { "b60", ChallengeGem }, { "a59", left(c) } }).ToList();
            return Successed;
        }
        #endregion
    }
}
