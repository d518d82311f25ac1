/*
 * One equipment card in the selection grid. Play stores the equipment id, and Refresh redraws each
 * part of the card from static equipment info and from the owned state for the current game. A
 * single main button changes meaning with state: the Set methods record that state in
 * currentButtonType, and OnClicked dispatches on it to buy, select or repair through the owning
 * ContentsSelectEquipment. Unowned items show a price. Owned items show Repair when durability is
 * zero or less, and otherwise Selected or Select. A prerequisite item, ConditionHaveEquipID,
 * decides both the lock overlay and which cost and cost type apply.
 */
using UnityEngine;

public class ContentsSelectEquipmentSlot : MonoBehaviourObject
{
    public ContentsSelectEquipment contentsSelectEquipment;
    public GameObject obj_Button;                              
    public GameObject level_Button;                            
    public GameObject enchantMaxObj;
    public GameObject levelMaxObj;
    public UILabel levelMaxLabel;
    public GameObject lockObj;
    public UILabel labelName;                               // 장비 이름
    public UILabel labelDurability;				            // 내구도
    public UILabel labelInfo;						        // 설명
    public UILabel labelExtraBonus;                         // 추가 보너스 이름
    public UILabel labelNumExtraBonus;                      // 추가 보너스 값
    public UILabel labellevelMax;						    // 장비 최대 레벨 제한
    public UILabel labelLockInfo;                                                   // 잠긴 정보
    public UISprite spriteBroken;
    public UITexture texEquipment;                              // 장비 이미지
    public UILabel progress_Label;
    public UILabel enchant_Label;
    public UILabel des_1_Label;
    public UILabel des_2_Label;
    public UILabel level_Label;
    public GameObject des_1_Obj;
    public GameObject des_2_Obj;
    public UISprite banner_Sprite;
    public UISprite starNormal_Sprite;
    public UISprite starMax_Sprite;

	public string[] spriteConditionMarks = {string.Empty, "Common_New", "Common_New2", "Common_New1" };	// 조건 판매, 조건 판매, 조건 판매, 조건 판매 중첩의 경우, 어디 버튼을 사용할 것인가에 따라 조건 마크가 달라짐.

    /// <summary>
    /// Coin and Gem are purchase states, Select and Selected apply to owned usable items, and
    /// Repair applies to owned items with no durability left.
    /// </summary>
    private enum ButtonType
    {
        Coin, Gem, Select, Selected, Repair
    }
    /// <summary>
    /// Written only by SetButtonState; OnClicked reads it, and the Selected state has no click
    /// action.
    /// </summary>
    private ButtonType currentButtonType;

    private int	m_iEquipmentID;    

    void Awake()
    {
        // Both buttons share OnClicked, which tells them apart by the sender object.
        UIEventListener.Get(obj_Button).onClick += OnClicked;
        UIEventListener.Get(level_Button).onClick += OnClicked;
    }

    // 초기화 & 재생하기
    public void Play(int equipmentId)
    {
        // The id must be stored before Refresh, since every step of Refresh reads it.
        m_iEquipmentID = equipmentId;

        Refresh();
        LanguageCheck();
    }

    private void LanguageCheck()
    {
        progress_Label.text = GalleTec.Localization.GetString("ContentShop", "enchant_progress");
        enchant_Label.text = GalleTec.Localization.GetString("ContentShop", "enchant");
        levelMaxLabel.text = GalleTec.Localization.GetString("ContentShop", "equipment_levelmax");
    }

    // 새로고침
    public void Refresh()
    {
        // Owned and unowned are exclusive, so either SetEquipConditionInfo or SetBuyInfo sets the
        // main button. If neither applies, the button keeps its state from the previous call.
        SetEquipmentInfo(m_iEquipmentID);
        SetDurabilityInfo(m_iEquipmentID);
        SetBonusInfo(m_iEquipmentID);
        SetLevelInfo(m_iEquipmentID);
        SetEnchantBtn(m_iEquipmentID);
        SetEquipConditionInfo(m_iEquipmentID);
        SetBuyInfo(m_iEquipmentID);
        SetLockInfo(m_iEquipmentID);
        SetNewInfo(m_iEquipmentID);
    }

