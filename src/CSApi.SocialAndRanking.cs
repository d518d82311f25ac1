/*
 * Builds the server requests for mail and gift claims, friend and social actions, rankings,
 * challenges, gift roulette, the shop and tournaments, and parses a few of their replies into
 * cached state. Most builders put the session TOK and UID from AccountManager in a dictionary with
 * call-specific keys and pass it to Request under an ApiType. Methods that take a ResponseCallback
 * hand the raw reply straight to the caller. Methods that take an OnCallback first register a
 * listen pack under the ApiType and route the reply to a private handler, which finds the pack
 * again, deserializes the JSON, updates fields such as mMailInfo or mTournamentInfo, and reports
 * the result through CallAction.
 */
using System;
using UnityEngine;
using MiniJSON;
using System.Text;
using System.Collections.Generic;
using GalleTec;

public partial class CSApi
{
    /// <summary>
    /// Handles the claim reply: credits currency, stores the claimed batch and removes those mails
    /// from the cached list. The listen pack is fetched first so that every outcome reaches the
    /// caller's OnCallback.
    /// </summary>
    void OnReceiveGift(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is looked up before parsing. If none is registered, userData falls back to null
        // and the null pack is still passed to CallAction on both branches.
        var pack = GetListenPack(ApiType.ReceiveGift);
        object userData = pack == null ? null : pack.userData;

        if (isSuccess)
        {
            // Assumes a successful reply is a JSON object. A malformed body makes the cast throw
            // before CallAction, so the caller is never notified.
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Without x11 no currency is added and the mail list stays as it was, but the lobby
            // refresh and the success callback below still run.
            if (rootData.ContainsKey("x11"))
            {
                // The cast throws InvalidCastException if x11 is not a JSON array. That aborts the
                // handler before any state changes or callbacks.
                List<object> x11 = (List<object>)rootData["x11"];
                // The three lists are built side by side. The first holds the claimed entries for
                // mReceiveMailInfo, the second holds the mails that remain in the inbox, and the
                // third holds the ids used to filter the inbox.
                List<ReceiveMail> receiveMails = new List<ReceiveMail>();
                List<Mail> mails = new List<Mail>();
                List<int> receiveMailIDs = new List<int>();

                // Each entry is handled in reply order, and the batch array keeps that same order.
                for (int i = 0; i < x11.Count; i++)
                {
                    // The cast throws if an x11 element is not a JSON object.
                    Dictionary<string, object> dictionary = (Dictionary<string, object>)x11[i];

                    var receiveMail = new ReceiveMail();

                    // a53, a56 and a57 are required on every entry; a missing key throws
                    // KeyNotFoundException and aborts the whole batch. Any currency already
                    // credited for earlier entries in this loop stays credited.
                    receiveMail.id = Utilities.LoadInt(dictionary["a53"]);
                    receiveMailIDs.Add(receiveMail.id);
                    receiveMail.type = Utilities.LoadInt(dictionary["a56"]);
                    receiveMail.giveAmount = Utilities.LoadInt(dictionary["a57"]);

                    //Gain
                    switch(receiveMail.type)
                    {
                        // Only GAME_MONEY and CASH credit the account at once. For example, a
                        // GAME_MONEY entry with a57 of 500 calls AddGameMoney(500). CHARACTER,
                        // EQUIP and CHEST only record the item id for later display. Any other
                        // type value matches no case and only gets the fields read after the
                        // switch.
                        case (int)eMailType.GAME_MONEY:
                        AccountManager.Instance.AddGameMoney(receiveMail.giveAmount);
                        break;

                        case (int)eMailType.CASH:
                        AccountManager.Instance.AddCash(receiveMail.giveAmount);
                        break;

                        case (int)eMailType.CHARACTER:
                        // A character mail without AvatarID keeps itemID at -1, which consumers
                        // must treat as absent.
                        receiveMail.itemID = dictionary.ContainsKey("AvatarID") ? Utilities.LoadInt(dictionary["AvatarID"]) : -1;
                        break;

                        case (int)eMailType.EQUIP:
                        receiveMail.itemID = dictionary.ContainsKey("EquipID") ? Utilities.LoadInt(dictionary["EquipID"]) : -1;
                        break;

                        // A chest mail carries two ids, the gift box id and a separate open id.
                        // Each falls back to -1 on its own.
                        case (int)eMailType.CHEST:
                        receiveMail.itemID = dictionary.ContainsKey("OpenGiftBoxID") ? Utilities.LoadInt(dictionary["OpenGiftBoxID"]) : -1;
                        receiveMail.chestOpenID = dictionary.ContainsKey("OpenID") ? Utilities.LoadInt(dictionary["OpenID"]) : -1;
                        break;
                    }

                    // These three fields are read for every mail type, not only chests or
                    // equipment. A missing key gives an empty name or -1, so consumers must check
                    // for those defaults.
                    receiveMail.chestName = dictionary.ContainsKey("GiftBoxName") ? Utilities.LoadString(dictionary["GiftBoxName"]) : string.Empty;
                    receiveMail.quality = dictionary.ContainsKey("EquipQuality") ? Utilities.LoadInt(dictionary["EquipQuality"]) : -1;
                    receiveMail.sportType = dictionary.ContainsKey("EquipSportsType") ? Utilities.LoadInt(dictionary["EquipSportsType"]) : -1;

                    // The entry is added only after its fields are read, so an exception above
                    // leaves it out of the batch.
                    receiveMails.Add(receiveMail);
                }

                // Rebuilds the mail list without the entries just claimed, matched on id (a53).
                // Ids the server returned but that are not in the local list are ignored, and an
                // empty x11 leaves the list unchanged.
                for(int i = 0; i < mMailInfo.mailInfos.Length; ++i)
                {
                    // Each check is a linear scan of the claimed ids. For example, a local inbox
                    // with ids 1, 2, 3 and a claim of id 2 leaves 1 and 3, in their original
                    // order.
                    if (!receiveMailIDs.Contains(mMailInfo.mailInfos[i].id))
                    {
                        mails.Add(mMailInfo.mailInfos[i]);
                    }
                }

                // The claimed batch replaces any earlier one; claims are not accumulated across
                // calls.
                mReceiveMailInfo.receiveMailInfos = receiveMails.ToArray();
                // Replaces the array and does not edit the old one, so a caller still holding the
                // previous array from GetMailInfo keeps the stale list. MailCount reflects the
                // claim from here on.
                mMailInfo.mailInfos = mails.ToArray();
            }

            // The lobby header shows currency, so it is refreshed only when the main menu is the
            // current scene. In other scenes it updates the next time it is drawn.
            if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
            {
                // This refresh runs after the currency has been added in the loop above, so the
                // header shows the new totals.
                MainLobby.Instance.UpdateTopInfo();
            }

            // Success is reported only after the batch and the trimmed inbox are stored, so the
            // callback can read both.
            CallAction(pack, true, userData);
        }
        else
        {
            // On failure the cached mail lists and currency are left as they were.
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// The reply goes straight to responseCallback, so OnReceiveGift runs only when a caller passes
    /// it here together with a listen pack for ApiType.ReceiveGift.
    /// </summary>
    public void ReceiveGift(int giftId, ResponseCallback responseCallback)
    {
        // a53 carries the gift id. The claim reply uses the same key for the ids of the claimed
        // mails.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        dictionary.Add("a53", giftId);

        // No listen pack is created here, so the caller must register one for ApiType.ReceiveGift
        // if OnReceiveGift is the callback.
        Request(ApiType.ReceiveGift, dictionary, responseCallback);
    }

    /// <summary>
    /// Sends the friend uids whose latest scores are wanted. The reply goes to the caller unparsed.
    /// </summary>
    public void FriendsLastWBScore(string[] friendUIDs, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // The copy into a List serves both the count check and the value sent as x01.
        List<string> friends = new List<string>(friendUIDs);

        // x01 is omitted for an empty array, so an empty list is never sent. A null friendUIDs
        // makes the List constructor throw ArgumentNullException.
        if (friends.Count > 0)
        {
            dictionary.Add("x01", friends);
        }

        Request(ApiType.FriendsLastWBScore, dictionary, responseCallback);
    }

    /// <summary>
    /// Registers the listen pack before sending, so OnRecommendToFriend can find the callback and
    /// userData when the reply arrives.
    /// </summary>
    public void RecommendToFriend(int count, OnCallback callback, object userData = null)
    {
        // The pack is keyed only by ApiType, so it is the link between this call and
        // OnRecommendToFriend when the reply arrives.
        Instance.createListenPack(callback, ApiType.RecommendToFriend, userData);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // a26 carries the recommend count passed by the caller.
        dictionary.Add("a26", count);

        Request(ApiType.RecommendToFriend, dictionary, new ResponseCallback(OnRecommendToFriend));
    }

    public InviteRewardInfo GetInviteRewardInfo()
    {
        // Nothing in this file fills this value from a server reply. It holds whatever
        // SetInviteRewardInfo last stored.
        return mInviteRewardInfo;
    }

    public void SetInviteRewardInfo(InviteReward[] info)
    {
        // Only the inviteRewards field is replaced; the array is stored as given.
        mInviteRewardInfo.inviteRewards = info;
    }

    void OnRecommendToFriend(bool isSuccess, int errorCode, string responseData)
    {
        // As in the other handlers, a missing pack gives a null userData, and the null pack is
        // still passed to CallAction.
        var pack = GetListenPack(ApiType.RecommendToFriend);
        object userData = pack == null ? null : pack.userData;

        if (isSuccess)
        {
            // The cast assumes a JSON object. A malformed body throws before CallAction runs.
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            // The stored count changes only when the reply carries RecommendCnt; otherwise the old
            // value stays and success is still reported.
            if (rootData.ContainsKey("RecommendCnt"))
            {
                int recommendCount = Utilities.LoadInt(rootData["RecommendCnt"]);

                // AccountManager keeps the count the server returned, not the count that was sent
                // in a26.
                AccountManager.Instance.SetRecommendCount(recommendCount);
            }

            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }

    public void BoastToFriend(string ToUID, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // a70 carries the target player's uid. The challenge and stamina checks further down send
        // it under the same key.
        dictionary.Add("a70", ToUID);

        Request(ApiType.BoastToFriend, dictionary, responseCallback);
    }

    /// <summary>
    /// Sends only StoreType and the target uid, with no session token, unlike most calls here.
    /// </summary>
    public void Profile(string uid, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        // The store type is cast to its integer value for the request.
        dictionary.Add("StoreType", (int)StoreType);
        dictionary.Add("UID", uid);

        Request(ApiType.Profile, dictionary, responseCallback);
    }

    public void GainGameMoneySocialPet(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // Like most builders here, the body holds only the session pair; the server works out the
        // pet from UID.
        Request(ApiType.GainGameMoneySocialPet, dictionary, responseCallback);
    }

    public void LevUpSocialPet(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.LevUpSocialPet, dictionary, responseCallback);
    }

    public void GiftPointBoxList(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // Lists the gift point boxes. The reply is handled entirely by the caller.
        Request(ApiType.GiftPointBoxList, dictionary, responseCallback);
    }

    public void SelectGiftPointBox(int selectIndex, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // b32 carries the chosen box index, presumably one of the entries returned by
        // GiftPointBoxList.
        dictionary.Add("b32", selectIndex);

        Request(ApiType.SelectGiftPointBox, dictionary, responseCallback);
    }

    public void FriendEventRank(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.FriendEventRank, dictionary, responseCallback);
    }

    public void WritedReview(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // The request has no payload beyond the session pair. Any state it sets is kept on the
        // server.
        Request(ApiType.WritedReview, dictionary, responseCallback);
    }

    //member functions
    public void GiftBoxList(OnCallback callback, object userData = null)
    {
        // Registering before Request means OnGiftBoxList can resolve the pack even if the reply
        // comes back quickly.
        Instance.createListenPack(callback, ApiType.GiftBoxList, userData);
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.GiftBoxList, dictionary, new ResponseCallback(OnGiftBoxList));
    }

