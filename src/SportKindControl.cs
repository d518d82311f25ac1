/*
 * Drives one sport category card. SetCardInfo stores the card's index and fills its background,
 * circle color, icon and labels, and each frame Update shows the focused or unfocused look by
 * comparing that index to the chest panel's m_page.
 */
using UnityEngine;
using CSProtocol;

public class SportKindControl : MonoBehaviour {

	public ChestPanel_Equipment mChestPanel_Equipment;
	public GameObject OnFocus_obj;
	public GameObject NotFocus_obj;
	private int m_Index;
	public UISprite SportKind_Sprite;

	public UILabel NotFocusSportKind_Label;
	public UILabel OnFocusSportKind_Label;

	public UISprite Bg_Sprite;
	public UISprite Circle_Sprite;



	void Start () {
	
	}
	
	void Update () {
		// This check is polled every frame, so the card follows page changes without any event
		// hookup.
		OnFocus_obj.SetActive(mChestPanel_Equipment.m_page == m_Index);
		NotFocus_obj.SetActive(!(mChestPanel_Equipment.m_page == m_Index));
	}

	public void SetCardInfo(int index, int sportkind)
	{
		m_Index = index;
		// Index 0 is the ALL card and ignores sportkind; other indices take their icon and labels
		// from the CommonDefine.Game name of sportkind.
		if (index == 0)
		{
			Bg_Sprite.spriteName = "SE_category_bottom1";
			Circle_Sprite.color = new Color(0.44f,0.67f,0.5f);
            SportKind_Sprite.spriteName = "SE_category_ALL";
			NotFocusSportKind_Label.text = "ALL";
			OnFocusSportKind_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_all");
		}
		else
		{
			Bg_Sprite.spriteName = "SE_category_bottom2";
			Circle_Sprite.color = new Color(0.36f,0.5f,0.67f);
            SportKind_Sprite.spriteName = "Icon_s_" + ((CommonDefine.Game)sportkind).ToString();
			NotFocusSportKind_Label.text = ((CommonDefine.Game)sportkind).ToString();
			OnFocusSportKind_Label.text = GalleTec.Localization.GetString("Common", ((CommonDefine.Game)sportkind).ToString());
		}

	}


}
