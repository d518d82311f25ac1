/*
 * Runs the title screen and, once the start button is pressed, drives the startup sequence as a
 * queue of states. The sequence covers the version and resource checks, the country lookup,
 * authentication, the server login, friends, rankings and purchase restore, and ends with the
 * switch to the main menu scene. Each StateInfo pairs a start function with an optional per-frame
 * update function. NextState dequeues the next state and runs its start, and a state moves on
 * either from its server callback or from its update function, which Update polls. The login steps
 * share the m_uid, m_name, m_profileURL, m_token and m_country fields, and the friend steps share
 * m_dictKakaoAppFriends, so the queue order built in InitStateFunction matters. LoginCallback
 * unpacks the large login response into the global managers before the later steps run.
 */
using UnityEngine;
using GalleTec;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;

/// <summary>
/// Unity calls Awake, then Start, then Update on every frame, and most steps of the startup
/// sequence end in a server callback that returns control to NextState.
/// </summary>
public class Title : MonoBehaviour 
{
    /// <summary>
    /// Signature shared by every state's start and update function. It takes no arguments and
    /// returns nothing, so the steps hand data to each other through this class's fields rather
    /// than through results.
    /// </summary>
    private delegate void StateFunction();

    /// <summary>
    /// One step of the startup sequence. startFunction runs once when NextState dequeues the step,
    /// updateFunction (when not null) runs from Update on every frame while the step is current,
    /// and stateText is the localized label passed to SetStateText.
    /// </summary>
    private class StateInfo
    {
        public StateFunction startFunction;
        public StateFunction updateFunction;
        public string stateText;
        public StateInfo(StateFunction _startFunction, StateFunction _updateFunction, string _stateText)
        {
            startFunction = _startFunction;
            updateFunction = _updateFunction;
            stateText = _stateText;
        }
    }

    /// <summary>
    /// Friend row keyed by uid in m_dictKakaoAppFriends. LoadFriendCompleteCallback later joins its
    /// name, profile URL and stamina flag with the server's game data for the same key.
    /// </summary>
    public class KaKaoFriendInfo
    {
        public string uid;
        public string name;
        public string profileURL;
        /// <summary>
        /// Local permission for this friend to receive stamina. LoadFriendCompleteCallback ANDs it
        /// with the server's "v04" flag, so a friend can receive stamina only when both are true.
        /// </summary>
        public bool isReceiveStamina;
        public KaKaoFriendInfo(string _uid, string _name, string _profileURL, bool _isReceiveStamina)
        {
            uid = _uid;
            name = _name;
            profileURL = _profileURL;
            isReceiveStamina = _isReceiveStamina;
        }
    }
    
    /// <summary>
    /// Shown from Awake and closed by ResourceVersionCheckCallback once the resource check has
    /// answered.
    /// </summary>
    public PopPanel_Login popLogin;
    /// <summary>
    /// Progress popup shown while a resource patch runs; ResourceVersionCheckUpdate feeds its bar
    /// as a percentage.
    /// </summary>
    public PopPanel_AB popAB;
    /// <summary>
    /// Clicking start_Button hides it and start_Obj and shows back, so the button cannot start the
    /// sequence a second time.
    /// </summary>
    public GameObject start_Button, start_Obj, back;
    public BGAPlayer bgaPlayer;

    /// <summary>
    /// Consecutive failed auth attempts in OnGalleTecAuth. It resets to 0 on success, and also when
    /// the automatic retries run out, so the retry prompt starts a fresh round of five.
    /// </summary>
    private int retry_Count = 0;
    /// <summary>
    /// Stamped once in Awake; CheckAuthToken measures elapsed minutes from this moment.
    /// </summary>
    private System.DateTime tokenDateTime;
    /// <summary>
    /// Static, so the value set from "v26" in LoginCallback outlives this scene and other code can
    /// read it after the scene change.
    /// </summary>
    public static bool    IsFirstBuyIAP;
    /// <summary>
    /// Pending startup steps in run order. InitStateFunction fills the queue and NextState removes
    /// one step per call.
    /// </summary>
    private Queue<StateInfo>  m_qStates = new Queue<StateInfo>();
    /// <summary>
    /// Notice pages to show. NoticeListCheckCallback rebuilds the queue on each call.
    /// </summary>
    private Queue<string>     m_qNoticeUrl = new Queue<string>();
    /// <summary>
    /// The step whose start has run and which has not yet advanced; Update polls its
    /// updateFunction. It is null before the start button is clicked, and NextState sets it to null
    /// when asked to advance with an empty queue.
    /// </summary>
    private StateInfo         m_currentStateInfo = null;
   
    // Login User Info
    private string            m_uid = string.Empty;
    /// <summary>
    /// Set only when OnFBTokenCheck succeeds, otherwise left empty. LoginCallback passes it to
    /// AccountManager.Login.
    /// </summary>
    private string            m_fbid = string.Empty;
    private string            m_name = string.Empty;
    private string            m_profileURL = string.Empty;
    /// <summary>
    /// Auth token stored by OnGalleTecAuth and sent to the server by Login.
    /// </summary>
    private string            m_token = string.Empty;
    /// <summary>
    /// Country code taken from the PlayerPrefs cache or from the web lookup. "UN" stands for
    /// unknown, and OnCheckCountry also writes "UN" when the lookup fails.
    /// </summary>
    private string            m_country = string.Empty;
    
    /// <summary>
    /// Filled by LoadFBFriend, turned into the uid list that LoadFriend sends, and searched by key
    /// in LoadFriendCompleteCallback to attach a local name and profile to each server row.
    /// </summary>
    private Dictionary<string, KaKaoFriendInfo>   m_dictKakaoAppFriends = new Dictionary<string, KaKaoFriendInfo>();
    /// <summary>
    /// Set as the last step of ResourceVersionCheckCallback. ResourceVersionCheckUpdate waits for
    /// it before it looks at patch progress.
    /// </summary>
    private bool              m_isResourceVersionCheckResponse = false;
    /// <summary>
    /// Stamina permission from the login path. LoginCallback ANDs it with the server's "v04" value
    /// before passing the result to AccountManager.Login.
    /// </summary>
    private bool              m_isReceiveStamina = false;
    /// <summary>
    /// Baseline of PlatformManager.LoginFailCount, taken in Awake, so that KakaoLoginUpdate reacts
    /// only to failures that happen after this scene starts.
    /// </summary>
    private int               m_loginFailCount = 0;
    /// <summary>
    /// Reset by LoadRankBanner, set by CallbackLoadComplete, and awaited by RankBannerUpdate.
    /// </summary>
    private bool              m_isRankBannerImgLoaded = false;
    /// <summary>
    /// True while a purchase-validation restore is outstanding. PlayInAppRestore sets it and
    /// PurchaseCompleteCallback clears it.
    /// </summary>
    private bool              m_isPurchaseRestoring = false;
    /// <summary>
    /// True while a payment-info resend is outstanding. PlaySendPaymentInfoRestore sets it and
    /// RestoreSendPaymentCompleteCallback clears it.
    /// </summary>
    private bool              m_isSendPaymentInfoRestoring = false;

    /// <summary>
    /// True only when no step is current and none is queued. NextState clears the current step only
    /// when it is called with an empty queue.
    /// </summary>
    public bool                 IsStateDone
    {
        get
        {
            return m_currentStateInfo == null && m_qStates.Count == 0;
        }
    }

    public static bool          isShowAgreement = false;

    /// <summary>
    /// Initializes the platform services first, because the language code that follows comes from
    /// API.GetLocale when nothing is stored yet.
    /// </summary>
    void Awake()
    {
        // Start of the window that CheckAuthToken measures.
        tokenDateTime = System.DateTime.Now;
        API.Init(false);
        ADAPI.Init();
        FBAPI.Init();
        FireBaseAPI.Init();
        FacebookManager.Init();
        NotificationManager.Init();

        // "none" is the stored value for "no language chosen", and in that case the device locale
        // is used instead.
        string lang = GalleTec.Localization.GetLanguage();
        if (lang == "none")
        {
            lang = API.GetLocale();
        }

        Utilities.DebugLog( "Language is : " + lang );
        GalleTec.Localization.SetLanguage(lang);

        // Maps the language code to the SDK's numeric code. For example, "ja-JP" gives 5 and
        // "zh-TW" gives 1, while any code not listed, such as "fr-FR", falls through to 3, the
        // same value as "en-US".
        int sdkLangStr = 3; // eng
        switch(lang)
        {
        case "zh-TW":
            sdkLangStr = 1;
            break;
        case "zh-CN":
            sdkLangStr = 2;
            break;
        case "en-US":
            sdkLangStr = 3;
            break;
        case "ko-KR":
            sdkLangStr = 4;
            break;
        case "ja-JP":
            sdkLangStr = 5;
            break;
        default:
            sdkLangStr = 3;
            break;
        }
        API.SetSDKLanguage(sdkLangStr);
        // Runs after SetLanguage so that the strings loaded belong to the language just chosen.
        GalleTec.Localization.LoadLanguage();

        // Failures counted before this scene started are folded into the baseline and never
        // trigger the fail popup.
        m_loginFailCount = PlatformManager.Instance.LoginFailCount;

        // This popup stays up until ResourceVersionCheckCallback closes it and swaps in popAB.
        GamePanelManager.Instance.PlayPopup(popLogin);
    }

    void Start () 
    {
        // Plays the background and waits; no server call happens until the start button is
        // clicked.
        bgaPlayer.Play();
        // OnClicked is the only entry point into the startup sequence.
        UIEventListener.Get(start_Button).onClick += OnClicked;
    }

    /// <summary>
    /// Hides the button before starting, so a second click cannot rebuild the queue halfway
    /// through. The queue is then built before NextState, because NextState reads it.
    /// </summary>
    private void OnClicked(GameObject obj) {
        if(obj == start_Button) {
            start_Button.SetActive(false);
            start_Obj.SetActive(false);
            back.SetActive(true);
            InitStateFunction();
            NextState();
        }
    }

    /// <summary>
    /// The last queued step. It does not call NextState, so m_currentStateInfo keeps pointing at
    /// this step while the scene loads.
    /// </summary>
    private void ChangeScene() 
    {
        SceneManager.Instance.ChangeSceneAsync( SceneManager.Scene.Mainmenu );
    }

    private void SetStateText( string text )
    {
    }

    private void InitStateFunction()
    {
        // The order of this queue is a dependency chain. The version check sets the server base
        // URL before any other server call. CheckCountry fills m_country and GalleTecLogin fills
        // m_uid and m_token, and Login sends both. LoadFBFriend fills m_dictKakaoAppFriends, and
        // LoadFriend reads it. Move a step only if nothing later relies on what it sets.
        m_qStates.Clear();
        // VersionCheckStart has no update function; VersionCheckCallback moves the sequence on
        // only when no forced update is needed.
        m_qStates.Enqueue(new StateInfo(VersionCheckStart, null, GalleTec.Localization.GetString("Login", "Title_VersionCheck")));
        // Resource check, rank banner and purchase restore are the only steps with an update
        // function; they advance when a condition checked on each frame becomes true rather than
        // from a callback.
        m_qStates.Enqueue(new StateInfo(ResourceVersionCheckStart, ResourceVersionCheckUpdate, GalleTec.Localization.GetString("Login", "Title_VersionCheck")));
        m_qStates.Enqueue(new StateInfo(CheckCountry, null, GalleTec.Localization.GetString("Login", "title_country")));
        m_qStates.Enqueue(new StateInfo(GalleTecLogin, null, GalleTec.Localization.GetString("Login", "galletec_login")));
        m_qStates.Enqueue(new StateInfo(Login, null, GalleTec.Localization.GetString("Login", "Title_Login")));
        // Steps with an empty label show no progress text.
        m_qStates.Enqueue(new StateInfo(QueryBannerInfo, null, string.Empty));
        m_qStates.Enqueue(new StateInfo(QueryCertificate, null, GalleTec.Localization.GetString("Login", "Title_Login")));
        m_qStates.Enqueue(new StateInfo(FireBaseToken, null, GalleTec.Localization.GetString("Login", "Title_Login")));
        m_qStates.Enqueue(new StateInfo(FBTokenCheck, null, GalleTec.Localization.GetString("Login", "galletec_login")));
        m_qStates.Enqueue(new StateInfo(LoadFBFriend, null, GalleTec.Localization.GetString("Login", "Title_KakaoFriend")));
        m_qStates.Enqueue(new StateInfo(LoadFriend, null, GalleTec.Localization.GetString("Login", "Title_Friend")));
        m_qStates.Enqueue(new StateInfo(ChallengeList, null, GalleTec.Localization.GetString("Login", "Title_RankBanner")));
        m_qStates.Enqueue(new StateInfo(LoadRankBanner, RankBannerUpdate, GalleTec.Localization.GetString("Login", "Title_RankBanner")));
        m_qStates.Enqueue(new StateInfo(InAppRestore, InAppRestoreUpdate, GalleTec.Localization.GetString("Login", "Title_InAppRestore")));
        m_qStates.Enqueue(new StateInfo(CheckTutorial, null, GalleTec.Localization.GetString("Login", "Title_InAppRestore")));
        m_qStates.Enqueue(new StateInfo(CheckMission, null, GalleTec.Localization.GetString("Login", "Title_InAppRestore")));
        m_qStates.Enqueue(new StateInfo(GetRoulette, null, GalleTec.Localization.GetString("Login", "Title_InAppRestore")));
        m_qStates.Enqueue(new StateInfo(CheckMonthCard, null, GalleTec.Localization.GetString("Login", "Title_InAppRestore")));
        m_qStates.Enqueue(new StateInfo(QuerySportRanking, null, GalleTec.Localization.GetString("Login", "Title_RankBanner")));
        m_qStates.Enqueue(new StateInfo(LoadWorldRank, null, GalleTec.Localization.GetString("Login", "Title_RankBanner")));
        m_qStates.Enqueue(new StateInfo(QueryShareReward, null, string.Empty));
        // StartMainMenu only advances, so ChangeScene runs straight after QueryShareReward's
        // callback.
        m_qStates.Enqueue(new StateInfo(StartMainMenu, null, string.Empty));
        m_qStates.Enqueue(new StateInfo(ChangeScene, null, string.Empty));
	}

