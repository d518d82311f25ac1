/*
 * Drives one chest slot in the lobby. SetChestState records the slot index, state and chest data,
 * then calls one of four layout routines that show, hide and restyle the same NGUI widgets for the
 * empty, ready, opening or locked look. While the stored chest is opening, Update redraws a
 * countdown each frame from a named timer and switches the slot to ready once the timer runs out.
 * Clicks are routed by the stored state: an opening or locked chest shows an info view, and a
 * ready chest is sent to the server to open. The success callback then fills the reward popup and
 * redraws the lobby panel.
 */
using UnityEngine;

public class ChestControl : MonoBehaviour
{
    public ChestPanel_Lobby mChestPanel_Lobby;
    public PopPanel_ChestOpen mPopPanel_ChestOpen;
    
    //儲寶箱狀態
    public GameObject ChestState_obj;
    public UISprite ChestStateBg_Sprite;
    public UILabel ChestState_Label;
    
    //上層寶箱狀態
    public GameObject ChestTopState_obj;
    public UISprite ChestTopStateBg_Sprite;
    public UILabel ChestTopState_Label;    
    public UISprite ChestTopStateLock_Sprite;
    
    //下層寶箱狀態
    public GameObject ChestBotState_obj;
    public UISprite ChestBotStateBg_Sprite;
    public UILabel ChestBotState_Label;
    public UISprite ChestBotStateDimon_Sprite;
    
    public UISprite ChestCenterStateBg_Sprite;
    /// <summary>
    /// 寶箱種類icon
    /// </summary>
    public UISprite ChestKind_Sprite;
    
    /// <summary>
    /// 寶箱空的時候顯示的文字
    /// </summary>
    public UILabel NonChest_Label;
    
    /// <summary>
    /// 剩餘時間層
    /// </summary>
    public GameObject Time_obj;
    /// <summary>
    /// 開箱時間剩餘時間
    /// </summary>
    public UILabel Time_Label;
    /// <summary>
    /// 剩餘時間的指針
    /// </summary>
    public UISprite TimePointer_Sprite;
    
    /// <summary>
    /// 進度條 0下 1上
    /// </summary>
    public UISprite[] Bar = new UISprite[2];
    
    public Animation TopJumpAnimation;
    public Animation ChestJumpAnimation;

    //state 0:寶箱空 1:可開啟狀態 2:開啟進度條狀態 3:未開啟狀態
    private int m_state = 0;
    /// <summary>
    /// Slot position given by the caller. It is passed back to MainLobby.ShowChestInfo and reused
    /// when Update switches the slot to ready.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Chest data for the slot. It is null after SetChestState is called without a chest, which
    /// makes Update skip the countdown.
    /// </summary>
    private CSApi.Chest m_chest = null;
    
    private void Start()
    {
        // Listens for NGUI clicks on this slot's own object; the handler also checks the sender
        // against gameObject.
        UIEventListener.Get(gameObject).onClick += OnClickFunction;
    }

    private void Update()
    {
        if (m_chest != null && m_chest.isOpening)
        {
            // Seconds left on the timer named Chest.remainTime. Every opening slot reads this same
            // named timer.
            double mRemainTime = GalleTec.Utilities.GetTimerInterval("Chest.remainTime");
            // Adding and then subtracting the current time leaves ts holding about the same
            // interval as mRemainTime, as a TimeSpan for the formatting below.
            System.DateTime endTime = System.DateTime.Now.AddSeconds(mRemainTime);
            System.TimeSpan ts = endTime.Subtract(System.DateTime.Now);
            // Hours appear only when nonzero and are not padded, while minutes and seconds always
            // have two digits: 3725 seconds shows 1:02:05 and 125 seconds shows 02:05.
            Time_Label.text = ((int)ts.TotalHours != 0 ? ((int)ts.TotalHours).ToString() + ":" : string.Empty) +
                              ts.Minutes.ToString("00") + ":" +
                              ts.Seconds.ToString("00");
            // This test fires on the first frame where the interval has reached zero or gone
            // below it.
            if (ts.TotalSeconds <= 0)
            {
                // Redraws the slot as ready with the same chest and index. Clearing isOpening
                // afterwards stops this block from running on later frames.
                SetChestState(m_index,1,m_chest);
                m_chest.isOpening = false;
            }
        }
        
    }

