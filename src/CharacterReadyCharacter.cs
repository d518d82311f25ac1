using UnityEngine;

/// <summary>
/// The picture of the character the player takes into the game.
/// </summary>
public class CharacterReadyCharacter : MonoBehaviourObject
{
	public UITexture texCharacter;

	public void Play(int characterID)
	{
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(characterID);
		texCharacter.gameObject.SetActive(info != null);
		if (info != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.AssetID);
		}
	}
}