    /// <summary>
    /// Calls RefreshToken when at least 2.5 minutes have passed since Awake, and advances either
    /// way. For example, 3 minutes elapsed triggers a refresh and 2 minutes does not. tokenDateTime
    /// is not updated here, so once past the threshold every later call refreshes.
    /// </summary>
    private void CheckAuthToken()
    {
        System.TimeSpan timeSpan = System.DateTime.Now.Subtract(tokenDateTime);
        if (timeSpan.TotalMinutes >= 2.5)
        {
            RefreshToken();
        }
        NextState();
    }

    private void RefreshToken() 
    {
        API.RefreshToken();
    }

    /// <summary>
    /// Advances the sequence by one step. On an empty queue it marks nothing as current and
    /// returns, which is what lets IsStateDone become true.
    /// </summary>
    private void NextState()
    {
        if (m_qStates.Count == 0)
        {
            m_currentStateInfo = null;
            return;
        }
        m_currentStateInfo = m_qStates.Dequeue();
        // A start function may call NextState before it returns, for example CheckCountry with a
        // cached country, LoadRankBanner or StartMainMenu. That recursion dequeues later steps
        // first, so the SetStateText below runs after those later steps have already set their
        // text.
        m_currentStateInfo.startFunction();
        SetStateText(m_currentStateInfo.stateText);
    }

    void TitleIntro()
    {
        // Enabling the component lets Unity resume calling its per-frame methods.
        bgaPlayer.enabled = true;
    }

    /// <summary>
    /// Resolves m_country, either from the PlayerPrefs cache (advancing at once) or through a web
    /// lookup that advances from OnCheckCountry.
    /// </summary>
    private void CheckCountry()
    {
        GalleTec.Localization.LoadLanguage();
        
        // Runs on both paths, before any lookup; OnCheckCountry later checks the result against
        // AssetBundleManager's flagBundle.
        AssetBundleManager.Instance.LoadFlagPrep();
        
        // The country is cached under "GalleTec_Country". "UN" is the stored default and means
        // unknown, and only that value triggers the network lookup.
        m_country = PlayerPrefs.GetString("GalleTec_Country", "UN");
        if (m_country != "UN")
        {
            NextState();
        }
        else
        {
            // The lookup advances from OnCheckCountry whether it succeeds or not.
            API.GetAPI("https://geoip.nekudo.com/api/en/short", OnCheckCountry);
        }
    }
    
    /// <summary>
    /// Decodes the response envelope. "code" 1 means success, in which case "info" holds a second
    /// JSON document whose country.code is the value wanted. Any other code stores "UN".
    /// </summary>
    private void OnCheckCountry( string arg )
    {
        Hashtable retDataTable = (Hashtable)GalleTec.MiniJSON.jsonDecode(arg);
        int result = Utilities.LoadInt( retDataTable["code"], 0);
        
        if( result == 1 )
        {
            // "info" arrives as JSON text inside the outer JSON, so it is decoded a second time.
            Hashtable table = (Hashtable)GalleTec.MiniJSON.jsonDecode( Utilities.LoadString( retDataTable["info"], string.Empty ));
            Hashtable countryTable = (Hashtable)table["country"];
            m_country = Utilities.LoadString( countryTable["code"], string.Empty );
        }
        else
        {
            m_country = "UN";
        }
        
        // A code with no entry in flagBundle becomes "UN", so a country the game has no flag for
        // is treated as unknown.
        if (!AssetBundleManager.Instance.flagBundle.Contains(m_country))
        {
            m_country = "UN";
        }
        
        // Once a known code is cached, later runs skip the lookup. LoginCallback overwrites this
        // same key with the server's country later in the sequence.
        PlayerPrefs.SetString("GalleTec_Country", m_country);
        Utilities.DebugLog("Country is : " + m_country);
        NextState();
    }

    private void VersionCheckStart()
    {
        Utilities.DebugLog( "### Title::VersionCheckStart()" );
        // Sends the client version. VersionCheckCallback either prompts for a forced update or
        // sets the base URL and advances.
        CSApi.Instance.VersionCheck(ClientVersion.Version,VersionCheckCallback);
    }

    private void ResourceVersionCheckStart()
    {
        Utilities.DebugLog( "### Title::ResourceVersionCheckStart() : " + Application.persistentDataPath  );
        
        // Sends the local resource version. ResourceVersionCheckCallback may start a patch, and
        // the update function below waits for it to finish.
        CSApi.Instance.ResourceVersionCheck(ResourceManager.Instance.ResourceVersion, ResourceVersionCheckCallback);
    }

    /// <summary>
    /// Does nothing until the response flag is set. After that, it advances once ResourceManager
    /// reports it is no longer patching, and otherwise shows progress: a PatchProcess of 0.42
    /// becomes 42 on the bar.
    /// </summary>
    private void ResourceVersionCheckUpdate()
    {
        if (m_isResourceVersionCheckResponse)
        {
            if (!ResourceManager.Instance.IsPatching)
            {
                NextState();
            }
            else
            {
                popAB.UpdateBar(ResourceManager.Instance.PatchProcess*100f);                
            }
        }
    }

    /// <summary>
    /// Waits each frame for the platform login to finish. On success it copies the platform
    /// identity into the login fields and advances; the stamina flag is the inverse of
    /// IsMessageBlocked.
    /// </summary>
    private void KakaoLoginUpdate()
    {
        if (!PlatformManager.Instance.IsProcessing && PlatformManager.Instance.IsLogin)
        {
            m_uid = PlatformManager.Instance.UID;
            m_name = PlatformManager.Instance.Name;
            m_profileURL = PlatformManager.Instance.ProfileUrl;
            m_isReceiveStamina = !PlatformManager.Instance.IsMessageBlocked;
            
            NextState();
        }

        // Compares against the baseline rather than testing for zero, so each new failure shows
        // exactly one popup. The baseline is raised before the popup opens so the next frame does
        // not show it again.
        if (m_loginFailCount < PlatformManager.Instance.LoginFailCount)
        {
            m_loginFailCount = PlatformManager.Instance.LoginFailCount;
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_KakaoLoginFail"), KakaoLoginFailOk);
        }
    }

    private void LoadKakaoFriendUpdate()
    {
    }

    /// <summary>
    /// Both branches call PlatformLogin, so the result of HasTokens does not change what happens.
    /// </summary>
    private void KakaoLogin()
    {
        if (!PlatformManager.Instance.HasTokens())
        {
            PlatformLogin();
        }
        else
        {
            PlatformLogin();
        }
    }