    /// <summary>
    /// This overload skips OnGiftBoxList, so the cached mail list is not rebuilt from its reply.
    /// </summary>
    public void GiftBoxList(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.GiftBoxList, dictionary, responseCallback);
    }

    public int MailCount
    {
        get
        {
            // Reads the current array's length, so the count drops right after a successful claim
            // and rises again after a GiftBoxList reply.
            return mMailInfo.mailInfos.Length;
        }
    }

    public MailInfo GetMailInfo()
    {
        // Returns the current cached object. OnGiftBoxList swaps in a new object, so a reference
        // taken earlier will not see the next rebuild.
        return mMailInfo;
    }

    public void SetMailInfo(Mail[] mails)
    {
        // Replaces the cached mail array directly, with no server call.
        mMailInfo.mailInfos = mails;
    }

    /// <summary>
    /// Rebuilds the cached mail list from scratch on success.
    /// </summary>
    void OnGiftBoxList(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is looked up first so that userData is available on both the success and the
        // failure path.
        var pack = GetListenPack(ApiType.GiftBoxList);
        object userData = pack == null ? null : pack.userData;

        if (isSuccess)
        {
            // Root
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            //Mail
            mMailInfo = new MailInfo();

            //Read Mails
            {
                // A reply without x07 leaves the freshly created MailInfo with its default
                // mailInfos, so the earlier list is discarded, not kept.
                if (rootData.ContainsKey("x07"))
                {
                    List<object> x07 = (List<object>)rootData["x07"];
                    // Mails are collected in reply order and stored only after every entry has
                    // parsed.
                    List<Mail> mails = new List<Mail>();

                    // The foreach cast throws InvalidCastException if any x07 element is not a
                    // JSON object.
                    foreach (Dictionary<string, object> dictionary in x07)
                    {
                        // Each entry gets its own Mail object, so no field is carried over from
                        // the previous entry.
                        var mail = new Mail();

                        // Convert is used here rather than Utilities.LoadInt, so a missing or null
                        // a53 to a59 throws or yields 0 depending on Convert's own rules.
                        mail.id = Convert.ToInt32(dictionary["a53"]);
                        mail.fromUID = Convert.ToString(dictionary["a54"]);
                        mail.type = Convert.ToInt32(dictionary["a56"]);
                        mail.giveAmount = Convert.ToInt32(dictionary["a57"]);
                        mail.remainTime = Convert.ToDouble(dictionary["a59"]);

                        //Title
                        string localizationKey = string.Empty;

                        // a69 is optional and holds the title's localization key, looked up in the
                        // Mail table.
                        if (dictionary.ContainsKey("a69"))
                        {
                            localizationKey = Convert.ToString(dictionary["a69"]);
                        }

                        // The empty default is used only when x33 is absent.
                        string[] formatValues = new string[0];

                        // With x33 present the key is formatted with the x33 values. With x33
                        // present but empty the title becomes empty, even if a69 was given. With
                        // neither a69 nor x33 the title stays empty.
                        if (dictionary.ContainsKey("x33"))
                        {
                            // Every x33 value is turned into a string before formatting. For
                            // example, with key K and x33 of [3, "gold"], the title comes from
                            // GetString("Mail", K, ["3", "gold"]).
                            List<object> x33 = (List<object>)dictionary["x33"];
                            formatValues = new string[x33.Count];

                            for (int i = 0; i < formatValues.Length; ++i)
                            {
                                formatValues[i] = Convert.ToString(x33[i]);
                            }

                            localizationKey = formatValues.Length > 0 ? Localization.GetString("Mail", localizationKey, formatValues) : string.Empty;
                        }
                        else if(!string.IsNullOrEmpty(localizationKey))
                        {
                            // Without x33, a non-empty key is looked up with no format values.
                            localizationKey = Localization.GetString("Mail", localizationKey);
                        }

                        // The title is stored already localized, so consumers show it as is.
                        mail.title = localizationKey;
                        //End of Title

                        //Description
                        if(dictionary.ContainsKey("ArticleID"))
                        {
                            // Without ArticleID, itemID keeps its default from the new Mail.
                            mail.itemID = Utilities.LoadInt(dictionary["ArticleID"]);
                        }

                        if(dictionary.ContainsKey("content"))
                        {
                            // LoadString reads the raw value before the localization lookup that
                            // follows.
                            mail.content = Utilities.LoadString(dictionary["content"]);
                            // The content string is itself a localization key and is replaced by
                            // its text from the Mail table.
                            mail.content = Localization.GetString("Mail", mail.content);
                        }

                        // Optional fields default to -1, or to empty for the name. This matches
                        // the ReceiveMail defaults, so both views treat -1 as absent.
                        mail.equipQuality = dictionary.ContainsKey("EquipQuality") ? Utilities.LoadInt(dictionary["EquipQuality"]) : -1;
                        mail.sportType = dictionary.ContainsKey("EquipSportsType") ? Utilities.LoadInt(dictionary["EquipSportsType"]) : -1;
                        mail.chestID = dictionary.ContainsKey("GiftBoxID") ? Utilities.LoadInt(dictionary["GiftBoxID"]) : -1;
                        mail.chestName = dictionary.ContainsKey("GiftBoxName") ? Utilities.LoadString(dictionary["GiftBoxName"]) : string.Empty;
                        mail.chestOpenID = dictionary.ContainsKey("OpenID") ? Utilities.LoadInt(dictionary["OpenID"]) : -1;

                        // The mail is added after all its fields are read, so an exception above
                        // leaves the whole list unbuilt.
                        mails.Add(mail);
                    }

                    // Replaces the array inside the new MailInfo. The old object stays unchanged
                    // for anyone still holding it.
                    mMailInfo.mailInfos = mails.ToArray();
                }
            }

            // Success is reported even when x07 was absent and the list is now empty or default.
            CallAction(pack, true, userData);
        }
        else
        {
            // On failure mMailInfo is left untouched, since the reset happens only inside the
            // success branch.
            CallAction(pack, false, userData);
        }
    }

    public void BuyRandBuff(CommonDefine.Game game, int randBuffId, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // a39 carries the game enum's integer value, and b49 carries the buff id to buy.
        dictionary.Add("a39", (int)game);
        dictionary.Add("b49", randBuffId);

        Request(ApiType.BuyRandBuff, dictionary, responseCallback);
    }

    public void CheckReceiveStaminaOnOff(string ToUID, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // Like Profile, this check sends no session token, only the target uid under a70.
        dictionary.Add("a70", ToUID);

        Request(ApiType.CheckReceiveStaminaOnOff, dictionary, responseCallback);
    }

    public void ReceiveChallengeOnOff(bool isReceiveChallenge, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // v11 carries the on/off setting as a JSON boolean, not as an int.
        dictionary.Add("v11", isReceiveChallenge);

        Request(ApiType.ReceiveChallengeOnOff, dictionary, responseCallback);
    }

    public void ChallengeList(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.ChallengeList, dictionary, responseCallback);
    }

    public void ReceiveChallengeList(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.ReceiveChallengeList, dictionary, responseCallback);
    }

    public void CheckSendChallenge(int challengeId, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // b65 carries the challenge id to check.
        dictionary.Add("b65", challengeId);

        Request(ApiType.CheckSendChallenge, dictionary, responseCallback);
    }

    public void CheckReceiveChallengeOnOff(string ToUID, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // Sends only the target uid under a70, with no session pair.
        dictionary.Add("a70", ToUID);

        Request(ApiType.CheckReceiveChallengeOnOff, dictionary, responseCallback);
    }

    public void BuyGacha(CommonDefine.GachaType gachaType, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // b66 carries the gacha type enum's integer value.
        dictionary.Add("b66", (int)gachaType);

        Request(ApiType.BuyGacha, dictionary, responseCallback);
    }

    public void AdvanceReservation(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // The request has only the session pair; the reply is handled by the caller.
        Request(ApiType.AdvanceReservation, dictionary, responseCallback);
    }

    public void CheckRecommendToFriend(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // This call only checks; unlike RecommendToFriend it sends no count.
        Request(ApiType.CheckRecommendToFriend, dictionary, responseCallback);
    }

    public void RecommendToFriend(int count, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        dictionary.Add("a26", count);

        // This overload skips OnRecommendToFriend, so AccountManager's recommend count is not
        // updated from its reply.
        Request(ApiType.RecommendToFriend, dictionary, responseCallback);
    }

    public void GlobalRanking(int type, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // a34 carries the ranking type selector as passed in; no range check is done here.
        dictionary.Add("a34", type);

        Request(ApiType.GlobalRanking, dictionary, responseCallback);
    }

    public void GlobalRecord(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.GlobalRecord, dictionary, responseCallback);
    }

    public void SportRanking(int type, int time, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        dictionary.Add("b95", type);
        // b95 holds the sport ranking type and b14 holds the time selector, both sent as given.
        dictionary.Add("b14", time);

        Request(ApiType.SportRanking, dictionary, responseCallback);
    }

    public void ChooseCountry(string code, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // a02 carries the chosen country code string as given.
        dictionary.Add("a02", code);

        Request(ApiType.ChooseCountry, dictionary, responseCallback);
    }

    public void CheckGiftRouletteOnOff(int token, int id, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // b33 is a roulette token passed in by the caller. It is separate from the session TOK
        // above.
        dictionary.Add("b33", token);
        
        // An id of 0 means none is given, and a56 is left out of the request.
        if(id != 0)
        {
            dictionary.Add("a56", id);
        }

        Request(ApiType.CheckGiftRouletteOnOff, dictionary, responseCallback);
    }

    public void RenewGiftRouletteReward(int token, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // Renewing sends only the roulette token, with no cost type.
        dictionary.Add("b33", token);

        Request(ApiType.RenewGiftRouletteReward, dictionary, responseCallback);
    }

    public void GainGiftRouletteReward(int costType, int token, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        dictionary.Add("b33", token);
        // a78 carries the cost type chosen for this gain, alongside the same b33 token.
        dictionary.Add("a78", costType);

        Request(ApiType.GainGiftRouletteReward, dictionary, responseCallback);
    }

    public void TrainingProgress(int index, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // b34 carries the training step index.
        dictionary.Add("b34", index);

        Request(ApiType.TrainingProgress, dictionary, responseCallback);
    }

    public void ShopInfo(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.ShopInfo, dictionary, responseCallback);
    }

    public void BuyShopItem(int uid, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // The int parameter is sent as ChipsItemUID. It is separate from the account UID in the
        // same body.
        dictionary.Add("ChipsItemUID", uid);

        Request(ApiType.BuyShopItem, dictionary, responseCallback);
    }

    public void Firebase(string token, ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);
        // c11 carries the push token string given by the caller.
        dictionary.Add("c11", token);

        Request(ApiType.Firebase, dictionary, responseCallback);
    }

    public void BoastReward(ResponseCallback responseCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // Claims the boast reward with only the session pair; the result goes to the caller.
        Request(ApiType.BoastReward, dictionary, responseCallback);
    }

    public void TournamentStart(OnCallback callback, object userData = null)
    {
        // Registers the listen pack before the request so that OnTournamentStart can resolve it.
        Instance.createListenPack(callback, ApiType.TournamentStart, userData);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // The reply goes to OnTournamentStart, which reads only s1.
        Request(ApiType.TournamentStart, dictionary, new ResponseCallback(OnTournamentStart));
    }

    public StartTournamentInfo GetStartTournamentInfo()
    {
        // Reads through Instance, so the value comes from the singleton and not from this object
        // if the two differ.
        return Instance.mStartTournamentInfo;
    }

    void OnTournamentStart(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is looked up before the reset below so that userData is available on every
        // path.
        var pack = GetListenPack(ApiType.TournamentStart);
        object userData = pack == null ? null : pack.userData;

        //TournamentStart Info
        mStartTournamentInfo = new StartTournamentInfo();

        // mStartTournamentInfo has already been replaced, so a failed call leaves a default object
        // and not the previous status.
        if (isSuccess)
        {
            // Root
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            //s1
            if (rootData.ContainsKey("s1"))
            {
                // Status keeps its default when s1 is absent.
                mStartTournamentInfo.status = Convert.ToInt32(rootData["s1"]);
            }

            //Notify Success!
            CallAction(pack, true, userData);
        }
        else
        {
            // Failure is reported after the cached start info has been reset.
            CallAction(pack, false, userData);
        }
    }

    public void TournamentGet(OnCallback callback, object userData = null)
    {
        // The pack is registered before sending, as in TournamentStart, so OnTournamentGet can
        // find it.
        Instance.createListenPack(callback, ApiType.TournamentGet, userData);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.TournamentGet, dictionary, new ResponseCallback(OnTournamentGet));
    }

    public TournamentInfo GetTournamentInfo()
    {
        // Returns the object that the latest OnTournamentGet or OnTournamentCancel built. Each of
        // them replaces it.
        return Instance.mTournamentInfo;
    }

    void OnTournamentGet(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is looked up before mTournamentInfo is reset, so the callback still gets its
        // userData.
        var pack = GetListenPack(ApiType.TournamentGet);
        object userData = pack == null ? null : pack.userData;

        //Tournament Info
        mTournamentInfo = new TournamentInfo();

        // The reset has already happened, so on failure GetTournamentInfo returns an empty
        // TournamentInfo.
        if (isSuccess)
        {
            // Root
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            //s2
            if (rootData.ContainsKey("s2"))
            {
                // s2 arrives as a JSON string nested inside the reply and must be deserialized a
                // second time before its fields can be read.
                Dictionary<string, object> s2 = (Dictionary<string, object>)Json.Deserialize(Convert.ToString(rootData["s2"]));

                // These six keys are required; one missing throws KeyNotFoundException and skips
                // the success callback. Utilities.LoadInt is mixed with Convert.ToInt32 here.
                mTournamentInfo.maxParticipant = Utilities.LoadInt(s2["NumberofPlayer"]);
                // gameid is kept as a string, unlike the numeric fields around it.
                mTournamentInfo.gameID = Convert.ToString(s2["gameid"]);
                mTournamentInfo.level = Utilities.LoadInt(s2["Grade"]);
                mTournamentInfo.status = Convert.ToInt32(s2["status"]);
                // endsec is stored as an int in time. Its unit is whatever the server sends.
                mTournamentInfo.time = Convert.ToInt32(s2["endsec"]);
                mTournamentInfo.sportType = Convert.ToInt32(s2["SportType"]);

                if (s2.ContainsKey("Users"))
                {
                    //Players
                    List<object> Users = (List<object>)s2["Users"];

                    // Sized from the reply; without Users the playerInfos array keeps its default
                    // from the new TournamentInfo.
                    mTournamentInfo.playerInfos = new TournamentPlayerInfo[Users.Count];

                    // Every User entry needs all nine keys. One missing key throws and leaves
                    // playerInfos partly filled, with null slots after the failing index.
                    for (int i = 0; i < Users.Count; i++)
                    {
                        Dictionary<string, object> User = (Dictionary<string, object>)Users[i];

                        mTournamentInfo.playerInfos[i] = new TournamentPlayerInfo();

                        // The country field is filled from LanguageCode, not from a separate
                        // country key.
                        mTournamentInfo.playerInfos[i].uid = Convert.ToString(User["UID"]);
                        mTournamentInfo.playerInfos[i].name = Convert.ToString(User["Name"]);
                        mTournamentInfo.playerInfos[i].profileURL = Convert.ToString(User["ProfileURL"]);
                        mTournamentInfo.playerInfos[i].country = Convert.ToString(User["LanguageCode"]);
                        mTournamentInfo.playerInfos[i].score = Convert.ToInt32(User["Score"]);
                        mTournamentInfo.playerInfos[i].charID = Utilities.LoadInt(User["avatar_id"]);
                        mTournamentInfo.playerInfos[i].rank = Utilities.LoadInt(User["Rank"]);
                        mTournamentInfo.playerInfos[i].equipID = Utilities.LoadInt(User["module_id"]);
                        mTournamentInfo.playerInfos[i].equip_quality = Utilities.LoadInt(User["quality"]);
                    }
                }

                // giftInfos is filled only when Gifts is present; otherwise it keeps its default.
                if(s2.ContainsKey("Gifts"))
                {
                    //Gift Info
                    List<object> Gifts = (List<object>)s2["Gifts"];

                    // The array length matches Gifts.Count, so an empty Gifts gives an empty array
                    // and not the default.
                    mTournamentInfo.giftInfos = new TournamentGiftInfo[Gifts.Count];

                    for (int i = 0; i < Gifts.Count; ++i)
                    {
                        Dictionary<string, object> giftInfo = (Dictionary<string, object>)Gifts[i];

                        mTournamentInfo.giftInfos[i] = new TournamentGiftInfo();

                        // Module is stored as a sprite id string. GiftID is kept as a string while
                        // Rank, RankScore and Grade are ints.
                        mTournamentInfo.giftInfos[i].name = Utilities.LoadString(giftInfo["GiftName"]);
                        mTournamentInfo.giftInfos[i].spriteID = Utilities.LoadString(giftInfo["Module"]);
                        mTournamentInfo.giftInfos[i].rank = Utilities.LoadInt(giftInfo["Rank"]);
                        mTournamentInfo.giftInfos[i].id = Utilities.LoadString(giftInfo["GiftID"]);
                        mTournamentInfo.giftInfos[i].score = Utilities.LoadInt(giftInfo["RankScore"]);
                        mTournamentInfo.giftInfos[i].grade = Utilities.LoadInt(giftInfo["Grade"]);
                    }
                }
            }

            //Notify Success!
            CallAction(pack, true, userData);
        }
        else
        {
            // On failure the cached tournament info stays as the fresh empty object made above.
            CallAction(pack, false, userData);
        }
    }

    public void TournamentCancel(OnCallback callback, object userData = null)
    {
        // The reply goes to OnTournamentCancel, which replaces the cached tournament info.
        Instance.createListenPack(callback, ApiType.TournamentCancel, userData);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.TournamentCancel, dictionary, new ResponseCallback(OnTournamentCancel));
    }

    void OnTournamentCancel(bool isSuccess, int errorCode, string responseData)
    {
        // mTournamentInfo is replaced below by a new object, so after a cancel reply the data
        // loaded by TournamentGet is gone and only isCancelled is set.
        var pack = GetListenPack(ApiType.TournamentCancel);
        object userData = pack == null ? null : pack.userData;

        //Tournament Info
        mTournamentInfo = new TournamentInfo();

        if (isSuccess)
        {
            // Root
            Dictionary<string, object> rootData = (Dictionary<string, object>)Json.Deserialize(responseData);

            // CancelResult is required, and only the value 1 counts as cancelled.
            mTournamentInfo.isCancelled = Convert.ToInt32(rootData["CancelResult"]) == 1 ? true : false;

            //Notify Success!
            CallAction(pack, true, userData);
        }
        else
        {
            // Failure still leaves the new empty TournamentInfo, with isCancelled at its default.
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// The reply is routed to OnTournamentFinish, which must resolve the listen pack registered
    /// just below.
    /// </summary>
    public void TournamentFinish(OnCallback callback = null, object userData = null)
    {
        // The callback defaults to null, but a pack is registered anyway so that userData can
        // still travel with the request.
        Instance.createListenPack(callback, ApiType.TournamentFinish, userData);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("TOK", AccountManager.Instance.TOKEN);
        dictionary.Add("UID", AccountManager.Instance.UID);

        // The request has only the session pair; any result is delivered through the pack
        // registered above.
        Request(ApiType.TournamentFinish, dictionary, new ResponseCallback(OnTournamentFinish));
    }
}
