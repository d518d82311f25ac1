/*
 * Shows the tiers of the share reward and lets the player post to the Facebook feed to earn it. In
 * builds one pooled slot per reward entry, marking the current tier, and OnOut returns the slots
 * to the pool. Sharing logs in to Facebook first when needed, posts the feed, then reports to the
 * server through BoastToFriend. The reply sets the gift points, calls UpdateShareReward, marks the
 * panel as shared and closes it. GenerateImage is a separate path: it asks the server for a
 * wallpaper of the current game's character and shares the result.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec;
using MiniJSON;
using CheerySportsCommon;

public class PopPanel_FbReward : GamePanel {
    public GameObject Close_btn;

    public UILabel Title_Label;
    public UILabel Tip_Label;

    public GameObject Reward_Obj;

    public UIGrid mGrid;

    public GameObject Share_btn;
    public UILabel Share_Label;

    private List<GameObject> m_slotObjects = new List<GameObject>();

    public eSocialWallpaperType nowtype;

    /// <summary>
    /// Reset each time the panel opens; set only after the server confirms the share.
    /// </summary>
    public bool isAlreadyShared;

	// Use this for initialization
	void Start () {
	   UIEventListener.Get(Close_btn).onClick += OnClickFunction;
	   UIEventListener.Get(Share_btn).onClick += OnClickFunction;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void InitialText()
    {
        Title_Label.text = GalleTec.Localization.GetString("Share", "share_reward_title");
        Tip_Label.text = GalleTec.Localization.GetString("Share", "share_reward_tip");

        Share_Label.text = GalleTec.Localization.GetString("Share", "share_reward_btn");
    }

	public override void In(UnityEngine.Events.UnityAction action = null) {
        isAlreadyShared = false;
        InitialText();

        // Entries are looked up by key i + 1, so slot i shows the reward keyed i + 1, starting at
        // key 1.
        for (int i = 0; i < AccountManager.Instance.ShareRewardDict().Count; i++)
        {
            MakeSlot(i, AccountManager.Instance.ShareRewardDict()[i + 1]); ;   
        }

        mGrid.Reposition();

        base.In(action);
    }

    public void SetType(eSocialWallpaperType type)
    {
        nowtype = type;
    }

    private void MakeSlot(int i, AccountManager.ShareReward reward)
    {
        // Spawns a copy of the Reward_Obj template from the pool and gives it the template's local
        // transform under the grid; its name is the slot index.
        GameObject listObj = PoolManager.Instance.Spawn("ShareRewardItem", Reward_Obj);
        listObj.name = i.ToString();
        listObj.transform.parent = mGrid.gameObject.transform;
        listObj.transform.localPosition = Reward_Obj.transform.localPosition;
        listObj.transform.localScale = Reward_Obj.transform.localScale;
        listObj.transform.localRotation = Reward_Obj.transform.localRotation;
        listObj.SetActive(true);

        ShareRewardControl controlScript = listObj.GetComponent<ShareRewardControl>();

        string rewardName = GalleTec.Localization.GetString("Share", "count", reward.index);
        // The last argument highlights the slot whose index matches the player's current share
        // reward.
        controlScript.SetDate(i, reward.amount, (CommonDefine.GiftItemID)reward.giftID, reward.index == AccountManager.Instance.CurrentShareReward);

        m_slotObjects.Add(listObj);
        
    }

    /// <summary>
    /// Despawning the slots and clearing the list here keeps the next In from adding a second set
    /// of slots.
    /// </summary>
    protected override void OnOut() {

        foreach (GameObject obj in m_slotObjects)
        {
            PoolManager.Instance.Despawn("ShareRewardItem", obj);
        }

        m_slotObjects.Clear();
    }

    private void OnClickFunction(GameObject btn){
        if(btn == Close_btn){
            ClosePopup();
        }else if(btn == Share_btn){

			FBAPI.FBLoginInfo loginInfo = FBAPI.GetFBLoginInfo();
			// A logged-out player is first asked to log in; confirming runs the login and shares
			// from its callback.
			if(loginInfo.isLoggedIn){
                FacebookShare();
			}else{
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Share", "btn_share"), GalleTec.Localization.GetString("Common", "fb_login"),
                         delegate() {
						FacebookManager.Instance().FacebookLogin(delegate(){
                            FacebookShare();
						});
                }, null);
            }
        }
    }

    private void GenerateImage()
    {
        // Uses the id of the selected character of the current game, together with nowtype.
        CSApi.Instance.ChooseSocialWallpaper(AccountManager.Instance.UID, AccountManager.Instance.TOKEN, GameData.Instance.CurrentGame, CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id, nowtype, OnGenerateImage);
    }

    private void OnGenerateImage(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {                
            return;
        }

        Dictionary<string, object> dict = Json.Deserialize(responseData) as Dictionary<string, object>;

        // The image path is read from the reply's a96 field.
        string imagePath = System.Convert.ToString(dict["a96"]);

        FacebookShare(imagePath);        
    }

    /// <summary>
    /// Builds a feed post with a fixed link and title and posts it from FacebookLogin's callback;
    /// OnFacebookShare handles the result.
    /// </summary>
    private void FacebookShare(string url = null)
    {
        FBAPI.FeedContent content = new FBAPI.FeedContent();

        content.link = new System.Uri(@"http://www.sportsgame.example/LTS/DownloadV1");
        content.linkName = "Wahaha!!!!!!!";
        
        FacebookManager.Instance().FacebookLogin(delegate(){
             FBAPI.FeedShare(content, OnFacebookShare);
        });
    }

    private void OnFacebookShare(bool isSuccess, object userData = null)
    { 
        FBAPI.FeedInfo feedInfo = FBAPI.GetFeedInfo();

        // Only a successful post is reported to the server. A cancelled post ends quietly; any
        // other failure shows the common error.
        if (isSuccess)
        {
			CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
        }
        else
        {
            if (!feedInfo.isCancelled)
            {
                GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Common", "MessageBox_Error_Common"));
            }
        }
    }

    private void OnBoastToFriend(bool isSuccess, int errorCode, string responseData)
    {
        // On failure the panel stays open and isAlreadyShared stays false.
        if (!isSuccess)
        {
            return;
        }

        Dictionary<string, object> dict = Json.Deserialize(responseData) as Dictionary<string, object>;

        // The b17 field is the value passed to SetGiftPoint.
        int total_p = System.Convert.ToInt32(dict["b17"]);
        int giftPonit = System.Convert.ToInt32(dict["b16"]);


        AccountManager.Instance.UpdateShareReward();
        AccountManager.Instance.SetGiftPoint(total_p);

        isAlreadyShared = true;

        ClosePopup();

    }
}