    /// <summary>
    /// Stops the jump animation first, so only state 1 leaves it playing. It stores index, state
    /// and chest before it draws the layout for states 0 to 3; any other value only updates the
    /// stored fields. States 1 to 3 read mChest.spriteID, so they need a chest.
    /// </summary>
    public void SetChestState(int index,int state,CSApi.Chest mChest = null)
    {
        ChestJumpAnimation.Stop();
        this.m_state = state;//0:寶箱空 1:可開啟狀態 2:開啟進度條狀態 3:未開啟狀態
        this.m_index = index;
        m_chest = mChest;
        switch (state)
        {
            case 0:
                SetNullChest();
                break;
            case 1:
                SetCanOpenChest(mChest);
                ChestJumpAnimation.Play("ChestJump");
                break;
            case 2:
                SetOpeningChest(mChest);
                break;
            case 3:
                SetUnOpenChest(mChest);
                break;
        }
        
    }

    /// <summary>
    /// 沒有寶箱
    /// </summary>
    private void SetNullChest()
    {
        // Empty layout: no status banner, and the top and bottom strips appear as faded boxes with
        // the lock, ChestBotStateDimon_Sprite and both labels hidden. The center frame is half
        // transparent and the chest icon is hidden.
        ChestState_obj.SetActive(false);
        ChestTopState_obj.SetActive(true);
        ChestTopStateBg_Sprite.gameObject.SetActive(true);
        ChestTopStateBg_Sprite.color = new Color(0.35f,0.5f,0.6f,0.5f);
        ChestTopStateLock_Sprite.gameObject.SetActive(false);
        ChestTopState_Label.gameObject.SetActive(false);
        
        ChestBotState_obj.SetActive(true);
        ChestBotStateBg_Sprite.gameObject.SetActive(true);
        ChestBotStateBg_Sprite.color = new Color(0.35f,0.5f,0.6f,0.5f);
        ChestBotStateDimon_Sprite.gameObject.SetActive(false);
        ChestBotState_Label.gameObject.SetActive(false);
        
        ChestCenterStateBg_Sprite.color = new Color(1,1,1,0.5f);
        ChestCenterStateBg_Sprite.spriteName = "supply_frame_N";
        ChestKind_Sprite.gameObject.SetActive(false);
        
        NonChest_Label.gameObject.SetActive(true);
        // Only this layout shows the empty-slot text; the other three hide it.
        NonChest_Label.text = GalleTec.Localization.GetString("Box", "box_tip_5");
        // Both bars get the pale translucent tint that the locked layout also uses; the opening
        // layout tints them cyan instead.
        for(int i = 0; i < 2;i++)
            Bar[i].color = new Color(1,1,0.88235295f,0.4f);

        Time_obj.SetActive(false);
    }

    /// <summary>
    /// 可以開啟使用
    /// </summary>
    /// <param name="mChest"></param>
    private void SetCanOpenChest(CSApi.Chest mChest)
    {
        // Ready layout: the banner shows the supply_info_Y background, the top strip is hidden,
        // and the bottom strip turns light and carries the open prompt.
        ChestState_obj.SetActive(true);
        ChestStateBg_Sprite.gameObject.SetActive(true);
        ChestStateBg_Sprite.spriteName = "supply_info_Y";
        
        ChestState_Label.text = GalleTec.Localization.GetString("Box", "box_tip_1");
        ChestState_Label.color = Color.white;
        ChestState_Label.effectColor = new Color(0.6f,0.4f,0.2f);
        
        ChestTopState_obj.SetActive(false);

        ChestBotState_obj.SetActive(true);
        ChestBotStateBg_Sprite.gameObject.SetActive(true);
        ChestBotStateBg_Sprite.color = new Color(1f,1f,0.91f,1f);
        ChestBotStateDimon_Sprite.gameObject.SetActive(false);
        ChestBotState_Label.gameObject.SetActive(true);
        ChestBotState_Label.text = GalleTec.Localization.GetString("Box", "box_tip_3");//"點擊開啟";
        // Size, position and color are set here because the other layouts restyle this same label
        // in other ways.
        ChestBotState_Label.fontSize = 32;
        ChestBotState_Label.gameObject.transform.localPosition = new Vector2(17f,-7f);
        ChestBotState_Label.color = new Color(0.26f,0.12f,0.04f,1f);
        
        ChestCenterStateBg_Sprite.color = new Color(1f,1f,1f,1f);
        ChestCenterStateBg_Sprite.spriteName = "supply_frame_finish";
        ChestKind_Sprite.gameObject.SetActive(true);
        // The chest icon is drawn larger and at a different offset here, 250 by 210 at full scale,
        // than in the locked and opening layouts, which use 230 by 190 at 0.9 scale.
        ChestKind_Sprite.gameObject.transform.localPosition = new Vector2(-42.8f,-21.3f);
        ChestKind_Sprite.gameObject.transform.localScale = new Vector2(1f,1f);
        ChestKind_Sprite.spriteName = mChest.spriteID;
        ChestKind_Sprite.width = 250;
        ChestKind_Sprite.height = 210;
        
        NonChest_Label.gameObject.SetActive(false);
        
        // This is the only layout that hides the bars; the others only recolor them.
        Bar[0].gameObject.SetActive(false);
        Bar[1].gameObject.SetActive(false);
        Time_obj.SetActive(false);
    }

