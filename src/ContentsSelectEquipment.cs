/*
 * Builds and maintains a scrolling grid of equipment slots for one game type, and sends the slots'
 * buy, choose, upgrade and repair actions to the server API or to popups. MakeEquipmentInfos
 * despawns the previous slots and filters the game's equipment ids. It then spawns one pooled slot
 * per remaining id and names it so that a name-sorted grid lists on-sale items first. Server
 * callbacks update balances or owned equipment through the manager singletons, then call Refresh,
 * which redraws every active slot from that shared state. m_gameInfolist owns the spawned slots
 * between builds, and m_iChooseEquipID holds the last id set for selection.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using CheerySportsProtocol;
using CheerySportsCommon;

public class ContentsSelectEquipment : MonoBehaviourObject
{
    public UIScrollView					panelContentsList;				// 컨텐츠 리스트(DragPanel)

    public UIPopupPanelContentsUpgrade	uiPopupPanelUpgrade;			// 장비 업그레이드 팝업
    public UIPopupPanelContentsUpgradeResult uiPopupPanelUpgradeResult;	// 장비 수리 팝업
    public GameObject selEquipOriginalObject;							// 장비 슬롯 원본(Spawn 시킬 대상)	
    public UIGrid uiGrid;												// 장비 슬롯시킬 위치(Parent)

	public AudioClip paidAudioClip;

    public UIPanel self_Panel;

    // 리스트
    private List<GameObject> m_gameInfolist = new List<GameObject>();


	private float m_fChooseDelayTime;					// 딜레이가 빠질 때 서버와의 싱크가 맞지 않아 딜레이를 걸어줌
	/// <summary>
	/// -1 means no id. It is set to the equipped id on each build and to the requested id when a
	/// choose request is sent, and ChooseEquipCallback skips its update while it is -1.
	/// </summary>
	private int m_iChooseEquipID = -1;


	void Awake()
	{
        // Scales the clip width by the screen aspect relative to 16:9. A 1080x1920 portrait screen
        // gives height/width 1.7778, ratio 1 and width 1080; a 1080x2160 screen gives 2.0, ratio
        // 0.889 and width 960.
        float ratio = 1.7777778f / ((float)Screen.height / (float)Screen.width);
        self_Panel.clipRange = new Vector4(0, 80.0f, 1080.0f * ratio, 1115.0f);
	}

    // 장비 정보 리스트 만들기(유료, 일반)
    public void MakeEquipmentInfos(CommonDefine.Game gameType)
    {
        // 장비 정보(List) 리스트 제거하기
        AllDestoryGameInfo();

        // 현재 장착중인 장비ID 받아오기
        m_iChooseEquipID = EquipmentManager.Instance.GetCurrentEquipmentID(gameType);

        // 해당 장비 ID리스트 가져오기
        int[] arrEquipmentId = EquipmentInfoManager.Instance.GetGameTotalEquipmentId(gameType);
        // Slots are spawned in the order of the id array; filtered ids get no slot at all.
        for (int index = 0; index < arrEquipmentId.Length; ++index)
        {
            EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(arrEquipmentId[index]);

            // 현재 유저의 게임 장비 상태 체크
            if (equipmentInfo.IsShowState == false && EquipmentManager.Instance.GetEquipment(gameType, arrEquipmentId[index]) == null)
            {
                // Hidden equipment is skipped unless the user already owns it in this game.
                continue;
            }

            // 한정판매 체크
            if (equipmentInfo.SalesType == CommonDefine.SalesType.Limit)
            {
                // With an end time of zero or less, limited items appear only if already owned;
                // with a positive end time they are listed whether owned or not.
                if(EquipmentInfoManager.Instance.LimitSalesEquipEndTime <= 0)
                {
                    Equipment equipment = EquipmentManager.Instance.GetEquipment(gameType, arrEquipmentId[index]);
                    if (null == equipment)
                    {
                        continue;
                    }
                }
            }
            
            MakeEquipmentInfo(arrEquipmentId[index], equipmentInfo.StoreIndex);
        }
       
        // Scroll reset and grid layout run once, after all slots have been added.
        panelContentsList.ResetPosition();
        uiGrid.Reposition();
    }

    // 장비 정보 리스트 갱신
    public void Refresh()
    {
        // Only active slots are redrawn; each slot rereads its state from the managers.
        foreach (GameObject slotGo in m_gameInfolist)
        {
            if (slotGo.activeSelf)
            {
                ContentsSelectEquipmentSlot equipmentInfo = slotGo.GetComponentInChildren<ContentsSelectEquipmentSlot>();
                equipmentInfo.Refresh();
            }
        }
    }

    // 장비 정보 생성(PoolManager)
    private void MakeEquipmentInfo(int equipmentID, int storeIndex)
    {
        // Uses the pool key GameEquipment, the same key AllDestoryGameInfo despawns with. Setting
        // the parent keeps the world position, so the template's local values are copied back
        // afterwards.
        GameObject slotGo = PoolManager.Instance.Spawn("GameEquipment", selEquipOriginalObject);
        slotGo.transform.parent = uiGrid.transform;
        slotGo.transform.localPosition = selEquipOriginalObject.transform.localPosition;
        slotGo.transform.localScale = selEquipOriginalObject.transform.localScale;
        slotGo.transform.localRotation = selEquipOriginalObject.transform.localRotation;
        slotGo.SetActive(true);

        ContentsSelectEquipmentSlot equipInfo = slotGo.GetComponentInChildren<ContentsSelectEquipmentSlot>();
        // Play must run before IsSales, because IsSales reads the equipment id that Play stores on
        // the slot.
        equipInfo.Play(equipmentID);

        // 유료 무료 정보 나누기
        if (equipInfo.IsSales() == true)
        {
            // Example: an on-sale slot with store index 7 is named 1_EquipmentSlot_007; any other
            // slot becomes 2_EquipmentSlot_007.
            slotGo.transform.name = string.Format("1_EquipmentSlot_{0:000}", storeIndex);            
        }
        else
        {
            slotGo.transform.name = string.Format("2_EquipmentSlot_{0:000}", storeIndex);            
        }
        m_gameInfolist.Add(slotGo);
    }

    // 기존에 있는 장비 정보 모두 제거
    private void AllDestoryGameInfo()
    {
        foreach (GameObject slotGo in m_gameInfolist)
        {
            // Detaching takes the slot out of the grid's children before it returns to the pool.
            slotGo.transform.parent = null;
            PoolManager.Instance.Despawn("GameEquipment", slotGo);
        }
        m_gameInfolist.Clear();
    }

    // 장비구매 및 구매 팝업
    public void BuyEquip(int equipID, CheerySportsCommon.eConditionCheckType conditionCheckyType)
    {
        // The result is handled in BuyEquipCallback; the check type is chosen by the slot from its
        // lock state.
        CSApi.Instance.BuyEquip(equipID, conditionCheckyType, BuyEquipCallback);
    }

    // 장비 구매 콜백
    public void BuyEquipCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (false == isSuccess)
        {
            // Not-enough-money and not-enough-cash errors open the matching shop. Any other
            // failure returns with no state change and no message.
            if ((int)eErrorCode.Failed_Not_Enough_Money == errorCode)
            {
                CashShopManager.Instance.PlayShopGameMoney(true);
            }
            else if ((int)eErrorCode.Failed_Not_Enough_Cash == errorCode)
            {
                CashShopManager.Instance.PlayShopCash(true);
            }
            return;
        }

        // The response is a JSON object read by key. A missing key makes the dictionary indexer
        // throw before any balance is changed.
        Dictionary<string, object> param = (Dictionary<string, object>)Json.Deserialize(responseData);

        int gameMoney = System.Convert.ToInt32(param["a74"]);
        int cash = System.Convert.ToInt32(param["a75"]);
        int giftPoint = System.Convert.ToInt32(param["a76"]);
        CommonDefine.Game gameType = (CommonDefine.Game)System.Convert.ToInt32(param["a39"]);
        int equipID = System.Convert.ToInt32(param["a49"]);
        int durability = System.Convert.ToInt32(param["a05"]);
        int enchant = System.Convert.ToInt32(param["a50"]);

        //게임재화 차감확인
        int useGameMoney = AccountManager.Instance.GameMoney - gameMoney;
        //캐쉬 차갑확인
        int useCash = AccountManager.Instance.Cash - cash;

        // C_373_CheeryPangPang_Log_KO_V1.4.xls enLog_ResourceChange
        if (0 < useGameMoney)
        {
            // Spending is the old balance minus the new one, so it is logged only when positive.
            // Example: 5000 before and 3500 after logs 1500 with type 0; cash spending uses type
            // 1.
            GalleTec.API.EventLog("PURCHASE_ITEM", new string[] {"0", useGameMoney.ToString(), "Equip"+equipID.ToString() });
        }
        if (0 < useCash)
        {
            GalleTec.API.EventLog("PURCHASE_ITEM", new string[] {"1", useCash.ToString(), "Equip" + equipID.ToString() });
        }

        // Balances are overwritten only after the differences above were taken from the old
        // values.
        AccountManager.Instance.SetGameMoney(gameMoney);
        AccountManager.Instance.SetCash(cash);
        AccountManager.Instance.SetGiftPoint(giftPoint);
               
        // The bought item is added and equipped at once; Refresh then redraws the slots, so the
        // previously equipped item's button turns back to Select.
        EquipmentManager.Instance.AddEquipment(gameType, equipID, durability, enchant);
        EquipmentManager.Instance.ChangeCurrentEquipment(gameType, equipID);

        Refresh();

        string strMessage = GalleTec.Localization.GetString("Original", "MessageBox_BuyEquipment_Success");
        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.BuyEquipment, strMessage);

		AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }

    // 장비 선택
    public void ChooseEquip(int equipID)
    {
		// 바로 누르면 서버와 싱크가 안맞으므로 딜레이를 걸어줌
		// Throttles the request to one every 0.5 s. The chosen id is stored only with the request,
		// so the callback applies the one that was sent.
		if (TimeHelper.realtimeSinceStartup - m_fChooseDelayTime > 0.5f)
		{
			m_iChooseEquipID = equipID;
			CSApi.Instance.ChooseEquip(equipID, ChooseEquipCallback);						
			m_fChooseDelayTime = Time.realtimeSinceStartup;
		}
    }

    // 장비 선택 콜백
    public void ChooseEquipCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (false == isSuccess)
        {
            return;
        }

		// Applies m_iChooseEquipID, the id that was sent, to the current game.
		if (m_iChooseEquipID != -1)
		{
			// The game comes from GameData's current game, not from the request, so the callback
			// assumes the game has not changed since the request.
			EquipmentManager.Instance.ChangeCurrentEquipment(GameData.Instance.CurrentGame, m_iChooseEquipID);
			Refresh();
		}
    }

    // 장비 강화
    public void PlayPopupUpgrade(int iEquipmentID)
    {
        uiPopupPanelUpgrade.InitPopup(UIPopupPanelContentsUpgrade.eUpgradeType.Equipment, iEquipmentID);
        UIPopupPanelManager.PlayPopup(uiPopupPanelUpgrade);
    }

    // 장비 수리
    public void PlayPopupRepair(int iEquipmentID)
    {
        uiPopupPanelUpgradeResult.InitPopup(UIPopupPanelContentsUpgradeResult.eResultType.EquipmentRepair, iEquipmentID);
        UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult);
    }

    public bool IsSaleItem()
    {
        // True if at least one listed slot is on limited sale; the loop checks every slot rather
        // than stopping at the first match.
        bool bCheck = false;

        foreach (GameObject slotGo in m_gameInfolist)
        {
            ContentsSelectEquipmentSlot slot = slotGo.GetComponentInChildren<ContentsSelectEquipmentSlot>();

            if (slot)
            {
                if (slot.IsSales())
                {
                    bCheck = true;
                }    
            }
        }

        return bCheck;
    }
}
