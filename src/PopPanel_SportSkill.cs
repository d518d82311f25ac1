/*
 * Popup for training one sport skill of a character. It shows the current and next effect, the
 * certificate and coin cost, and whether the player can afford it. Training sends an AvatarSkill
 * request and passes the values from before training to a result panel. On success it compares the
 * character's rank before and after, refreshes the lobby and shows that panel. When training is
 * not affordable, the button calls CheckAD with a code for the missing resource instead.
 */
using UnityEngine;

public class PopPanel_SportSkill : GamePanel {

    public GameObject close_Obj;
    public GameObject train_Obj;

    public UILabel title_Label;
    public UILabel name_Label;
    public UILabel effectTitle_Label;
    public UILabel afterEffect_Label;
    public UILabel beforeEffect_Label;
    public UILabel certificate_Label;
    public UILabel coin_Label;
    public UILabel train_Label;
    public UISprite after_Sprite;

    public UISprite button_Sprite;

    public UITexture card_Texture;
    public SportSkillOneSlot sport;
    public PopPanel_CharSportupShow mSportUpShow;

    private int m_ID;
    private bool canBuy = false;
    /// <summary>
    /// Colors for the max-level effect, the next-level effect and unaffordable costs.
    /// </summary>
    private Color orange_Color = new Color(1.0f, 0.654902f, 0.3921569f, 1.0f);
    private Color green_Color = new Color(0.7764706f, 1.0f, 0.7764706f, 1.0f);
    private Color red_Color = new Color(1.0f, 0.3058824f, 0.3058824f, 1.0f);

    private CSApi.SportSkill msportskill;
    private int mcharid;
    public int mCharRank;

    void Start() {
        UIEventListener.Get(close_Obj).onClick += OnClicked;
        UIEventListener.Get(train_Obj).onClick += OnClicked;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    public override void In(UnityEngine.Events.UnityAction action) {
        base.In(action);
    }

    public void SetInfo(CSApi.SportSkill info, int id) {
        msportskill = info;
        mcharid = id;
        card_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(id);
        card_Texture.MakePixelPerfect();
        // Sized pixel-perfect first, then scaled to a fifth in x and y.
        card_Texture.transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);

        title_Label.text = GalleTec.Localization.GetString("Common", "Sport_title");
        name_Label.text = GalleTec.Localization.GetString("Common", ((CommonDefine.Game)info.type).ToString());
        effectTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "char_sport_title_1");
        // At max level the after label shows the lvmax text instead of the next effect.
        afterEffect_Label.text = (info.isMax) ? GalleTec.Localization.GetString("CharRoom", "char_sport_lvmax") : GalleTec.Localization.GetString("Skill", "skilldesc_" + info.skillType, new object[] { info.nextEffect });
        beforeEffect_Label.text = GalleTec.Localization.GetString("Skill", "skilldesc_" + info.skillType, new object[] { info.effect });

        after_Sprite.color = (info.isMax) ? orange_Color : green_Color;

        // Certificate counts are keyed by character id; a missing key counts as 0.
        int tempcos = CSApi.Instance.GetCertificateInfo().ContainsKey(id) ? CSApi.Instance.GetCertificateInfo()[id] : 0;

        certificate_Label.text = info.nextTicket.ToString("N0");
        // A cost turns red when the player holds less than it; e.g. 3 certificates against
        // nextTicket 5 shows red.
        certificate_Label.color = (tempcos >= (int)info.nextTicket) ? Color.white : red_Color;

        coin_Label.text = info.nextCoin.ToString("N0");
        coin_Label.color = (AccountManager.Instance.GameMoney >= (int)info.nextCoin) ? Color.white : red_Color;
        train_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_enchant");
        sport.SetInfo(0, info, id, false);

        // Training needs both costs met and the skill not yet at max.
        canBuy = (AccountManager.Instance.GameMoney >= (int)info.nextCoin && tempcos >= (int)info.nextTicket) && !info.isMax;
        button_Sprite.spriteName = (canBuy) ? "Shared_BNT_green" : "Shared_BNT_green";
        train_Label.effectColor = (canBuy) ? new Color(34f / 255f, 138f / 255f, 49f / 255f) : new Color(34f / 255f, 138f / 255f, 49f / 255f);
        train_Label.color = (canBuy) ? Color.white : Color.white;
    }

	private void OnClicked(GameObject obj) {
		if (obj == close_Obj) {
			ClosePopup();
		}
		else if (obj == train_Obj) {
			// Stores the character's rank before the request so OnAvatarSkill can detect a rank
			// change. The request uses the slot's m_ID and m_Info, and the result panel gets the
			// values from before training.
			if(canBuy) {
                foreach (var character in CSApi.Instance.GetCharacterInfo().characters)
                {
                    if (character.id == mcharid)
                    {
                        mCharRank = character.rank;
                    }
                }
				CSApi.Instance.AvatarSkill(sport.m_ID, (CommonDefine.Game)sport.m_Info.type, OnAvatarSkill, null);
                mSportUpShow.SetUpgradeData(msportskill.type, mcharid, msportskill.point, (int)msportskill.effect, (int)msportskill.nextCoin, (int)msportskill.nextTicket,mCharRank);
            } else {
				// Certificates are checked before coins, so if both are short only CheckAD(4)
				// runs; at max level neither runs.
				int tempcos = CSApi.Instance.GetCertificateInfo().ContainsKey(mcharid) ? CSApi.Instance.GetCertificateInfo()[mcharid] : 0;
				
				if(tempcos < (int)msportskill.nextTicket && !msportskill.isMax) {
					GamePanelManager.Instance.CheckAD(4);
				} else if(AccountManager.Instance.GameMoney < (int)msportskill.nextCoin && !msportskill.isMax) {
					GamePanelManager.Instance.CheckAD(5);
				}
			}
		}
    }

	/// <summary>
	/// Marks the result panel as an upgrade when the character's rank differs from the one stored
	/// at click time. It then refreshes lobby data (top info only while that panel is in), closes
	/// this popup and plays the result panel; on failure nothing changes and the popup stays open.
	/// </summary>
	private void OnAvatarSkill(bool isSuccess, object userData) {
		if (isSuccess) {
            foreach (var character in CSApi.Instance.GetCharacterInfo().characters) {
                if (character.id == mcharid) {
                    if (mCharRank!= character.rank)
                    {
                        mSportUpShow.isupgrade = true;
                    }
                }
            }
            MainLobby.Instance.UpdateCharacterInfo();
            if(MainLobby.Instance.mTopPanel.IsIn) {
				MainLobby.Instance.UpdateTopInfo();
			}
            ClosePopup();
            GamePanelManager.Instance.PlayPopup(mSportUpShow);
        }
	}
}
