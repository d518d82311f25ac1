/*
 * Each time the panel opens, shows the full-size texture of the current game's selected character.
 * The reload is skipped when the cached character is unchanged.
 */
using UnityEngine;

public class UIPopupPanelPlayerManager3D : UIPopupPanel
{
	public UITexture textureCharacter;

	private GameCharacter m_currentCharacter;

	private void ChangeCharacter(GameCharacter character)
	{
		// A null character hides the texture and clears m_currentCharacter, so the next open
		// reloads any character.
		if(character == null)
		{
			textureCharacter.enabled = false;
			m_currentCharacter = null;
			return;
		}

		textureCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture (character.CharacterInfo.AssetID);
		textureCharacter.enabled = true;

		m_currentCharacter = character;
	}

	private Material CreateMaterial()
	{
		Shader shader = Shader.Find ("Unlit/Transparent Colored");
		return new Material (shader);
	}

	private Texture2D LoadTexture(string path)
	{
		return (Texture2D)Resources.Load (path, typeof(Texture2D));
	}

    protected override void OnIn(bool isFirstCall)
    {
		var character = GameCharacterManager.Instance.GetCurrentCharacter (GameData.Instance.CurrentGame);
		// Compares with the cached character, so an unchanged selection skips the texture lookup;
		// a null selection goes through ChangeCharacter and hides the texture.
		if (m_currentCharacter != character) {
			ChangeCharacter (character);
		}
    }
}
