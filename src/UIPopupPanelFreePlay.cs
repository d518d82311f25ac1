/*
 * Shows a trial-play popup for a character and its equipment as defined by ExperienceInfo, with
 * each score bonus and their sum as percentages, and starts the trial when Play is pressed.
 * InitPopup stores the trial character ID; OnIn looks up the trial entry, fills the character and
 * equipment panels, and then computes the total. Pressing Play calls ClesOut on the tutorial
 * manager and starts the trial in its callback.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelFreePlay : UIPopupPanel 
{
	public GameObject btnPlay;

	public UILabel	labelCharName;
	public UILabel	labelCharScoreBonus;
	public UILabel	labelEquipName;
	public UILabel	labelEquipScoreBonus;
	public UILabel	labelTotalScoreBonus;
	public UILabel	labelInfo;

	public UISprite		spriteGrade;

	public UITexture	texCharacter;
	public UITexture	texEquipment;

	public UILabel title_Label;
	public UILabel[] bonus_Labels;
	public UILabel total_Label;
	public UILabel tip_Label;

	/// <summary>
	/// Key into ExperienceInfo, set by InitPopup before the popup opens.
	/// </summary>
	private int m_iCharacterId;

	private void Awake()
	{
		UIEventListener.Get( btnPlay ).onClick += OnClickFunc;
	}

	protected override void OnIn( bool isFirstCall )
	{	
		// The trial entry supplies the character and equipment IDs and their levels used for every
		// lookup below.
		var expChar = ExperienceInfo.Instance.GetExperienceChar( m_iCharacterId );
		SetCharacterInfo( expChar.characterId, expChar.characterLevel );
		SetEquipmentInfo( expChar.equipmentId, expChar.equipmentLevel );

		var charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( expChar.characterId );
		var equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( expChar.equipmentId );

		float fCharscoreBonus = GameCharacterInfoManager.Instance.GetScoreBonus( charInfo.Grade, expChar.characterLevel );
		float fEquipScoreBonus = EquipmentInfoManager.Instance.GetScoreBonus01( equipInfo.EquipType, expChar.equipmentLevel );
		// Bonuses are fractions; for example, 0.25 and 0.5 sum to 0.75, and ×100 shows 75%.
		float bonus = ( fCharscoreBonus + fEquipScoreBonus ) * 100f;

		labelTotalScoreBonus.text = bonus.ToString() + "%";
		// This overwrites the equipment description set by SetEquipmentInfo, so the trial info
		// text is what stays on screen.
		labelInfo.text = Localization.GetString( "Original" , "Experience_Info", Localization.GetString("CharName", charInfo.Name), Localization.GetString( "EquipName", equipInfo.Name ) );

		LanguageCheck();
	}

	private void LanguageCheck()
	{
		title_Label.text = Localization.GetString("ContentShop", "trial_title");

		Localization.UpdateLabels( bonus_Labels, "ContentShop", "trial_bonus" );

		total_Label.text = Localization.GetString("ContentShop", "trial_bonus_total");
		tip_Label.text = Localization.GetString("ContentShop", "trial_tip");

	}
	
	public void InitPopup( int characterId )
	{
		m_iCharacterId = characterId;
	}

	private void SetCharacterInfo( int characterId, int level )
	{
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		
		// If the info is null, the name, bonus, grade and texture keep their previous values.
		if( info != null )
		{
			float scoreBonus = GameCharacterInfoManager.Instance.GetScoreBonus( info.Grade, level ) * 100f;
			
			labelCharName.text = Localization.GetString( "CharName", info.Name );
			labelCharScoreBonus.text = scoreBonus.ToString() + "%";
			
			spriteGrade.spriteName = SpriteNames.GetCharacterGrade( info.Grade );
			ChangeCharTexture( GameCharacterResources.Instance.GetFullSizeTexture( info.AssetID ) );
		}
	}
	
	private void SetEquipmentInfo( int equipmentId, int level )
	{
		EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo( equipmentId );
		
		if( info != null )
		{
			float scoreBonus = EquipmentInfoManager.Instance.GetScoreBonus01( info.EquipType, level ) * 100f;
			
			labelEquipName.text = Localization.GetString( "EquipName", info.Name );
			labelEquipScoreBonus.text = scoreBonus.ToString() + "%";
			labelInfo.text = Localization.GetString( "EquipDesc", info.Description );
			
			ChangeEquipTexture( EquipmentResources.Instance.GetImageTexture( info.AssetID ) );
		}
	}
	
	private void ChangeCharTexture( Texture2D tex )
	{
		// A null texture keeps the previously shown image.
		if( tex == null )
			return;
		
		texCharacter.mainTexture = tex;
		texCharacter.MakePixelPerfect();
	}
	
	private void ChangeEquipTexture( Texture2D tex )
	{
		if( null == tex )
			return;
		
		texEquipment.mainTexture = tex;
		texEquipment.MakePixelPerfect();
	}

	private void OnClickFunc( GameObject go )
	{
		if( go == btnPlay )
		{
			// The trial starts only inside the ClesOut callback, after the tutorial manager runs
			// it.
			TutorialManagerCles.Instance().ClesOut(() => {
				ExperienceInfo.Instance.PlayExperience( m_iCharacterId );
			});
		}
	}
}
