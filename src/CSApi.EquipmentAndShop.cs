/*
 * Talks to the game server for avatars, equipment, rankings and shop stock, and caches the parsed
 * results on the CSApi singleton for getters to read. Each public request method registers a
 * listen pack under its ApiType, builds a parameter dictionary from the account's UID (and token
 * for some calls) and passes it to Request with a private handler. The handler fetches the same
 * pack by ApiType, deserializes the JSON, rebuilds the cached objects and reports through
 * CallAction. The avatar and equipment handlers both write into the shared mCurrentInfo. Equipment
 * parsing ends in CheckNewEquipment, which compares acquisition times with a timestamp that
 * ClearNewEquipmentCount saves in PlayerPrefs, and ranking requests are throttled by a named timer
 * so that calls in between are answered from the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CSApi
{
    #region AvatarInfo

    /// <summary>
    /// Rebuilds mCharacterInfo from the avatar list and also updates cash, remaining tickets and
    /// game money when those keys are present. The response can hold several entries with the same
    /// avatar id. The first entry creates the Character, and every entry adds one skill set under
    /// its GradeID.
    /// </summary>
    private void OnAvatarInfo(bool isSuccess, int errorCode, string responseData) {

        //获取回调对象
        ListenPack listenPack = GetListenPack(ApiType.AvatarInfo);
        //非空判断
        var userData = listenPack != null ? listenPack.userData : null;

        //创建返回值实例
        mCharacterInfo = new CharacterInfo();

        // mCharacterInfo has already been replaced, so a failed call leaves callers with an empty
        // CharacterInfo rather than the previous data.
        if (isSuccess)
        {
            // MiniJSON returns a Dictionary<string, object> for a JSON object and a List<object>
            // for an array, so every cast below mirrors the expected response shape and throws if
            // that shape differs.
            var responseDict = (Dictionary<string, object>)Json.Deserialize(responseData);

            //get avatar info
            if (responseDict.ContainsKey("x36"))
            {
                var avatarInfo = (List<object>)responseDict["x36"];
                // Groups entries by avatar id so that repeated entries for one avatar share one
                // Character instance.
                Dictionary<int, Character> chars = new Dictionary<int, Character>();
                for (int i = 0; i < avatarInfo.Count; i++)
                {
                    var avatarDict = (Dictionary<string, object>)avatarInfo[i];
                    int avatarID = GalleTec.Utilities.LoadInt(avatarDict["c22"], 0);

                    //get avatar
                    if (!chars.ContainsKey(avatarID))
                    {
                        var c = new Character();
                        c.id = avatarID;
                        c.name = Convert.ToString(avatarDict["c23"]);
                        c.story = Convert.ToString(avatarDict["c24"]);
                        c.isUnlocked = Convert.ToBoolean(avatarDict["v31"]);
                        c.unlockLevel = Convert.ToInt32(avatarDict["Unlock"]);

                        //if avatar is unlocked
                        if (c.isUnlocked)
                        {
                            // Rank and experience are read only for unlocked avatars. A locked
                            // avatar keeps the Character defaults for these fields.
                            c.rank = Convert.ToInt32(avatarDict["c39"]);
                            c.exp = Convert.ToInt32(avatarDict["c40"]);
                            c.nextRank = Convert.ToInt32(avatarDict["c41"]);
                            c.nextExp = Convert.ToInt32(avatarDict["c42"]);
                            c.isMaxRank = Convert.ToBoolean(avatarDict["v32"]);
                        }

                        c.sportSkills = new Dictionary<int, SportSkill>();

                        //get sport skills
                        if (avatarDict.ContainsKey("x37"))
                        {
                            // Each sport skill is stored by its c33 id. Add throws if the same id
                            // appears twice within one avatar entry.
                            var avatarSkillInfo = (List<object>)avatarDict["x37"];
                            for (int j = 0; j < avatarSkillInfo.Count; j++)
                            {
                                var skillDict = (Dictionary<string, object>)avatarSkillInfo[j];
                                int id = Convert.ToInt32(skillDict["c33"]);
                                int skill_type = GalleTec.Utilities.LoadInt(skillDict["SkillType"], 0);
                                int grade_id = Convert.ToInt32(skillDict["c34"]);
                                int time_remain = GalleTec.Utilities.LoadInt(skillDict["c35"], 0);
                                int amount_remain = GalleTec.Utilities.LoadInt(skillDict["c36"], 0);
                                int time_total = Convert.ToInt32(skillDict["c37"]);
                                int amount_total = Convert.ToInt32(skillDict["c38"]);
                                bool is_ticket = Convert.ToBoolean(skillDict["v29"]);
                                int useType = GalleTec.Utilities.LoadInt(skillDict["AvatarUsing"], 0);

                                SportSkill s = new SportSkill(id, skill_type, grade_id,
                                    time_remain, amount_remain,
                                    time_total, amount_total, is_ticket,
                                    useType);

                                c.sportSkills.Add(id, s);

                                // Use type 2 marks the last used avatar. Such a skill also passes
                                // the next test, so it becomes current too. A later matching skill
                                // in the response overwrites an earlier one.
                                if (useType == 2)
                                {
                                    mCurrentInfo.lastUsedChar = c;
                                }

                                //set character to currently being displayed
                                // 1: Using, 2: Last Used
                                if (useType == 1 || useType == 2)
                                {
                                    // The key here is the skill's c33 id. SetCurrentCharacter
                                    // fills this same dictionary with a sport type as the key.
                                    mCurrentInfo.currentChar[id] = c;
                                }
                            }
                        }

                        //set common data for avatar
                        chars.Add(avatarID, c);
                    }

                    //avatar skills
                    var skills = new List<CharacterSkill>();
                    // Builds exactly four skill slots from keys c25 to c28. For example, j = 0
                    // gives "c2" + "5" = "c25" and j = 3 gives "c28". A missing key keeps a
                    // default CharacterSkill, so slot positions never shift.
                    for (int j = 0; j < 4; j++)
                    {
                        var skill = new CharacterSkill();
                        string key = "c2" + (5 + j).ToString();
                        if (avatarDict.ContainsKey(key))
                        {
                            skill = UnpackCharacterSkill(avatarDict[key]);
                        }

                        skills.Add(skill);
                    }

                    // chars[avatarID] always exists at this point, because the first entry for the
                    // id added it above. A repeated GradeID for one avatar is added again to the
                    // same skills collection.
                    int gradeID = GalleTec.Utilities.LoadInt(avatarDict["GradeID"], 0);
                    chars[avatarID].skills.Add(gradeID, skills.ToArray());
                }

                // The array is sized to the number of distinct avatar ids, not to the number of
                // response entries.
                mCharacterInfo.characters = new Character[chars.Count];
                int index = 0;
                foreach (int i in chars.Keys)
                {
                    mCharacterInfo.characters[index] = chars[i];
                    index++;
                }
            }

            //get cash info
            if (responseDict.ContainsKey("c43"))
            {
                var cash = Convert.ToInt32(responseDict["c43"]);
                AccountManager.Instance.SetCash(cash);
            }

            //get Remain ticket
            if (responseDict.ContainsKey("RemainTicket"))
            {
                // The remaining ticket count is stored per avatar. AvatarID is read by indexer, so
                // it must accompany RemainTicket.
                var remainTicket = Convert.ToInt32(responseDict["RemainTicket"]);
                var avatarID = GalleTec.Utilities.LoadInt(responseDict["AvatarID"], 0);
                mCertificateInfo[avatarID] = remainTicket;
            }

            //get Remain Money
            if (responseDict.ContainsKey("RemainGameMoney"))
            {
                var gameMoney = GalleTec.Utilities.LoadInt(responseDict["RemainGameMoney"], 0);
                AccountManager.Instance.SetGameMoney(gameMoney, false);
            }

            // The callback runs only after characters, cash, tickets and money have all been
            // updated.
            CallAction(listenPack, true, userData);
        }
        else
        {
            CallAction(listenPack, false, userData);
        }
    }
    #endregion

    #region EquipInfo
    /// <summary>
    /// Equips the info.
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="userData">User data.</param>
    public void EquipInfo(int sportType, OnCallback callback, object userData = null)
    {
        // The pack must be registered before Request, because OnEquipInfo looks it up by the same
        // ApiType.
        Instance.createListenPack(callback, ApiType.EquipInfo, userData);

        var dict = new Dictionary<string, object>();
        dict.Add("TOK", AccountManager.Instance.TOKEN);
        dict.Add("UID", AccountManager.Instance.UID);
        dict.Add("SportsType", sportType);

        Request(ApiType.EquipInfo, dict, OnEquipInfo);
    }
	
	/// <summary>
	/// Get the amount of active equipments
	/// </summary>
	/// <returns>The equipment count.</returns>
	public int CurrentEquipmentCount()
	{
		var count = 0;
		// Key -1 holds the pool of all equipment across sports. It exists only once at least one
		// item has been parsed, so an empty inventory counts as 0.
		List<Equipment> allEquips;
		if (!GetEquipmentInfo().equipments.TryGetValue(-1, out allEquips))
		{
			return 0;
		}
		foreach (var x in allEquips)
		{
			// SportsData keys are strings, so the sport type is converted before the lookup. Items
			// for sports missing from SportsData are not counted.
			if (AccountManager.Instance.SportsData.ContainsKey(x.sportType.ToString()))
			{
				count++;
			}
		}
		return count;
	}
	
	public int GetNewEquipmentCount()
	{
		return Instance.mNewEquipmentCount;
	}
	
	/// <summary>
	/// The amount is added without a bound, so a negative value lowers the count.
	/// </summary>
	public void AddNewEquipmentCount(int amount)
	{
		Instance.mNewEquipmentCount += amount;
	}
	
	public void SetNewEquipmentCount(int value)
	{
		Instance.mNewEquipmentCount = value;
	}
	
	/// <summary>
	/// Recomputes mNewEquipmentCount and sets each item's isNew flag by comparing its obtainedTime
	/// with the timestamp saved by ClearNewEquipmentCount.
	/// </summary>
	public void CheckNewEquipment()
	{
		var str = PlayerPrefs.GetString ("EquipmentTimestamp_", string.Empty);
		// With no saved timestamp the threshold is 0, so every item with an obtainedTime above 0
		// counts as new.
		var timestamp = string.IsNullOrEmpty(str) ? 0d : GalleTec.Utilities.LoadDouble(str, 0d);
		
		// The count is reset first, so repeated calls recount instead of adding up.
		mNewEquipmentCount = 0;
		foreach (var key in mEquipmentInfo.equipments.Keys)
		{
			// Only the -1 pool is walked. OnEquipInfo puts the same Equipment objects into the
			// per-sport lists, so the flags show there as well.
			if (key == -1)
			{
				for (int i = 0; i < mEquipmentInfo.equipments[key].Count; i++)
				{
					// Items whose sport is not in SportsData are neither counted nor have their
					// isNew flag changed.
					if (AccountManager.Instance.SportsData.ContainsKey(mEquipmentInfo.equipments[key][i].sportType.ToString()))
					{
						// The comparison is strict. With a saved value of 1000, an item obtained
						// at 1200 is new and one obtained at 1000 is not.
						if (mEquipmentInfo.equipments[key][i].obtainedTime > timestamp)
						{
							mEquipmentInfo.equipments[key][i].isNew = true;
							mNewEquipmentCount++;
						}
						else
						{
							mEquipmentInfo.equipments[key][i].isNew = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Zeroes the new-item count and saves the current UTC timestamp, so the next CheckNewEquipment
	/// treats only items obtained after this moment as new.
	/// </summary>
	public void ClearNewEquipmentCount()
	{
		Instance.mNewEquipmentCount = 0;
		
		var timestamp = GalleTec.Utilities.GetUtcTimestamp();
		// PlayerPrefs has no double setter, so the timestamp is stored as a string and parsed back
		// with LoadDouble in CheckNewEquipment.
		PlayerPrefs.SetString("EquipmentTimestamp_", timestamp.ToString());
		// Save writes the preferences to disk now, so the timestamp survives an unexpected quit.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Gets the current info.
	/// </summary>
	/// <returns>The current info.</returns>
	public CurrentInfo GetCurrentInfo()
	{
		return Instance.mCurrentInfo;
	}

    /// <summary>
    /// Sets the current info (Equipment)
    /// </summary>
    public void SetCurrentInfo(int sportType, Equipment equip)
    {
        // Only replaces the current equipment for the sport. Unlike SetEquipStatus, it does not
        // touch any item's equipStatus.
        Instance.mCurrentInfo.currentEquip[sportType] = equip;
    }

    /// <summary>
    /// Sets the current info (Character)
    /// </summary>
    public void SetCurrentCharacter(int sportType, Character character)
    {
        Instance.mCurrentInfo.currentChar[sportType] = character;
    }

    /// <summary>
    /// Gets the equipment info.
    /// </summary>
    /// <returns>The equipment info.</returns>
    public EquipmentInfo GetEquipmentInfo()
    {
        return Instance.mEquipmentInfo;
    }

    /// <summary>
    /// Makes the item with equip_uid the only equipped item in that sport's list and records it as
    /// current for the sport.
    /// </summary>
    public void SetEquipStatus(int equip_uid, int sporttype)
    {
        // The per-sport list for sporttype must already exist, because the dictionary indexer is
        // used without a check.
        for (int i = 0; i < mEquipmentInfo.equipments[sporttype].Count; i++)
        {
            if (mEquipmentInfo.equipments[sporttype][i].uid == equip_uid)
            {
                // Every other item, including one marked 2 (last used), is set to 0. For example,
                // the uids 7, 9 and 12 with equip_uid 9 end up as the statuses 0, 1 and 0.
                mEquipmentInfo.equipments[sporttype][i].equipStatus = 1;
                mCurrentInfo.currentEquip[sporttype] = mEquipmentInfo.equipments[sporttype][i];
            }
            else
            {
                mEquipmentInfo.equipments[sporttype][i].equipStatus = 0;
            }
        }
    }

    /// <summary>
    /// Rebuilds mEquipmentInfo from the EquipInfo list. It fills two groupings that share the same
    /// Equipment objects and then refreshes the new-item flags before reporting.
    /// </summary>
    private void OnEquipInfo(bool isSuccess, int errorCode, string responseData)
    {
        //获取回调对象
        ListenPack listenPack = GetListenPack(ApiType.EquipInfo);
        //非空判断
        var userData = listenPack != null ? listenPack.userData : null;

        //创建返回值实例
        mEquipmentInfo = new EquipmentInfo();

        // mEquipmentInfo is replaced even on failure, so earlier equipment data is dropped before
        // the outcome is known.
        if (isSuccess)
        {
            var responseDict = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Without the EquipInfo key, the fresh EquipmentInfo is kept as created and
            // EquipHaveCount is left unchanged.
            if (responseDict.ContainsKey("EquipInfo"))
            {
                var equipInfo = (List<object>)responseDict["EquipInfo"];
                Dictionary<int, List<Equipment>> eq = new Dictionary<int, List<Equipment>>();
                for (int i = 0; i < equipInfo.Count; i++)
                {
                    var equipDict = (Dictionary<string, object>)equipInfo[i];
                    var e = new Equipment();
                    e.uid = Convert.ToInt32(equipDict["EquipUID"]);
                    e.id = Convert.ToInt32(equipDict["EquipID"]);
                    e.sportType = Convert.ToInt32(equipDict["EquipSportsType"]);
                    // The combat-relevant numbers are held as ObscuredInt, so they are kept
                    // encoded in memory rather than as plain ints.
                    e.quality = (ObscuredInt)Convert.ToInt32(equipDict["EquipQuality"]);
                    e.baseScore = (ObscuredInt)Convert.ToInt32(equipDict["EquipBaseScore"]);
                    e.maxAttack = (ObscuredInt)Convert.ToInt32(equipDict["EquipMaxAttack"]);
                    e.minAttack = (ObscuredInt)Convert.ToInt32(equipDict["EquipMinAttack"]);
                    e.spriteID = GalleTec.Utilities.LoadInt(equipDict["module_id"], 0);
                    e.price = (ObscuredInt)GalleTec.Utilities.LoadInt(equipDict["sell_price"], 0);

                    // This value is the one CheckNewEquipment compares against the saved
                    // timestamp.
                    e.obtainedTime = GalleTec.Utilities.LoadInt(equipDict["equip_get_time"], 0);

                    e.equipStatus = Convert.ToInt32(equipDict["Using"]);
                    // Only the exact value 1 counts as locked. Any other number unlocks the item.
                    e.isLocked = Convert.ToInt32(equipDict["equip_lock"]) == 1 ? true : false;

                    //get skills
                    if (equipDict.ContainsKey("EquipSkill"))
                    {
                        // The skills array matches the response length. Without EquipSkill,
                        // e.skills keeps whatever Equipment starts with.
                        var skillInfo = (List<object>)equipDict["EquipSkill"];
                        e.skills = new EquipmentSkill[skillInfo.Count];
                        for (int j = 0; j < skillInfo.Count; j++)
                        {
                            var skillDict = (Dictionary<string, object>)skillInfo[j];
                            var skillId = Convert.ToInt32(skillDict["SkillID"]);
                            var skillEffect = Convert.ToInt32(skillDict["SkillEffect"]);
                            e.skills[j] = new EquipmentSkill(skillId, skillEffect);
                        }
                    }
                    // Status 2 marks the last used item. It also passes the next test, so it
                    // becomes the current item for its sport.
                    if (e.equipStatus == 2)
                    {
                        mCurrentInfo.lastUsedEquip = e;
                    }
                    //set equipment to currently being equipped (for sport)
                    // 1: Using, 2: Last Used
                    if (e.equipStatus == 1 || e.equipStatus == 2)
                    {
                        // Keyed by sport type. A later item of the same sport in the response
                        // overwrites an earlier one.
                        mCurrentInfo.currentEquip[e.sportType] = e;
                    }
                    //consolidate all equipments into a giant pool of equipments
                    if (eq.ContainsKey(e.sportType))
                    {
                        if (!(eq[e.sportType].Contains(e)))
                            eq[e.sportType].Add(e);
                    }
                    else
                    {
                        eq[e.sportType] = new List<Equipment>();
                        eq[e.sportType].Add(e);
                    }

                    if (eq.ContainsKey(-1))
                    {
                        if (!(eq[-1].Contains(e)))
                            eq[-1].Add(e);
                    }
                    else
                    {
                        eq[-1] = new List<Equipment>();
                        eq[-1].Add(e);
                    }
                }

                mEquipmentInfo.equipments = eq;
                // The raw entry count, including items for sports absent from SportsData, unlike
                // CurrentEquipmentCount.
                AccountManager.Instance.EquipHaveCount = equipInfo.Count;
            }
			
			// Runs after the new equipment dictionary is assigned and before the callback, so the
			// callback already sees the isNew flags and the count.
			CheckNewEquipment();

            CallAction(listenPack, true, userData);
        }
        else
        {
            CallAction(listenPack, false, userData);
        }
    }

    /// <summary>
    /// Asks the server to sell the items with the given unique ids in one request.
    /// </summary>
    public void EquipSell(int[] items, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.EquipSell, userData);

        var dict = new Dictionary<string, object>();
        dict.Add("TOK", AccountManager.Instance.TOKEN);
        dict.Add("UID", AccountManager.Instance.UID);
        dict.Add("EquipUIDs", items);

        Request(ApiType.EquipSell, dict, OnEquipSell);
    }
    #endregion

    private void OnEquipSell(bool isSuccess, int errorCode, string responseData)
    {
        //获取回调对象
        ListenPack listenPack = GetListenPack(ApiType.EquipSell);
        //非空判断
        var userData = listenPack != null ? listenPack.userData : null;

        if (isSuccess)
        {
            var responseDict = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Without NewCoin, game money is left alone but the call still reports success.
            if (responseDict.ContainsKey("NewCoin"))
            {
                int coin = Convert.ToInt32(responseDict["NewCoin"]);

                // NewCoin is the new total, so the difference is the amount gained. For example,
                // 500 before and 650 after logs 150.
                int spend = coin - AccountManager.Instance.GameMoney;
                GalleTec.API.EventLog("GAME_COIN", new string[] { "4", spend.ToString() });
                AccountManager.Instance.SetGameMoney(coin, false);
                // The lobby header is refreshed only when the main menu scene is active. Other
                // scenes read the new money later.
                if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
                {
                    MainLobby.Instance.UpdateTopInfo();
                }
            }
            // Sold items stay in mEquipmentInfo after this handler. A new EquipInfo call rebuilds
            // the list.
            CallAction(listenPack, true, userData);
        }
        else
        {
            CallAction(listenPack, false, userData);
        }
    }
    #region RankingInfo
    /// <summary>
    /// Throttles ranking requests with the named "RankingInfo" timer. When the timer has run out,
    /// it starts the timer again and queries the server. Otherwise it reports success at once with
    /// the cached ranking data.
    /// </summary>
    public void RankingInfo(string[] friendUIDs, OnCallback callback, object userData = null)
    {
        double secs = GalleTec.Utilities.GetTimerInterval("RankingInfo");
        // The pack is created on both paths. The cached path hands it straight to CallAction
        // instead of going through GetListenPack.
        ListenPack listenPack = Instance.createListenPack(callback, ApiType.RankingInfo, userData);

        if (secs <= 0)
        {
            // The timer is set before the request is sent, so calls made while the request is in
            // flight, or after it fails, within the interval are answered from the cache.
            GalleTec.Utilities.ScheduleTimer("RankingInfo", 300);

            var dict = new Dictionary<string, object>();
            dict.Add("TOK", AccountManager.Instance.TOKEN);
            dict.Add("UID", AccountManager.Instance.UID);
            // The friend list is sent only when it is non-empty. Otherwise the request carries
            // just the token and UID.
            if (friendUIDs != null && friendUIDs.Length > 0)
            {
                dict.Add("x01", friendUIDs);
            }

            Request(ApiType.RankingInfo, dict, OnRankingInfo);
        }
        else
        {
            CallAction(listenPack, true, userData);
        }
    }

    public AllRankInfo GetAllRankInfo()
    {
        return Instance.mAllRankInfo;
    }

    /// <summary>
    /// Fills in a zero rank and zero score for every sport in SportsData that has no self entry,
    /// then returns the cached dictionary itself.
    /// </summary>
    public Dictionary<int, RankInfo> GetSelfRankInfo()
    {
        // adding default self rank info if not all sports have rank
        foreach (var sport in AccountManager.Instance.SportsData.Keys)
        {
            if (!mSelfRankInfo.ContainsKey(GalleTec.Utilities.LoadInt(sport, 0)))
            {
                var s = new RankInfo();
                s.rank = 0;
                s.score = 0;
                // The defaults are written into the cache, so they persist until the next
                // successful OnRankingInfo replaces the dictionary.
                mSelfRankInfo.Add(GalleTec.Utilities.LoadInt(sport, 0), s);
            }
        }

        return mSelfRankInfo;
    }

    /// <summary>
    /// Rebuilds the self ranks and all ranking lists from the response. It reads four flat lists
    /// and one nested hall-of-fame tree.
    /// </summary>
    private void OnRankingInfo(bool isSuccess, int errorCode, string responseData)
    {
        //获取回调对象
        ListenPack listenPack = GetListenPack(ApiType.RankingInfo);
        //非空判断
        var userData = listenPack != null ? listenPack.userData : null;

        if (isSuccess)
        {
            var responseDict = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Both caches are replaced only on success, so a failed call leaves the previous
            // rankings readable.
            mSelfRankInfo = new Dictionary<int, RankInfo>();
            mAllRankInfo = new AllRankInfo();
            // c46 and c47 are read by indexer and must be present. c48 is optional and falls back
            // to 0.
            mAllRankInfo.rankLevel = GalleTec.Utilities.LoadInt(responseDict["c46"], 0);
            mAllRankInfo.globalRankCount = GalleTec.Utilities.LoadInt(responseDict["c47"], 0);
            mAllRankInfo.friendRankCount = responseDict.ContainsKey("c48") ? GalleTec.Utilities.LoadInt(responseDict["c48"], 0) : 0;

            // The flat lists x38 to x41 map in order to GlobalTop, Global, FriendTop and Friend. A
            // missing key leaves that type absent from rankInfo.
            if (responseDict.ContainsKey("x38"))
            {
                var topGlob = (List<object>)responseDict["x38"];
                RankInfo[] topGlobRankInfo = new RankInfo[topGlob.Count];
                for (int i = 0; i < topGlob.Count; i++)
                {
                    topGlobRankInfo[i] = PopulateRankInfo(topGlob[i]);
                }
                mAllRankInfo.rankInfo.Add(RankingType.GlobalTop, topGlobRankInfo);
            }

            if (responseDict.ContainsKey("x39"))
            {
                var glob = (List<object>)responseDict["x39"];
                RankInfo[] globRankInfo = new RankInfo[glob.Count];
                for (int i = 0; i < glob.Count; i++)
                {
                    globRankInfo[i] = PopulateRankInfo(glob[i]);
                }
                mAllRankInfo.rankInfo.Add(RankingType.Global, globRankInfo);
            }

            if (responseDict.ContainsKey("x40"))
            {
                var topFriend = (List<object>)responseDict["x40"];
                RankInfo[] topFriendRankInfo = new RankInfo[topFriend.Count];
                for (int i = 0; i < topFriend.Count; i++)
                {
                    topFriendRankInfo[i] = PopulateRankInfo(topFriend[i]);
                }
                mAllRankInfo.rankInfo.Add(RankingType.FriendTop, topFriendRankInfo);
            }

            if (responseDict.ContainsKey("x41"))
            {
                var friend = (List<object>)responseDict["x41"];
                RankInfo[] friendRankInfo = new RankInfo[friend.Count];
                for (int i = 0; i < friend.Count; i++)
                {
                    friendRankInfo[i] = PopulateRankInfo(friend[i]);
                }
                mAllRankInfo.rankInfo.Add(RankingType.Friend, friendRankInfo);
            }

            // x42 nests three levels deep: category (global or friend), then each sport with a
            // count, then the top or self list of entries.
            if (responseDict.ContainsKey("x42"))
            {
                var info = (List<object>)responseDict["x42"];
                for (int i = 0; i < info.Count; i++)
                {
                    var infoDict = (Dictionary<string, object>)info[i];
                    // A category with c49 equal to 1 is the global hall of fame; anything else
                    // counts as friends. The same 1-or-other rule applies one level down for the top
                    // versus the self view.
                    var type = GalleTec.Utilities.LoadInt(infoDict["c49"], 0) == 1 ? RankingType.GlobalHof : RankingType.FriendHof;
                    if (infoDict.ContainsKey("x42"))
                    {
                        var hofInfo = (List<object>)infoDict["x42"];
                        for (int j = 0; j < hofInfo.Count; j++)
                        {
                            var hofInfoDict = (Dictionary<string, object>)hofInfo[j];
                            var hofRankInfo = new HofRankInfo();
                            hofRankInfo.sportType = GalleTec.Utilities.LoadInt(hofInfoDict["c49"], 0);
                            hofRankInfo.count = GalleTec.Utilities.LoadInt(hofInfoDict["c50"], 0);
                            // A sport entry without an inner x42 list is skipped entirely, because
                            // storing it happens inside this block.
                            if (hofInfoDict.ContainsKey("x42"))
                            {
                                var hofInfoData = (List<object>)hofInfoDict["x42"];
                                for (int k = 0; k < hofInfoData.Count; k++)
                                {
                                    var hofRankInfoDict = (Dictionary<string, object>)hofInfoData[k];
                                    var hofType = GalleTec.Utilities.LoadInt(hofRankInfoDict["c49"], 0) == 1 ? RankingType.Top : RankingType.Self;
                                    if (hofRankInfoDict.ContainsKey("x42"))
                                    {
                                        var hofRank = (List<object>)hofRankInfoDict["x42"];
                                        RankInfo[] hofRankInfoData = new RankInfo[hofRank.Count];
                                        for (int l = 0; l < hofRank.Count; l++)
                                        {
                                            // Only the player's own entry from the global
                                            // hall-of-fame top list is recorded as the self rank
                                            // per sport. A second self entry for the same sport
                                            // makes Add throw.
                                            if (type == RankingType.GlobalHof && hofType == RankingType.Top)
                                            {
                                                var rankInfo = PopulateRankInfo(hofRank[l]);
                                                if (rankInfo.isSelf)
                                                {
                                                    mSelfRankInfo.Add(hofRankInfo.sportType, rankInfo);
                                                }
                                            }
                                            // A separate RankInfo is built for the array, so the
                                            // self record above and this entry are different
                                            // objects.
                                            hofRankInfoData[l] = PopulateRankInfo(hofRank[l]);
                                        }
                                        // Add throws if one sport has two lists of the same top or
                                        // self kind.
                                        hofRankInfo.rankInfo.Add(hofType, hofRankInfoData);
                                    }
                                }
                                // Entries are grouped by category, then by sport type. A repeated
                                // sport within one category makes Add throw.
                                if (mAllRankInfo.hofRankInfo.ContainsKey(type))
                                {
                                    mAllRankInfo.hofRankInfo[type].Add(hofRankInfo.sportType, hofRankInfo);
                                }
                                else
                                {
                                    Dictionary<int, HofRankInfo> rankInfo = new Dictionary<int, HofRankInfo>();
                                    rankInfo.Add(hofRankInfo.sportType, hofRankInfo);
                                    mAllRankInfo.hofRankInfo.Add(type, rankInfo);
                                }
                            }
                        }
                    }
                }
            }

            CallAction(listenPack, true, userData);
        }
        else
        {
            CallAction(listenPack, false, userData);
        }
    }

    /// <summary>
    /// The shop query carries only the UID. The result is parsed by OnMergeShopInfo into
    /// mAllShopInfo.
    /// </summary>
    public void MergeShopInfo(OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.MergeShopInfo, userData);

        var dict = new Dictionary<string, object>();
        dict.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.MergeShopInfo, dict, OnMergeShopInfo);
    }
    #endregion RankingInfo

    #region MargeShopInfo
    /// <summary>
    /// OnMergeShopInfo clears this flag only after a successful parse, so a failed query leaves it
    /// as it was.
    /// </summary>
    public bool ShouldQueryShop
    {
        get
        {
            return mShouldQueryShop;
        }
        set
        {
            mShouldQueryShop = value;
        }
    }

    /// <summary>
    /// Builds one RankInfo from a ranking entry. Every key is read by indexer, so a missing key
    /// throws instead of using the loader's default argument.
    /// </summary>
    private RankInfo PopulateRankInfo(object data)
    {
        RankInfo rank = new RankInfo();
        var rankInfoDict = (Dictionary<string, object>)data;
        rank.rank = GalleTec.Utilities.LoadInt(rankInfoDict["c61"], 0);
        rank.name = GalleTec.Utilities.LoadString(rankInfoDict["c62"], string.Empty);
        rank.profileURL = GalleTec.Utilities.LoadString(rankInfoDict["c63"], string.Empty);
        rank.country = GalleTec.Utilities.LoadString(rankInfoDict["c64"], string.Empty);
        rank.score = GalleTec.Utilities.LoadInt(rankInfoDict["c65"], 0);
        rank.characterID = GalleTec.Utilities.LoadInt(rankInfoDict["c66"], 0);
        rank.equipmentID = GalleTec.Utilities.LoadInt(rankInfoDict["c67"], 0);
        rank.isSelf = GalleTec.Utilities.LoadBool(rankInfoDict["v33"], false);
        rank.equipQuality = GalleTec.Utilities.LoadInt(rankInfoDict["EquipQuality"], 0);
        rank.equipSpriteID = GalleTec.Utilities.LoadInt(rankInfoDict["module_id"], 0);
        rank.sportType = GalleTec.Utilities.LoadInt(rankInfoDict["SportType"], 0);
        return rank;
    }

    public AllShopInfo GetAllShopInfo()
    {
        return Instance.mAllShopInfo;
    }

    /// <summary>
    /// Rebuilds the shop cache: products grouped by shop type, and a separate offer array. Gift box
    /// details are attached to entries of item type 5.
    /// </summary>
    private void OnMergeShopInfo(bool isSuccess, int errorCode, string responseData)
    {
        //获取回调对象
        ListenPack listenPack = GetListenPack(ApiType.MergeShopInfo);
        //非空判断
        var userData = listenPack != null ? listenPack.userData : null;

        if (isSuccess)
        {
            // The cache is replaced only on success, so a failed query keeps the previous shop
            // data.
            mAllShopInfo = new AllShopInfo();
            var responseDict = (Dictionary<string, object>)Json.Deserialize(responseData);
            if (responseDict.ContainsKey("CashShopInfo"))
            {
                var shopInfo = (List<object>)responseDict["CashShopInfo"];
                Dictionary<int, List<Shop>> shops = new Dictionary<int, List<Shop>>();
                for (int i = 0; i < shopInfo.Count; i++)
                {
                    var shopDict = (Dictionary<string, object>)shopInfo[i];
                    Shop s = new Shop();
                    s.shopID = GalleTec.Utilities.LoadInt(shopDict["ShopID"], 0);
                    s.shopType = GalleTec.Utilities.LoadInt(shopDict["ShopType"], 0);
                    s.shopIndex = GalleTec.Utilities.LoadInt(shopDict["ShopIndex"], 0);
                    s.productID = GalleTec.Utilities.LoadString(shopDict["ProductID"], string.Empty);
                    s.iconID = GalleTec.Utilities.LoadString(shopDict["Icon"], string.Empty);
                    s.itemType = GalleTec.Utilities.LoadInt(shopDict["Type"], 0);
                    s.itemID = GalleTec.Utilities.LoadInt(shopDict["Item"], 0);
                    s.giveAmount = GalleTec.Utilities.LoadInt(shopDict["GiveAmount"], 0);
                    s.rank = GalleTec.Utilities.LoadInt(shopDict["Rank"], 0);
                    s.userLevel = GalleTec.Utilities.LoadInt(shopDict["Userlevel"], 0);
                    s.endTime = GalleTec.Utilities.LoadInt(shopDict["OverSellTime"], 0);
                    s.payType = GalleTec.Utilities.LoadInt(shopDict["PayType"], 0);
                    s.payAmount = GalleTec.Utilities.LoadInt(shopDict["PayAmount_Game"], 0);
                    s.currency = GalleTec.Utilities.LoadString(shopDict["PayAmount_Type"], string.Empty);
                    s.price = GalleTec.Utilities.LoadString(shopDict["PayAmount_Cash"], string.Empty);
                    // SellAmount and BuyAmount are optional. When absent, the Shop defaults stay.
                    if (shopDict.ContainsKey("SellAmount"))
                    {
                        s.sellAmount = GalleTec.Utilities.LoadInt(shopDict["SellAmount"], 0);
                    }
                    if (shopDict.ContainsKey("BuyAmount"))
                    {
                        s.buyAmount = GalleTec.Utilities.LoadInt(shopDict["BuyAmount"], 0);
                    }
                    s.shopName = GalleTec.Utilities.LoadString(shopDict["ShopName"], string.Empty);
                    s.shopDesc = GalleTec.Utilities.LoadString(shopDict["ShopDesc"], string.Empty);

                    // Only item type 5 carries chest details, and only when GiftBoxInfo is
                    // present.
                    if (s.itemType == 5 && shopDict.ContainsKey("GiftBoxInfo"))
                    {
                        s.chestInfo = PopulateShopChestInfo(shopDict["GiftBoxInfo"]);
                    }

                    // Groups products by shop type, keeping response order within each type.
                    if (shops.ContainsKey(s.shopType))
                    {
                        shops[s.shopType].Add(s);
                    }
                    else
                    {
                        shops[s.shopType] = new List<Shop>();
                        shops[s.shopType].Add(s);
                    }
                }
                // Each group is stored as an array under its shop type.
                foreach (int type in shops.Keys)
                {
                    if (shops.ContainsKey(type) && (shops[type] != null))
                    {
                        mAllShopInfo.shopInfos.Add(type, shops[type].ToArray());
                    }
                }
            }
            if (responseDict.ContainsKey("OfferShopInfo"))
            {
                var offerInfo = (List<object>)responseDict["OfferShopInfo"];
                // The offer array matches the response length and order, one Offer per entry.
                mAllShopInfo.offerInfos = new Offer[offerInfo.Count];
                for (int i = 0; i < offerInfo.Count; i++)
                {
                    var offerDict = (Dictionary<string, object>)offerInfo[i];
                    mAllShopInfo.offerInfos[i] = new CSApi.Offer();
                    mAllShopInfo.offerInfos[i].id = GalleTec.Utilities.LoadInt(offerDict["OfferID"], 0);
                    mAllShopInfo.offerInfos[i].type = GalleTec.Utilities.LoadInt(offerDict["Type"], 0);
                    mAllShopInfo.offerInfos[i].gradeRate = GalleTec.Utilities.LoadInt(offerDict["GradeRate"], 0);
                    mAllShopInfo.offerInfos[i].itemID = GalleTec.Utilities.LoadInt(offerDict["Item"], 0);
                    mAllShopInfo.offerInfos[i].iconID = GalleTec.Utilities.LoadString(offerDict["Icon"], string.Empty);
                    mAllShopInfo.offerInfos[i].giveAmount = GalleTec.Utilities.LoadInt(offerDict["GiveAmount"], 0);
                    mAllShopInfo.offerInfos[i].endTime = GalleTec.Utilities.LoadInt(offerDict["OverSellTime"], 0);
                    mAllShopInfo.offerInfos[i].payType = GalleTec.Utilities.LoadInt(offerDict["PayType"], 0);
                    mAllShopInfo.offerInfos[i].payAmount = GalleTec.Utilities.LoadInt(offerDict["PayAmount_Game"], 0);
                    mAllShopInfo.offerInfos[i].payAllAmount = GalleTec.Utilities.LoadInt(offerDict["PayAmount_GameTotal"], 0);
                    mAllShopInfo.offerInfos[i].sellAmount = GalleTec.Utilities.LoadInt(offerDict["SellAmount"], 0);
                    mAllShopInfo.offerInfos[i].buyAmount = GalleTec.Utilities.LoadInt(offerDict["BuyAmount"], 0);

                    // Uses the same rule as for products: type 5 with GiftBoxInfo gets chest
                    // details.
                    if (mAllShopInfo.offerInfos[i].type == 5 && offerDict.ContainsKey("GiftBoxInfo"))
                    {
                        mAllShopInfo.offerInfos[i].chestInfo = PopulateShopChestInfo(offerDict["GiftBoxInfo"]);
                    }
                }
            }

            mShouldQueryShop = false;
            CallAction(listenPack, true, userData);
        }
        else
        {
            CallAction(listenPack, false, userData);
        }
    }

    /// <summary>
    /// Builds the chest preview with three fixed icon and amount slots. All keys are read by
    /// indexer and must be present.
    /// </summary>
    private Chest PopulateShopChestInfo(object data)
    {
        var chestInfoDict = (Dictionary<string, object>)data;
        Chest chest = new Chest();
        chest.spriteID = GalleTec.Utilities.LoadString(chestInfoDict["Module"], string.Empty);
        chest.name = GalleTec.Utilities.LoadString(chestInfoDict["Name"], string.Empty);
        chest.quality = GalleTec.Utilities.LoadInt(chestInfoDict["Grade"], 0);
        chest.coinMinAmount = GalleTec.Utilities.LoadInt(chestInfoDict["CoinMinimumAmount"], 0);
        chest.charItemMinAmount = GalleTec.Utilities.LoadInt(chestInfoDict["CharItemMinimumAmount"], 0);
        chest.equipMinAmount = GalleTec.Utilities.LoadInt(chestInfoDict["EquipMinimumAmount"], 0);
        chest.itemIcon_1 = GalleTec.Utilities.LoadString(chestInfoDict["ItemIcon_1"], string.Empty);
        chest.itemIcon_2 = GalleTec.Utilities.LoadString(chestInfoDict["ItemIcon_2"], string.Empty);
        chest.itemIcon_3 = GalleTec.Utilities.LoadString(chestInfoDict["ItemIcon_3"], string.Empty);
        chest.itemAmount_1 = GalleTec.Utilities.LoadInt(chestInfoDict["ItemAmount_1"], 0);
        chest.itemAmount_2 = GalleTec.Utilities.LoadInt(chestInfoDict["ItemAmount_2"], 0);
        chest.itemAmount_3 = GalleTec.Utilities.LoadInt(chestInfoDict["ItemAmount_3"], 0);
        chest.openID = GalleTec.Utilities.LoadInt(chestInfoDict["OpenID"], 0);
        return chest;
    }
    #endregion MargeShopInfo

    #region BuyCashShopOrder
    /// <summary>
    /// Sends the product and shop ids with the UID to place a cash shop order under the
    /// BuyCashShopOrder ApiType.
    /// </summary>
    public void BuyCashShopOrder(string productID, int shopID, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.BuyCashShopOrder, userData);

        var dict = new Dictionary<string, object>();
        dict.Add("UID", AccountManager.Instance.UID);
        dict.Add("ProductID", productID);
        dict.Add("ShopID", shopID);

        Request(ApiType.BuyCashShopOrder, dict, OnBuyCashShopOrder);
    }

    public OrderInfo GetOrderInfo()
    {
        return Instance.mOrderInfo;
    }
    #endregion BuyCashShopOrder
}
