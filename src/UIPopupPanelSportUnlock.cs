/*
 * Shows the sport unlock popup: InitPopup stores the sport and level, and each OnIn refreshes the
 * labels and sport icon from them, so InitPopup must run before the popup is shown.
 */
using UnityEngine;
using static CommonDefine;

public class UIPopupPanelSportUnlock : UIPopupPanel 
{
	public UILabel				labelLevel;
	public UILabel				labelRewardLevel;
	public UILabel				labelSportTitle;
	public UILabel				labelSportDesc;
	public UISprite				spriteSport;

	public UILabel				confirm_Label;

	int							m_iLevel;
	Game						m_Game;

	protected override void OnIn( bool isFirstCall )
	{
		UpdateInfo();
	}

	public void InitPopup( Game game, int iLevel )
	{
		m_Game = game;
		m_iLevel = iLevel;
	}

	void UpdateInfo()
	{
		string strGameName = GalleTec.Localization.GetString( "Original", m_Game.ToString() );

		labelLevel.text = m_iLevel.ToString();
		labelRewardLevel.text = GalleTec.Localization.GetString( "Original", "SportUnlock_Level", m_iLevel );
		labelSportTitle.text = GalleTec.Localization.GetString( "Original", "SportUnlock_SportTitle", strGameName );
		labelSportDesc.text = GalleTec.Localization.GetString( "Original", "SportUnlock_SportDesc", strGameName );

		confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");

		spriteSport.spriteName = SpriteNames.GetSportIcon( m_Game );
		// Resizes the sprite to the new icon's native pixel size after its sprite name is swapped.
		spriteSport.MakePixelPerfect();
	}
}
