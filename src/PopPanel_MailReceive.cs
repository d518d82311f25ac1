/*
 * Lists the rewards just received from mail: each opening despawns the previous lines to the
 * ReceiveMail pool, spawns one copy of the label template per received reward under the grid, and
 * repositions the grid. Escape closes it only while it is the topmost popup, and the confirm
 * button also closes it.
 */
using System.Collections.Generic;
using GalleTec;
using UnityEngine;
using UnityEngine.Events;

public class PopPanel_MailReceive : GamePanel
{
    public GameObject confirm_Obj;
    public GameObject label_Obj;
    public UILabel title_Label;
    public UILabel confirm_Label;
    public UIGrid uiGrid;

    private List<GameObject> m_SlotObject   = new List<GameObject>();

    void Start()
    {
        UIEventListener.Get(confirm_Obj).onClick += OnClicked;
    }
    
    public override void In(UnityAction action)
    {
        SetInfo();
        base.In(action);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    private void SetInfo()
    {
        title_Label.text    = Localization.GetString("Mail", "mail_tip_1");
        confirm_Label.text  = Localization.GetString("Common", "confirm");

        Reset();

        CSApi.ReceiveMailInfo info  = CSApi.Instance.GetReceiveMailInfo();

        for (int i = 0; i < info.receiveMailInfos.Length; i++)
        {
            Populate(info.receiveMailInfos[i]);
        }

        uiGrid.Reposition();
    }

    private void Reset()
    {
        // Returning the old lines to the pool before repopulating keeps a reopened list from
        // stacking earlier rows.
        foreach (var item in m_SlotObject)
        {
            PoolManager.Instance.Despawn("ReceiveMail", item);
        }

        m_SlotObject.Clear();
    }

    private void Populate(CSApi.ReceiveMail info)
    {
        GameObject go   = PoolManager.Instance.Spawn("ReceiveMail", label_Obj);
        // The spawned copy is parented to the grid and given the template's local scale and
        // position; Reposition later sets the final layout.
        go.transform.parent = uiGrid.transform;
        go.transform.localScale = label_Obj.transform.localScale;
        go.transform.localPosition = label_Obj.transform.localPosition;

        string name  = string.Empty;
        string amount  = info.giveAmount.ToString("N0");

        switch ((RewardType)info.type)
        {
            case RewardType.Gold:
                name  = Localization.GetString("Common", "coin");
                amount  = "[FFF478]" + amount + "[-]";
                break;

            case RewardType.Cash:
                name  = Localization.GetString("Common", "gem");
                amount  = "[56FFC9]" + amount + "[-]";
                break;

            case RewardType.Certificate:
                // Certificates and equipment look up names by item id, boxes use the chest name as
                // key, and types outside the cases keep an empty name.
                name  = Localization.GetString("ItemName", "itemname_" + info.itemID);
                amount  = "[FFFFFF]" + amount + "[-]";
                break;

            case RewardType.Equip:
                name  = Localization.GetString("EquipName", "equipname_" + info.itemID);
                break;

            case RewardType.Box:
                name  = Localization.GetString("Box", info.chestName);
                break;
        }

        UILabel label   = go.GetComponent<UILabel>();
        // The mail_reward text takes the name and the raw giveAmount as its format arguments.
        label.text  = Localization.GetString("Mail", "mail_reward", name, info.giveAmount);

        go.SetActive(true);
        // Tracked so the next Reset can despawn it.
        m_SlotObject.Add(go);
    }

    private void OnClicked(GameObject go)
    {
        if (go == confirm_Obj)
        {
            ClosePopup();
        }
    }
}
