/*
 * Shows one roulette reward: the win highlight follows WinShow, and only the widget group for the
 * reward's Type (1 coin, 2 gem, 3 card, 4 equipment, 5 chest) is enabled and filled from the
 * RouletteTypeInfo.
 */
using UnityEngine;

public class RollReward : MonoBehaviour {

    /// <summary>
    /// Ordered coin, gem, card, equipment, chest; SetReward reads indexes 0 to 4.
    /// </summary>
    public GameObject[] mRewardType;

    public UISprite CoinIcon_Sprite;
    public UILabel CoinAmount_Label;
    public UISprite GemIcon_Sprite;
    public UILabel GemAmount_Label;
    public UITexture Card_Texture;
    public UILabel CardAmount_Label;
    public UISprite EquipGrade_Sprite;
    public UISprite Chest_Sprite;
    public GameObject WinLight_obj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetReward(CSApi.RouletteTypeInfo minfo, bool WinShow)
    {
        WinLight_obj.SetActive(WinShow);
        // Every group is hidden first so a reused slot shows one type only; a Type outside 1..5
        // leaves all of them hidden.
        for (int i = 0; i < mRewardType.Length; i++)
            mRewardType[i].SetActive(false);
        switch (minfo.Type)
        {
            case 1:
                mRewardType[0].SetActive(true);
                CoinIcon_Sprite.spriteName = minfo.BonusIcon;
                CoinAmount_Label.text = minfo.GiveAmount.ToString();
                break;
            case 2:
                mRewardType[1].SetActive(true);
                GemIcon_Sprite.spriteName = minfo.BonusIcon;
                GemAmount_Label.text = minfo.GiveAmount.ToString();
                break;
            case 3:
                mRewardType[2].SetActive(true);
                Card_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(minfo.Item);
                // Card amounts get an "x " prefix, so 3 shows "x 3", while coin and gem amounts
                // are plain numbers.
                CardAmount_Label.text = "x " + minfo.GiveAmount.ToString();
                break;
            case 4:
                // Equipment only enables its group; no data from minfo is shown.
                mRewardType[3].SetActive(true);
                
                break;
            case 5:
                Chest_Sprite.spriteName = minfo.BonusIcon;
                mRewardType[4].SetActive(true);
                break;
        }
    }
}
