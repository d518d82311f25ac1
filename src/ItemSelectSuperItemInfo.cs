/*
 * Shows up to two owned super items with their sprite and localized description, and marks every
 * owned super item as selected. Play first calls RemoveSuperItem on ConsumeItemManager, then
 * passes each entry of GetMySuperItems back to AddSelected. With no super items this component
 * deactivates itself and the no-item panel is shown instead. With three or more, only the first
 * two are displayed.
 */
using UnityEngine;

public class ItemSelectSuperItemInfo : MonoBehaviourObject 
{
	public GameObject					superItemInfo1;
	public GameObject					superItemInfo2;

	public GameObject					emptyItem1;
	public GameObject					emptyItem2;
	
	public UISprite						spriteSuperItemImg1;
	public UISprite						spriteSuperItemImg2;

	public UILabel						labelSuperItemInfoDesc1;
	public UILabel						labelSuperItemInfoDesc2;
		
	public ItemSelectSuperItemNoItem	itemSelectSuperItemNoItem;

	public void Play()
	{
		ConsumeItemManager.Instance.RemoveSuperItem();
		
		ConsumeItemManager.ConsumeItemType[]	mySuperList	= ConsumeItemManager.Instance.GetMySuperItems();

		superItemInfo1.SetActive( 0 < mySuperList.Length );
		superItemInfo2.SetActive( 1 < mySuperList.Length );
		
		labelSuperItemInfoDesc1.gameObject.SetActive( 0 < mySuperList.Length );
		labelSuperItemInfoDesc2.gameObject.SetActive( 1 < mySuperList.Length );
		
		for ( int i = 0 ; i < mySuperList.Length; i++ )
		{
			ConsumeItemManager.Instance.AddSelected( (int)mySuperList[i] );
		}

		// Branches on the panels just activated: one item fills the first slot and blanks the
		// second description, while two or more fill both slots.
		if( false == superItemInfo2.activeSelf && true == superItemInfo1.activeSelf )
		{
			SetActive( true );
			
			spriteSuperItemImg1.spriteName = UIPopupPanelItemSelect.spriteItems[(int)mySuperList[0]];
			spriteSuperItemImg1.MakePixelPerfect();
			
			// Formatting an enum inserts its name, so TimeUp gives the key ConsumeItemDesc_TimeUp.
			string strSeparateText1 = string.Format( "ConsumeItemDesc_{0}", mySuperList[0] );
			labelSuperItemInfoDesc1.text = GalleTec.Localization.GetString("Item", strSeparateText1);
			
			labelSuperItemInfoDesc2.text = string.Empty;
		}
		else if( true == superItemInfo2.activeSelf )
		{
			SetActive( true );
			
			spriteSuperItemImg1.spriteName = UIPopupPanelItemSelect.spriteItems[(int)mySuperList[0]];
			spriteSuperItemImg1.MakePixelPerfect();
			
			spriteSuperItemImg2.spriteName = UIPopupPanelItemSelect.spriteItems[(int)mySuperList[1]];
			spriteSuperItemImg2.MakePixelPerfect();
			
			string strSeparateText1 = GalleTec.Localization.GetString("Item", string.Format( "ConsumeItemDesc_{0}", mySuperList[0] ));
			string strSeparateText2 = GalleTec.Localization.GetString("Item", string.Format( "ConsumeItemDesc_{0}", mySuperList[1] ));

			labelSuperItemInfoDesc1.text = strSeparateText1;
			
			string strSeparateText = string.Format( "{0}\n{1}", strSeparateText1, strSeparateText2 );
			labelSuperItemInfoDesc2.text = strSeparateText2;
		}
		else
		{
			SetActive( false );
		}

		// Reads the state set by the branches above, so the no-item panel is active exactly when
		// this component was turned off.
		itemSelectSuperItemNoItem.SetActive( false == _activeSelf );
	}
}