    /// <summary>
    /// 未開啟狀態
    /// </summary>
    /// <param name="mChest"></param>
    private void SetUnOpenChest(CSApi.Chest mChest)
    {
        // Locked layout: the banner shows supply_info_B, the top strip shows the lock and the
        // chest's total opening time, and the bottom strip shows the chest's localized name.
        ChestState_obj.SetActive(true);
        ChestStateBg_Sprite.gameObject.SetActive(true);
        ChestStateBg_Sprite.spriteName = "supply_info_B";

        ChestState_Label.text = GalleTec.Localization.GetString("Box", "box_tip_2");//"取得寶箱";
        ChestState_Label.color = Color.white;
        ChestState_Label.effectColor = new Color(0.2f,0.4f,0.6f);
        
        ChestTopState_obj.SetActive(true);
        ChestTopStateBg_Sprite.gameObject.SetActive(true);
        ChestTopStateBg_Sprite.color = new Color(54f/255f,85f/255f,106f/255f,1f);
        ChestTopStateLock_Sprite.gameObject.SetActive(true);
        ChestTopState_Label.gameObject.SetActive(true);
        ChestTopState_Label.gameObject.transform.localPosition = new Vector2(-35,-6);
        // remainTime is in seconds. The TimeSpan constructor splits it into hours, minutes and
        // seconds for the text below.
        System.TimeSpan remainTime =  new System.TimeSpan(0, 0, mChest.remainTime);
        // Each unit is added only when it is nonzero, as a localized piece. For example, 3660
        // seconds gives the hour and minute pieces with no seconds, and 0 gives an empty label.
        ChestTopState_Label.text = ((int)remainTime.TotalHours != 0 ? GalleTec.Localization.GetString("Common", "time_hr",(int)remainTime.TotalHours) : string.Empty) +
                                      (remainTime.Minutes != 0 ? GalleTec.Localization.GetString("Common", "time_min",remainTime.Minutes) : string.Empty) +
                                      (remainTime.Seconds != 0 ? GalleTec.Localization.GetString("Common", "time_sec",remainTime.Seconds) : string.Empty);
        
        ChestBotState_obj.SetActive(true);
        ChestBotStateBg_Sprite.gameObject.SetActive(true);
        ChestBotStateBg_Sprite.color = new Color(54f/255f,85f/255f,106f/255f,1f);
        ChestBotStateDimon_Sprite.gameObject.SetActive(false);
        ChestBotState_Label.gameObject.SetActive(true);
        // mChest.name is used as the key in the Box table, with an extra empty-string argument
        // passed to the lookup.
        ChestBotState_Label.text = GalleTec.Localization.GetString("Box", mChest.name, string.Empty);
        ChestBotState_Label.fontSize = 30;
        ChestBotState_Label.color = Color.white;
        ChestBotState_Label.gameObject.transform.localPosition = new Vector2(17,-7);
        
        ChestCenterStateBg_Sprite.color = new Color(1,1,1,1);
        ChestCenterStateBg_Sprite.spriteName = "supply_frame_Have";
        ChestKind_Sprite.gameObject.SetActive(true);
        ChestKind_Sprite.spriteName = mChest.spriteID;
        ChestKind_Sprite.gameObject.transform.localPosition = new Vector2(-40.6f,-39.3f);
        ChestKind_Sprite.gameObject.transform.localScale = new Vector2(0.9f,0.9f);
        for(int i = 0; i < 2;i++)
            Bar[i].color = new Color(1,1,0.88235295f,0.4f);
        ChestKind_Sprite.width = 230;
        ChestKind_Sprite.height = 190;
        NonChest_Label.gameObject.SetActive(false);
        Time_obj.SetActive(false);
    }

