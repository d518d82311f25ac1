/*
 * Sets one label to the daily reward notice: either the full-count message, or a message formatted
 * with the account's next reward time.
 */
using UnityEngine;

public class DailyRewardEffect : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public UILabel	        labelInfo;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void			    Play(bool isFullCount)
	{
        string text = null;
        // Only the text that is not full takes the next reward time as its format argument.
        if (isFullCount)
            text = GalleTec.Localization.GetString(Localization.Key.Original, "DailyReward_EffectInfo_Full");
        else
            text = GalleTec.Localization.GetString(Localization.Key.Original, "DailyReward_EffectInfo", AccountManager.Instance.DailyAttendanceNextRewardTime);

        labelInfo.text = text;
    }
}
