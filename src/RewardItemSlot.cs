/*
 * Stores one social pet reward (type, index, amount, item and character id) for other code to read
 * back, and picks a numbered background sprite from its display order.
 */
using UnityEngine;

public class RewardItemSlot : MonoBehaviourObject {
	public UISprite background_Sprite;

	CommonDefine.SocialPetRewardType m_SocialRewardType;
	int m_iIndex;
	int m_iAmount;
	int m_iItemId;
	int m_iCharacterId;

	public CommonDefine.SocialPetRewardType	SocialRewardType { get { return m_SocialRewardType; } }
	public int	Index { get { return m_iIndex; } }
	public int	Amount { get { return m_iAmount; } }
	public int	ItemId { get { return m_iItemId; } }
	public int CharacterId { get { return m_iCharacterId; } }

	public void Play(int order, int index, CommonDefine.SocialPetRewardType rewardType, int amout, int itemId, int characterId) {
		m_iIndex = index;

		m_SocialRewardType = rewardType;
		m_iAmount = amout;
		m_iItemId = itemId;
		m_iCharacterId = characterId;

		// order is 0-based: order 0 gives "Pet_gift_01", and order 2 gives "Pet_gift_03".
		background_Sprite.spriteName = "Pet_gift_0" + (order + 1).ToString();
	}
}
