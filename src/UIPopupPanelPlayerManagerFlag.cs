/*
 * When the panel opens, sets the flag renderer's texture to the one assigned for the current game.
 */
using UnityEngine;

public class UIPopupPanelPlayerManagerFlag : UIPopupPanel
{
	public Texture2D basketballTexture;
	public Texture2D bowlingTexture;
	public Texture2D clayTexture;
	public Texture2D dartTexture;
	public Renderer flagRenderer;

	private Texture2D GetFlagTexture()
	{
		Texture2D texture = null;
		// Games other than the four listed give null, and OnIn then leaves the renderer's texture
		// as it was.
		switch (GameData.Instance.CurrentGame)
		{
		case CommonDefine.Game.BasketBall:
			texture = basketballTexture;
			break;
		case CommonDefine.Game.Bowling:
			texture = bowlingTexture;
			break;
		case CommonDefine.Game.ClayShooting:
			texture = clayTexture;
			break;
		case CommonDefine.Game.Dart:
			texture = dartTexture;
			break;
		}

		return texture;
	}

	protected override void OnIn (bool isFirstCall)
	{
		var texture = GetFlagTexture ();
		if (texture == null) {
			return;
		}

		flagRenderer.material.mainTexture = texture;
	}
}
