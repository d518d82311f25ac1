/*
 * Fills the weekly ranking help popup with localized text from the "Rank" table each time it
 * opens. Each info label uses its own GameObject name as the lookup key.
 */
using UnityEngine;

public class UIPopupPanelWeeklyHelp : UIPopupPanel {

	public UILabel title_Label;
	public UILabel middle_Label;

	public UILabel[] info_Labels;

	protected override void OnIn (bool isFirstCall)
	{
		LanguageCheck();
	}

	void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Rank","week_desctitle_1");
		middle_Label.text = GalleTec.Localization.GetString("Rank","week_desctitle_2");

		for(int i = 0; i < info_Labels.Length; i++)
		{
			GalleTec.Localization.UpdateLabel(info_Labels[i], "Rank", info_Labels[i].gameObject.name);
		}
	}
}