    // 버튼 초기화 (종류, 가격)
    private void SetButtonState(ButtonType type, int price = 0)
    {
        currentButtonType = type;

        // obj_Button needs children named Background, Icon and Button_Label; if one is missing,
        // FindChild returns null and the GetComponent call throws.
        UISprite spriteBG = obj_Button.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
        UISprite spriteIcon = obj_Button.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
        UILabel labelBtn = obj_Button.transform.FindChild("Button_Label").gameObject.GetComponent<UILabel>();

        // The icon is hidden first and only Selected, Coin and Gem turn it back on, so Select and
        // Repair show text alone.
        spriteIcon.gameObject.SetActive(false);

		switch ( type )
		{
		case ButtonType.Select:
			spriteBG.spriteName = "Character-store-g-BTN";
			labelBtn.transform.localPosition = new Vector3(0,0,-5);
			labelBtn.text = GalleTec.Localization.GetString("ContentShop", "select");
			break;

		case ButtonType.Selected:
			spriteBG.spriteName = "Character-store-gray-BTN";
			// The label moves 32.5 to the right to make room when an icon is shown, and stays
			// centred at 0 otherwise.
			labelBtn.transform.localPosition = new Vector3(32.5f,0,-5);
			labelBtn.text = GalleTec.Localization.GetString("ContentShop", "selected");
			spriteIcon.spriteName = "Character-store-choose-BTN-icon";
			spriteIcon.gameObject.SetActive(true);
			spriteIcon.MakePixelPerfect();
			break;

		case ButtonType.Coin:
			spriteBG.spriteName = "Character-yo-BTN";
			labelBtn.transform.localPosition = new Vector3(32.5f,0,-5);
			// N0 prints the price with group separators and no decimals, for example 12000 as
			// 12,000 under an English culture.
			labelBtn.text = GalleTec.Localization.GetString("Original", "Number", price.ToString("N0"));
			spriteIcon.spriteName = "HOME_COIN_ICON";
			spriteIcon.gameObject.SetActive(true);
			spriteIcon.MakePixelPerfect();
			break;

		case ButtonType.Gem:
			spriteBG.spriteName = "Character-store-b-BTN";
			labelBtn.transform.localPosition = new Vector3(32.5f,0,-5);
			labelBtn.text = GalleTec.Localization.GetString("Original", "Number", price.ToString("N0"));
			spriteIcon.spriteName = "HOME_GEM_ICON";
			spriteIcon.gameObject.SetActive(true);
			spriteIcon.MakePixelPerfect();
			break;

		case ButtonType.Repair:
			spriteBG.spriteName = "Character-yo-BTN";
			labelBtn.transform.localPosition = new Vector3(0,0,-5);
			labelBtn.text = GalleTec.Localization.GetString("ContentShop", "repair");
			break;
		}
    }

