/*
 * Drives Facebook login and the friend list that follows it, through a lazily created singleton
 * that survives scene loads. When a session already exists, FacebookLogin runs the stored callback
 * at once. Otherwise it starts a chain: platform login, server registration in OnFBLogin, a friend
 * fetch in OnFBUpdated, matching of server records in LoadFriendCompleteCallback, and finally the
 * stored callback. The static m_Action and the friend dictionary are shared along that chain, so a
 * login started before the previous one finishes replaces the callback the first would run.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using GalleTec;

public class FacebookManager : MonoBehaviour 
{
    const string GAME_OBJECT_NAME = "_FacebookManager";
    public static FacebookManager _instance = null;
    
    public delegate void Action();
    /// <summary>
    /// Static and overwritten by every FacebookLogin call. Reset sets it to null, after which a
    /// chain in flight finishes without calling anything.
    /// </summary>
    public static FacebookManager.Action    m_Action = null;
    
    Mainmenu mainMenu_Obj = null;
    
    
	/// <summary>
	/// Maps a Facebook friend id to its name, avatar and stamina flag. It is rebuilt by each
	/// successful friend fetch and used to match server records by their a54 value.
	/// </summary>
	private Dictionary<string, Title.KaKaoFriendInfo>   	m_dictKakaoAppFriends = new Dictionary<string, Title.KaKaoFriendInfo>();
	
    
    
    public static void Init()
    {
        _instance = FacebookManager.Instance();
    }
    
    public static FacebookManager Instance()
    {
        if (_instance== null)
        {
            GameObject go = new GameObject(GAME_OBJECT_NAME);
            _instance = go.AddComponent<FacebookManager>();

            // Keeps the manager object alive across scene loads, so the cached instance stays
            // valid.
            DontDestroyOnLoad(go);
        }
            
        return _instance;
    }
    
    /// <summary>
    /// Drops the cached Mainmenu reference, so the next RefreshProfile searches again, and clears
    /// the pending callback.
    /// </summary>
    public void Reset()
    {
        mainMenu_Obj = null;
        m_Action = null;
    }
    
    /// <summary>
    /// The Mainmenu component is looked up by object name only until it has been found once; when
    /// no such object exists, nothing is refreshed.
    /// </summary>
    public void RefreshProfile()
    {
        if(mainMenu_Obj == null)
        {
            GameObject obj = GameObject.Find("Mainmenu");
            if(obj != null)
            {
                mainMenu_Obj = obj.GetComponent<Mainmenu>();
                mainMenu_Obj.RefreshProfile();
            }
        }
        else
        {
            mainMenu_Obj.RefreshProfile();
        }
    }

    public void FacebookLogin(Action action = null)
    {
        m_Action = action;
        
        FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
        // An existing session skips the server update and the friend reload; only the callback
        // runs.
        if (loginInfo.isLoggedIn == true)
        {
            // 이미 로그인 되어 있다.
            if (m_Action != null)
            {
                m_Action();     
            }
            
        }
        else
        {
            FBAPI.Login(OnFBLogin);
        }
    }
    
    void OnFBLogin(bool isSuccess, object userData)
    {
        // Both user records are read before the success check but used only on success.
        API.UserInfo info = API.GetUserInfo(); 
        FBAPI.FBLoginInfo fbInfo = FBAPI.GetFBLoginInfo();

        if (isSuccess)
        {
			API.EventLog("MISSION", "1", "1", "FBLogin");
			
		CSApi.Instance.LoginFacebook(info.uid, fbInfo.name, fbInfo.avatarURL, AccountManager.Instance.TOKEN,
				                           "com.quaralio.ltsgl.android", fbInfo.userID, this.OnFBUpdated);
            
            // Runs right after the request is sent and before the server replies; OnFBUpdated
            // refreshes again after the reply.
            MainLobby.Instance.UpdateTopInfo();
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Common", "fb_login_error")); 
        }
    }

    void OnFBUpdated(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess)
        {
            MainLobby.Instance.UpdateTopInfo();
            
            FBAPI.FBLoginInfo info = FBAPI.GetFBLoginInfo();
            AccountManager.Instance.UpdateAccount(info.name, info.avatarURL);
            
            // 메인 로비에서 불렀으면..
            if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
            {
                 MainLobby.Instance.UpdateTopInfo();
            }
            
            // The response must be a JSON object, or this cast fails.
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
			
            // If the response contains the x07 list, the loop only reads its entries; friends are
            // reloaded in both cases.
            if (dic.ContainsKey("x07") == true)
            {
                List<object> giftitemList = (List<object>)dic["x07"];
                foreach(object obj in giftitemList)
                {
                    Dictionary<string, object> giftitemDic = (Dictionary<string, object>)obj;
                    CommonDefine.GiftItemID itemID = (CommonDefine.GiftItemID)Convert.ToInt32(giftitemDic["b77"]);
                    int gradeID = Convert.ToInt32(giftitemDic["a57"]);
                }
                
                GalleTec.FBAPI.GetFriends(40, 40, OnLoadFBFriend);
            }
            else
            {
                // 닉네임 변경 시,, 친구 이름이 제대로 나오지 않는 현상 수정.
                GalleTec.FBAPI.GetFriends(40, 40, OnLoadFBFriend);
            }
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Common", "fb_login_error")); 
        }
    }

    /// <summary>
    /// On a failed fetch the dictionary keeps its previous entries, and LoadFriend still queries
    /// the server with them.
    /// </summary>
    void OnLoadFBFriend(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            FBAPI.FBFriendsInfo fbFriendsInfo = FBAPI.GetFBFriendsInfo();
            
            // Cleared before refilling so friends removed since the last fetch drop out; Add
            // throws if the platform returns the same id twice.
            m_dictKakaoAppFriends.Clear();
            
            FBAPI.FBFriends[] fbFriends = fbFriendsInfo.gameFriends;
            foreach(FBAPI.FBFriends friend in fbFriends)
            {
                // update kakaoFriend info
                m_dictKakaoAppFriends.Add(friend.id, new Title.KaKaoFriendInfo(friend.id, friend.name, friend.avatarURL, true));
            }
    
            PlatformManager.FriendInfo[] nonappFriends = PlatformManager.Instance.NonAppFriends;
            foreach (PlatformManager.FriendInfo friend in nonappFriends)
            {
                // The last argument is the inverse of the message-blocked flag.
                FriendManager.Instance.AddNonAppFriend(friend.uid, friend.name, friend.profileUrl, !friend.isMessageBlocked);
            }
        }
        
        LoadFriend();
    }

    /// <summary>
    /// Copies the dictionary keys into an array in enumeration order; an empty dictionary sends an
    /// empty array.
    /// </summary>
    void LoadFriend()
    {
        // allocate
        string[] friends = new string[m_dictKakaoAppFriends.Count];
        
        int index = 0;
        foreach (string uid in m_dictKakaoAppFriends.Keys)
        {
            friends[index] = uid;
            index++;
        }
        
        // request game friend info
        CSApi.Instance.LoadFriendInfo(friends, LoadFriendCompleteCallback);
    }
    
    public void LoadFriendCompleteCallback(bool isSuccess, int errorCode, string responseData)
    {
        // A failed request returns before m_Action is reached, so the caller's callback never runs
        // in that case.
        if(!isSuccess)
            return;
        
        Dictionary<string, object> friendlist = (Dictionary<string, object>)Json.Deserialize(responseData);
        // Without an x02 list no friend is added, but m_Action still runs.
        if(friendlist.ContainsKey("x02"))
        {
            List<object> list = (List<object>)friendlist["x02"];
            
            foreach(object info in list)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)info;
                
                string uid            = Convert.ToString(data["UID"]);
                int     level          = Convert.ToInt32(data["a05"]);
                float     pos_x          = (float)Convert.ToDouble(data["a12"]);
                float     pos_y          = (float)Convert.ToDouble(data["a13"]);
                int     win_count      = Convert.ToInt32(data["a18"]);
                int     draw_count     = Convert.ToInt32(data["a19"]);
                int     lose_count     = Convert.ToInt32(data["a20"]);
                bool    is_receive     = Convert.ToBoolean(data["v04"]);
				int		attendace_cnt		= Convert.ToInt32(data["a40"]);
				// Read as an integer and stored in a float.
				float   global_ranking		= Convert.ToInt32(data["a95"]);
				
				int     module_id      = Convert.ToInt32(data["b50"]);
				int     equip_level    = Convert.ToInt32(data["b51"]);
				int     equip_quality  = Convert.ToInt32(data["b52"]);

                bool    chk_mail       = Convert.ToBoolean(data["v11"]); 
                bool    today_chalg    = Convert.ToBoolean(data["v14"]); 
                
                string kakao_uid       = Convert.ToString(data["a54"]); 
                
                Title.KaKaoFriendInfo kakaoFriend = null;
                m_dictKakaoAppFriends.TryGetValue(kakao_uid, out kakaoFriend);
                
                // Server records whose a54 id matches no fetched Facebook friend are skipped, so
                // every game friend added has a name and avatar from the platform.
                if (kakaoFriend == null)
                {
                    continue;
                }
				
				int level_info 			= GalleTec.Utilities.LoadInt(data["GradeLevel"], 0);
				int score_info 			= GalleTec.Utilities.LoadInt(data["Score"], 0);
                
                // The stamina flag is true only when both the platform entry and the server's v04
                // value allow it; the country argument is always "TW".
                GameFriendInfo friendInfo = new GameFriendInfo(uid, 
                                                               kakao_uid, 
                                                               kakaoFriend.name, 
                                                               kakaoFriend.profileURL,
                                                               "TW",
                                                               kakaoFriend.isReceiveStamina && is_receive,
                                                               level,
                                                               pos_x,
                                                               pos_y,
                                                               win_count,
                                                               draw_count,
                                                               lose_count,
															   attendace_cnt,
															   global_ranking,
															   module_id,
                                                         	   equip_level,
                                                               equip_quality,
                                                               chk_mail,
                                                               today_chalg,
															   level_info,
															   score_info);
                
                // Each entry of x03 adds per-game data to the friend before it is stored.
                List<object> sportlist = (List<object>)data["x03"];
                foreach(object sportinfo in sportlist)
                {
                    Dictionary<string, object> sport = (Dictionary<string, object>)sportinfo;
                    
                    CommonDefine.Game       game            = (CommonDefine.Game)Convert.ToInt32(sport["a34"]);
                    float                   pos_x_sport     = (float)Convert.ToDouble(sport["a12"]);
                    float                   pos_y_sport     = (float)Convert.ToDouble(sport["a13"]);
					int						attend_times     = Convert.ToInt32(sport["a40"]);
                    int                     win_times       = Convert.ToInt32(sport["b02"]);
                    int                     lose_times      = Convert.ToInt32(sport["a49"]);
                    int                     score           = Convert.ToInt32(sport["b03"]);
					
					int						level_sport		= GalleTec.Utilities.LoadInt(sport["ModuleID"], 0);
					int						equip_quality_sport		= GalleTec.Utilities.LoadInt(sport["EquipQuality"], 0);
                    
                    friendInfo.SetSportInfo(game, pos_x_sport, pos_y_sport, attend_times, win_times, lose_times, score, level_sport, equip_quality_sport);
                }
                
                // The friend is handed to FriendManager only after all its x03 entries have been
                // applied.
                FriendManager.Instance.AddGameFriend(uid, friendInfo);
            }
        }
        
        if (m_Action != null)
        {
            m_Action();
        }
    }
}
