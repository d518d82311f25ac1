/*
 * Shows one reward slot on the tournament result screen as a character portrait, an equipment
 * image or the super-item object, or hides the slot entirely. Play picks the branch from the Type
 * value. Each setter turns on its own visual and turns off the other two, so only one is visible
 * at a time, then loads a texture looked up by id.
 */
using System;
using UnityEngine;

public class TournamentResultEnchantSlot : MonoBehaviourObject
{
	public enum Type
	{
		None = -1,
		Character,
		Equipment,
		SuperItem
	}

	public UITexture texCharacter;

	public UITexture texEquipment;

	public GameObject superItemObject;

	/// <summary>
	/// None hides the whole slot and returns before any child is touched; every other value
	/// reactivates the slot first.
	/// </summary>
	public void Play(Type type, int id)
	{
		if (type == Type.None)
		{
			SetActive(false);
			return;
		}
		SetActive(true);
		switch (type)
		{
		case Type.Character:
			SetCharacter(id);
			break;
		case Type.Equipment:
			SetEquipment(id);
			break;
		case Type.SuperItem:
			SetSuperItem();
			break;
		}
	}

	private void SetCharacter(int id)
	{
		texCharacter.gameObject.SetActive(true);
		texEquipment.gameObject.SetActive(false);
		superItemObject.SetActive(false);
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(id);
		// An id with no info entry changes only visibility and leaves the previous texture in
		// place.
		if (characterInfo != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(characterInfo.AssetID);
			texCharacter.MakePixelPerfect();
		}
	}

	private void SetEquipment(int id)
	{
		texCharacter.gameObject.SetActive(false);
		texEquipment.gameObject.SetActive(true);
		superItemObject.SetActive(false);
		EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(id);
		if (equipmentInfo != null)
		{
			texEquipment.mainTexture = EquipmentResources.Instance.GetImageTexture(equipmentInfo.AssetID);
		}
	}

	private void SetSuperItem()
	{
		texCharacter.gameObject.SetActive(false);
		texEquipment.gameObject.SetActive(false);
		superItemObject.SetActive(true);
	}
}
