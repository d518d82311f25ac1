/*
 * Shows one daily attendance reward: localized text keyed by the reward type's name and formatted
 * with the amount, and an icon chosen from an array by the type's numeric value.
 */
using UnityEngine;

public class DailyRewardOne : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	string[]                    spriteRewardIconNames   = new string[] { "IconReward_Coin", "IconReward_ItemSet", "IconReward_Diamond" };

	public	UISprite				    spriteRewardIcon;
	public	UILabel				        labelName;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void				            Play(CommonDefine.DailyAttendanceRewardType rewardType, int amount)
	{
		// The key is the prefix DailyReward_RewardInfo_ followed by the enum name, with the amount
		// as its argument.
		labelName.text				= GalleTec.Localization.GetString(Localization.Key.Original, "DailyReward_RewardInfo_" + rewardType.ToString(), amount);
		spriteRewardIcon.spriteName	= spriteRewardIconNames[(int)rewardType];
	}
}
