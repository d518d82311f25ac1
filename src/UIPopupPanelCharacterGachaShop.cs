/*
 * Sells normal and special character gacha pulls. Each buy button first opens an OK/Cancel
 * confirmation, and OK sends the matching BuyGacha request to the server. BuyGachaCallback parses
 * the reply, then updates the account balances or the character roster from it. It fills both the
 * result and the start popups and then plays them. The gacha type is stored in a field before each
 * request so that the callback can hand it to the start popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using GalleTec;

public class UIPopupPanelCharacterGachaShop : UIPopupPanel
{
    #region Obj
    public UIPopupPanelCharacterGachaStart uiPopupPanelCharacterGachaStart = null;
    public UIPopupPanelCharacterGachaResult uiPopupPanelCharacterGachaResult = null;

    /// <summary>
    /// This is the normal pull. Both its cash button and its game-money button are wired up in
    /// Awake, and its CostType and Price supply the confirmation text.
    /// </summary>
    public CharacterGachaShopInfo gachaInfo = null;
    /// <summary>
    /// This is the special pull. Only its cash button is wired up.
    /// </summary>
    public CharacterGachaShopInfo gachaSpecialInfo = null;
    #endregion

    #region UILabel
    public UILabel title_Label = null;
    public UILabel special_Label = null;
    public UILabel normal_Label = null;
    public UILabel special_Des_1_Label = null;
    public UILabel special_Des_2_Label = null;
    public UILabel normal_Des_1_Label = null;
    public UILabel normal_Des_2_Label = null;
    public UILabel[] gacha_Labels = null;
    #endregion

    // 구입하려는 가챠가 무엇인지
    private CommonDefine.GachaType m_BuyGachaType = CommonDefine.GachaType.Char_Normal_1;

    #region 게임 프로세스
    /// <summary>
    /// All three buttons share OnClickFunc, which tells them apart by comparing the clicked
    /// GameObject. A new button therefore needs a subscription here and a matching branch in
    /// OnClickFunc.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(gachaInfo.btnBuyCash).onClick += OnClickFunc;
        UIEventListener.Get(gachaInfo.btnBuyGameMoney).onClick += OnClickFunc;
        UIEventListener.Get(gachaSpecialInfo.btnBuyCash).onClick += OnClickFunc;
    }
    private void Destroy()
    {
        UIEventListener.Get(gachaInfo.btnBuyCash).onClick -= OnClickFunc;
        UIEventListener.Get(gachaInfo.btnBuyGameMoney).onClick -= OnClickFunc;
        UIEventListener.Get(gachaSpecialInfo.btnBuyCash).onClick -= OnClickFunc;
    }
    protected override void OnIn(bool isFirstCall)
    {
        // Pushes the configured cost type and cost into each info widget. OnClickFunc later reads
        // CostType and Price back from these widgets, so this has to run before any click.
        gachaInfo.Play(CommonDefine.ContentsDefine.gacha_Char_Normal_1_CostType, CommonDefine.ContentsDefine.i32Gacha_Char_Normal_1_Cost);
        gachaSpecialInfo.Play(CommonDefine.ContentsDefine.gacha_Char_Special_1_CostType, CommonDefine.ContentsDefine.i32Gacha_Char_Special_1_Cost);

        LanguageCheck();
    }
    /// <summary>
    /// 언어 체크
    /// </summary>
    private void LanguageCheck()
    {  //텍스트 변환 코드
        title_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_title");
        special_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_special");
        normal_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_normal");
        special_Des_1_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_special_des_1");
        special_Des_2_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_special_des_2");
        normal_Des_1_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_normal_des_1");
        normal_Des_2_Label.text = GalleTec.Localization.GetString("ContentShop", "gacha_normal_des_2");

        GalleTec.Localization.UpdateLabels(gacha_Labels, "ContentShop", "gacha");
    }
    /// <summary>
    /// 일반 캐릭터 가챠 구입
    /// 코인 또는 캐시 중 하나를 선택해서 구입.
    /// </summary>
    private void BuyCharGacha()
    {
        // Set before the request because the callback gets no gacha-type argument and passes this
        // field on to the start popup.
        m_BuyGachaType = CommonDefine.GachaType.Char_Normal_1;
        CSApi.Instance.BuyGacha(CommonDefine.GachaType.Char_Normal_1, BuyGachaCallback);
    }

    /// <summary>
    /// 스페셜 캐릭터 가챠 구입
    /// 캐시만 가능
    /// </summary>
    private void BuySpecialCharGacha()
    {
        m_BuyGachaType = CommonDefine.GachaType.Char_Special_1;
        CSApi.Instance.BuyGacha(CommonDefine.GachaType.Char_Special_1, BuyGachaCallback);
    }
    /// <summary>
    /// 가챠 구입 정보 처리
    /// </summary>
    /// <param name="isSuccess">성공여부</param>
    /// <param name="errorCode">실패시 실패 코드</param>
    /// <param name="responseData">받은 정보</param>
    private void BuyGachaCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Only error codes 8 and 9 get a reaction: code 8 opens the game-money shop and code 9
        // opens the cash shop. Any other failure returns without changing balances or popups.
        if (isSuccess == false)
        {
            // 가챠 구입 실패
            if(errorCode == 8) CashShopManager.Instance.PlayShopGameMoney(true);
            if(errorCode == 9) CashShopManager.Instance.PlayShopCash(true);
            return;
        }

        // 구입되어 지는 정보 파싱.
        Dictionary<string, object> dicRes = (Dictionary<string, object>)Json.Deserialize(responseData);

        // 가챠 구입 코드 (캐시인지, 골드인지, 캐릭터인지 판단)
        CommonDefine.GachaItemID serverResult = (CommonDefine.GachaItemID)Convert.ToInt32(dicRes["b67"]);

        #region 가챠 정보 캐싱
        int getCash = 0;
        int getGameMoney = 0;

        int curGemCash = 0;
        int curCoinCash = 0;
        #endregion

        // Convert.ToInt32 on a key that the response lacks throws KeyNotFoundException, so every
        // key read in the branch taken must be present. For an item ID outside the listed cases
        // nothing is updated or re-initialised, yet both popups are still played below with
        // whatever state they last held.
        switch (serverResult)
        {
            // 캐시 : 코인으로 변환
            case CommonDefine.GachaItemID.Cash:
                #region 가챠 정보 캐싱
                // In the cash case, the response's coin and gem totals overwrite the account's
                // totals. The result popup shows the gained game money next to the current gem
                // total.
                getGameMoney = Convert.ToInt32(dicRes["b68"]);  // 획득한 게임머니 양

                curGemCash = Convert.ToInt32(dicRes["a75"]);    // 비너스
                curCoinCash = Convert.ToInt32(dicRes["a74"]);   // 코인
                #endregion
                // The STORE_COIN event is logged only in this branch, with the gained game money
                // as its second value.
                GalleTec.API.EventLog("STORE_COIN", new string[] { "3", getGameMoney.ToString() });
                AccountManager.Instance.SetGameMoney(curCoinCash, false);
                AccountManager.Instance.SetCash(curGemCash);

                // 아직 결과창은 띄우지 않는다.
                #region Popup 출력
                uiPopupPanelCharacterGachaResult.InitPopup(UIPopupPanelCharacterGachaResult.RewardResultType.Cash, -1, getGameMoney, curGemCash, CommonDefine.Game.None, -1, -1);
                uiPopupPanelCharacterGachaStart.InitPopup(m_BuyGachaType, UIPopupPanelCharacterGachaStart.RewardResultType.Cash, CommonDefine.Game.None, -1);
                #endregion
                break;
            // 골드
            case CommonDefine.GachaItemID.GameMoney:
                #region 가챠 정보 캐싱
                // In the game-money case, both balances are also overwritten from the response.
                // Here the result popup shows the gained game money next to the current coin
                // total.
                getCash = Convert.ToInt32(dicRes["a75"]);        // 비너스            
                getGameMoney = Convert.ToInt32(dicRes["b69"]);  // 획득한 게임머니 양

                curCoinCash = Convert.ToInt32(dicRes["a74"]);   // 코인
                #endregion

                AccountManager.Instance.SetGameMoney(curCoinCash, false);
                AccountManager.Instance.SetCash(getCash);

                // 아직 결과창은 띄우지 않는다.
                #region Popup 출력
                uiPopupPanelCharacterGachaResult.InitPopup(UIPopupPanelCharacterGachaResult.RewardResultType.Gold, -1, getGameMoney, curCoinCash, CommonDefine.Game.None, -1, -1);
                uiPopupPanelCharacterGachaStart.InitPopup(m_BuyGachaType, UIPopupPanelCharacterGachaStart.RewardResultType.Gold, CommonDefine.Game.None, -1);
                #endregion
                break;
            case CommonDefine.GachaItemID.Char_C_Grade: // C등급 캐릭터
            case CommonDefine.GachaItemID.Char_B_Grade: // B등급 캐릭터
            case CommonDefine.GachaItemID.Char_A_Grade: // A등급 캐릭터
            case CommonDefine.GachaItemID.Char_S_Grade: // S등급 캐릭터
            case CommonDefine.GachaItemID.Char_SS_Grade:    // SS등급 캐릭터
                #region 가챠 정보 캐싱
                CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32(dicRes["a39"]);    // 종목별 설정
                int charId = Convert.ToInt32(dicRes["a40"]);                                        // 캐릭터 인덱스
                int charLv = Convert.ToInt32(dicRes["a05"]);                                        // 캐릭터 레벨 (이것도 서버 처리)

                getCash = Convert.ToInt32(dicRes["a75"]);        // 차감된 비너스
                getGameMoney = Convert.ToInt32(dicRes["a74"]);   // 차감된 코인

                // 내보유 금액 - 받은 금액 차액은 구입금액. KPI랑 QA자료용.
                int cashAmount = AccountManager.Instance.GameMoney - getGameMoney;
                // Both differences compare the cached account totals with the new totals from the
                // response, so they must be taken before SetGameMoney and SetCash at the end of
                // this case. For example, a cached GameMoney of 5000 and a response value of 4000
                // give 1000.
                int coinAmount = AccountManager.Instance.Cash - getCash;

                // Only positive differences are logged. Type "0" carries the GameMoney difference
                // and type "1" carries the Cash difference, each tagged with the character ID.
                if( cashAmount > 0 ) GalleTec.API.EventLog("PURCHASE_ITEM", new string[] { "0", cashAmount.ToString(), "CharGacha_" + charId.ToString() });
                if( coinAmount > 0 ) GalleTec.API.EventLog("PURCHASE_ITEM", new string[] { "1", coinAmount.ToString(), "CharGacha_" + charId.ToString() });
                #endregion

                #region 캐시 캐릭터 정보 처리
                // A character the player already owns is raised to the server's level through
                // LevelUp. A character not found for this game type and ID is added at that level.
                GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter(gameType, charId);
                if (gameCharacter != null)
                {
                    // 구오픈 캐릭터인경우
                    gameCharacter.LevelUp(charLv);
                }
                else
                {
                    // 신규 오픈 캐릭터인 경우
                    GameCharacterManager.Instance.AddCharacter(gameType, charId, charLv);
                }
                #endregion

                // The character branch passes -1 for both money amounts. The popups rely on the
                // game type and character ID instead.
                uiPopupPanelCharacterGachaResult.InitPopup(UIPopupPanelCharacterGachaResult.RewardResultType.Character, -1, -1, -1, gameType, charId, charLv);
                uiPopupPanelCharacterGachaStart.InitPopup(m_BuyGachaType, UIPopupPanelCharacterGachaStart.RewardResultType.Character, gameType, charId);

                // Balances are applied last, so that the purchase-amount logging above still reads
                // the old totals.
                AccountManager.Instance.SetGameMoney(getGameMoney, false);
                AccountManager.Instance.SetCash(getCash);
                break;
        }

        // 결과창 보이게 하기
        UIPopupPanelManager.PlayPopup(uiPopupPanelCharacterGachaResult);
        // The result popup is played first and the start popup second, both after InitPopup has
        // filled them in.
        UIPopupPanelManager.PlayPopup(uiPopupPanelCharacterGachaStart);
    }
    /// <summary>
    /// 클릭시 메시지 띄우기
    /// </summary>
    /// <param name="go"></param>
    private void OnClickFunc(GameObject go)
    {
        // Both normal-pull buttons build the same message from gachaInfo's CostType and Price,
        // whichever of the two was pressed. The message key is "MessageBox_CharacterGacha_" plus
        // the cost type's enum name, formatted with the localized price and the pull's title.
        if (go == gachaInfo.btnBuyCash || go == gachaInfo.btnBuyGameMoney)
        {
            CommonDefine.CostType costType = gachaInfo.CostType;
            string strPrice = GalleTec.Localization.GetString("Original", "Number", gachaInfo.Price);
            string strCostType = GalleTec.Localization.GetString("Original", "MessageBox_CharacterGacha_" + costType.ToString(),
                                                            strPrice, GalleTec.Localization.GetString("Original", "CharacterGacha_NormalTitle"));

            // OK runs BuyCharGacha, and Cancel has no callback, so cancelling sends nothing.
            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.CharacterGacha, strCostType, BuyCharGacha, null);
        }
        else if (go == gachaSpecialInfo.btnBuyCash)
        {
            CommonDefine.CostType costType = gachaSpecialInfo.CostType;
            string strPrice = GalleTec.Localization.GetString("Original", "Number", gachaSpecialInfo.Price);
            string strCostType = GalleTec.Localization.GetString("Original", "MessageBox_CharacterGacha_" + costType.ToString(),
                                                            strPrice, GalleTec.Localization.GetString("Original", "CharacterGacha_SpecialTitle"));
            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.CharacterGacha, strCostType, BuySpecialCharGacha, null);
        }
    }
    #endregion
}
