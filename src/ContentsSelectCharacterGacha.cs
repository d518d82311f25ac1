/*
 * A list entry for the character gacha. On Start it fills its three labels with localized text,
 * and a click on btn_GO, whose handler is registered in Awake, asks ContentsSelectCharacter to
 * open the gacha popup.
 */
using UnityEngine;

public class ContentsSelectCharacterGacha : MonoBehaviourObject
{
	public ContentsSelectCharacter contentsSelectCharacter;

	public GameObject btn_GO;


	public UILabel title_Label;
	public UILabel des_1_Label;
	public UILabel now_Label;


	#region MonoBehaviour Function
	void Awake()
	{
		UIEventListener.Get(btn_GO).onClick += OnClickFunc;
	}
	
	void Start()
	{
		LanguageCheck();
	}

	void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_normal");
		des_1_Label.text = GalleTec.Localization.GetString("ContentShop", "special_des_1");
		now_Label.text = GalleTec.Localization.GetString("ContentShop", "go_now");
	}


	void Destroy()
	{
		UIEventListener.Get(btn_GO).onClick -= OnClickFunc;
	}

	#endregion

	#region Eventlisner
	private void OnClickFunc (GameObject go)
	{
		// The sender is compared to btn_GO, so clicks from any other object are ignored.
		if( btn_GO == go )
		{
			contentsSelectCharacter.PlayPopupCharacterGacha();
		}
	}
	#endregion

}
