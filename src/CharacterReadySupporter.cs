using UnityEngine;

/// <summary>
/// The character of the supporter chosen for the current sport, or the empty slot.
/// </summary>
public class CharacterReadySupporter : MonoBehaviourObject
{
	public UITexture texCharacter;
	public GameObject empty_Obj;

	public void Play()
	{
		SupporterInfo supporter = SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame);
		GameCharacterInfo info = (supporter != null) ? GameCharacterInfoManager.Instance.GetCharacterInfo(supporter.CharacterID) : null;

		empty_Obj.SetActive(info == null);
		texCharacter.gameObject.SetActive(info != null);
		if (info != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(info.AssetID);
		}
	}
}