    /// <summary>
    /// 開啟寶箱狀態
    /// </summary>
    /// <param name="mChest"></param>
    private void SetOpeningChest(CSApi.Chest mChest)
    {
        // Opening layout: no banner, the top strip shows the opening text without the lock, and
        // the bottom strip shows the speed-up label next to ChestBotStateDimon_Sprite. The
        // countdown group is shown.
        ChestState_obj.SetActive(false);

        ChestTopState_obj.SetActive(true);
        ChestTopStateBg_Sprite.gameObject.SetActive(true);
        ChestTopStateBg_Sprite.color = new Color(54f/255f,85f/255f,106f/255f,1f);
        ChestTopStateLock_Sprite.gameObject.SetActive(false);
        ChestTopState_Label.gameObject.SetActive(true);
        ChestTopState_Label.gameObject.transform.localPosition = new Vector2(-87,-3);
        ChestTopState_Label.text = GalleTec.Localization.GetString("Box", "box_tip_4");//"開箱中";

        ChestBotState_obj.SetActive(true);
        ChestBotStateBg_Sprite.gameObject.SetActive(true);
        ChestBotStateBg_Sprite.color = new Color(54f/255f,85f/255f,106f/255f,1f);
        ChestBotStateDimon_Sprite.gameObject.SetActive(true);
        ChestBotState_Label.gameObject.SetActive(true);
        ChestBotState_Label.text = GalleTec.Localization.GetString("Box", "btn_cdtime_buy");//"加速";
        ChestBotState_Label.fontSize = 30;
        ChestBotState_Label.color = Color.white;
        ChestBotState_Label.gameObject.transform.localPosition = new Vector2(28,-7);
        
        ChestCenterStateBg_Sprite.spriteName = "supply_frame_Unlocked";
        ChestCenterStateBg_Sprite.color = new Color(1,1,1,1);
        ChestKind_Sprite.gameObject.SetActive(true);
        ChestKind_Sprite.spriteName = mChest.spriteID;
        ChestKind_Sprite.gameObject.transform.localPosition = new Vector2(-40.6f,-39.3f);
        ChestKind_Sprite.gameObject.transform.localScale = new Vector2(0.9f,0.9f);
        ChestKind_Sprite.width = 230;
        ChestKind_Sprite.height = 190;
        
        NonChest_Label.gameObject.SetActive(false);
        Bar[0].color = new Color(0f,0.73333335f,0.8666667f,0.4f);
        Bar[1].color = new Color(0f,0.73333335f, 0.8666667f, 0.4f);
        Time_obj.SetActive(true);

        // Starts as raw seconds. While m_chest.isOpening is true, Update replaces this each frame
        // with the formatted countdown.
        Time_Label.text = mChest.remainTime.ToString();
    }

    /// <summary>
    /// Maps a numeric chest kind to a sprite name: 1, 2 and 3 give the copper, silver and gold
    /// supply sprites, and any other value gives an empty name.
    /// </summary>
    private string SetChestSprite(int spriteID)
    {
        switch (spriteID)
        {
            case 1:
                return "supply_copper";
            case 2:
                return "supply_silver";
            case 3:
                return "supply_gold";
            default: 
                return string.Empty;
       }
    }

    /// <summary>
    /// A click in state 0 does nothing. Both handled branches first move the tutorial on when one
    /// is running.
    /// </summary>
    private void OnClickFunction(GameObject btn)
    {
        if (btn == gameObject)
        {
            if (m_state == 2 || m_state == 3)//開寶箱狀態 or 未開啟狀態
            {
                if (MainLobby.Instance.IsTeaching)
                {
                    MainLobby.Instance.NextTutorial();
                }
                MainLobby.Instance.ShowChestInfo(m_chest,m_index);
            }
            else if (m_state == 1)//可開啟狀態 
            {
                if (MainLobby.Instance.IsTeaching)
                {
                    MainLobby.Instance.NextTutorial();
                }
                // Opening is refused once the equipment count has reached EquipSpacelMax; for
                // example, 50 of 50 shows the box_open_max message instead of sending a request.
                if (AccountManager.Instance.EquipHaveCount >= AccountManager.Instance.EquipSpacelMax)
                {
                    GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "box"),
                                                          GalleTec.Localization.GetString("Box", "box_open_max"));
                    
                }
                else
                {
                    CSApi.Instance.GiftBoxOpen(m_chest.id,OnGiftBoxOpen);
                    // The collider is turned off right after sending, so further taps cannot send
                    // a second open request before the callback runs.
                    gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// On success it passes the opened rewards and the chest's openID to the popup and redraws all
    /// lobby slots from the new chest list. It then shows the open view and turns this slot's
    /// collider back on; that happens only on this path.
    /// </summary>
    private void OnGiftBoxOpen(bool isSuccess,object mobj)
    {
        if (isSuccess)
        {
        mPopPanel_ChestOpen.SetChestValue(CSApi.Instance.GetChestOpenInfo(),m_chest.openID);
        mChestPanel_Lobby.SetChestInfo(CSApi.Instance.GetChestInfo());
        
        MainLobby.Instance.ShowBoxOpen();
        gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
