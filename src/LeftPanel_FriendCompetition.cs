/*
 * Lets the player pick a sport for a new friend challenge. In spawns one pooled sport tile per key
 * of AccountManager's SportsData, lays the tiles out, records each laid-out position and starts in
 * status 1, the picking view. Clicking a tile enlarges it, hides the others, reads the sport
 * number from the tile's name and moves to status 2, which shows the sport label and bars. Cancel
 * sends the tiles back and returns to status 1, and Confirm registers a new challenge for
 * ChallengeManager's selected UID before the ready screen opens. OnOut despawns the tiles and
 * removes their handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec.Web;
using GalleTec;
using MiniJSON;

public class LeftPanel_FriendCompetition : GamePanel
{
    public GameObject Retuen_btn;
    public GameObject Scanning_obj;
    public GameObject Sprot_obj;
    public UIGrid mGrid;
    /// <summary>
    /// The two bars are shown only in status 2.
    /// </summary>
    public GameObject[] Bar_obj = new GameObject[2];

    public UISprite Title_Sprite;
    public UILabel SportType_Label;

    public GameObject BotBar_obj;

    public GameObject Cancel_btn;
    public UILabel CancelTitle_Label;
    public GameObject Confirm_btn;
    public UILabel Confirm_Label;

    public GameObject CancelMatch_btn;
    public GameObject CancelMatch_Label;

    /// <summary>
    /// Tiles in SportsData key order. In fills the array and OnOut walks it, so OnOut expects In to
    /// have run first.
    /// </summary>
    private GameObject[] mlist;

    /// <summary>
    /// 1 is the picking view and 2 is the view after a tile click; SetCenterStatus and
    /// OnPressFunction read it.
    /// </summary>
    public int mStatus;
    /// <summary>
    /// Sport number parsed from the clicked tile's name; GetChallenge casts it to
    /// CommonDefine.Game.
    /// </summary>
    public int NowSelectSprot = 0;

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        Title_Sprite.spriteName = "Home_friend_word_" + GalleTec.Localization.GetLanguage();
        Title_Sprite.MakePixelPerfect();

        Dictionary<string, bool> sportsDatas = AccountManager.Instance.SportsData;

        // The array is sized from the dictionary's count, so MakeSportSlot can store each tile at
        // index i.
        mlist = new GameObject[sportsDatas.Count];

        int i = 0;

        foreach (var item in sportsDatas.Keys)
        {
            MakeSportSlot(item, i);
            i++;
        }

        // Positions are recorded only after Reposition, so BackOriginPosition later returns each
        // tile to its place in the grid.
        mGrid.Reposition();

        foreach (var item in mlist)
            item.GetComponent<SportSelectControl>().SetOriPosition(item.transform.localPosition);

        mStatus = 1;
        SetCenterStatus(mStatus);

        Scanning_obj.SetActive(true);
        base.In(action);
    }

    protected override void OnOut()
    {
        Scanning_obj.SetActive(false);

        // MakeSportSlot adds both handlers each time a tile is spawned, so removing them here
        // keeps a reused pooled tile from calling each handler twice.
        foreach (var item in mlist)
        {
            PoolManager.Instance.Despawn("SportsSelectobj",item);

            UIEventListener.Get(item).onPress -= OnPressFunction;
            UIEventListener.Get(item).onClick -= OnClickSportFunction;
        }
    }


    private void Start()
    {
        UIEventListener.Get(Retuen_btn).onClick += OnClickFunction;

        UIEventListener.Get(Cancel_btn).onClick += OnClickFunction;
        UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
    }

    private void Update()
    {
    }

    public void OnGetChallengeList(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
            return;
    }


    private void MakeSportSlot(string mkey,int mindex)
    {
        GameObject item = PoolManager.Instance.Spawn("SportsSelectobj",Sprot_obj);
        item.transform.parent = mGrid.transform;
        // The tile's name is its SportsData key, and OnClickSportFunction parses that name as an
        // int, so every key must be a number; e.g. a tile named 3 selects sport 3.
        item.name = mkey;
        item.transform.localPosition = Sprot_obj.transform.localPosition;
        item.transform.localScale = new Vector3(1, 1, 1);
        item.transform.localRotation = Sprot_obj.transform.localRotation;
        item.SetActive(true);
        item.GetComponent<SportSelectControl>().SetMainTexture(mkey);

        mlist[mindex] = item;
        UIEventListener.Get(item).onPress += OnPressFunction;
        UIEventListener.Get(item).onClick += OnClickSportFunction;
    }

    /// <summary>
    /// A press lights the tile, and a release turns the light off only in status 1, so the chosen
    /// tile stays lit once a click has moved to status 2.
    /// </summary>
    private void OnPressFunction(GameObject btn, bool isPress)
    {
        foreach (var item in mlist)
        {
            if (item == btn && isPress)
            {
                item.GetComponent<SportSelectControl>().SetBackLight(true);
            }
            else if (item == btn && isPress == false && mStatus == 1)
            {
                item.GetComponent<SportSelectControl>().SetBackLight(false);
            }
        }
    }

    private void OnClickSportFunction(GameObject btn)
    {
        foreach (var item in mlist)
        {
            if (item == btn)
            {
                item.GetComponent<SportSelectControl>().ShowBigObject();
                item.GetComponent<SportSelectControl>().SetBackLight(true);
                // The parsed number also indexes CommonDefine.s_sportname for the label text.
                SportType_Label.text = CommonDefine.s_sportname[int.Parse(item.name)];
                NowSelectSprot = int.Parse(item.name);
                mStatus = 2;
                SetCenterStatus(mStatus);
            }
            else
            {
                item.GetComponent<SportSelectControl>().HideObject();
            }


        }
    }

    private void OnClickFunction(GameObject btn)
    {
        if (btn == Cancel_btn)
        {
            mStatus = 1;
            SetCenterStatus(mStatus);

            foreach (var item in mlist)
            {
                item.GetComponent<SportSelectControl>().BackOriginPosition();
            }
        }
        else if (btn == Confirm_btn)
        {
            GetChallenge();
        }
        else if(btn == Retuen_btn)
        {            
            // Return does not leave at once; it shows a message with
            // MainLobby.Instance.ShowCompetitionList passed as its callback.
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "game_friend"), 
                                                  Localization.GetString("GameMode", "vs_exit"),
                                                  MainLobby.Instance.ShowCompetitionList,
                                                  null);
        }
    }
   
    /// <summary>
    /// The target UID is read from ChallengeManager.SelectChallengeUID. ID 0 is passed, as in
    /// OnSendChellange on the list rows, but here the chosen sport is passed as the game.
    /// </summary>
    public void GetChallenge()
    {       
        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
        GameData.Instance.CurrentGame = (CommonDefine.Game)NowSelectSprot;

        string targetUID = ChallengeManager.Instance.SelectChallengeUID;        
        ChallengeManager.Instance.SetChallengeInfo(targetUID, CommonDefine.ChallengeType.NewChallenge, 0, GameData.Instance.CurrentGame);        

        CSApi.ChallengeInfo data = new CSApi.ChallengeInfo();

        MainLobby.Instance.ShowCompetitionReady();
    }

    public void OnGetCompetition(bool isSuccess, object mobj)
    {
    }



    public void SetCancelBtnOpen(bool ison)
    {
        // Turning off the collider stops clicks on Cancel but leaves the button visible.
        Cancel_btn.GetComponent<BoxCollider>().enabled = ison;
    }


    public void ShowChallenge()
    {
    }

    public void ClosePanel()
    {
        MainLobby.Instance.isBotButtonLock = false;    
        MainLobby.Instance.ShowCompetitionList();
    }

    /// <summary>
    /// Status 2 does not call Reposition, so the tiles keep their positions from the click, and any
    /// other status changes nothing.
    /// </summary>
    public void SetCenterStatus(int status)
    {
        if (status == 1)
        {
            SportType_Label.gameObject.SetActive(false);

            BotBar_obj.SetActive(false);

            Bar_obj[0].SetActive(false);
            Bar_obj[1].SetActive(false);

            CancelMatch_btn.SetActive(false);

            mGrid.Reposition();
        }
        else if (status == 2)
        {
            SportType_Label.gameObject.SetActive(true);

            BotBar_obj.SetActive(true);

            Bar_obj[0].SetActive(true);
            Bar_obj[1].SetActive(true);

            CancelMatch_btn.SetActive(false);

        }
    }
}
