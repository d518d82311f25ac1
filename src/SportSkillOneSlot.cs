/*
 * Fills one sport-skill tile from a skill record, colouring it by level and maximum state and
 * showing certificate progress toward the next level. It stores the character id, slot index and
 * skill record for the character panel to read back.
 */
using UnityEngine;

public class SportSkillOneSlot : MonoBehaviour 
{
	public GameObject lock_Obj;
	public Transform exp_Transform;

	public UISprite background_Sprite;
	public UISprite icon_Sprite;
	public UILabel level_Label;

	[HideInInspector]
	public int m_ID;
	[HideInInspector]
	public int m_Index;
	public CSApi.SportSkill m_Info;

    bool shouldShowArrow = false;

    Color orange_Color = new Color(255f / 255f, 167f / 255f, 100f / 255f);
    Color blue_Color = new Color(92f / 255f, 127f / 255f, 171f / 255f);
    Color blueAlpha_Color = new Color(92f / 255f, 127f / 255f, 171f / 255f, 0.5f);

	public void SetInfo(int index, CSApi.SportSkill info, int characterID, bool arrow = true)
	{
        shouldShowArrow = arrow;
		CommonDefine.Game type = (CommonDefine.Game)info.type;
		
		m_ID = characterID;
		m_Info = info;
		m_Index = index;

		// A maxed skill is orange, one with no points is half-transparent blue, any other is solid
		// blue.
		background_Sprite.color = info.isMax ? orange_Color : info.point <= 0 ? blueAlpha_Color : blue_Color;
		icon_Sprite.spriteName = "Icon_s_" + type.ToString ();
		Color iconColor = Color.white;
		iconColor.a = info.point <= 0 ? 0.5f : 1f;
		icon_Sprite.color = iconColor;

		SetLevelInfo (info);
		SetExpInfo (info);
	}

	void SetLevelInfo(CSApi.SportSkill info)
	{
		// With zero or fewer points the lock shows instead of the level number.
		lock_Obj.SetActive (info.point <= 0);
		level_Label.text = info.point.ToString ();
		level_Label.gameObject.SetActive (info.point > 0);
	}

	void SetExpInfo(CSApi.SportSkill info)
	{
		UISprite back_Sprite = exp_Transform.FindChild ("Background_Slice").gameObject.GetComponent<UISprite> ();
		UISprite exp_Sprite = exp_Transform.FindChild ("Exp_Sprite").gameObject.GetComponent<UISprite> ();

		UILabel exp_Label = exp_Transform.FindChild ("Exp_Label").gameObject.GetComponent<UILabel> ();

		GameObject arrow_Obj = exp_Transform.FindChild ("Arrow").gameObject;

		GameObject max_Obj = exp_Transform.FindChild ("Max_Label").gameObject;
		GameObject levelUp_Obj = exp_Transform.FindChild ("LevelUp_Sprite").gameObject;

		// Arrow and level-up markers get their final state from the upgrade test further down,
		// which overrides these first settings.
		max_Obj.SetActive (info.isMax);
		arrow_Obj.SetActive (!info.isMax && shouldShowArrow);
		levelUp_Obj.SetActive (!info.isMax);
		exp_Label.gameObject.SetActive (!info.isMax);

		var dtCert = CSApi.Instance.GetCertificateInfo();

		int idCount = dtCert[m_ID];
        exp_Label.text = idCount.ToString("N0") + " / " + info.nextTicket.ToString("N0");

        // With 12 certificates against a nextTicket of 10 the ratio is 1.2, so the bar uses the
        // upgradable sprite, the fill is hidden and the markers show unless the skill is maxed;
        // with 4 it fills to 0.4.
        float per = (float)idCount / (float)info.nextTicket;
        bool isUpgradable = per >= 1f;

        exp_Sprite.fillAmount = per;

        back_Sprite.spriteName = info.isMax ? "PR_sport_bar_O" : isUpgradable ? "PR_sport_bar_G" : "PR_sport_bar_N";
        exp_Sprite.gameObject.SetActive (!isUpgradable);

		arrow_Obj.SetActive (isUpgradable && !info.isMax);
		levelUp_Obj.SetActive (isUpgradable && !info.isMax);
	}
}