    private void SetEquipmentInfo(int equipmentId)
    {
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
        // Does nothing when there is no static info for the id, so the card keeps its previous
        // texts.
        if (null != equipInfo)
        {
            des_1_Obj.SetActive(false);
            des_2_Obj.SetActive(false);
            labelName.text = GalleTec.Localization.GetString("EquipName", equipInfo.Name);
            string strTemp = GalleTec.Localization.GetString("EquipDesc", equipInfo.Description);
            // The localized description is split on newlines. Line one goes to labelInfo, and
            // lines two and three go to the optional rows, which stay hidden if absent; further
            // lines are dropped. For example, "A\nB" shows A and B, with des_2 hidden.
            string[] strInfoArray = strTemp.Split('\n');
            labelInfo.text = strInfoArray[0];
            if (strInfoArray.Length > 1)
            {
                des_1_Label.text = strInfoArray[1];
                des_1_Obj.SetActive(true);
            }
            if (strInfoArray.Length > 2)
            {
                des_2_Label.text = strInfoArray[2];
                des_2_Obj.SetActive(true);
            }
            ChangeTexture(EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID));
        }
    }

    private void SetDurabilityInfo(int equipmentId)
    {
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);
        int iDurabilityMax = CommonDefine.ContentsDefine.i32EquipDurabilityMax;
        // Unowned equipment is displayed at full durability, max of max. The broken sprite shows
        // only at exactly zero.
        int iDurability = (null != equipment) ? equipment.Durability : iDurabilityMax;
        labelDurability.text = GalleTec.Localization.GetString("Original", "EquipDurability", iDurability, iDurabilityMax);
        spriteBroken.gameObject.SetActive(0 == iDurability);
    }

    private void SetBonusInfo(int equipmentId)
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);

        // Unowned equipment uses level 0. The bonus is scaled by 100 for display, so 0.05 shows as
        // 5%.
        int iLevel = (null == equipment) ? 0 : equipment.Level;
        float fBonus01 = EquipmentInfoManager.Instance.GetScoreBonus01(equipmentInfo.EquipType, iLevel) * 100.0f;

        labelExtraBonus.text = GalleTec.Localization.GetString("Original", "EquipExtraBonusName");
        labelNumExtraBonus.text = fBonus01.ToString() + "%";
    }

    // 장비 레벨 정보
    private void SetLevelInfo(int equipmentId)
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);
        int iLevel = (null != equipment) ? equipment.Level : 0;
        bool isMaxLevel = EquipmentInfoManager.Instance.IsMaxLevel(equipmentInfo.EquipType, iLevel);

        if (isMaxLevel == true)
        {
            levelMaxObj.SetActive(true);
        }
        else
        {
            levelMaxObj.SetActive(false);
        }

        level_Label.text = iLevel.ToString();
    }

    // 강화 버튼 정보
    private void SetEnchantBtn(int equipmentId)
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);

        // The enchant button appears only for owned items below max level. At max level the max
        // marker replaces it, and unowned items show neither.
        if (equipment != null)
        {
            bool bCheck = EquipmentInfoManager.Instance.IsMaxLevel(equipmentInfo.EquipType, equipment.Level);
            if (bCheck == true)
            {
                level_Button.SetActive(false);
                enchantMaxObj.SetActive(true);
            }
            else
            {
                level_Button.SetActive(true);
                enchantMaxObj.SetActive(false);
            }
        }
        else
        {
            level_Button.SetActive(false);
            enchantMaxObj.SetActive(false);
        }
    }

    // 보유 장비 버튼 상태 설정(수리, 선택됨, 선택)
    private void SetEquipConditionInfo(int equipmentId)
    {
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);
        {
            if (equipment != null)
            {
                // Durability of zero or below forces Repair, even for the equipped item.
                if (0 >= equipment.Durability)
                {
                    SetButtonState(ButtonType.Repair);
                }
                else
                {
                    bool bCurrent = (equipmentId == EquipmentManager.Instance.GetCurrentEquipmentID(GameData.Instance.CurrentGame));
                    if (bCurrent)
                    {
                        SetButtonState(ButtonType.Selected);
                    }
                    else
                    {
                        SetButtonState(ButtonType.Select);
                        
                    }
                }
            }
        }
    }

    // new 설정
    private void SetNewInfo(int equipmentId)
    {

    }

    // 무료, 유료 판매 설정
    private void SetBuyInfo(int equipmentId)
    {
        // Only unowned items get a price button; the type and amount come from GetCostType and
        // GetCost, which apply the same prerequisite rule.
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);

        // 구매 전이라면
        if (equipment == null)
        {
            // Cost 타입이랑 핃요한 계수
            CommonDefine.CostType conditionCheckType = GetCostType();
            int costPoint = GetCost();

            if (conditionCheckType == CommonDefine.CostType.GameMoney)
            {
                SetButtonState(ButtonType.Coin, costPoint);
            }
            else if (conditionCheckType == CommonDefine.CostType.Cash)
            {
                SetButtonState(ButtonType.Gem, costPoint);
            }
        }
    }

    // 잠금상태 설정
    private void SetLockInfo(int equipmentId)
    {        
        // 조건이 충족되는지 확인(통과 시 잠금을 풀어줌)
        bool isLock = IsLock();

        // 킴/끔
        lockObj.SetActive(isLock);
        // Matches isLock just set above, so the lock text is rebuilt only while locked.
        if (lockObj.activeSelf == true)
        {
            EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
            EquipmentInfo needEquipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentInfo.ConditionHaveEquipID);

            // When the prerequisite id has no info, an empty name is passed into the first line.
            string strEquipCombined = string.Empty;
            if (needEquipmentInfo != null)
                strEquipCombined = GalleTec.Localization.GetString("EquipName", needEquipmentInfo.Name);
            string strFirstLine = GalleTec.Localization.GetString("Original", "EquipLockInfo", strEquipCombined);            
            string strSecondLine = GalleTec.Localization.GetString("Original", "EquipLockGold");
            labelLockInfo.text = string.Format("{0}\n{1}", strFirstLine, strSecondLine);
        }
    }

    // 이미지 텍스쳐 변경
    private void ChangeTexture(Texture2D tex)
    {
        // A null texture leaves whatever texture is already set on texEquipment.
        if (null == tex)
        {
            return;
        }

        texEquipment.mainTexture = tex;
    }

    // 잠금상태
    private bool IsLock()
    {
        // 구매완료 시 Lock 상태 아님
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);
        // Owned items are never locked, whatever their prerequisite.
        if (equipment != null)
        {
            return false;
        }

        // 구매 전이 필요한 ID기반 장착 조건 체크
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
        EquipmentInfo needEquipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentInfo.ConditionHaveEquipID);
        // Locked only when the prerequisite id has info and the user does not own that item in the
        // current game; no prerequisite info means unlocked.
        if (needEquipmentInfo != null)
        {
            Equipment needEquipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentInfo.ConditionHaveEquipID);
            if (null == needEquipment)
            {
                return true;
            }
        }                
        return false;
    }

    // 무료 판매인지 유료 판매인지 체크(Cost - ConditionHaveEquipID 체크 // IgnoreCostType - 기본)
    private CommonDefine.CostType GetCostType()
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);

        EquipmentInfo needEquipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentInfo.ConditionHaveEquipID);
        // Owning the prerequisite selects CostType; a missing or unowned prerequisite falls back
        // to IgnoreCostType.
        if (needEquipmentInfo != null)
        {
            Equipment needEquipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentInfo.ConditionHaveEquipID);
            if (null != needEquipment)
            {
                return equipmentInfo.CostType;
            }
        }
        return equipmentInfo.IgnoreCostType;
    }

    // 구매 비용
    private int GetCost()
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);

        EquipmentInfo needEquipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentInfo.ConditionHaveEquipID);
        // Same branch as GetCostType, so the amount always pairs with the type shown: Cost with
        // CostType, IgnoreCost with IgnoreCostType.
        if (needEquipmentInfo != null)
        {
            Equipment needEquipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentInfo.ConditionHaveEquipID);
            if (null != needEquipment)
            {
                return equipmentInfo.Cost;
            }
        }
        return equipmentInfo.IgnoreCost;
    }

    // 유료 판매인지 무료 판매 체크
    public bool IsSales()
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
        if (CommonDefine.SalesType.Limit == equipmentInfo.SalesType)
        {
            // Same rule as the list filter: a limited item counts as on sale only while the end
            // time is positive; every other sales type returns false.
            return EquipmentInfoManager.Instance.LimitSalesEquipEndTime > 0;
        }
        return false;
    }

    // 강화
    private void Enchant()
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);                
        // SetEnchantBtn shows level_Button only for owned items below max level. This check
        // repeats the max-level test on current data and shows an error popup instead of the
        // upgrade popup.
        bool bCheck = EquipmentInfoManager.Instance.IsMaxLevel(equipmentInfo.EquipType, equipment.Level);

        if (bCheck == true)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_AlreadyMaxLev"));
        }
        else
        {
            contentsSelectEquipment.PlayPopupUpgrade(m_iEquipmentID);            
        }
    }

    // 구매
    private void Buy()
    {
        // 조건 체크가 필요한 지
        CheerySportsCommon.eConditionCheckType conditionCheckyType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Invalid;
        
        // A locked item is bought with Ignore, an unlocked one with Check; the server's answer is
        // handled in BuyEquipCallback.
        if (IsLock() == true)
        {
            conditionCheckyType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Ignore;
        }
        else
        {
            conditionCheckyType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Check;
        }

        contentsSelectEquipment.BuyEquip(m_iEquipmentID, conditionCheckyType);
    }
 
    // 선택
    private void Select()
    {
        contentsSelectEquipment.ChooseEquip(m_iEquipmentID);
    }

    // 수리
    private void Repair()
    {
        Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);

        // The repair popup opens only below maximum durability. The Repair button shows only at
        // zero, so clicks through it always pass.
        if (equipment.Durability < CommonDefine.ContentsDefine.i32EquipDurabilityMax)
        {
            contentsSelectEquipment.PlayPopupRepair(m_iEquipmentID);
        }
    }

    // 구매 컨펌
    private void BuyConfirm()
    {
        EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
        // The message key is built from the cost type's enum name, for example
        // MessageBox_BuyEquipment_Cash, and formatted with the cost and the localized item name.
        // Confirming calls Buy, and cancel does nothing.
        string strMessage = GalleTec.Localization.GetString("Original", "MessageBox_BuyEquipment_" + GetCostType().ToString(), GetCost(), GalleTec.Localization.GetString("EquipName", equipmentInfo.Name));
        MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.BuyEquipment, strMessage, Buy, null);
    }
    
    // 클릭
    private void OnClicked(GameObject go)
    {
        if (go == obj_Button)
        {
            // Coin and Gem both open the purchase confirmation; Selected has no case, so clicking
            // the equipped item does nothing.
            switch (currentButtonType)
            {
                case ButtonType.Coin:
                    BuyConfirm();
                    break;
                case ButtonType.Gem:
                    BuyConfirm();
                    break;
                case ButtonType.Select:
                    Select();
                    break;
                case ButtonType.Repair:
                    Repair();
                    break;
            }
        }

        else if (go == level_Button)
        {
            Enchant();
        }
    }
}
