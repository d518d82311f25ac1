/*
 * Lists share rewards while the popup is shown and returns the rows to the pool when it is hidden.
 * OnIn sets localized texts and spawns one pooled ShareRewardOneSlot row per entry of the
 * account's reward dictionary. OnOut despawns every row tracked in m_slotObjects and empties that
 * list.
 */
using GalleTec;
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelShareReward : UIPopupPanel
{
    public UILabel title_Label;
    public UILabel des_Label;
    public GameObject original_Obj;
    public Transform list_Transform;

    private List<GameObject> m_slotObjects = new List<GameObject>();

    protected override void OnIn(bool isFirstCall)
    {
        LanguageCheck();

        Dictionary<int, AccountManager.ShareReward> dict = AccountManager.Instance.ShareRewardDict();
        // Keys are read as 1 through Count, so the dictionary needs consecutive keys starting at
        // 1; a gap throws KeyNotFoundException.
        for (int i = 0; i < dict.Count; ++i)
        {
            MakeSlot(i, dict[i + 1]);
        }
    }

    protected override void OnOut()
    {
        foreach (GameObject obj in m_slotObjects)
        {
            PoolManager.Instance.Despawn("ShareRewardItem", obj);
        }
        // Clearing the list keeps a later OnOut from despawning the same objects again.
        m_slotObjects.Clear();
    }

    private void LanguageCheck()
    {
        title_Label.text = Localization.GetString("Share", "share_reward_title");
        des_Label.text = Localization.GetString("Share", "share_reward_des");
    }

    void MakeSlot(int i, AccountManager.ShareReward reward)
    {
        // setting gameObject
        GameObject slotObj = PoolManager.Instance.Spawn("ShareRewardItem", original_Obj);
        slotObj.transform.parent = list_Transform;
        // Rows stack downward 140 units apart starting at 510, so row 0 is at 510 and row 3 is at
        // 90.
        slotObj.transform.localPosition = new Vector3(0.0f, 510.0f - (i * 140), 0.0f);
        slotObj.transform.localScale = original_Obj.transform.localScale;
        slotObj.transform.localRotation = original_Obj.transform.localRotation;
        slotObj.SetActive(true);

        ShareRewardOneSlot script = slotObj.GetComponent<ShareRewardOneSlot>();
        string title = Localization.GetString("Share", "count", reward.index);
        // The row whose index equals the account's current share reward gets the selected frame.
        script.Play(title, reward.amount.ToString(), (CommonDefine.GiftItemID)reward.giftID, (reward.index == AccountManager.Instance.CurrentShareReward));
        m_slotObjects.Add(slotObj);
    }
}