    /// <summary>
    /// Runs the current step's update function on each frame. The Escape check that follows is
    /// independent of the step.
    /// </summary>
    void Update () 
    {
        if (m_currentStateInfo != null)
        {
            if (m_currentStateInfo.updateFunction != null)
            {
                m_currentStateInfo.updateFunction();
            }
        }
        // Escape opens an exit confirmation whose accept action quits the application and whose
        // second action is null.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GamePanelManager.Instance.message_Panel.isOutGame = true;
            GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"), GalleTec.Localization.GetString("Common", "MessageBox_ExitGame"),
                                                  delegate()
                                                  {
                                                      Application.Quit();
                                                  },
                                                  null);
        }
    }
    
    /// <summary>
    /// Requests the avatar consumption info. OnAvatarConsumeInfo re-sends the request on failure,
    /// so the chain advances only after a success.
    /// </summary>
    private void QueryCertificate()
    {
        CSApi.Instance.AvatarConsumeInfo(OnAvatarConsumeInfo, null);
    }
    
    /// <summary>
    /// A failure calls QueryCertificate again straight away, with no delay and no retry count.
    /// </summary>
    private void OnAvatarConsumeInfo( bool isSuccess, object userData )
    {
        if( isSuccess )
        {
            NextState();
        }
        else
        {
            QueryCertificate();
        }
    }

    // ================================================================================================
	#region FireBase
	// ------------------------------------------------------------------------------------------------
    
    private void FireBaseToken()
    {
        // Reads the current push-token state from FireBaseAPI.
        FireBaseAPI.FirebaseInfo info = FireBaseAPI.GetFirebaseInfo();
        // Registers a listener only when there is no token and no query has run yet. If a query
        // already ran and produced no token, the empty token still goes to CSApi.Firebase on the
        // else branch.
        if (string.IsNullOrEmpty(info.token) && false == info.hasQueried)
        {
            FireBaseAPI.RegisterTokenListener( OnFireBaseToken, null );
        }
        else
        {
            CSApi.Instance.Firebase( info.token, OnFirebase );
        }
    }
    
    private void OnFireBaseToken(bool isSuccess, object userData)
    {
        FireBaseAPI.FirebaseInfo info = FireBaseAPI.GetFirebaseInfo();
        // The message listener is registered only when the push option is on, before the token is
        // checked.
        if( OptionManager.Instance.IsPush ) FireBaseAPI.RegisterMessageListener();

        if (!string.IsNullOrEmpty(info.token))
        {
            CSApi.Instance.Firebase( info.token, OnFirebase );
        }
        else
        {
            // With no token, server registration is skipped and the sequence moves on.
            NextState();
        }
    }
    
    /// <summary>
    /// Advances whatever the server answered, so a failed token registration does not block
    /// startup.
    /// </summary>
    private void OnFirebase( bool _success, int _errorCode, string _responseData )
    {
        NextState();
    }
    
	// ------------------------------------------------------------------------------------------------
	#endregion
	
    // ================================================================================================
	#region GalleTec
	// ------------------------------------------------------------------------------------------------
	
    private void GalleTecLogin()
    {
        // Maps the UI language to the auth service's language code. For example, "ko-KR" gives
        // "kr", and every other code, "en-US" included, gives "eng". This set of codes is separate
        // from the numeric SDK codes chosen in Awake.
        string lanCode = GalleTec.Localization.GetLanguage();
        switch(lanCode)
        {
        case "zh-TW":
            lanCode = "cht";
            break;
        case "zh-CN":
            lanCode = "chs";
            break;
        case "ko-KR":
            lanCode = "kr";
            break;
        case "ja-JP":
            lanCode = "jp";
            break;
        default:
            lanCode = "eng";
            break;
        }
		// The result comes back through OnGalleTecAuth, which reads the account through
		// API.GetUserInfo.
		GalleTec.API.GalleTecAuth(lanCode, OnGalleTecAuth, null);
    }

	private void OnGalleTecAuth(bool isSuccess, object userData)
	{
        // The user info is read on both branches, but only the success branch uses it.
        API.UserInfo info = API.GetUserInfo();
		if (isSuccess)
		{
            retry_Count = 0;
           
            // roleCreate is "1" when the account already has a name and "0" otherwise. It is
            // logged as an event, and "1" also logs a mission event.
            string roleCreate = string.IsNullOrEmpty(info.name) ? "0" : "1";
            API.EventLog("ROLE_CREATE", new string[] { roleCreate } );
            if (roleCreate == "1")
            {
                API.EventLog("MISSION", new string[] { "1", "1", "GoogleLogin" });
            }
            
            m_uid = info.uid;
            // An empty server name is replaced by "Player", which is what Login then sends.
            m_name = string.IsNullOrEmpty(info.name) ? "Player" : info.name;
            m_profileURL = info.avatarURL;
            m_token = info.token;
            // The auth path always grants local stamina permission; LoginCallback still ANDs it
            // with the server's flag.
            m_isReceiveStamina = true;
            
			Utilities.DebugLog("Auth Complete");
			NextState();
		}
		else
		{
            // Retries after one second, up to five times. Trace: the first five failures see
            // counts 0 to 4 and schedule retries, ending at 5; the sixth failure sees 5, resets
            // the count to 0 and shows the prompt.
            if(retry_Count < 5) {
                StartCoroutine(GalleTecLoginRetry(1f));
                retry_Count++;
            } else {
                retry_Count = 0;
                // The prompt's action calls GalleTecLogin, so accepting starts a new round of up
                // to five automatic retries.
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Common", "login_retry"), GalleTecLogin);
            }
		}
	}

    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so Unity stops it if the object is destroyed
    /// during the wait.
    /// </summary>
    IEnumerator GalleTecLoginRetry(float delay) {
        yield return new WaitForSeconds(delay);
        GalleTecLogin();
	}

    /// <summary>
    /// Asks FBAPI to check its login token; OnFBTokenCheck either links the account on the server
    /// or skips the step.
    /// </summary>
    private void FBTokenCheck()
    {
        FBAPI.FBTokenCheck(OnFBTokenCheck, null);
    }
    
    /// <summary>
    /// Runs after Login in the queue, so the m_name and m_profileURL it overwrites were already
    /// sent to AccountManager.Login. OnFBUpdated pushes the new name and avatar into the account
    /// separately.
    /// </summary>
    private void OnFBTokenCheck(bool isSuccess, object userData)
    {
        FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
        API.UserInfo info = API.GetUserInfo();
        
        if (isSuccess)
        {
            m_name = loginInfo.name;
            m_fbid = loginInfo.userID;
            m_profileURL = loginInfo.avatarURL;
            Utilities.DebugLog("FB Login Success");
            
            // Links the FBAPI user to the game account by sending the auth uid, the account token
            // and the FBAPI user id; OnFBUpdated handles the reply.
            CSApi.Instance.LoginFacebook( info.uid, loginInfo.name, loginInfo.avatarURL,  AccountManager.Instance.TOKEN, "com.quaralio.ltsgl.android", loginInfo.userID, OnFBUpdated );
        }
        else
        {
            NextState();
        }
    }
    
    /// <summary>
    /// On success it updates the account's name and avatar from FBAPI and advances. On failure it
    /// shows an error message and does not advance.
    /// </summary>
    private void OnFBUpdated( bool isSuccess, int errorCode, string responseData )
    {
        if( isSuccess )
        {
            FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
            AccountManager.Instance.UpdateAccount( loginInfo.name, loginInfo.avatarURL );
            
            Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );

            if( dictJson.ContainsKey("x07") )
            {
                var list = (List<object>)dictJson["x07"];
                foreach( var json in list )
                {
                    var dictList = (Dictionary<string, object>)json;
                    CommonDefine.GiftItemID type = (CommonDefine.GiftItemID)Convert.ToInt32(dictList["b77"]);
                    int amount = Convert.ToInt32(dictList["a57"]);
                }
            }
            NextState();
        }
        else
        {
            GamePanelManager.Instance.PlayMessage( GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Common", "fb_login_error") );
        }
    }

	// ------------------------------------------------------------------------------------------------
	#endregion

    // ================================================================================================
	#region Platform 
	// ------------------------------------------------------------------------------------------------
    private void PlatformLogin()
    {
        // Clears PlatformManager and installs a fixed guest identity without any network call,
        // then advances.
        PlatformManager.Instance.ClearAll();
        m_uid = "1000001_1000";
        m_name = "Guest1000001_3001";
        m_profileURL = string.Empty;
        m_isReceiveStamina = true;
        NextState();
    }

    private void PlayPopupPanelKakaoLogin()
    {
    }

    /// <summary>
    /// Shows which guest play this would be out of a limit of 5. For example, CurrentCount 2 shows
    /// 3 of 5 with GuestLoginOK as the OK action, while CurrentCount 5 gives 6, which is over the
    /// limit, so the fail popup shows with no action.
    /// </summary>
    private void GuestLogin()
    {
        int currentCount = GuestLoginManager.Instance.CurrentCount + 1;
        int maxCount = 5;
        
        if (currentCount <= maxCount)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_GuestLogin", currentCount, maxCount), GuestLoginOK);        
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_GuestLoginFail"));
        }
    }

    /// <summary>
    /// Asks GuestLoginManager for a game and stops if it returns None. Otherwise it sets the
    /// current game, prepares the equipment, character and game data for guest play, and loads the
    /// game scene directly, outside the state queue.
    /// </summary>
    private void GuestLoginOK()
    {
        CommonDefine.Game game = GuestLoginManager.Instance.PlayGame();
        if (game == CommonDefine.Game.None)
        {
            return;
        }
        
        GameData.Instance.CurrentGame = game;
        EquipmentManager.Instance.PlayGuestGame();
        GameCharacterManager.Instance.PlayGuestGame();
        GameData.Instance.PlayGuestGame();
        
        SceneManager.Instance.ChangeGameSceneAsync();
    }
	// ------------------------------------------------------------------------------------------------
	#endregion

    // ================================================================================================
	#region Account 
	// ------------------------------------------------------------------------------------------------
	private void Login()
	{
        Utilities.DebugLog( "#### Title::Login() : " + m_uid + " | " + m_name + " | " + m_profileURL + " | " + m_country );
		// Sends the identity filled in by GalleTecLogin and the country from CheckCountry.
		// LoginCallback unpacks the reply and advances.
		CSApi.Instance.Login( m_uid, m_name, m_profileURL, m_token, m_country, LoginCallback);
	}

    private void QueryBannerInfo()
    {
        // OnQueryBannerInfo advances whatever the result, so banner data never blocks startup.
        CSApi.Instance.BannerInfo(OnQueryBannerInfo, null);
    }
    
    private void OnQueryBannerInfo( bool isSuccess, object userData )
    {
        NextState();
    }
    
	// ------------------------------------------------------------------------------------------------
	#endregion

    // ================================================================================================
	#region Friend
	// ------------------------------------------------------------------------------------------------

    private void LoadFBFriend()
    {
        // The friend list is read back through FBAPI.GetFBFriendsInfo in OnLoadFBFriend rather
        // than passed to the callback.
        FBAPI.GetFriends( 40, 0, OnLoadFBFriend, null );
    }
    
    private void OnLoadFBFriend( bool isSuccess, object userData )
    {
        if (isSuccess)
        {
            FBAPI.FBFriendsInfo info = FBAPI.GetFBFriendsInfo();
            
            // Cleared first because Dictionary.Add throws on a key already present; a friend id
            // repeated within one response would still throw.
            m_dictKakaoAppFriends.Clear();
            foreach( FBAPI.FBFriends fbFriend in info.gameFriends )
            {
                m_dictKakaoAppFriends.Add( fbFriend.id, new KaKaoFriendInfo( fbFriend.id, fbFriend.name, fbFriend.avatarURL, true ) );
            }
            
            // Friends outside the app go straight to FriendManager and not into
            // m_dictKakaoAppFriends, so LoadFriend never sends their uids to the server.
            PlatformManager.FriendInfo[] appFriendInfos = PlatformManager.Instance.NonAppFriends;            
            foreach (PlatformManager.FriendInfo nonAppFriend in appFriendInfos)
            {
                FriendManager.Instance.AddNonAppFriend(nonAppFriend.uid, nonAppFriend.name, nonAppFriend.profileUrl, !nonAppFriend.isMessageBlocked);
            }
        }
        else 
        {
            // After a failure the dictionary is empty, so LoadFriend sends an empty uid list.
            m_dictKakaoAppFriends.Clear();
        }
        NextState();
    }
    
    // ------------------------------------------------------------------------------------------------

    private void LoadWorldRank()
    {
        // OnQueryCountryRanking parses the reply and advances only on success.
        CSApi.Instance.SportRanking(32, -1, OnQueryCountryRanking);
    }
    
    private void OnQueryCountryRanking( bool isSucess, int errorCode, string responseData )
    {
        if( !isSucess )
        {
            return;
        }
        
        // Cleared only after a successful reply, so a failed request keeps the previous scores.
        RankManager.Instance.ClearCountryRankingScore();
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        
        // Each "x03" entry may carry a "b97" object whose "x27" list holds one row per country.
        // Each row's language code and score are added to RankManager.
        if( dictJson.ContainsKey("x03") )
        {
            var list03 = (List<object>)dictJson["x03"];
            for( int i = 0; i < list03.Count; ++i )
            {
                var dict03 = (Dictionary<string, object>)list03[i];
                int type = Convert.ToInt32(dict03["a34"]);
                
                if (dict03.ContainsKey("b97"))
                {
                    var dict = (Dictionary<string, object>)dict03["b97"];
                    if (dict.ContainsKey("x27"))
                    {
                        var list = (List<object>)dict["x27"];
                        CountryRankingInfo[]    countryRankingInfos = new CountryRankingInfo[ list.Count ];
                        for (int j = 0; j < list.Count; ++j) 
                        {
                            var subDict = (Dictionary<string, object>)list[j];
                            
                            countryRankingInfos[j] = new CountryRankingInfo();
                            countryRankingInfos[j].languageCode = Convert.ToString(subDict["a02"]);
                            countryRankingInfos[j].rank = Convert.ToInt32(subDict["b26"]);
                            countryRankingInfos[j].score = Convert.ToInt32(subDict["a12"]);
                            countryRankingInfos[j].isMyCountry = Convert.ToBoolean(subDict["v20"]);
                            // Only this call hands the row's data to RankManager.
                            RankManager.Instance.AddCountryRankingScore( countryRankingInfos[j].languageCode, countryRankingInfos[j].score );
                        }
                    }
                }
            }
        }
        
        NextState();
    }
    
    private void QuerySportRanking()
    {
        // OnQuerySportRanking parses the reply and advances only on success.
        CSApi.Instance.SportRanking(24, 0, OnQuerySportRanking);
    }
    
    private void OnQuerySportRanking( bool isSucess, int errorCode, string responseData )
    {
        if( !isSucess )
        {
            return;
        }
        
        // Records when the rankings were fetched.
        RankManager.Instance.RankingTimer = Utilities.GetTimestamp(System.DateTime.Now);
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        
        if( dictJson.ContainsKey("b10") )
        {
            // "b10" is seconds from now, turned into an absolute timestamp. For example, 3600
            // gives the timestamp of now plus one hour. "b11" below works the same way for the
            // weekly end.
            int endTimeSec = Convert.ToInt32(dictJson["b10"]);
            RankManager.Instance.RankingEndTime = Utilities.GetTimestamp(System.DateTime.Now.AddSeconds(endTimeSec));
        }
        
        if( dictJson.ContainsKey("b11") )
        {
            int weeklyEndTimeSec = Convert.ToInt32(dictJson["b11"]);
            RankManager.Instance.WeeklyEndTime = Utilities.GetTimestamp(System.DateTime.Now.AddSeconds(weeklyEndTimeSec));
        }
        
        if( dictJson.ContainsKey("x31") )
        {
            var list31 = (List<object>)dictJson["x31"];
            // The player table is cleared only when the new list has entries, so an empty list
            // keeps the previous players. The weekly list below follows the same rule.
            if (list31.Count > 0)
            {
                RankManager.Instance.ClearPlayerInfo();
            }
            
            for (int i = 0; i < list31.Count; ++i) 
            {
                var dict31 = (Dictionary<string, object>)list31[i];
                // The "b34" index, turned into a string, is the key RankManager stores the player
                // under.
                int index = Convert.ToInt32(dict31["b34"]);
                
                PlayerInfo playerInfo = new PlayerInfo();
                playerInfo.name = Convert.ToString(dict31["a67"]);
                playerInfo.profileURL = Convert.ToString(dict31["a66"]);
                playerInfo.languageCode = Convert.ToString(dict31["a02"]);
                RankManager.Instance.UpdatePlayerInfo(index.ToString(), playerInfo);
            }
        }
        
        if( dictJson.ContainsKey("x30") )
        {
            var list30 = (List<object>)dictJson["x30"];
            if (list30.Count > 0)
            {
                RankManager.Instance.ClearWeeklyPlayerInfo();
            }
            
            for (int i = 0; i < list30.Count; ++i) 
            {
                var dict30 = (Dictionary<string, object>)list30[i];
                int index = Convert.ToInt32(dict30["b34"]);
                
                PlayerInfo playerInfo = new PlayerInfo();
                playerInfo.name = Convert.ToString(dict30["a67"]);
                playerInfo.profileURL = Convert.ToString(dict30["a66"]);
                playerInfo.languageCode = Convert.ToString(dict30["a02"]);
                RankManager.Instance.UpdateWeeklyPlayerInfo(index.ToString(), playerInfo);
            }
        }
        
        if( dictJson.ContainsKey("x29") )
        {
            // Unlike the player lists, point info is cleared whenever "x29" is present, even if
            // the list is empty.
            RankManager.Instance.ClearPointInfo();
            
            var list29 = (List<object>)dictJson["x29"];
            for( int i = 0; i < list29.Count; ++i )
            {
                var dict29 = (Dictionary<string, object>)list29[i];
                int index = Convert.ToInt32(dict29["b34"]);
                int point = Convert.ToInt32(dict29["a80"]);
                
                RankManager.Instance.UpdatePointInfo( index, point );
            }
        }
        
        if( dictJson.ContainsKey("x03") )
        {
            var list03 = (List<object>)dictJson["x03"];
            
            // All four ranking tables are cleared together, and only when there is at least one
            // sport entry.
            if( list03.Count > 0 )
            {
                RankManager.Instance.ClearSelfGlobalRankingInfo();
                RankManager.Instance.ClearSelfCountryRankingInfo();
                RankManager.Instance.ClearGlobalRankingInfo();
                RankManager.Instance.ClearCountryRankingInfo();
            }
            
            for( int i = 0; i < list03.Count; ++i )
            {
                var dict03 = (Dictionary<string, object>)list03[i];
                int type = Convert.ToInt32(dict03["a34"]);
                
                // For each sport type, "b98" carries the global self rank and top list and "b99"
                // the country ones. Each writes the player's own row first, then the "x27" ranking
                // rows keyed by the type as a string.
                if (dict03.ContainsKey("b98"))
                {
                    var dict = (Dictionary<string, object>)dict03["b98"];
                    
                    SelfRankingInfo selfRankingInfo = new SelfRankingInfo();
                    selfRankingInfo.rank = Convert.ToInt32(dict["b26"]);
                    selfRankingInfo.percentRank = Convert.ToDouble(dict["b93"]);
                    selfRankingInfo.totalPlayer = Convert.ToInt32(dict["b94"]);
                    selfRankingInfo.score = Convert.ToInt32(dict["a12"]);
                    RankManager.Instance.UpdateSelfGlobalRankingInfo( type.ToString(), selfRankingInfo );
                    
                    if (dict.ContainsKey("x27"))
                    {
                        var list = (List<object>)dict["x27"];
                        RankingInfo[] rankingInfos = new RankingInfo[ list.Count ];
                        for (int j = 0; j < list.Count; ++j) 
                        {
                            var subDict = (Dictionary<string, object>)list[j];
                            
                            rankingInfos[j] = new RankingInfo();
                            rankingInfos[j].index = Convert.ToInt32(subDict["b34"]);
                            rankingInfos[j].rank = Convert.ToInt32(subDict["b26"]);
                            rankingInfos[j].score = Convert.ToInt32(subDict["a12"]);
                            rankingInfos[j].isMyself = Convert.ToBoolean(subDict["v20"]);
                        }
                        
                        RankManager.Instance.UpdateGlobalRankingInfo( type.ToString(), rankingInfos );
                    }
                }
                
                if (dict03.ContainsKey("b99"))
                {
                    var dict = (Dictionary<string, object>)dict03["b99"];
                    
                    SelfRankingInfo selfRankingInfo = new SelfRankingInfo();
                    selfRankingInfo.rank = Convert.ToInt32(dict["b26"]);
                    selfRankingInfo.percentRank = Convert.ToDouble(dict["b93"]);
                    selfRankingInfo.totalPlayer = Convert.ToInt32(dict["b94"]);
                    selfRankingInfo.score = Convert.ToInt32(dict["a12"]);
                    RankManager.Instance.UpdateSelfCountryRankingInfo( type.ToString(), selfRankingInfo );
                    
                    if (dict.ContainsKey("x27"))
                    {
                        var list = (List<object>)dict["x27"];
                        RankingInfo[] rankingInfos = new RankingInfo[ list.Count ];
                        for (int j = 0; j < list.Count; ++j) 
                        {
                            var subDict = (Dictionary<string, object>)list[j];
                            
                            rankingInfos[j] = new RankingInfo();
                            rankingInfos[j].index = Convert.ToInt32(subDict["b34"]);
                            rankingInfos[j].rank = Convert.ToInt32(subDict["b26"]);
                            rankingInfos[j].score = Convert.ToInt32(subDict["a12"]);
                            rankingInfos[j].isMyself = Convert.ToBoolean(subDict["v20"]);
                        }
                        
                        RankManager.Instance.UpdateCountryRankingInfo( type.ToString(), rankingInfos );
                    }
                }
            }
        }

        NextState();
    }
    
    private void QueryShareReward()
    {
        // OnBoastReward stores the remaining count and advances only on success.
        CSApi.Instance.BoastReward(OnBoastReward);
    }

    private void OnBoastReward(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        // "b34" holds the remaining share-reward count, stored on AccountManager.
        int advertisementBonusLeftCnt = Convert.ToInt32(dictJson["b34"]);
        AccountManager.Instance.CurrentShareReward = advertisementBonusLeftCnt;
        
        NextState();
    }

    private void CheckTutorial()
    {
        // OnTutorialInfo advances whatever the result; GetRoulette and CheckMonthCard below follow
        // the same pattern.
        CSApi.Instance.TutorialInfo(OnTutorialInfo, null);
    }
    
    private void OnTutorialInfo( bool isSuccess, object userData )
    {
        NextState();
    }

    private void GetRoulette()
    {
        CSApi.Instance.GetRoulette(OnGetRoulette, null);
    }

    private void OnGetRoulette( bool isSuccess, object userData )
    {
        NextState();
    }

    private void CheckMonthCard()
    {
        CSApi.Instance.MonthCardInfo(OnMonthCardInfo, null);
    }

    private void OnMonthCardInfo( bool isSuccess, object userData )
    {
        NextState();
    }

    private void CheckMission()
    {
        // OnCheckMission looks through the daily tasks once the request completes.
        CSApi.Instance.DailyTasksInfo(OnCheckMission, null );
    }
    private void OnCheckMission(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            foreach (CSApi.Task t in CSApi.Instance.GetDailyTaskInfo().mTask)
            {
                int index =  t.missionID;
                // Only mission 63 is checked. A toast shows when its reward has not been taken and
                // the game friend count has reached the task's complete_Point.
                if (index == 63)
                {
                    if (t.isReceive == 0 && FriendManager.Instance.GetGameFriendCount() >= t.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                }
            }
        }
        // Advances on failure as well.
        NextState();
    }

    /// <summary>
    /// Fills the friend data with generated test entries instead of a platform list, then advances.
    /// </summary>
    private void LoadKakaoFriend()
    {
        m_dictKakaoAppFriends.Clear();
        for (int i = 0; i < 100; ++i)
        {
            // The "{0:000}" format pads to three digits, so i = 0 gives "unityeditor_001" and i =
            // 99 gives "unityeditor_100".
            string uid = string.Format("unityeditor_{0:000}", (i+1));
            m_dictKakaoAppFriends.Add(uid, new KaKaoFriendInfo(uid, uid, string.Empty, true));
        }
        
        for (int i = 0; i < 100; ++i)
        {
            string uid = string.Format("unityeditor_noapp_{0:000}", (i+1));
            FriendManager.Instance.AddNonAppFriend(uid, uid, string.Empty, true);
        }
        
        // These eight keys do not collide with the generated ones; a repeated key here would make
        // Dictionary.Add throw.
        m_dictKakaoAppFriends.Add("10000000000000001", new KaKaoFriendInfo("10000000000000001", "TestFriend01", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000002", new KaKaoFriendInfo("10000000000000002", "TestFriend02", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000003", new KaKaoFriendInfo("10000000000000003", "TestFriend03", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000004", new KaKaoFriendInfo("10000000000000004", "TestFriend04", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000005", new KaKaoFriendInfo("10000000000000005", "TestFriend05", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000006", new KaKaoFriendInfo("10000000000000006", "TestFriend06", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000007", new KaKaoFriendInfo("10000000000000007", "TestFriend07", string.Empty, true));
        m_dictKakaoAppFriends.Add("10000000000000008", new KaKaoFriendInfo("10000000000000008", "TestFriend08", string.Empty, true));
        
        NextState();
    }

    /// <summary>
    /// Copies the friend keys into an array in dictionary enumeration order and asks the server for
    /// their game data. LoadFriendCompleteCallback advances.
    /// </summary>
    private void LoadFriend()
    {
        string[] arrUidFriend = new string[m_dictKakaoAppFriends.Count];
        int index = 0;
        foreach(var pair in m_dictKakaoAppFriends)
        {
            arrUidFriend[index] = pair.Key;
            index++;
        }
        
        CSApi.Instance.LoadFriendInfo(arrUidFriend, LoadFriendCompleteCallback);
    }
    
    private void LoadRankBanner()
    {
        // Resets the flag and advances at once, so the sequence does not wait for the banner image
        // here.
        m_isRankBannerImgLoaded = false;
        NextState();        
    }
    
    private void RankBannerUpdate()
    {
        // Advances once CallbackLoadComplete has reported the banner as handled.
        if (m_isRankBannerImgLoaded)
        {
            NextState();
        }
    }

    /// <summary>
    /// Starts both purchase-restore loops. InAppRestoreUpdate then waits each frame until both are
    /// finished.
    /// </summary>
    private void InAppRestore()
    {
        // The handlers are attached before either restore starts, so a completion raised at any
        // point after the start is caught.
        InAppManager.PurchaseCompleteEvent += PurchaseCompleteCallback;
        InAppManager.RestoreSendPaymentCompleteEvent += RestoreSendPaymentCompleteCallback;
        // Both flags are reset, and each Play method sets its flag only when there is failed data
        // to restore. With nothing pending, the next Update advances straight away.
        m_isPurchaseRestoring = false;
        m_isSendPaymentInfoRestoring = false;
        
        PlayInAppRestore();
        PlaySendPaymentInfoRestore();
    }
    
    private void InAppRestoreUpdate()
    {
        // Advances only when no request is outstanding and InAppManager reports no failed
        // validation and no failed payment-info data left.
        if (!m_isPurchaseRestoring && !InAppManager.Instance.isValidationFaileData() && 
            !m_isSendPaymentInfoRestoring && !InAppManager.Instance.isSendPaymentInfoFaileData())
        {
            // The events are static, so the handlers are removed before moving on; otherwise later
            // purchases would still call into this object.
            InAppManager.PurchaseCompleteEvent -= PurchaseCompleteCallback;
            InAppManager.RestoreSendPaymentCompleteEvent -= RestoreSendPaymentCompleteCallback;
            
            NextState();
        }
    }
    
    /// <summary>
    /// Starts a restore only while failed validation data exists. PurchaseCompleteCallback calls
    /// this again, which keeps the loop going until InAppManager reports nothing left.
    /// </summary>
    private void PlayInAppRestore()
    {
        if( InAppManager.Instance.isValidationFaileData() )
        {
            InAppManager.Instance.RestoreConsumProduct();
            m_isPurchaseRestoring = true;
        }
    }
    
    /// <summary>
    /// Same loop for the payment-info resend, driven by RestoreSendPaymentCompleteCallback.
    /// </summary>
    private void PlaySendPaymentInfoRestore()
    {
        if (InAppManager.Instance.isSendPaymentInfoFaileData())
        {
            InAppManager.Instance.RestoreSendPaymentInfo();
            m_isSendPaymentInfoRestoring = true;
        }
    }

    private void StartMainMenu()
    {
        // A placeholder step that only advances, to ChangeScene.
        NextState();
    }
	// ------------------------------------------------------------------------------------------------
	#endregion
	
    // ================================================================================================
	#region Result
	// ------------------------------------------------------------------------------------------------
    private void PurchaseCompleteCallback( bool isSuccess, int errorCode, string responseData )
    {
        // On success it applies the cash balance from "a75" and the purchase count from "b81".
        if( isSuccess )
        {
            Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
            int pcash = Convert.ToInt32(dictJson["a75"]);
            int buycash = Convert.ToInt32(dictJson["b81"]);
            
            AccountManager.Instance.SetCash( pcash );
            AccountManager.Instance.SetBuyCashCount( buycash );
        }
        
        // The flag is cleared and the next restore attempted whether or not this one succeeded.
        m_isPurchaseRestoring = false;
        PlayInAppRestore();
    }

    private void RestoreSendPaymentCompleteCallback( string responseData )
    {
        // Clears the outstanding flag and tries the next resend; the response text is not read.
        m_isSendPaymentInfoRestoring = false;
        PlaySendPaymentInfoRestore();
    }
    
	#endregion

    // ================================================================================================
	#region Callbacks
	// ------------------------------------------------------------------------------------------------

	private void NoticeListCheckCallback(WWWManager.WWWObject wwwObject)
	{
		// Rebuilds the notice queue: the fixed page is queued first, then the server's notices in
		// order.
		m_qNoticeUrl.Clear();
        
        // 최초 랭킹 안내창
        m_qNoticeUrl.Enqueue("http://203.0.113.10:8088/web/LTS_INGAME/rank.html#");
		
		// Server notices are added only on a successful download; a failure leaves just the fixed
		// page.
		if (WWWManager.IsSuccessWWWObject(wwwObject))
		{
            Utilities.DebugLog( wwwObject.www.text );
            Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( wwwObject.www.text);
            if (dictJson.ContainsKey("notice"))
            {
                List<object> noticeList = (List<object>)dictJson["notice"];
                foreach( object notice in noticeList )
                {
                    // Each notice entry is cast to string, so a non-string entry throws
                    // InvalidCastException.
                    string noticeStr = (string)notice;
                    m_qNoticeUrl.Enqueue(noticeStr);
                }
            }
		}
		
		if (m_qNoticeUrl.Count == 0)
		{
			m_qNoticeUrl.Enqueue("http://ReserveNoticePage/");
		}
		NextState();
	}

    private void VersionCheckCallback(bool isSuccess, int errorCode, string responseData)
    {
        Utilities.DebugLog("### Title::VersionCheckCallback() : " + isSuccess + " |" + errorCode + " | " + responseData);
        // Error code 6 is treated like success and its response is parsed. Any other failure
        // returns without advancing.
        if (!isSuccess && errorCode != 6)
        {
            return;
        }
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        bool isForceUpdate = Convert.ToBoolean(dictJson["v24"]);
        // "a64" is the base URL for later server calls. A missing key passes an empty string to
        // SetBaseUrl.
        string baseURL = dictJson.ContainsKey("a64") ? Convert.ToString(dictJson["a64"]) : string.Empty;
        string storeURL = dictJson.ContainsKey("c12") ? Convert.ToString(dictJson["c12"]) : string.Empty;

        // A forced update shows a prompt whose first action opens the "c12" store link and whose
        // second quits. The sequence does not advance on this path.
        if (isForceUpdate)
        {
            string message = GalleTec.Localization.GetString( "Login", "force_update" );
            GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), message, 
                                                  delegate
            {
                API.OpenStore(storeURL);
            },
                                                  delegate
            {
                Application.Quit();
            });
        }
        else
        {
            // The base URL is set before NextState so that every later step's request goes to the
            // URL returned here.
            CSApi.Instance.SetBaseUrl(baseURL);
            NextState();
        }
    }
    
    private void ResourceVersionCheckCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Same rule as the version check: error code 6 is handled like success.
        if (!isSuccess && errorCode != 6)
        {
            return;
        }
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        
        // A patch starts only when "a65" gives the target version and "x09" lists at least one
        // entry.
        if( dictJson.ContainsKey("a65") )
        {
            int version = Convert.ToInt32(dictJson["a65"]);
            
            if( dictJson.ContainsKey("x09") )
            {
                var list = (List<object>)dictJson["x09"];
                
                if( list.Count > 0 )
                {
                    string[] strArr = new string[list.Count];
                    for( int i = 0; i < strArr.Length; ++i )
                    {
                        strArr[i] = Convert.ToString( list[i] );
                    }
                    
                    ResourceManager.Instance.ProcessPatch( version, strArr );
                }
            }
        }
        
        // The login popup gives way to the patch progress popup, which opens only while
        // PatchProcess is below 1.
        GamePanelManager.Instance.ClosePopup(popLogin);
        if (ResourceManager.Instance.PatchProcess < 1) {
            GamePanelManager.Instance.PlayPopup(popAB);
        }
        // Set last, so the update function starts checking patch progress only after any patch has
        // been handed to ResourceManager.
        m_isResourceVersionCheckResponse = true;
    }

    private void LoginCallback(bool isSuccess, int errorCode, string responseData)
	{
        // Only a successful login reply is unpacked.
        if( !isSuccess )
        {
            return;
        }

        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        
        // Stored in the static field so it stays readable after the scene change.
        IsFirstBuyIAP = Convert.ToBoolean(dictJson["v26"]);
        
        // The block that follows copies server-tuned game constants into the static
        // CommonDefine.ContentsDefine. Each key is read with the indexer, so a missing key throws
        // KeyNotFoundException.
        CommonDefine.ContentsDefine.i32StaminaRecoverySec = Convert.ToInt32(dictJson["w01"]);
        CommonDefine.ContentsDefine.i32SendStaminaDelayTime = Convert.ToInt32(dictJson["w02"]);
        
        CommonDefine.ContentsDefine.btBuyEquip_DefaultLev = Convert.ToInt32(dictJson["w07"]);
        CommonDefine.ContentsDefine.btBuyChar_DefaultLev = Convert.ToInt32(dictJson["w08"]);
        CommonDefine.ContentsDefine.i32EquipDurabilityMax = Convert.ToInt32(dictJson["w09"]);
        CommonDefine.ContentsDefine.i32EquipRepairGameMoney = Convert.ToInt32(dictJson["w10"]);
        
        CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost = Convert.ToInt32(dictJson["w11"]);
        
        CommonDefine.ContentsDefine.i32GiftPoint_Recommend = Convert.ToInt32(dictJson["w12"]);
        CommonDefine.ContentsDefine.i32GiftPoint_Boast = Convert.ToInt32(dictJson["w13"]);
        CommonDefine.ContentsDefine.i32GiftPoint_SendStamina = Convert.ToInt32(dictJson["w14"]);
        CommonDefine.ContentsDefine.i32GiftPoint_EashSportsPlay = Convert.ToInt32(dictJson["w15"]);
        
        CommonDefine.ContentsDefine.btDailyLimitCnt_Recommend = Convert.ToInt32(dictJson["w16"]);
        CommonDefine.ContentsDefine.btDailyLimitCnt_Boast = Convert.ToInt32(dictJson["w17"]);
        CommonDefine.ContentsDefine.btDailyLimitCnt_SendStamina = Convert.ToInt32(dictJson["w18"]);
        CommonDefine.ContentsDefine.btDailyLimitCnt_EashSportsPlay = Convert.ToInt32(dictJson["w19"]);
        
        CommonDefine.ContentsDefine.i32SpendGiftPointForReward = Convert.ToInt32(dictJson["w20"]);
        CommonDefine.ContentsDefine.i32RecommendDefaultStaminaCnt = Convert.ToInt32(dictJson["w21"]);
        CommonDefine.ContentsDefine.i32RecommendBonusStaminaCnt = Convert.ToInt32(dictJson["w22"]);
        CommonDefine.ContentsDefine.i32RecommendBonusFriendCnt = Convert.ToInt32(dictJson["w23"]);
        
        CommonDefine.ContentsDefine.i32RecommendBonusFriendCnt = Convert.ToInt32(dictJson["w25"]);
        
        CommonDefine.ContentsDefine.i32SocialPetExp_Recommend = Convert.ToInt32(dictJson["w26"]);
        CommonDefine.ContentsDefine.i32SocialPetExp_Boast = Convert.ToInt32(dictJson["w27"]);
        CommonDefine.ContentsDefine.i32SocialPetExp_SendStamina = Convert.ToInt32(dictJson["w28"]);
        
        CommonDefine.ContentsDefine.i32SelectGiftPointBoxMaxCnt = Convert.ToInt32(dictJson["w29"]);
        
        CommonDefine.ContentsDefine.i32SummonMercenaryPoint = Convert.ToInt32(dictJson["w30"]);
        CommonDefine.ContentsDefine.i32MercenaryCoolTime = Convert.ToInt32(dictJson["w31"]);
        
        CommonDefine.ContentsDefine.i16DefaultStaminaCnt = Convert.ToInt32(dictJson["w32"]);
        CommonDefine.ContentsDefine.i16MaxStaminaCnt = Convert.ToInt32(dictJson["w33"]);
        
        CommonDefine.ContentsDefine.i32FinalMatchItemGameMoney = Convert.ToInt32(dictJson["w34"]);
        CommonDefine.ContentsDefine.i32FinalMatchItemCash = Convert.ToInt32(dictJson["w35"]);

        CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank1 = (CommonDefine.GiftItemID) Convert.ToInt32(dictJson["w38"]);
        CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank1 = Convert.ToInt32(dictJson["w39"]);
        
        CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank2 = (CommonDefine.GiftItemID) Convert.ToInt32(dictJson["w40"]);
        CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank2 = Convert.ToInt32(dictJson["w41"]);
        
        CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank3 = (CommonDefine.GiftItemID) Convert.ToInt32(dictJson["w42"]);
        CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank3 = Convert.ToInt32(dictJson["w43"]);
        
        CommonDefine.ContentsDefine.i32ChallengeWinRewardGameMoney = Convert.ToInt32(dictJson["w48"]);
        CommonDefine.ContentsDefine.i32ReChallengeRewardGameMoney = Convert.ToInt32(dictJson["w49"]);

        CommonDefine.ContentsDefine.gacha_Char_Normal_1_CostType = (CommonDefine.CostType) Convert.ToInt32(dictJson["w44"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Normal_1_Cost = Convert.ToInt32(dictJson["w45"]);
        CommonDefine.ContentsDefine.gacha_Char_Special_1_CostType = (CommonDefine.CostType) Convert.ToInt32(dictJson["w46"]);
        CommonDefine.ContentsDefine.i32Gacha_Char_Special_1_Cost = Convert.ToInt32(dictJson["w47"]);
        
        // "TOK" and "v05" go straight to AccountManager.Login below.
        int tok = Convert.ToInt32(dictJson["TOK"]);
        bool    loginFlag = Convert.ToBoolean(dictJson["v05"]);
		// "a03" equal to 0 marks a first login. Only then are the starting amounts "b45" and "b46"
		// read, with "b47" optional and 0 when absent.
		bool isFirstLogin = Convert.ToInt32(dictJson["a03"]) == 0;

        if (isFirstLogin)
        {
            int gameMoneyAmount = Convert.ToInt32(dictJson["b45"]);
            int cashAmount = Convert.ToInt32(dictJson["b46"]);
            int avatarTicketAmount = dictJson.ContainsKey("b47") ? Convert.ToInt32(dictJson["b47"]) : 0;
            AccountManager.Instance.SetFirstLoginInfo(gameMoneyAmount, cashAmount, avatarTicketAmount);
        }
        
        float licencePoint = (float)Convert.ToDouble(dictJson["a87"]);
        int qualificationLv = Convert.ToInt32(dictJson["a85"]);
        int currentStamina = Convert.ToInt32(dictJson["a06"]);
        int maxStamina = Convert.ToInt32(dictJson["a07"]);
        float remainStaminaTime = (float)Convert.ToDouble(dictJson["a08"]);
        // The two flags use opposite conventions: "v04" equal to 1 means stamina may be received,
        // while "a33" equal to 0 means in-game chat is available.
        var isReceiveStamina = Convert.ToInt32(dictJson["v04"]) == 1;
        var isInGameChatAvailable = Convert.ToInt32(dictJson["a33"]) == 0;
        int stadiumPoint = Convert.ToInt32(dictJson["a09"]);
        int stadiumPlayCnt = Convert.ToInt32(dictJson["a10"]);
        float randomBuffTime = (float)Convert.ToDouble(dictJson["a12"]);
        float randomBuffTimeItem = (float)Convert.ToDouble(dictJson["a13"]);
        int x2CoinMatchCnt = Convert.ToInt32(dictJson["a18"]);
        int x2BaseScoreMatchCnt = Convert.ToInt32(dictJson["a19"]);
        int equipPreventMatchCnt = Convert.ToInt32(dictJson["a20"]);
        int lastPlayedCharID = Convert.ToInt32(dictJson["a94"]);
        int weeklyTournamentRemainTime = Convert.ToInt32(dictJson["w06"]);
        float limitedTimeEquipEndTimer = (float)Convert.ToDouble(dictJson["w04"]);
        ConsumeItemManager.ConsumeItemType giveSuperItemType = (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dictJson["a71"]);
        ConsumeItemManager.ConsumeItemType giveSuperItemType2 = (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dictJson["a72"]);
        int saleItemChaSettingCnt = Convert.ToInt32(dictJson["a73"]);
        int allyChapterID = Convert.ToInt32(dictJson["b06"]);
        float allyCoolTimeRemain = (float)Convert.ToDouble(dictJson["b07"]);
        int prevent_Lev_Down_Itm_Cnt = Convert.ToInt32(dictJson["b24"]);
        int prevent_Up_Itm_Cnt = Convert.ToInt32(dictJson["b25"]);
        int allyTicket = Convert.ToInt32(dictJson["a26"]);
        int ticketRemainCnt = Convert.ToInt32(dictJson["a22"]);
        float extraEquipPryAmp = (float)Convert.ToDouble(dictJson["a90"]);
        int lastScoutGameID = Convert.ToInt32(dictJson["a86"]);
        int lastScoutCharID = Convert.ToInt32(dictJson["a88"]);
        int dynamite = Convert.ToInt32(dictJson["b84"]);
        bool isBanMatchAvailable = Convert.ToBoolean(dictJson["v07"]);
        bool isBanMatchHelperUse = Convert.ToBoolean(dictJson["v08"]);
        int randomBuffItemId = Convert.ToInt32(dictJson["b49"]);
        CommonDefine.Game randomBuffItemGame = (CommonDefine.Game)Convert.ToInt32(dictJson["b48"]);
        int bigItemMatchCnt = Convert.ToInt32(dictJson["b50"]);
        int avatarChangeCardID = Convert.ToInt32(dictJson["b51"]);
        int equipRepairTicket = Convert.ToInt32(dictJson["b52"]);
        bool isCharacterShareCnt = Convert.ToBoolean(dictJson["v11"]);
        bool isEventItem = Convert.ToBoolean(dictJson["v13"]);
        int eventCount = Convert.ToInt32(dictJson["b71"]);
        int cash = Convert.ToInt32(dictJson["b81"]);
        bool isOpenLessLevReward = Convert.ToBoolean(dictJson["v16"]);
        
        // Country
        string country = Convert.ToString(dictJson["a02"]);
        // Overwrites the country cache written by OnCheckCountry with the server's value for the
        // next run.
        PlayerPrefs.SetString("GalleTec_Country", country);
        
        // 초대보상
        if (dictJson.ContainsKey("x32"))
        {
            var list = (List<object>)dictJson["x32"];
            CSApi.InviteReward[]    inviteRewards = new CSApi.InviteReward[ list.Count ];
            AccountManager.InviteReward[]   accountInviteRewards = new AccountManager.InviteReward[ list.Count ];
            for( int i = 0; i < list.Count; ++i )
            {
                Dictionary<string, object> subDict = (Dictionary<string, object>)list[i];
                
                inviteRewards[i] = new CSApi.InviteReward();
                inviteRewards[i].target = Utilities.LoadInt(subDict["FriendCnt"], 0);
                // Each reward kind missing from the row is stored as -1 so that it can be told
                // apart from a real zero.
                inviteRewards[i].gameMoney = subDict.ContainsKey("GameMoney") ? Utilities.LoadInt(subDict["GameMoney"], 0) : -1;
                inviteRewards[i].cash = subDict.ContainsKey("Cash") ? Utilities.LoadInt(subDict["Cash"], 0) : -1;
                inviteRewards[i].avatarTicket = subDict.ContainsKey("AvatarTicket") ? Utilities.LoadInt(subDict["AvatarTicket"], 0) : -1;
                inviteRewards[i].equipQuality = subDict.ContainsKey("EquipQuality") ? Utilities.LoadInt(subDict["EquipQuality"], 0) : -1;
                // The older invite pop-up reads AccountManager's rows: a kind the row lacks, and the stamina no login row carries, show as 0.
                accountInviteRewards[i] = new AccountManager.InviteReward(inviteRewards[i].target, Math.Max(inviteRewards[i].cash, 0), Math.Max(inviteRewards[i].gameMoney, 0), 0);
            }
            
            CSApi.Instance.SetInviteRewardInfo(inviteRewards);
            AccountManager.Instance.SetInviteReward(accountInviteRewards);
        }
        
        // Sports별 out game mode 활성 여부
        if (dictJson.ContainsKey("x26"))
        {
            // Maps each sport id to whether its out-game mode is on. A repeated "b34" id makes
            // Dictionary.Add throw. An icon-loading coroutine then starts on this object for each
            // sport.
            var list = (List<object>)dictJson["x26"];
            
            Dictionary<string, bool> dictSportsData = new Dictionary<string, bool>();
            foreach (var json in list)
            {
                var data = (Dictionary<string, object>)json;
                string sportsID = Convert.ToString(data["b34"]);
                bool isOutGameAvailable = Convert.ToBoolean(data["v19"]);
                dictSportsData.Add(sportsID, isOutGameAvailable);
            }
            
            AccountManager.Instance.SetSportsData(dictSportsData);
            
            foreach (var pair in dictSportsData)
            {
                StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(null, pair.Key, null));
            }
        }
        
        // 튜토리얼 정보
        if (dictJson.ContainsKey("c05"))
        {
            // The tutorial list is a comma-separated string. For example, "1,4,9" calls
            // SetTutorial with 1, 4 and 9 in that order.
            string tutorial = Convert.ToString(dictJson["c05"]);
            string[] tutorialArray = tutorial.Split(new char[]{','});
            for (int i = 0; i < tutorialArray.Length; ++i) {
                AccountManager.Instance.SetTutorial(Utilities.LoadInt(tutorialArray[i], 0));
            }
        }
        
        // 게임 사용자 연령 확인
        if (dictJson.ContainsKey("v22"))
        {
            AccountManager.Instance.IsCensorship = Convert.ToBoolean(dictJson["v22"]);
        }
        
        // 심사계정
        if (dictJson.ContainsKey("v25"))
        {
            AccountManager.Instance.IsReview = Convert.ToBoolean(dictJson["v25"]);
        }
        
        // Identity
        if (dictJson.ContainsKey("c13"))
        {
            AccountManager.Instance.BillingIdentity = Convert.ToString(dictJson["c13"]);
        }
        
        if (dictJson.ContainsKey("x34"))
        {
            // Cleared first so the rows from this reply replace any earlier ones.
            AccountManager.Instance.ClearShareReward();
            var shareRewardData = (List<object>)dictJson["x34"];
            foreach (var json in shareRewardData)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)json;
                int index = Convert.ToInt32(data["b34"]);
                int minFriendNum = Convert.ToInt32(data["b22"]);
                
                int gold = Convert.ToInt32(data["a57"]);
                
                AccountManager.ShareReward shareReward = new AccountManager.ShareReward(index, minFriendNum, gold);
                AccountManager.Instance.AddShareReward(shareReward);
            }
        }
        
        if (dictJson.ContainsKey("x24"))
        {
            var resultDateList = (List<object>)dictJson["x24"];
            foreach (var callbackJson in resultDateList)
            {
                Dictionary<string, object> callbackData = (Dictionary<string, object>)callbackJson;
                // Each "x24" row becomes one challenge mission added to ChallengeManager, with no
                // clearing beforehand.
                int type = Convert.ToInt32(callbackData["b74"]);
                CommonDefine.ChallengeMissionGrade grade = (CommonDefine.ChallengeMissionGrade)Convert.ToInt32(callbackData["a41"]);
                CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(callbackData["a39"]);
                string condition = Convert.ToString(callbackData["b75"]);
                int targetCount = Convert.ToInt32(callbackData["a40"]);
                int curCount = Convert.ToInt32(callbackData["b76"]);
                CommonDefine.GiftItemID rewardID = (CommonDefine.GiftItemID)Convert.ToInt32(callbackData["b77"]);
                int rewardAmount = Convert.ToInt32(callbackData["b78"]);
                CommonDefine.ChallengeMissionState state = (CommonDefine.ChallengeMissionState)Convert.ToInt32(callbackData["b79"]);
                int intervalDay = Convert.ToInt32(callbackData["b80"]);
                
                ChallengeManager.Instance.AddMissionChallengeInfo(type, game, grade, targetCount, curCount, condition, intervalDay, rewardID, rewardAmount, state);
            }
        }
        
        if (dictJson.ContainsKey("c06"))
        {
            int balloonCurrency = Convert.ToInt32(dictJson["c06"]);
            AccountManager.Instance.SetRankCurrency(balloonCurrency);
        }
        
        //상자정보
        if (dictJson.ContainsKey("x35"))
        {
            // Each "x35" row becomes a chest. A "GetGiftBoxType" of 1 puts it in the regular list,
            // and any other value, 0 from a missing value included, puts it in the special list.
            var list = (List<object>)dictJson["x35"];
            CSApi.ChestInfo chestInfo = new CSApi.ChestInfo();
            var chests = new List<CSApi.Chest>();
            var specialChests = new List<CSApi.Chest>();
            for( int i = 0; i < list.Count; ++i ) {
                var subDict = (Dictionary<string, object>)list[i];
                
                CSApi.Chest chest = new CSApi.Chest();
                chest.index = Convert.ToInt32(subDict["c15"]);
                chest.id = Convert.ToInt32(subDict["c14"]);
                chest.spriteID = Convert.ToString(subDict["c16"]);                
                chest.name = Convert.ToString(subDict["c17"]);
                chest.quality = Convert.ToInt32(subDict["c18"]);
                chest.remainTime = Utilities.LoadInt( subDict["c19"], 0 );
                chest.isOpening = Convert.ToBoolean(subDict["v27"]);
                chest.isReady = Convert.ToBoolean(subDict["v28"]);
                chest.coinMinAmount = Utilities.LoadInt(subDict["CoinMinimumAmount"], 0);
                chest.charItemMinAmount = Utilities.LoadInt(subDict["CharItemMinimumAmount"], 0);
                chest.equipMinAmount = Utilities.LoadInt(subDict["EquipMinimumAmount"], 0);
                chest.itemIcon_1 = Utilities.LoadString(subDict["ItemIcon_1"], string.Empty);
                chest.itemIcon_2 = Utilities.LoadString(subDict["ItemIcon_2"], string.Empty);
                chest.itemIcon_3 = Utilities.LoadString(subDict["ItemIcon_3"], string.Empty);
                chest.itemAmount_1 = Utilities.LoadInt(subDict["ItemAmount_1"], 0);
                chest.itemAmount_2 = Utilities.LoadInt(subDict["ItemAmount_2"], 0);
                chest.itemAmount_3 = Utilities.LoadInt(subDict["ItemAmount_3"], 0);
                chest.adTime = Utilities.LoadInt(subDict["AdvertisementBonus"], 0);
                chest.unlockTime = Utilities.LoadInt(subDict["GiftboxUnLockTime"], 0);
                chest.cost = Utilities.LoadInt(subDict["PurchaseCash"], 0);
                chest.openID = Utilities.LoadInt(subDict["OpenID"], 0);
                int type = Utilities.LoadInt(subDict["GetGiftBoxType"], 0);
                if( type == 1 ) {
                    chests.Add( chest );
                } else {
                    specialChests.Add( chest );
                }
            }
            
            chestInfo.chests = chests.ToArray();
            chestInfo.specialChests = specialChests.ToArray();
            
            CSApi.Instance.SetChestInfo(chestInfo);
        }
        
        // 캐릭터 정보
        if (dictJson.ContainsKey("x36"))
        {
            // "x36" holds one row per character per grade. The first row for a "c22" id builds the
            // character and its sport skills, and every row, that first one included, adds a
            // four-slot skill set under its "GradeID".
            var list = (List<object>)dictJson["x36"];
            Dictionary<int, CSApi.Character> dictChar = new Dictionary<int, CSApi.Character>();
            for( int i = 0; i < list.Count; ++i ) {
                var subDict = (Dictionary<string, object>)list[i];
                
                int charId = Utilities.LoadInt( subDict["c22"], 0 );
                if( !dictChar.ContainsKey(charId) )
                {
                    CSApi.Character character = new CSApi.Character();
                    character.id = Convert.ToInt32(subDict["c22"]);
                    character.name = Convert.ToString(subDict["c23"]);
                    character.story = Convert.ToString(subDict["c24"]);
                    character.isUnlocked = Convert.ToBoolean(subDict["v31"]);
                    if (character.isUnlocked)
                    {
                        character.rank = Convert.ToInt32(subDict["c39"]);
                        character.exp = Convert.ToInt32(subDict["c40"]);
                        character.nextRank = Convert.ToInt32(subDict["c41"]);
                        character.nextExp = Convert.ToInt32(subDict["c42"]);
                        character.isMaxRank = Convert.ToBoolean(subDict["v32"]);
                    }
                    
                    character.sportSkills = new Dictionary<int, CSApi.SportSkill>();
                    
                    if (subDict.ContainsKey("x37"))
                    {
                        var characterSportSkillData = (List<object>)subDict["x37"];
                        for (int j = 0; j < characterSportSkillData.Count; ++j)
                        {
                            Dictionary<string, object> skillJson = (Dictionary<string, object>)characterSportSkillData[j];
                            int type = Convert.ToInt32(skillJson["c33"]);
                            int skillType = Utilities.LoadInt(skillJson["SkillType"], 0);
                            int rTierLock = (Convert.ToInt32(skillJson["c34"]));
                            int costSpecial = (Utilities.LoadInt(skillJson["c35"], 0));
                            int costNormal = (Utilities.LoadInt(skillJson["c36"], 0));
                            int level = (Convert.ToInt32(skillJson["c37"]));
                            int score = (Convert.ToInt32(skillJson["c38"]));
                            bool isLocked = Convert.ToBoolean(skillJson["v29"]);
                            int avatarUsing = Utilities.LoadInt(skillJson["AvatarUsing"], 0);
                            
                            CSApi.SportSkill sportSkill = new CSApi.SportSkill( type, skillType, rTierLock, costSpecial, costNormal, level, score, isLocked, avatarUsing );
                            character.sportSkills.Add(type, sportSkill);
                            
                            // avatarUsing 2 marks the last used character, which is also current
                            // for that sport, the lobby's current game. 1 marks current only.
                            if( avatarUsing == 2 ) {
                                // "AvatarUsing" comes from each sport skill row, so the character
                                // is recorded per sport type, and a 2 also sets the lobby's
                                // current game to that sport.
                                CSApi.Instance.GetCurrentInfo().lastUsedChar = character;
                                GameData.Instance.CurrentGame = (CommonDefine.Game)type;
                            }
                            
                            if( avatarUsing == 1 || avatarUsing == 2 ) {
                                CSApi.Instance.GetCurrentInfo().currentChar[type] = character;
                            }
                        }
                    }
                    
                    dictChar.Add( charId, character );
                }
                
                List<CSApi.CharacterSkill>    tempSkillSet = new List<CSApi.CharacterSkill>();
                
                for( int j = 0; j < 4; ++j ) 
                {
                    CSApi.CharacterSkill    skill = new CSApi.CharacterSkill();
                    
                    // Builds the slot keys "c25", "c26", "c27" and "c28" for j = 0 to 3.
                    string skillKey = "c2" + (5 + j).ToString();
                    if( subDict.ContainsKey( skillKey ) )
                    {
                        // A missing slot keeps the default CharacterSkill, so every grade gets
                        // exactly four entries.
                        skill = CSApi.Instance.UnpackCharacterSkill( subDict[skillKey] );
                    }
                    tempSkillSet.Add(skill);
                }
                
                int rankID = Utilities.LoadInt( subDict["GradeID"], 0);
                // The character is in dictChar at this point because the first row for the id
                // added it above.
                dictChar[ charId ].skills.Add( rankID, tempSkillSet.ToArray() );
            }
            
            CSApi.CharacterInfo charInfo = new CSApi.CharacterInfo();
            charInfo.characters = new CSApi.Character[dictChar.Count];
            int charIndex = 0;
            // The array follows dictionary enumeration order, not the order of the rows in the
            // reply.
            foreach( int charId in dictChar.Keys )
            {
                charInfo.characters[charIndex++] = dictChar[charId];
            }
            
            CSApi.Instance.SetCharacterInfo(charInfo);
        }
        
        // 장비 정보
        if (dictJson.ContainsKey("EquipInfo"))
        {
            // "EquipInfo" rows become Equipment objects grouped by sport type. The -1 key
            // additionally collects every item in one list.
            var list = (List<object>)dictJson["EquipInfo"];
            
            Dictionary<int, List<CSApi.Equipment>> dictEquip = new Dictionary<int, List<CSApi.Equipment>>();
            
            for (int i = 0; i < list.Count; ++i)
            {
                var subDict = (Dictionary<string, object>)list[i];
                
                CSApi.Equipment equip = new CSApi.Equipment();
                equip.uid = Convert.ToInt32(subDict["EquipUID"]);
                equip.id = Convert.ToInt32(subDict["EquipID"]);
                equip.sportType = Convert.ToInt32(subDict["EquipSportsType"]);
                equip.quality = Convert.ToInt32(subDict["EquipQuality"]);
                equip.baseScore = Convert.ToInt32(subDict["EquipBaseScore"]);
                equip.maxAttack = Convert.ToInt32(subDict["EquipMaxAttack"]);
                equip.minAttack = Convert.ToInt32(subDict["EquipMinAttack"]);
                equip.spriteID = Utilities.LoadInt(subDict["module_id"], 0);
                equip.price = Utilities.LoadInt(subDict["sell_price"], 0);
                equip.obtainedTime = Utilities.LoadInt(subDict["equip_get_time"], 0);
                equip.equipStatus = Convert.ToInt32(subDict["Using"]);
                equip.isLocked = Convert.ToInt32(subDict["equip_lock"]) == 1;

                if (subDict.ContainsKey("EquipSkill"))
                {
                    var skillArray = (List<object>)subDict["EquipSkill"];
                    equip.skills = new CSApi.EquipmentSkill[ skillArray.Count ];
                    for (int j = 0; j < skillArray.Count; ++j) {
                        var skill = (Dictionary<string, object>)skillArray[j];
                        int skillId = Convert.ToInt32(skill["SkillID"]);
                        int skillEffect = Convert.ToInt32(skill["SkillEffect"]);
                        equip.skills[j] = new CSApi.EquipmentSkill(skillId, skillEffect);
                    }
                }
                // Status 2 marks the last used equipment, which is also current for its sport;
                // status 1 marks current only. Other values are neither.
                if( equip.equipStatus == 2 ) {
                    CSApi.Instance.GetCurrentInfo().lastUsedEquip = equip;
                }
                
                if( equip.equipStatus == 1 || equip.equipStatus == 2 ) {
                    CSApi.Instance.GetCurrentInfo().currentEquip[equip.sportType] = equip;
                }
                
                if (dictEquip.ContainsKey(equip.sportType))
                {
                    dictEquip[equip.sportType].Add(equip);
                }
                else
                {
                    dictEquip[equip.sportType] = new List<CSApi.Equipment>();
                    dictEquip[equip.sportType].Add(equip);
                }
                
                if (dictEquip.ContainsKey(-1))
                {
                    if (!dictEquip[-1].Contains(equip))
                    {
                        dictEquip[-1].Add(equip);
                    }
                }
                else
                {
                    dictEquip[-1] = new List<CSApi.Equipment>();
                    dictEquip[-1].Add(equip);
                }
            }
            
            CSApi.Instance.GetEquipmentInfo().equipments = dictEquip;
            // The count of owned items is the number of rows in the reply.
            AccountManager.Instance.EquipHaveCount = list.Count;    
            CSApi.Instance.CheckNewEquipment();
        }
        
        // Login 보상
        CSApi.LoginRewardInfo    loginRewardInfo = new CSApi.LoginRewardInfo();
        // A new LoginRewardInfo is registered with CSApi only when "LoginBonusUserLog" is present.
        // Each reward field falls back to 0 or false through Utilities.LoadInt and LoadBool.
        if (dictJson.ContainsKey("LoginBonusUserLog"))
        {
            var loginRewardData = (List<object>)dictJson["LoginBonusUserLog"];
            CSApi.LoginReward[] rewards = new CSApi.LoginReward[ loginRewardData.Count ];
            for (int i = 0; i < loginRewardData.Count; ++i)
            {
                var data = (Dictionary<string, object>)loginRewardData[i];
                rewards[i] = new CSApi.LoginReward();
                rewards[i].day = Utilities.LoadInt(data["Days"], 0);
                rewards[i].isReceived = Utilities.LoadBool(data["IsReceive"], false);
                rewards[i].type = Utilities.LoadInt(data["BonusType"], 0);
                rewards[i].itemID = Utilities.LoadInt(data["Item"], 0);
                rewards[i].giveAmount = Utilities.LoadInt(data["GiveAmount"], 0);
            }
            loginRewardInfo.rewards = rewards;
            CSApi.Instance.SetLoginRewardInfo(loginRewardInfo);
        }
        
        // UserBonus 보상
        CSApi.UserBonusInfo    userBonusInfos = new CSApi.UserBonusInfo();
        // A UserBonusInfo is registered only when "UserBonusLvInfo" is present, with one entry per
        // level row.
        if (dictJson.ContainsKey("UserBonusLvInfo"))
        {
            var userBonusInfoData = (List<object>)dictJson["UserBonusLvInfo"];
            CSApi.UserBonus[] bonusInfos = new CSApi.UserBonus[ userBonusInfoData.Count ];
            for (int i = 0; i < userBonusInfoData.Count; ++i)
            {
                var data = (Dictionary<string, object>)userBonusInfoData[i];
                bonusInfos[i] = new CSApi.UserBonus();
                bonusInfos[i].level = Utilities.LoadInt(data["UserLv"], 0);
                bonusInfos[i].exp = Utilities.LoadInt(data["Exp"], 0);
                bonusInfos[i].timeBonus = Utilities.LoadInt(data["TimeBonus"], 0);
                bonusInfos[i].balloonBonus = Utilities.LoadInt(data["BalloonBonus"], 0);
                bonusInfos[i].boxBonus = Utilities.LoadInt(data["BoxBonus"], 0);
            }
            userBonusInfos.userBonusInfos = bonusInfos;
            CSApi.Instance.SetUserBonusInfo(userBonusInfos);
        }
        
        // Login 보상 시간
        if (dictJson.ContainsKey("ReLoginItemTimes"))
        {
            // Writes the remaining time onto the login reward info held by CSApi.
            CSApi.Instance.GetLoginRewardInfo().remainTime = Utilities.LoadInt(dictJson["ReLoginItemTimes"], 0);
            Utilities.ScheduleTimer("LoginRewardInfo.remainTime", loginRewardInfo.remainTime);
        }
        
        // 보상 가능 여부
        if( dictJson.ContainsKey("GetLoginItem") )
        {
            // Whether the login reward can be collected now, false when the value cannot be read.
            CSApi.Instance.GetLoginRewardInfo().canGetReward = Utilities.LoadBool(dictJson["GetLoginItem"], false);
        }
        
        if (dictJson.ContainsKey("ChallengeGameCount"))
        {
            AccountManager.Instance.ChallengeGameCount = Utilities.LoadInt(dictJson["ChallengeGameCount"], 0);
        }
        if (dictJson.ContainsKey("TournamentScore"))
        {
            AccountManager.Instance.TournamentScore = Utilities.LoadInt(dictJson["TournamentScore"], 0);
        }
        if (dictJson.ContainsKey("TournamentLevel"))
        {
            AccountManager.Instance.TournamentLevel = Utilities.LoadInt(dictJson["TournamentLevel"], 0);
        }
        if( dictJson.ContainsKey( "EquipSpacelMax" ) )
        {
            AccountManager.Instance.EquipSpacelMax = Utilities.LoadInt(dictJson["EquipSpacelMax"], 0);
        }
        if (dictJson.ContainsKey("UserLevelEffect"))
        {
            var userLevList = (List<object>)dictJson["UserLevelEffect"];
            // Only the first element of "UserLevelEffect" is read. Its keys and values are turned
            // into ints, so {"1":100,"2":250} becomes the map 1 to 100, 2 to 250.
            var retData = (Dictionary<string, object>)userLevList[0];
            Dictionary<int, int> levelDataDic = new Dictionary<int, int>();
            foreach (var key in retData.Keys)
            {
                levelDataDic.Add(Utilities.LoadInt(key, 0), Utilities.LoadInt(retData[key], 0));
            }

            CSApi.Instance.GetLevelNeedExpList = levelDataDic;
        }

        // Builds the account from the reply and the login fields. The stamina flag passed is the
        // local permission ANDed with the server's "v04" value.
        AccountManager.Instance.Login(loginFlag, tok, m_uid, m_fbid, m_name, m_profileURL, country, isFirstLogin, licencePoint, qualificationLv, currentStamina, maxStamina,  remainStaminaTime, m_isReceiveStamina && isReceiveStamina, stadiumPoint, stadiumPlayCnt, randomBuffTime, randomBuffTimeItem, x2CoinMatchCnt, x2BaseScoreMatchCnt, equipPreventMatchCnt, allyChapterID, allyCoolTimeRemain, isInGameChatAvailable, allyTicket, ticketRemainCnt, extraEquipPryAmp, isBanMatchAvailable, isBanMatchHelperUse, bigItemMatchCnt, avatarChangeCardID, equipRepairTicket, isCharacterShareCnt, dynamite, cash);
        if (isEventItem)
        {
            AccountManager.Instance.ShowEventItem();
        }
        AccountManager.Instance.SetEventItemCount(eventCount);
        AccountManager.Instance.SetOpenLessLevReward(isOpenLessLevReward);
        
        // These helpers run after AccountManager.Login. LoadCharacter reads "x04" and LoadSports
        // reads "x03" without checking for them, so a reply without either key throws.
        LoadCharacter(dictJson);
        LoadSports(dictJson);
        LoadConsumeItem(dictJson);
        LoadEquipment(dictJson);
        LoadGiftItem(dictJson);
        LoadFriendSupporterCoolTime(dictJson);
        LoadDailyReward(dictJson);
        LoadCashShopInfo(dictJson);
        
        EquipmentInfoManager.Instance.SetLimitSalesEquipEndTime(limitedTimeEquipEndTimer);
        GameCharacterManager.Instance.SetLastPlayedCharID(lastPlayedCharID);
        AccountManager.Instance.SetWeeklyTournamentRemainTime(weeklyTournamentRemainTime);
        ConsumeItemManager.Instance.SetOverlapSaleCnt(saleItemChaSettingCnt);
        ConsumeItemManager.Instance.AddSuperItems(giveSuperItemType, giveSuperItemType2);
        EquipmentManager.Instance.SetPreventLevDownCount(prevent_Lev_Down_Itm_Cnt);
        EquipmentManager.Instance.SetAssistLevUpCount(prevent_Up_Itm_Cnt);
        SocialPetInfoManager.Instance.SetSocialPet(lastScoutGameID, lastScoutCharID);
        RandomBuffManager.Instance.BuyRandomBuff( randomBuffItemGame, randomBuffItemId );
        
        // Push setup is keyed by the uid used for this login.
        GCMManager.Setup( m_uid );
        
        API.EventLog("GAME_START", new string[] { AccountManager.Instance.BillingIdentity } );
        API.SetToolListInfo(AccountManager.Instance.Name, AccountManager.Instance.BillingIdentity);
        
        // Requests gift box info with no callback, so the sequence does not wait for it.
        CSApi.Instance.GiftBoxInfo(null,null);
        NextState();	
	}

    private void ChallengeList()
    {
        // ChallengeListCallback rebuilds the challenge lists and advances only on success.
        CSApi.Instance.ChallengeList(ChallengeListCallback);
    }
    
    private void ShopInfo()
    {
        CSApi.Instance.ShopInfo( OnShopInfo );
    }
    
    private void OnShopInfo( bool isSuccess, int errorCode, string responseData)
    {
    }
    
    private void ChallengeListCallback(bool isSuccess, int errorCode, string responseData)
    {
        if( !isSuccess )
        {
            return;
        }
        
        // Both challenge lists are emptied before the rebuild, so a reply without "x21" or "x22"
        // leaves that list empty.
        ChallengeManager.Instance.AllRemoveSendChallengeInfo();
        ChallengeManager.Instance.AllRemoveReceiveChallengeInfo();
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        
        if( dictJson.ContainsKey("x21") )
        {
            var list = (List<object>)dictJson["x21"];
            
            foreach( var listItem in list )
            {
                var data = (Dictionary<string, object>)listItem;
                
                int boosterType = Convert.ToInt32(data["b65"]);
                // Sent challenges take their uid from "b53", while received ones below take it
                // from "a54".
                string challengeUID = Convert.ToString(data["b53"]);
                CommonDefine.ChallengeState state = (CommonDefine.ChallengeState)Convert.ToInt32(data["b54"]);
                CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(data["a39"]);
                int characterID = Convert.ToInt32(data["b55"]);
                int avatarGrade = Convert.ToInt32(data["b56"]);
                int finalMatchItemCnt = Convert.ToInt32(data["a59"]);

                ChallengeManager.Instance.AddSendChallengeInfo( boosterType, challengeUID, state, game, characterID, avatarGrade, finalMatchItemCnt );
            }
        }
        
        int validReceiveChallengeCnt = 0;
        if( dictJson.ContainsKey("x22") )
        {
            var list = (List<object>)dictJson["x22"];
            
            foreach( var listItem in list )
            {
                var data = (Dictionary<string, object>)listItem;
                
                int boosterType = Convert.ToInt32(data["b65"]);
                string challengeUID = Convert.ToString(data["a54"]);
                CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(data["a39"]);
                int characterID = Convert.ToInt32(data["b58"]);
                int avatarGrade = Convert.ToInt32(data["b59"]);
                int stamina = Convert.ToInt32(data["b60"]);
                int finalMatchItemCnt = Convert.ToInt32(data["a59"]);

                ChallengeManager.Instance.AddReceiveChallengeInfo( boosterType, challengeUID, game, characterID, avatarGrade, stamina, finalMatchItemCnt );
                validReceiveChallengeCnt++;
            }
        }
        
        // The real count of received challenges equals the number of "x22" rows added.
        ChallengeManager.Instance.SetRealReceiveChallengeCnt( validReceiveChallengeCnt );

        NextState();
    }

    private void LoadCharacter(Dictionary<string, object> dictJson)
    {
        // Clears the character list before loading the "x04" rows, so it mirrors the reply
        // exactly.
        GameCharacterManager.Instance.Clear();
        
        var list = (List<object>)dictJson["x04"];
        
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(dict["a39"]);
            int type = Convert.ToInt32(dict["a40"]);
            int grade = Convert.ToInt32(dict["a05"]);
            
            GameCharacterManager.Instance.AddCharacter( game, type, grade );
        }
    }
    
    private void LoadSports(Dictionary<string, object> dictJson)
    {
        // Applies per-sport state from "x03": the selected character and equipment, the sport
        // info, the current supporter and the supporter cooldown.
        var list = (List<object>)dictJson["x03"];
        
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(dict["a34"]);
            float point = (float)Convert.ToDouble(dict["a12"]);
            float skillCoolTime = (float)Convert.ToDouble(dict["a13"]);
            int selCharacter = Convert.ToInt32(dict["a37"]);
            int selEquip = Convert.ToInt32(dict["a38"]);
            int currentSpTierNum = Convert.ToInt32(dict["b82"]);

            GameCharacterManager.Instance.ChangeCurrentCharacter( game, selCharacter);
            EquipmentManager.Instance.ChangeCurrentEquipment( game, selEquip );
            AccountManager.Instance.SetSportInfo( game, point, skillCoolTime ,currentSpTierNum);
            
            //서폿터
            CommonDefine.SupporterType supporterType = (CommonDefine.SupporterType)Convert.ToInt32(dict["a98"]);
            // A supporter type of Invalid skips the supporter. Otherwise name and profileURL are
            // passed empty because the reply carries only ids.
            if (supporterType != CommonDefine.SupporterType.Invalid)
            {
                string uid = Convert.ToString(dict["a97"]);
                string name = string.Empty;
                string profileURL = string.Empty;
                int characterId = Convert.ToInt32(dict["a99"]);
                int charRank = Convert.ToInt32(dict["b04"]);
                int equipQuality = Convert.ToInt32(dict["b01"]);
                int moduleId = Convert.ToInt32(dict["b05"]);
                SupporterManager.Instance.SetCurrentSupporter(game, uid, name, profileURL, characterId, charRank, equipQuality, moduleId, supporterType);
            }
            
            int timeRemain = Convert.ToInt32(dict["a35"]);
            // The remaining seconds become an absolute time on the startup clock. For example, 30
            // seconds left at realtimeSinceStartup 100 gives 130.
            SupporterManager.Instance.SetCooltime(game, TimeHelper.realtimeSinceStartup + timeRemain);
        }
    }
    
    private void LoadConsumeItem(Dictionary<string, object> dictJson)
    {
        if (!dictJson.ContainsKey("x08"))
        {
            return;
        }
        
        var list = (List<object>)dictJson["x08"];
        
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            ConsumeItemManager.ConsumeItemType type = (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dict["a56"]);
            int amount = Convert.ToInt32(dict["a57"]);
            
            // Only positive amounts are stored; a zero or negative amount leaves that item's count
            // unchanged.
            if( amount > 0 )
            {
                ConsumeItemManager.Instance.SetStoreItemCount(type, amount);
            }
        }
    }
    
    private void LoadEquipment(Dictionary<string, object> dictJson)
    {
        // The equipment list is cleared even when "x06" is absent, so a reply without it leaves no
        // equipment.
        EquipmentManager.Instance.Clear();
        
        if (!dictJson.ContainsKey("x06"))
        {
            return;
        }
        
        var list = (List<object>)dictJson["x06"];
        
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(dict["a39"]);
            int type = Convert.ToInt32(dict["a49"]);
            int quality = Convert.ToInt32(dict["a05"]);
            int durability = Convert.ToInt32(dict["a50"]);
            
            EquipmentManager.Instance.AddEquipment( game, type, quality, durability );
        }
    }
    
    private void LoadGiftItem(Dictionary<string, object> dictJson)
    {
        if (!dictJson.ContainsKey("x07"))
        {
            return;
        }
        
        var list = (List<object>)dictJson["x07"];
        
        List<CSApi.Mail>    mails = new List<CSApi.Mail>();
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            CSApi.Mail mail = new CSApi.Mail();
            
            mail.id = Convert.ToInt32(dict["a53"]);
            mail.fromUID = Convert.ToString(dict["a54"]);
            mail.type = Convert.ToInt32(dict["a56"]);
            mail.giveAmount = Convert.ToInt32(dict["a57"]);
            mail.remainTime = Convert.ToDouble(dict["a59"]);            
            
            // "a69" is a localization key in the "Mail" table.
            string titleKey = string.Empty;
            if (dict.ContainsKey("a69"))
            {
                titleKey = Convert.ToString(dict["a69"]);
            }
            
            string[] titleStrs = new string[0];
            if (dict.ContainsKey("x33"))
            {
                var titles = (List<object>)dict["x33"];
                titleStrs = new string[ titles.Count ];
                for (int i = 0; i < titleStrs.Length; ++i)
                {
                    titleStrs[i] = Convert.ToString(titles[i]);
                }
                
                var strAry = titleStrs as object[];
                // With "x33", the key is formatted with those strings; for example, key "k" with
                // ["3"] calls GetString("Mail", "k", "3"). An empty "x33" list gives an empty
                // title. Without "x33", a non-empty key is looked up with no arguments.
                titleKey = titleStrs.Length > 0 ? GalleTec.Localization.GetString("Mail", titleKey, strAry) : string.Empty;
            }
            else if (!string.IsNullOrEmpty(titleKey))
            {
                titleKey = GalleTec.Localization.GetString("Mail", titleKey);
            }
            
            mail.title = titleKey;
            
            string contentKey = string.Empty;
            if (dict.ContainsKey("ArticleID"))
            {
                mail.itemID = Utilities.LoadInt(dict["ArticleID"], 0);
            }
            if (dict.ContainsKey("content"))
            {
                mail.content = Utilities.LoadString(dict["content"], string.Empty);
                // "content" is also a key in the "Mail" localization table, replaced by its
                // localized text.
                mail.content = GalleTec.Localization.GetString("Mail", mail.content);
            }			
            
            // Optional chest and equipment fields are -1 when absent, and chestName is empty.
            mail.equipQuality = dict.ContainsKey("EquipQuality") ? Utilities.LoadInt(dict["EquipQuality"], 0) : -1;
            mail.sportType = dict.ContainsKey("EquipSportsType") ? Utilities.LoadInt(dict["EquipSportsType"], 0) : -1;
            mail.chestID = dict.ContainsKey("GiftBoxID") ? Utilities.LoadInt(dict["GiftBoxID"], 0) : -1;
            mail.chestName = dict.ContainsKey("GiftBoxName") ? Utilities.LoadString(dict["GiftBoxName"], string.Empty) : string.Empty;
            mail.chestOpenID = dict.ContainsKey("OpenID") ? Utilities.LoadInt(dict["OpenID"], 0) : -1;
            
            mails.Add(mail);
        }
        
        // The mail list is handed to CSApi in reply order.
        CSApi.Instance.SetMailInfo( mails.ToArray() );
    }
    
    private void LoadFriendSupporterCoolTime(Dictionary<string, object> dictJson)
    {
        if (!dictJson.ContainsKey("x18"))
        {
            return;
        }
        
        var list = (List<object>)dictJson["x18"];
        
        foreach( var json in list )
        {
            var dict = (Dictionary<string, object>)json;
            
            string uid = Convert.ToString(dict["b36"]);
            float timeRemain = (int)Convert.ToInt32(dict["b37"]);
            
            // "b37" is remaining seconds, stored as an absolute time in the same way as the sport
            // cooldowns: 45 left at time 200 gives 245.
            SupporterManager.Instance.SetFriendCoolTime( uid, timeRemain + TimeHelper.realtimeSinceStartup );
        }
    }
    
    private void LoadDailyReward(Dictionary<string, object> dictJson)
    {
        // "v09" false means there is no daily reward data, and nothing is read or changed.
        var result1 = Convert.ToBoolean(dictJson["v09"]);
        if (!result1)
        {
            return;
        }
        
        var result2 = Convert.ToInt32(dictJson["b38"]);
        var result3 = Convert.ToInt32(dictJson["b39"]);
        var result4 = Convert.ToInt32(dictJson["b40"]);
        var result5 = (List<object>)dictJson["x19"];

        var dailyRewards = new AccountManager.DailyReward[result5.Count];
        var index = 0;
        foreach (var json in result5)
        {
            var data = (Dictionary<string, object>)json;
            
            var day = Convert.ToInt32(data["b39"]);
            var rewardType = (CommonDefine.DailyAttendanceRewardType)Convert.ToInt32(data["b41"]);
            var rewardCnt = Convert.ToInt32(data["a57"]);

            // Rows are placed by their own day number, not by arrival order, so day 1 goes to
            // index 0. A day of 0 or greater than the row count throws IndexOutOfRangeException.
            dailyRewards[day - 1] = new AccountManager.DailyReward(rewardType, rewardCnt);
            index++;
        }
        AccountManager.Instance.SetDailyReward(result2, result3, result4, dailyRewards);
    }
    
    private void LoadCashShopInfo(Dictionary<string, object> dictJson)
    {
        if (!dictJson.ContainsKey("x20"))
        {
            return;
        }
        
        // Each "x20" row updates one cash shop type's storage count and item index.
        var list = (List<object>)dictJson["x20"];

        foreach (var json in list)
        {
            var dict = (Dictionary<string, object>)json;
            var type = (CommonDefine.CashShopType)Convert.ToInt32(dict["b42"]);
            var storageCount = Convert.ToInt32(dict["b43"]);
            var itemIndex = Convert.ToInt32(dict["b44"]);

            CashShopInfoManager.Instance.ChangeShopInfo(type, storageCount, itemIndex);
        }        
    }
    
    public void LoadFriendCompleteCallback( bool isSuccess, int errorCode, string responseData) {
        // Only a successful reply is applied.
        if (!isSuccess)
        {
            return;
        }

        Dictionary<string, object> dictJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        
        if( dictJson.ContainsKey("x02") )
        {
            List<object> friendList = (List<object>)dictJson["x02"];
            foreach (object listJson in friendList)
            {
                Dictionary<string, object> friendData = (Dictionary<string, object>)listJson;
                
                string uid = Convert.ToString(friendData["UID"]);
                int level = Convert.ToInt32(friendData["a05"]);
                float point = (float)Convert.ToDouble(friendData["a12"]);
                float skillCoolTimer = (float)Convert.ToDouble(friendData["a13"]);
                int qualificationLv = Convert.ToInt32(friendData["a18"]);
                int stadiumPoint = Convert.ToInt32(friendData["a19"]);
                int stadiumPlayCnt = Convert.ToInt32(friendData["a20"]);
                bool isReceiveStamina = Convert.ToBoolean(friendData["v04"]);
                int randomBuffItemId = Convert.ToInt32(friendData["a40"]);
                float extraEquipPryAmp = (float)Convert.ToInt32(friendData["a95"]);
                int bigItemMatchCnt = Convert.ToInt32(friendData["b50"]);
                int avatarChangeCardID = Convert.ToInt32(friendData["b51"]);
                int equipRepairTicket = Convert.ToInt32(friendData["b52"]);
                bool isBanMatchAvailable = Convert.ToBoolean(friendData["v11"]);
                bool isInGameChatAvailable = Convert.ToBoolean(friendData["v14"]);
                string language = Convert.ToString(friendData["a02"]);
                // Spaces are stripped from the language code, so "en US" becomes "enUS".
                language = language.Replace(" ", string.Empty);
                
                string key = Convert.ToString(friendData["a54"]);
                KaKaoFriendInfo friendInfo;
                // "a54" must match a key in m_dictKakaoAppFriends. A row with no local friend is
                // skipped, because name and profile come only from the local entry.
                m_dictKakaoAppFriends.TryGetValue(key, out friendInfo);
                if (friendInfo == null)
                {
                    continue;
                }
                
                int gradeLevel = Utilities.LoadInt( friendData["GradeLevel"], 0 );
                int totalPoint = Utilities.LoadInt( friendData["Score"], 0 );

                // The stamina flag is the local friend flag ANDed with the server's "v04".
                GameFriendInfo fi = new GameFriendInfo(uid, key, friendInfo.name, friendInfo.profileURL, language, friendInfo.isReceiveStamina && isReceiveStamina, level, point, skillCoolTimer, qualificationLv, stadiumPoint, stadiumPlayCnt, randomBuffItemId, extraEquipPryAmp, bigItemMatchCnt, avatarChangeCardID, equipRepairTicket, isBanMatchAvailable, isInGameChatAvailable, gradeLevel, totalPoint );
                
                // Each "x03" entry sets one sport's point, cooldown, character, tier and equipment
                // on the friend.
                var infoList = (List<object>)friendData["x03"];
                foreach (var infoJson in infoList)
                {
                    var info = (Dictionary<string, object>)infoJson;
                    CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(info["a34"]);
                    float indivisualPoint = (float)Convert.ToDouble(info["a12"]);
                    float indivisualSkillCoolTimer = (float)Convert.ToDouble(info["a13"]);
                    int currentCharacter = Convert.ToInt32(info["a40"]);
                    int currentTierNum = Convert.ToInt32(info["b02"]);
                    int currentEquip = Convert.ToInt32(info["a49"]);
                    int currentEquipUid = Convert.ToInt32(info["b03"]);
                    int equipQuality = Utilities.LoadInt(info["EquipQuality"], 0);
                    int charRank = Utilities.LoadInt(info["ModuleID"], 0);

                    fi.SetSportInfo(game, indivisualPoint, indivisualSkillCoolTimer, currentCharacter, currentTierNum, currentEquip, currentEquipUid, charRank, equipQuality);
                }

                FriendManager.Instance.AddGameFriend( uid, fi);
            }
        }
        
        // The total rank is recomputed once, after every friend has been added.
        RankManager.Instance.UpdateTotalRank();
        
        NextState();
    }
    
    // ------------------------------------------------------------------------------------------------
    #endregion
    
    private void RestartScene()
    {
        // Refreshes the token and clears the friend, pool and rank managers before reloading the
        // Title scene, so the next startup sequence begins with empty data.
        API.RefreshToken();
        FriendManager.Instance.ClearAll();
        PoolManager.Instance.ClearAll();
        RankManager.Instance.Reset();
        
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
    }
    
    private void InitInApp()
    {
        // Collects the product id of each Cash shop slot from index 0 to count minus 1 and passes
        // the list to InAppManager.Init.
        int count = CashShopInfoManager.Instance.GetShopInfoCnt(CommonDefine.CashShopType.Cash);
        string[] productIDList = new string[count];
        
        for (int i=0; i < count; ++i)
        {
            string productID = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, i);
            productIDList[i] = productID;
        }
        
        InAppManager.Instance.Init(productIDList);
    }
    
    private void KakaoLoginFailOk()
    {
        // The OK action of the platform login fail popup; it only logs PlatformManager's last
        // error code.
        Utilities.DebugLog( "KakaoLoginFailOk : " + PlatformManager.Instance.LastLoginFailErrorCode );
    }
    
    private void CallbackLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // On a successful download, the bytes are written to the rank banner path, and
        // FileMode.Create replaces any earlier file.
        if (WWWManager.IsSuccessWWWObject(wwwObject))
        {
            string localFPath = CommonDefine.GetRankBannerImagePath();
            
            byte[] bytes = wwwObject.www.bytes;
            FileStream fs = new FileStream(localFPath, FileMode.Create);
            
            if (fs != null)
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
        }
        
        // The flag is set whether or not the download succeeded, so RankBannerUpdate does not wait
        // on a failed download.
        m_isRankBannerImgLoaded = true;
    }
}
