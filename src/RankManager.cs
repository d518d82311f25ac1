/*
 * Keeps ranking data for the game in one lazily created RankManager and defines the plain data
 * classes it stores. The friend leaderboard is built on demand from AccountManager (the local
 * player) and FriendManager (friends). Both the whole-week board and each sport's board are sorted
 * by score, and the player's own rank is counted from them. A second set of caches holds ranking
 * data pushed in from outside through Update methods. For dictionary caches the first write per
 * key wins, so a caller must clear a cache before refilling it. The Self, Rank-up and other info
 * classes start with -1 or empty fields to mean "not set yet".
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec;

/// <summary>
/// One row of a friend leaderboard, for the local player or a friend. A negative score is what the
/// GetNoPlay methods treat as "has not played". The isMe flag is used to break ties in sorting.
/// </summary>
public class RankInfo
{
	public string uid;
	public string fbid;
	public string name;
	public int score;
	public string profileUrl;
	public string country;
	public int charID;
	public bool isStaminaReceive;
	public bool isMe;
	public int challengeWin;
	public int challengeLose;
	public int ladderScore;
	public bool isChallengeReceive;
	public bool isDormantUser;

	public RankInfo(string _uid, string _fbid, string _name, int _score, string _profileUrl, string _country, int _charID, bool _isStaminaReceive, bool _isMe
	                , int _challengeWin, int _challengeLose, int _ladderScore, bool _isChallengeReceive, bool _isDormantUser )
	{
		uid = _uid;
		fbid = _fbid;
		name = _name;
		score = _score;
		profileUrl = _profileUrl;
		country = _country;
		charID = _charID;
		isStaminaReceive = _isStaminaReceive;
		isMe = _isMe;
		challengeWin = _challengeWin;
		challengeLose = _challengeLose;
		ladderScore = _ladderScore;
		isChallengeReceive = _isChallengeReceive;
		isDormantUser = _isDormantUser;
	}
}

/// <summary>
/// Before and after rank data for one player. The parameterless constructor fills every number with
/// -1 and every string with empty, so code can tell which fields were never set.
/// </summary>
public class RankUpInfo
{
	public int beforeRank;
	public int afterRank;
	public double beforePercentage;
	public double afterPercentage;
	public string name;
	public string profileURL;
	public int rank;
	public int score;
	public string country;

	public RankUpInfo ()
	{
		beforeRank = -1;
		afterRank = -1;
		beforePercentage = -1;
		afterPercentage = -1;
		name = string.Empty;
		profileURL = string.Empty;
		rank = -1;
		score = -1;
		country = string.Empty;
	}

	public RankUpInfo(int _beforeRank, int _afterRank, double _beforePercentage, double _afterPercentage, string _name, 
		string _profileURL, int _rank, int _score, string _country)
	{
		beforeRank = _beforeRank;
		afterRank = _afterRank;
		beforePercentage = _beforePercentage;
		afterPercentage = _afterPercentage;
		name = _name;
		profileURL = _profileURL;
		rank = _rank;
		score = _score;
		country = _country;
	}
}

/// <summary>
/// Plain holder for one world ranking row. It has no logic of its own.
/// </summary>
public class WorldRankingInfo
{
	public string name;
	public string profileURL;
	public string languageCode;
	public int rank;
	public int totalScore;
	public bool isMe;

	public WorldRankingInfo(string _name, string _profileURL, string _languageCode, int _rank, int _totalScore, bool _isMe)
	{
		name = _name;
		profileURL = _profileURL;
		languageCode = _languageCode;
		rank = _rank;
		totalScore = _totalScore;
		isMe = _isMe;
	}
}

/// <summary>
/// The local player's own standing on a board. The constructor sets all fields to -1. The Clear
/// methods replace these objects with fresh ones rather than null, so the world record and weekly
/// getters always return an instance.
/// </summary>
public class SelfRankingInfo
{
	public int rank;
	public double percentRank;
	public int score;
	public int totalPlayer;
	
	public SelfRankingInfo ()
	{
		rank = -1;
		percentRank = -1;
		score = -1;
		totalPlayer = -1;
	}
}

/// <summary>
/// One entry of a global, country, weekly or world-record board. rank and score stay -1 until
/// filled in.
/// </summary>
public class RankingInfo
{
	public int index;
	public int rank;
	public int score;
	public bool isMyself;

	public RankingInfo ()
	{
		index = 0;
		rank = -1;
		score = -1;
		isMyself = false;
	}
}

/// <summary>
/// One country's place on a per-sport country board. languageCode is used as the country key.
/// </summary>
public class CountryRankingInfo
{
	public string languageCode;
	public int rank;
	public int score;
	public bool isMyCountry;

	public CountryRankingInfo ()
	{
		languageCode = string.Empty;
		rank = -1;
		score = -1;
		isMyCountry = false;
	}
}

/// <summary>
/// Display data for a ranked player. It is stored under the entry's index as a string.
/// </summary>
public class PlayerInfo
{
	public string name;
	public string profileURL;
	public string languageCode;

	public PlayerInfo ()
	{
		name = string.Empty;
		profileURL = string.Empty;
		languageCode = string.Empty;
	}
}

/// <summary>
/// Holds two groups of state. The first is friend leaderboards that it builds itself through
/// MakeRankInfo and UpdateSportRank. The second is caches that other code fills through the Update
/// methods.
/// </summary>
public class RankManager
{
	/// <summary>
	/// The singleton, created the first time Instance is read and replaced by Reset.
	/// </summary>
	private static RankManager m_instance = null;
	/// <summary>
	/// These four timer and end-time values are only stored and returned through their properties.
	/// Nothing in this class reads them.
	/// </summary>
	private long m_RankingEndTime;
	private long m_WeeklyEndTime;
	private long m_RankingTimer;
	private long m_WeeklyTimer;

	/// <summary>
	/// The whole-week friend leaderboard, sorted by CompareRankInfo. MakeRankInfo rebuilds it in
	/// full.
	/// </summary>
	private List<RankInfo> m_listRankInfo = new List<RankInfo>();
	/// <summary>
	/// One sorted friend leaderboard per sport. An entry is created the first time that sport is
	/// asked for.
	/// </summary>
	private Dictionary<CommonDefine.Game, List<RankInfo>> m_dictSportRankInfos = new Dictionary<CommonDefine.Game, List<RankInfo>>();
	/// <summary>
	/// The local player's rank for each sport, counted in UpdateSportRank.
	/// </summary>
	private Dictionary<CommonDefine.Game, int> m_dictSportMyRank = new Dictionary<CommonDefine.Game, int>();

	/// <summary>
	/// Becomes true after the first UpdateTotalRank, so GetTotalRanks builds the board only once.
	/// ClearAll does not set it back to false. Only Reset, which makes a new object, does that.
	/// </summary>
	private bool m_isUpdateTotalRank;
	
	/// <summary>
	/// Absolute end time of the weekly tournament, worked out by SetWeeklyTournamentRemainTime from
	/// a remaining-seconds value.
	/// </summary>
	private int m_tournamentEndTime;
	
	private int m_lastUpdateSportRankUp;
	private int m_lastUpdateTotalRankUp;
	private float m_lastPercentageUp;
	
	/// <summary>
	/// The local player's rank on the whole-week board. It stays 0 until MakeRankInfo runs.
	/// </summary>
	private int m_myRank;

    /// <summary>
    /// Keyed by a type string. UpdateCountrySportRankingInfo only adds to it.
    /// </summary>
    private Dictionary<string, CountryRankingInfo[]> m_listCountrySportRankingInfo = new Dictionary<string, CountryRankingInfo[]>();
    /// <summary>
    /// Both player info maps use an index string as key. The getters take an int and convert it, so
    /// writers must use the same decimal form.
    /// </summary>
    private Dictionary<string, PlayerInfo> m_listPlayerInfo = new Dictionary<string, PlayerInfo>();
    private Dictionary<string, PlayerInfo> m_listWeeklyPlayerInfo = new Dictionary<string, PlayerInfo>();
    /// <summary>
    /// The global and country boards are keyed by a type string. Their getters build that key with
    /// int.ToString().
    /// </summary>
    private Dictionary<string, RankingInfo[]> m_listGlobalRankingInfo = new Dictionary<string, RankingInfo[]>();
    private Dictionary<string, RankingInfo[]> m_listCountryRankingInfo = new Dictionary<string, RankingInfo[]>();
    private Dictionary<string, SelfRankingInfo> m_listSelfGlobalRankingInfo = new Dictionary<string, SelfRankingInfo>();
    private Dictionary<string, SelfRankingInfo> m_listSelfCountryRankingInfo = new Dictionary<string, SelfRankingInfo>();
    /// <summary>
    /// These arrays start empty, and the Clear methods set them back to empty rather than null.
    /// </summary>
    private RankingInfo[] m_listWorldRecordInfo = new RankingInfo[0];
    private RankingInfo[] m_listGlobalWeeklyInfo = new RankingInfo[0];
    private RankingInfo[] m_listCountryWeeklyInfo = new RankingInfo[0];
    private SelfRankingInfo m_listSelfWorldRecordInfo = new SelfRankingInfo();
    private SelfRankingInfo m_listSelfGlobalWeeklyInfo = new SelfRankingInfo();
    private SelfRankingInfo m_listSelfCountryWeeklyInfo = new SelfRankingInfo();
    private RankUpInfo m_rankUpInfo = new RankUpInfo();
    /// <summary>
    /// Country key mapped to a running total score. AddCountryRankingScore builds the total.
    /// </summary>
    private Dictionary<string, int> m_listCountryRanking = new Dictionary<string, int>();

    /// <summary>
    /// Rank mapped to a bonus. GetPointInfo returns 0 for a rank with no entry.
    /// </summary>
    private Dictionary<int, int> m_listPointInfo = new Dictionary<int, int>();

    /// <summary>
    /// Lazily creates the single instance on first access.
    /// </summary>
    public static RankManager Instance
    {
		get
		{
			if( m_instance == null )
			{
				m_instance = new RankManager();
			}
			
			return m_instance;
		}
    }

    /// <summary>
    /// Clears the self, global and country boards and the player info. It leaves the country sport
    /// map, the world record and weekly data, the weekly player info, point info and country scores
    /// untouched.
    /// </summary>
    public void ClearAllGlobalInfo()
    {
        ClearSelfGlobalRankingInfo();
        ClearSelfCountryRankingInfo();
        ClearGlobalRankingInfo();
        ClearCountryRankingInfo();
        ClearPlayerInfo();
    }
    #region Get, Set, Clear Self Ranking Info

    /// <summary>
    /// Returns null when nothing is stored for this type, unlike the world record and weekly
    /// getters, which never return null.
    /// </summary>
    public SelfRankingInfo GetSelfGlobalRankingInfo(string type)
    {
        if (m_listSelfGlobalRankingInfo.ContainsKey(type))
            return m_listSelfGlobalRankingInfo[type];

        return null;
    }

    /// <summary>
    /// Adds only if the type is absent, so a second call with the same type is ignored. Clear first
    /// to replace the entry.
    /// </summary>
    public void UpdateSelfGlobalRankingInfo(string type, SelfRankingInfo info)
    {
        if (!m_listSelfGlobalRankingInfo.ContainsKey(type))
            m_listSelfGlobalRankingInfo.Add(type, info);
    }

    public void ClearSelfGlobalRankingInfo()
    {
        m_listSelfGlobalRankingInfo.Clear();
    }

    /// <summary>
    /// Returns null when the type is absent.
    /// </summary>
    public SelfRankingInfo GetSelfCountryRankingInfo(string type)
    {
        if (m_listSelfCountryRankingInfo.ContainsKey(type))
            return m_listSelfCountryRankingInfo[type];

        return null;
    }

    /// <summary>
    /// Same first-write-wins rule as UpdateSelfGlobalRankingInfo.
    /// </summary>
    public void UpdateSelfCountryRankingInfo(string type, SelfRankingInfo info)
    {
        if (!m_listSelfCountryRankingInfo.ContainsKey(type))
            m_listSelfCountryRankingInfo.Add(type, info);
    }

    public void ClearSelfCountryRankingInfo()
    {
        m_listSelfCountryRankingInfo.Clear();
    }
    #endregion

    #region Get, Set, Clear Country Ranking Info

    /// <summary>
    /// Returns the live dictionary, so changes the caller makes go straight into this cache.
    /// </summary>
    public Dictionary<string, CountryRankingInfo[]> GetCountrySportRankingInfo()
    {
        return m_listCountrySportRankingInfo;
    }

    /// <summary>
    /// Keeps the first array stored for a type and ignores later ones.
    /// </summary>
    public void UpdateCountrySportRankingInfo(string type, CountryRankingInfo[] info)
    {
        if (!m_listCountrySportRankingInfo.ContainsKey(type))
            m_listCountrySportRankingInfo.Add(type, info);
    }

    public void ClearCountrySportRankingInfo()
    {
        m_listCountrySportRankingInfo.Clear();
    }
    #endregion


    #region Get, Set, Clear Country Ranking Calculated Score List

    /// <summary>
    /// Returns the live dictionary of summed country scores.
    /// </summary>
    public Dictionary<string, int> GetCountryRanking()
    {
        return m_listCountryRanking;
    }

    /// <summary>
    /// Returns -1 for a country with no score yet.
    /// </summary>
    public int GetCountryScore(string country)
    {
        if (m_listCountryRanking.ContainsKey(country))
            return m_listCountryRanking[country];

        return -1;
    }

    /// <summary>
    /// Adds to the running total. For example, adding 10 and then 5 for the same country stores 15.
    /// </summary>
    public void AddCountryRankingScore(string country, int score)
    {
        if (!m_listCountryRanking.ContainsKey(country))
            m_listCountryRanking.Add(country, score);
        else
        {
            int before = m_listCountryRanking[country];
            m_listCountryRanking[country] = before + score;
        }
    }

    public void ClearCountryRankingScore()
    {
        m_listCountryRanking.Clear();
    }
    #endregion

    #region Get, Set, Clear Global Ranking Info

    /// <summary>
    /// The int type is turned into a string key, such as 3 becoming "3". Returns a new empty array
    /// when there is no entry, never null.
    /// </summary>
    public RankingInfo[] GetGlobalRankingInfo(int type)
    {
        if (m_listGlobalRankingInfo.ContainsKey(type.ToString()))
            return m_listGlobalRankingInfo[type.ToString()];

        return new RankingInfo[0];
    }

    public Dictionary<string, RankingInfo[]> GetGlobalRankingList()
    {
        return m_listGlobalRankingInfo;
    }

    /// <summary>
    /// First write per type wins.
    /// </summary>
    public void UpdateGlobalRankingInfo(string type, RankingInfo[] info)
    {
        if (!m_listGlobalRankingInfo.ContainsKey(type))
            m_listGlobalRankingInfo.Add(type, info);
    }

    public void ClearGlobalRankingInfo()
    {
        m_listGlobalRankingInfo.Clear();
    }
    #endregion

    #region Get, Set, Clear Country Ranking Info

    /// <summary>
    /// Same lookup as GetGlobalRankingInfo, but on the country boards.
    /// </summary>
    public RankingInfo[] GetCountryRankingInfo(int type)
    {
        if (m_listCountryRankingInfo.ContainsKey(type.ToString()))
            return m_listCountryRankingInfo[type.ToString()];

        return new RankingInfo[0];
    }

    /// <summary>
    /// First write per type wins.
    /// </summary>
    public void UpdateCountryRankingInfo(string type, RankingInfo[] info)
    {
        if (!m_listCountryRankingInfo.ContainsKey(type))
            m_listCountryRankingInfo.Add(type, info);
    }

    public void ClearCountryRankingInfo()
    {
        m_listCountryRankingInfo.Clear();
    }
    #endregion

    #region Get, Set, Clear World Record Info
    /// <summary>
    /// The world record and weekly setters replace the whole array or object instead of merging.
    /// </summary>
    public RankingInfo[] GetWorldRecordInfo()
    {
        return m_listWorldRecordInfo;
    }

    public void UpdateWorldRecordInfo(RankingInfo[] info)
    {
        m_listWorldRecordInfo = info;
    }

    /// <summary>
    /// Resets to an empty array so callers can loop over it without a null check.
    /// </summary>
    public void ClearWorldRecordInfo()
    {
        m_listWorldRecordInfo = new RankingInfo[0];
    }

    public SelfRankingInfo GetSelfWorldRecordInfo()
    {
        return m_listSelfWorldRecordInfo;
    }

    public void UpdateSelfWorldRecordInfo(SelfRankingInfo info)
    {
        m_listSelfWorldRecordInfo = info;
    }

    /// <summary>
    /// Resets to a fresh object whose fields are all -1.
    /// </summary>
    public void ClearSelfWorldRecordInfo()
    {
        m_listSelfWorldRecordInfo = new SelfRankingInfo();
    }
    #endregion

    #region Get, Set, Clear Global weekly Info

    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public RankingInfo[] GetGlobalWeeklyInfo()
    {
        return m_listGlobalWeeklyInfo;
    }

    public void UpdateGlobalWeeklyInfo(RankingInfo[] info)
    {
        m_listGlobalWeeklyInfo = info;
    }

    public void ClearGlobalWeeklyInfo()
    {
        m_listGlobalWeeklyInfo = new RankingInfo[0];
    }

    public RankingInfo[] GetCountryWeeklyInfo()
    {
        return m_listCountryWeeklyInfo;
    }

    public void UpdateCountryWeeklyInfo(RankingInfo[] info)
    {
        m_listCountryWeeklyInfo = info;
    }

    public void ClearCountryWeeklyInfo()
    {
        m_listCountryWeeklyInfo = new RankingInfo[0];
    }

    public SelfRankingInfo GetSelfGlobalWeeklyInfo()
    {
        return m_listSelfGlobalWeeklyInfo;
    }

    public void UpdateSelfGlobalWeeklyInfo(SelfRankingInfo info)
    {
        m_listSelfGlobalWeeklyInfo = info;
    }

    public void ClearSelfGlobalWeeklyInfo()
    {
        m_listSelfGlobalWeeklyInfo = new SelfRankingInfo();
    }

    public SelfRankingInfo GetSelfCountryWeeklyInfo()
    {
        return m_listSelfCountryWeeklyInfo;
    }

    public void UpdateSelfCountryWeeklyInfo(SelfRankingInfo info)
    {
        m_listSelfCountryWeeklyInfo = info;
    }

    public void ClearSelfCountryWeeklyInfo()
    {
        m_listSelfCountryWeeklyInfo = new SelfRankingInfo();
    }
    #endregion

    #region Get, Set, Clear Ranking point Info

    /// <summary>
    /// Ranks with no stored bonus give 0.
    /// </summary>
    public int GetPointInfo(int rank)
    {
        if (m_listPointInfo.ContainsKey(rank))
            return m_listPointInfo[rank];

        return 0;
    }

    /// <summary>
    /// A bonus already stored for a rank is kept, and the new one is ignored.
    /// </summary>
    public void UpdatePointInfo(int rank, int bonus)
    {
        if (!m_listPointInfo.ContainsKey(rank))
            m_listPointInfo.Add(rank, bonus);
    }

    public void ClearPointInfo()
    {
        m_listPointInfo.Clear();
    }
    #endregion

    #region Get, Set, Clear Player Info

    /// <summary>
    /// Converts the int index to its string key. Returns null when that index was never stored.
    /// </summary>
    public PlayerInfo GetPlayerInfo(int index)
    {
        string indexs = index.ToString();
        if (m_listPlayerInfo.ContainsKey(indexs))
            return m_listPlayerInfo[indexs];

        return null;
    }

    public void ClearPlayerInfo()
    {
        m_listPlayerInfo.Clear();
    }

    /// <summary>
    /// The index string must match int.ToString() of the value GetPlayerInfo will be called with.
    /// </summary>
    public void UpdatePlayerInfo(string index, PlayerInfo info)
    {
        if (!m_listPlayerInfo.ContainsKey(index))
            m_listPlayerInfo.Add(index, info);
    }

    /// <summary>
    /// Same lookup as GetPlayerInfo, on the weekly player map.
    /// </summary>
    public PlayerInfo GetWeeklyPlayerInfo(int index)
    {
        string indexs = index.ToString();
        if (m_listWeeklyPlayerInfo.ContainsKey(indexs))
            return m_listWeeklyPlayerInfo[indexs];

        return null;
    }

    public void ClearWeeklyPlayerInfo()
    {
        m_listWeeklyPlayerInfo.Clear();
    }

    public void UpdateWeeklyPlayerInfo(string index, PlayerInfo info)
    {
        if (!m_listWeeklyPlayerInfo.ContainsKey(index))
            m_listWeeklyPlayerInfo.Add(index, info);
    }
    #endregion
	
	/// <summary>
	/// Replaces the singleton with a fresh object. Code that still holds the old reference keeps
	/// its data, while Instance returns the new empty one.
	/// </summary>
	public void Reset() {
		m_instance = new RankManager();
	}
	
	/// <summary>
	/// Clears the whole-week list and all per-sport lists and ranks. The next GetSportRanks or
	/// GetMySportRank therefore rebuilds that sport.
	/// </summary>
	public void ClearAll()
	{
		m_listRankInfo.Clear();
		m_dictSportRankInfos.Clear();
		m_dictSportMyRank.Clear();
	}
	
	/// <summary>
	/// Turns a relative remaining time into an absolute end time. For example, 3600 with a current
	/// timestamp of T stores T+3600. TournamentRemainTime later subtracts the current time and
	/// clamps the result at 0.
	/// </summary>
	public void SetWeeklyTournamentRemainTime(int remainTime)
	{
        m_tournamentEndTime = remainTime + (int)GalleTec.Utilities.GetTimestamp(System.DateTime.Now);
	}
	
	/// <summary>
	/// ClearAll runs first, so the per-sport boards are dropped as well and rebuilt lazily later.
	/// </summary>
	public void UpdateTotalRank()
	{
        ClearAll();
		Instance.MakeRankInfo();
		
		m_isUpdateTotalRank = true;
	}
	
	/// <summary>
	/// Rebuilds one sport's board from the local player and all game friends, sorts it, then counts
	/// the local rank. The list is cleared before refilling, so calling this again does not
	/// duplicate rows.
	/// </summary>
	public void UpdateSportRank(CommonDefine.Game game)
	{
		if (!m_dictSportRankInfos.ContainsKey(game))
		{
			m_dictSportRankInfos.Add(game, new List<RankInfo>());
		} 
		
		m_dictSportRankInfos[game].Clear();

		m_dictSportRankInfos[game].Add(new RankInfo(AccountManager.Instance.UID, AccountManager.Instance.FBID,
                                                    AccountManager.Instance.Name, (int)(float)AccountManager.Instance.GetSportWeeklyBestScore(game), 
                                                    AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country,
                                                    GameCharacterManager.Instance.LastPlayedCharID, AccountManager.Instance.IsReceiveStamina, true,
                                                    AccountManager.Instance.ChallengeWin, AccountManager.Instance.ChallengeLose,
                                                    AccountManager.Instance.LadderScore, AccountManager.Instance.IsReceiveChallenge, false));

		GameFriendInfo[] friends = FriendManager.Instance.GetGameFriendInfos();
		
		foreach (GameFriendInfo f in friends)
		{
            m_dictSportRankInfos[game].Add(new RankInfo(f.UID, f.FBID, f.Name, (int)f.GetSportWeeklyScore(game),
                                                        f.ProfileURL, f.Country, f.LastPlayCharID, f.IsReceiveStamina, false,
                                                        f.ChallengeWin, f.ChallengeLose, f.LadderScore, f.IsReceiveChallenge,
                                                        f.IsDormantUser));
		}

		// Sorts in descending score order, with the local player placed before friends who have
		// the same score.
		m_dictSportRankInfos[game].Sort(CompareRankInfo);

		// The rank is 1 plus the number of rows with a strictly higher score, so ties share a
		// rank. For example, with an own score of 500 and friends on 700, 500 and 300, the rank is
		// 2.
		int i = 1;
		foreach (RankInfo ri in m_dictSportRankInfos[game])
		{
			if (ri.score > (float)AccountManager.Instance.GetSportWeeklyBestScore(game))
				i++;
		}
		
		m_dictSportMyRank[game] = i;
	}
	
	/// <summary>
	/// Builds the board on the first call only. ToArray returns a new array, but its entries are
	/// the same RankInfo objects held in the cache.
	/// </summary>
	public RankInfo[] GetTotalRanks()
	{
		if (!m_isUpdateTotalRank)
			UpdateTotalRank();
		
		return m_listRankInfo.ToArray();
	}
	
	/// <summary>
	/// Does not trigger a build, so it returns 0 until the total board has been made.
	/// </summary>
	public int GetMyTotalRank()
	{
		return m_myRank;
	}
	
	/// <summary>
	/// Builds this sport's board if it has never been built, then returns a copy of its rows.
	/// </summary>
	public RankInfo[] GetSportRanks(CommonDefine.Game game)
	{		
		if (!m_dictSportRankInfos.ContainsKey(game))
			UpdateSportRank(game);
		
		return m_dictSportRankInfos[game].ToArray();
	}
	
	/// <summary>
	/// Looks only at the already-built whole-week list and does not build it. Returns null when no
	/// row has a negative score.
	/// </summary>
	public RankInfo GetNoPlayUserRandom()
	{
		List<RankInfo> noPlayers = new List<RankInfo>();
		
		foreach (RankInfo ri in m_listRankInfo)
		{
			if (ri.score < 0)
			{
				noPlayers.Add(ri);
			}
		}
		
		if (noPlayers.Count == 0)
			return null;
		
		// UnityEngine.Random.Range with int arguments excludes the upper bound, so the index is
		// always valid.
		return noPlayers[UnityEngine.Random.Range(0, noPlayers.Count)];
	}
	
	/// <summary>
	/// Picks up to iCount different no-play rows without repeats. Each chosen row is removed from
	/// the pool. It returns fewer rows when not enough exist, and an empty array when iCount is 0
	/// or less.
	/// </summary>
	public RankInfo[] GetNoPlayUserRandoms(int iCount)
	{
		List<RankInfo> noPlayers = new List<RankInfo>();
		List<RankInfo> returnPlayers = new List<RankInfo>();

		foreach (RankInfo ri in m_listRankInfo)
		{
			if (ri.score < 0)
			{
				noPlayers.Add(ri);
			}
		}

		for (int i = 0; i < iCount; i++)
		{
			if (noPlayers.Count == 0)
				break;

			RankInfo temp = noPlayers[UnityEngine.Random.Range(0, noPlayers.Count)];
			returnPlayers.Add(temp);
			noPlayers.Remove(temp);
		}
		
		return returnPlayers.ToArray();
	}
	
	/// <summary>
	/// Unlike GetNoPlayUserRandom, this builds the sport board first if needed, through
	/// GetSportRanks.
	/// </summary>
	public RankInfo GetNoPlaySportUserRandom(CommonDefine.Game game)
	{
		List<RankInfo> noPlayers = new List<RankInfo>();
		RankInfo[] ris = GetSportRanks(game);
		
		foreach (RankInfo ri in ris)
		{
			if (ri.score < 0)
			{
				noPlayers.Add(ri);
			}
		}
		
		if (noPlayers.Count == 0)
			return null;
		
		return noPlayers[UnityEngine.Random.Range(0, noPlayers.Count)];
	}
	
	/// <summary>
	/// Sport version of GetNoPlayUserRandoms, using the same draw-without-repeats loop.
	/// </summary>
	public RankInfo[] GetNoPlaySportUserRandoms(CommonDefine.Game game, int iCount)
	{
		List<RankInfo> noPlayers = new List<RankInfo>();
		List<RankInfo> returnPlayers = new List<RankInfo>();
		RankInfo[] ris = GetSportRanks(game);
		
		foreach (RankInfo ri in ris)
		{
			if (ri.score < 0)
			{
				noPlayers.Add(ri);
			}
		}
		
		for (int i = 0; i < iCount; i++)
		{
			if (noPlayers.Count == 0)
				break;

			RankInfo temp = noPlayers[UnityEngine.Random.Range(0, noPlayers.Count)];
			returnPlayers.Add(temp);
			noPlayers.Remove(temp);
		}
		
		return returnPlayers.ToArray();
	}
	
	/// <summary>
	/// Builds the sport board on first use, which also stores the rank.
	/// </summary>
	public int GetMySportRank(CommonDefine.Game game)
	{
		if (!m_dictSportMyRank.ContainsKey(game))
			UpdateSportRank(game);
		
		return m_dictSportMyRank[game];
	}
	
	/// <summary>
	/// Works like UpdateSportRank, but uses the whole-week best score instead of a per-sport score
	/// and stores the result in m_listRankInfo and m_myRank.
	/// </summary>
	void MakeRankInfo()
	{
		m_listRankInfo.Clear();

		m_listRankInfo.Add(new RankInfo(AccountManager.Instance.UID, AccountManager.Instance.FBID, 
                                        AccountManager.Instance.Name, (int)AccountManager.Instance.WeeklyBestScore,
                                        AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country, 
                                        GameCharacterManager.Instance.LastPlayedCharID, AccountManager.Instance.IsReceiveStamina, true,
                                        AccountManager.Instance.ChallengeWin, AccountManager.Instance.ChallengeLose, 
                                        AccountManager.Instance.LadderScore, AccountManager.Instance.IsReceiveChallenge, false));
		
		GameFriendInfo[] friends = FriendManager.Instance.GetGameFriendInfos();
		
		foreach (GameFriendInfo f in friends)
		{
			m_listRankInfo.Add(new RankInfo(f.UID, f.FBID, f.Name, (int)f.WeeklyBestScore, f.ProfileURL, f.Country, f.LastPlayCharID,
                                            f.IsReceiveStamina, false, f.ChallengeWin, f.ChallengeLose, f.LadderScore, 
                                            f.IsReceiveChallenge, f.IsDormantUser));
		}
		
		m_listRankInfo.Sort(CompareRankInfo);
		
		// Counts rows scoring strictly above the local weekly best, so equal scores share the
		// local player's rank.
		int i = 1;
		foreach (RankInfo ri in m_listRankInfo)
		{
			if (ri.score > AccountManager.Instance.WeeklyBestScore)
				i++;
		}
		
		m_myRank = i;
	}
	
	/// <summary>
	/// Adds the rank or overwrites it, replacing whatever rank UpdateSportRank counted for that
	/// game.
	/// </summary>
	void SetSportMyRank(CommonDefine.Game game, int rank)
	{
		if (!m_dictSportMyRank.ContainsKey(game))
		{
			m_dictSportMyRank.Add(game, rank);
		}
		else
		{
			m_dictSportMyRank[game] = rank;
		}
	}
	
	/// <summary>
	/// Comparison for List.Sort. b.score minus a.score gives descending order; for example, a=300
	/// and b=500 gives 200, so b sorts first. On equal scores the local player comes first. Other
	/// ties return 0, and their order is left to the sort.
	/// </summary>
	int CompareRankInfo(RankInfo a, RankInfo b)
	{
		int result = b.score - a.score;
		
		if (result == 0 && a.isMe && !b.isMe)
			result = -1;
		
		if (result == 0 && !a.isMe && b.isMe)
			result = 1;
		
		return result;
	}
	
	// getters, setters
	public int TournamentRemainTime { get { return Mathf.Max(0, m_tournamentEndTime - Utility.CurrentUtcTime()); } }
	
	/// <summary>
	/// The rank-up values and timers below are plain stored values with no checks.
	/// </summary>
	public int LastUpdateSportRankUp { get { return m_lastUpdateSportRankUp; } set { m_lastUpdateSportRankUp = value; } }
	
	public int LastUpdateTotalRankUp { get { return m_lastUpdateTotalRankUp; } set { m_lastUpdateTotalRankUp = value; } }
	
	public float LastPercentageUp { get { return m_lastPercentageUp; } set { m_lastPercentageUp = value; } }

	public long RankingTimer { get { return m_RankingTimer; } set { m_RankingTimer = value; } }

	public long WeeklyTimer { get { return m_WeeklyTimer; } set { m_WeeklyTimer = value; } }

	public long RankingEndTime { get { return m_RankingEndTime; } set { m_RankingEndTime = value; } }

	public long WeeklyEndTime { get { return m_WeeklyEndTime; } set { m_WeeklyEndTime = value; } }

    /// <summary>
    /// Starts as a default RankUpInfo with every field at -1 or empty until a caller sets it.
    /// </summary>
    public RankUpInfo EndGameRankUpInfo { get { return m_rankUpInfo; } set { m_rankUpInfo = value; } }
    
}
