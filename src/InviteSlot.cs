using UnityEngine;

/// <summary>
/// One step of the invite rewards: how many invited friends it needs and what it gives (game
/// money, cash, avatar tickets, equipment of a quality). A reward of 0 or less is not shown.
/// </summary>
public class InviteSlot : MonoBehaviour
{
	public UILabel target_Label;
	public UILabel gameMoney_Label;
	public UILabel cash_Label;
	public UILabel avatarTicket_Label;
	public UISprite equip_Sprite;

	public void SetInfo(CSApi.InviteReward info)
	{
		target_Label.text = GalleTec.Localization.GetString("Original", "Number", info.target);

		SetAmount(gameMoney_Label, info.gameMoney);
		SetAmount(cash_Label, info.cash);
		SetAmount(avatarTicket_Label, info.avatarTicket);

		equip_Sprite.gameObject.SetActive(info.equipQuality > 0);
		if (info.equipQuality > 0)
		{
			equip_Sprite.spriteName = "SE_frame_" + info.equipQuality.ToString();
		}
	}

	void SetAmount(UILabel label, int amount)
	{
		label.gameObject.SetActive(amount > 0);
		label.text = GalleTec.Localization.GetString("Original", "Number", amount);
	}
}
