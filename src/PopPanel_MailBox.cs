/*
 * Shows the player's mailbox as a grid of pooled mail slots and claims gifts one at a time or all
 * at once through CSApi. In fetches the gift list and runs the panel's own opening only inside the
 * list callback, so the panel appears with its slots already built; OnFocused refetches without
 * that step. Every rebuild first despawns the old slots, then spawns one slot per mail, names it
 * after the mail id and subscribes its Get_Btn to OnClicked. m_SlotObject holds those buttons, and
 * the CanPress flag allows only one single-mail claim in flight until a success reply.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using GalleTec;

public class PopPanel_MailBox : GamePanel
{
    public GameObject mail_Obj;
    public GameObject receiveAll_Obj;
    public GameObject close_Obj;
    public UIGrid uiGrid;

    public UILabel title_Label;
    public UILabel button_Label;
    public UILabel noMail_Label;

    /// <summary>
    /// Cleared when a single claim is sent and set again only in OnReceiveGift on success; Receive
    /// All does not check it.
    /// </summary>
    private bool CanPress;      //先判斷請求颱風是否完成

    /// <summary>
    /// Holds each slot's Get_Btn, not the slot itself; the slot is the button's parent, which Reset
    /// and OnReceiveGift despawn.
    /// </summary>
    List<GameObject> m_SlotObject = new List<GameObject>();

	// Use this for initialization
	void Start () {
        UIEventListener.Get(receiveAll_Obj).onClick += OnClicked;
        UIEventListener.Get(close_Obj).onClick += OnClicked;
	}

    public override void OnFocused()
    {
        // Despawns the current slots before the refetch; PopulateMailList resets again, so the old
        // slots are gone either way.
        Reset();
        CSApi.Instance.GiftBoxList(OnGiftBoxList);
    }

    public override void In(UnityAction action)
    {
        CanPress = true;
        LanguageCheck();
        //在GiftBoxList打CallBack一個UnityAction才是正確的
        UnityAction userData = () => { base.In(action); };

        // base.In is wrapped and sent as userData so OnGiftBoxList runs it after the list is
        // built; if the request fails, the panel does not open.
        CSApi.Instance.GiftBoxList(OnGiftBoxList, userData);
    }

    private void LanguageCheck()
    {
        title_Label.text = Localization.GetString("Mail", "mail_title");
        button_Label.text = Localization.GetString("Common", "receive_all");
    }

    // Refresh all mails
    private void PopulateMailList()
    {
        Reset();

        CSApi.MailInfo mailInfo = CSApi.Instance.GetMailInfo();
        
        // No mail, pop up new window with appropreate message.
        noMail_Label.gameObject.SetActive(mailInfo.mailInfos.Length <= 0);
        // The label is hidden whenever any mail exists, so this text shows only for an empty list.
        noMail_Label.text = Localization.GetString("Mail", "mail_tip_2");

        for (int i = 0; i < mailInfo.mailInfos.Length; i++)
        {
            PopulateOneSlot(mailInfo.mailInfos[i]);
        }
        uiGrid.Reposition();
    }

    private void PopulateOneSlot(CSApi.Mail info)
    {
        // Slots come from the "Mail" pool, so a reused slot carries no old click handler only
        // because Reset removed it.
        GameObject mailObj = PoolManager.Instance.Spawn("Mail", mail_Obj);
        mailObj.transform.parent = uiGrid.transform;
        mailObj.transform.localScale = mail_Obj.transform.localScale;
        mailObj.transform.localPosition = mail_Obj.transform.localPosition;

        // The mail id becomes the slot name; OnClicked parses it back from the button's parent
        // name when claiming.
        mailObj.name = info.id.ToString();
        MailOneSlot mailOneSlot = mailObj.GetComponent<MailOneSlot>();
        mailOneSlot.SetInfo(info);

        // Listen to receive button
        GameObject okBtn = mailObj.transform.FindChild("Get_Btn").gameObject;
        UIEventListener.Get(okBtn).onClick += OnClicked;
        mailObj.SetActive(true);

        m_SlotObject.Add(okBtn);
    }

    // Clear all slots
    private void Reset()
    {
        foreach (GameObject okBtn in m_SlotObject)
        {
            // The handler is removed before despawning because the pooled slot is reused, and
            // another += would fire OnClicked twice per click.
            UIEventListener.Get(okBtn).onClick -= OnClicked;
            PoolManager.Instance.Despawn("Mail", okBtn.transform.parent.gameObject);
        }

        m_SlotObject.Clear();
    }

    private void OnReceiveGift(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            // Click One mail, the mail will be removed from here.
            if (userData != null)
            {
                // userData is the Get_Btn sent with the claim in OnClicked; Receive All sends none
                // and takes the else branch.
                foreach (GameObject okBtn in m_SlotObject)
                {
                    if (okBtn == (GameObject)userData)
                    {
                        //If the box is chest
                        CSApi.ReceiveMailInfo receiveInfo = CSApi.Instance.GetReceiveMailInfo();

                        UIEventListener.Get(okBtn).onClick -= OnClicked;
                        PoolManager.Instance.Despawn("Mail", okBtn.transform.parent.gameObject);
                        // Removing from the list being enumerated works only because the loop
                        // breaks right after; the next MoveNext would throw.
                        m_SlotObject.Remove(okBtn);
                        uiGrid.Reposition();
                        //開寶箱的UI顯示
                        if (receiveInfo.receiveMailInfos.Length > 0 && receiveInfo.receiveMailInfos[0].type == 5)
                        {
                            // chestOpenID goes along as userData and comes back to OnGiftBoxOpen
                            // as the id given to ShowBoxOpen.
                            CSApi.Instance.GiftBoxOpen(receiveInfo.receiveMailInfos[0].itemID, OnGiftBoxOpen, receiveInfo.receiveMailInfos[0].chestOpenID);
                        }
                        break;
                    }
                }
            }
            else        // Click "Receive All"
            {
                MainLobby.Instance.ShowMailReceive();
            }

            CanPress = true;
        }            
    }

    //開出寶箱
    void OnGiftBoxOpen(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            MainLobby.Instance.ShowBoxOpen(Utilities.LoadInt(userData));
        }      
    }

    void OnGiftBoxList(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            PopulateMailList();

            if (userData != null)
            {
                UnityAction action = userData as UnityAction;

                // Only the In path sends an action; OnFocused sends none, so that path only
                // rebuilds the list.
                if (action != null)
                {
                    action();
                }                
            }
        }
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePanelManager.Instance.CurrentPopPanel == this)
                GamePanelManager.Instance.ClosePopup(this);
        }
    }

#region ButtonClickedEvent
    private void OnClicked(GameObject obj) {
        if (obj == receiveAll_Obj)
        {
            // Sends -1 as the id with no userData, which is how OnReceiveGift recognizes this as
            // Receive All.
            CSApi.Instance.ReceiveGift(-1, OnReceiveGift);
        }
        else if (obj == close_Obj)
        {
            ClosePopup();
        }
        else
        {
            foreach (GameObject okBtn in m_SlotObject)
            {
                if (okBtn == obj && CanPress == true) //判斷是否可以再點擊MailBox
                {
                    // Example: a slot named "42" claims mail 42, and CanPress then blocks other
                    // single claims until a success reply.
                    int id = Utilities.LoadInt(okBtn.transform.parent.name);
                    CSApi.Instance.ReceiveGift(id, OnReceiveGift, okBtn);
                    CanPress = false;
                }                
            }
        }
    }
#endregion
}
