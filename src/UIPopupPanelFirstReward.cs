/*
 * The first time the popup opens, fills the first-login reward popup with the cash, game money and
 * level-down-prevention item counts from AccountManager, and sets its fixed localized texts.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelFirstReward : UIPopupPanel 
{
	public UILabel	labelNotice;
	public UILabel	labelCash;
	public UILabel	labelGameMoney;
	public UILabel	labelItem;

	public UILabel title_Label;
	public UILabel des_Label;
	public UILabel confirm_Label;

	protected override void OnIn( bool isFirstCall )
	{
		if( isFirstCall == false )
			return;

		// The notice receives the three amounts as format arguments in the order cash, game money,
		// item count, matching the three labels below.
		labelNotice.text = Localization.GetString( "Original" , "FirstReward_Notice", AccountManager.Instance.FirstLoginCash, AccountManager.Instance.FirstLoginGameMoney, AccountManager.Instance.FirstLoginPreventLevDownCnt );
		labelCash.text = Localization.GetString( "Original", "Number", AccountManager.Instance.FirstLoginCash );
		labelGameMoney.text = Localization.GetString( "Original", "Number", AccountManager.Instance.FirstLoginGameMoney );
		labelItem.text = Localization.GetString( "Original", "Number", AccountManager.Instance.FirstLoginPreventLevDownCnt );

		LanguageCheck();
	}

	private void LanguageCheck ()
	{
		title_Label.text = Localization.GetString("DailyReward", "first_title");
		des_Label.text = Localization.GetString("DailyReward", "first_des");
		confirm_Label.text = Localization.GetString("Common", "confirm");
	}
}
