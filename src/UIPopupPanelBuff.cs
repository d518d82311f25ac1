/*
 * Popup that shows the current random buff for a sport and sells it for cash or game money. OnIn
 * fills the sport art and buff text, shows the one price button that matches the buff's cost type,
 * and starts the intro clip. OnUpdate switches to the looping clip once the intro ends. A buy
 * click sends the purchase, and on success the callback applies the new balances, registers the
 * buff and plays the buff clips. It then calls the start callback set by SetStartFunc with the
 * game from the reply and closes the popup.
 */
using GameCharacterDefine;
using MiniJSON;
using GalleTec;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupPanelBuff : UIPopupPanel
{
	public delegate void OnStart(CommonDefine.Game game);

    public UISprite spriteSport;
    public UISprite spriteSportName;
    public UILabel labelBuffInfo;
    public UILabel labelCashPrice;
    public UILabel labelGameMoneyPrice;
    public GameObject btnBuyCash;
    public GameObject btnBuyGameMoney;
	
	public AudioClip introAudioClip;
	public AudioClip loopAudioClip;
	
    public AudioClip[] buffAudioClips;
	
	/// <summary>
	/// Set on close so UpdateLoopAudioClip cannot start the loop after the popup is gone.
	/// </summary>
	bool m_isOutCall = false;
	bool m_isPlayLoopAudioClip = false;
	
	UIPopupPanelBuff.OnStart m_OnStart;

	void Awake()
    {
        UIEventListener.Get(btnBuyCash).onClick += OnClickFunc;
        UIEventListener.Get(btnBuyGameMoney).onClick += OnClickFunc;
    }

    protected override void OnIn(bool isFirstCall)
    {
		m_isOutCall = false;

        SetBuffInfo();
        SetBuyInfo();
		
		AudioManager.Instance.PlayAudioClip(introAudioClip);
    }

    protected override void OnOut()
    {
		m_isOutCall = true;
		
		AudioManager.Instance.StopAudioClip(introAudioClip);
		AudioManager.Instance.StopAudioClip(loopAudioClip);
		
		m_isPlayLoopAudioClip = false;
    }
	
	protected override void OnUpdate()
	{
		UpdateLoopAudioClip();
	}

	public void SetStartFunc(UIPopupPanelBuff.OnStart onStart)
	{
		m_OnStart = onStart;
	}

	void UpdateLoopAudioClip()
	{
		// The loop starts at most once per opening, only while the popup is open and after the
		// intro has stopped playing.
		if(!m_isOutCall && !m_isPlayLoopAudioClip && !AudioManager.Instance.IsPlaying(introAudioClip))
		{
			AudioManager.Instance.PlayAudioClip(loopAudioClip, true, true);
			
			m_isPlayLoopAudioClip = true;
		}
	}

    void SetBuffInfo()
    {
        CommonDefine.Game buffGame = RandomBuffManager.Instance.BuffGame;
		RandomBuffManager.RandomBuff randomBuff = RandomBuffManager.Instance.CurMakeRandomBuff;

        spriteSport.spriteName = SpriteNames.GetSportIcon(buffGame);
        spriteSport.MakePixelPerfect();
        spriteSportName.spriteName = SpriteNames.GetSportFont(buffGame);

        // The localization key is built from the name of the buff's first type, and the first buff
        // value fills the rate text.
        string buffType = Localization.GetString("Original", string.Format("RandomBuff_{0}", 
													randomBuff.buffType1.ToString()));
        labelBuffInfo.text = string.Format("{0} {1}", buffType, Localization.GetString("Original", "RandomBuff_Rate", randomBuff.buffValue1));
    }

    void SetBuyInfo()
    {
		RandomBuffManager.RandomBuff randomBuff = RandomBuffManager.Instance.CurMakeRandomBuff;

		// One button is active for Cash or GameMoney; for any other cost type both are hidden and
		// no price is written.
		btnBuyCash.SetActive(CommonDefine.CostType.Cash == randomBuff.costType);
		btnBuyGameMoney.SetActive(CommonDefine.CostType.GameMoney == randomBuff.costType);
		
		if(btnBuyCash.activeSelf == true)
		{
			labelCashPrice.text = Localization.GetString("Original", "Number", randomBuff.cost);
		}
		else if(btnBuyGameMoney.activeSelf == true)
		{
			labelGameMoneyPrice.text = Localization.GetString("Original", "Number", randomBuff.cost);
		}        
    }

    void BuyBuff()
    {
        int id = (int)RandomBuffManager.Instance.CurMakeRandomBuffId;
        CSApi.Instance.BuyRandBuff(RandomBuffManager.Instance.BuffGame, id, BuyCashCallback);
    }

	void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
	{
		// Failures are handled the same way as hiring: 8 opens the game-money shop and 9 opens the
		// cash shop.
		if(false == isSuccess)
		{
			if(8 == errorCode)
			{
				CashShopManager.Instance.PlayShopGameMoney(true);
			}
			else if(9 == errorCode)
			{
				CashShopManager.Instance.PlayShopCash(true);
			}
			
			return;
		}
		
		var dic = (Dictionary<string, object>)Json.Deserialize(responseData);
		int moneyAfter = System.Convert.ToInt32(dic["a75"]);
		int cashAfter = System.Convert.ToInt32(dic["a74"]);
		int buffIdx = System.Convert.ToInt32(dic["b49"]);
		// The game passed on to RandomBuffManager and the start callback comes from the reply, not
		// from RandomBuffManager.BuffGame.
		CommonDefine.Game randomBuffGame = (CommonDefine.Game)System.Convert.ToInt32(dic["a39"]);

		AccountManager.Instance.SetCash(moneyAfter);
		AccountManager.Instance.SetGameMoney(cashAfter, false);
		RandomBuffManager.Instance.BuyRandomBuff(randomBuffGame, buffIdx);
		
		foreach(AudioClip audioClip in buffAudioClips)
		{
			AudioManager.Instance.PlayAudioClip(audioClip);
		}
		
		if(m_OnStart != null)
		{
			m_OnStart(randomBuffGame);
		}

		Out();
	}

	void OnClickFunc(GameObject go)
    {
        if (go == btnBuyCash || go == btnBuyGameMoney)
        {
            BuyBuff();
        }
    }
}
