/*
 * Shows one mail entry: SetInfo keeps the mail record, passes its reward fields to the attached
 * RewardItem for the icon and amount, then fills the title, content and localized receive text.
 */
using GalleTec;
using UnityEngine;
using UnityEngine.Events;

public class MailOneSlot : MonoBehaviour
{
    public UILabel title_Label;
    public UILabel time_Label;
    public UILabel content_Label;
    public UILabel receive_Label;

    CSApi.Mail m_Info;
    public RewardItem item;

    public void SetInfo(CSApi.Mail info)
    {
        m_Info  = info;

        item.SetInfo(info.type, info.giveAmount, info.itemID, info.sportType, info.equipQuality);

        title_Label.text    = info.title;
        content_Label.text  = info.content;
        receive_Label.text  = Localization.GetString("Common", "receive");

        time_Label.text     = string.Empty;
    }
}
