/*
 * Shows a shop offer for one item's certificates, with prices, remaining stock and the player's
 * owned count, and animates each purchase. SetInfo fills the labels and buttons and, when
 * resetting, lays out a diagonal stack of card textures whose GameObject names hold each card's
 * slot number; the stack code parses those names back to choose position, depth and visibility. A
 * click sends a buy request, and OnBuyShopMerge updates the cached counts and offer before
 * animating. The animation ends in CheckAnimationState, which pops the owned-count label and then
 * closes the popup or refreshes it without resetting the stack.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec;
using CheerySportsCommon;
using MiniJSON;

public class PopPanel_Certificate : GamePanel {
	public UILabel title_Label;

	public UILabel productName_Label;
	public UILabel certificateHave_Label;
	public UILabel certificateSelf_Label;
	public UILabel stock_Label;
	public UILabel stockCount_Label;
	public UILabel buyAll_Label;
	public UILabel buy_Label;
	public UILabel buyAllPrice_Label;
	public UILabel buyPrice_Label;

	public UITexture icon_Texture;
	public GameObject icon_Obj;
    
    public GameObject closeButton_Obj;

    public GameObject buyAllButton_Obj;
    public GameObject buyButton_Obj;

    public GameObject certificate_Obj;
    
    private GameObject[] certificate_Objs;
    
    public Transform anchor_Transform;

    public UITexture[] certificate_Textures;
    
    /// <summary>
    /// Position of slot 0; slot n sits n × gap_Value further left and down, so with a gap of 25,
    /// slot 2 is at (-255, 20).
    /// </summary>
    private Vector2 start_Pos = new Vector2(-205, 70);
    private float gap_Value = 25;
    
    /// <summary>
    /// Remaining stock (sellAmount − buyAmount). When it is below 4, slots 0 up to 3 − max_Count
    /// are disabled.
    /// </summary>
    private int max_Count = 0;
    /// <summary>
    /// Amount credited by the last successful purchase; the label shows it only when the cached
    /// certificate table has no entry for the item.
    /// </summary>
    private int buy_Count = 0;

    /// <summary>
    /// Text color of the Buy and BuyAll labels on an enabled button; a disabled button gets half of
    /// it, alpha included.
    /// </summary>
    private Color buy_Color = new Color(0.2f, 0.25490196f, 0.274509804f);
	private CSApi.Offer m_Info;

	void Start() {
        UIEventListener.Get(closeButton_Obj).onClick += OnClickFunction;
        UIEventListener.Get(buyAllButton_Obj).onClick += OnClickFunction;
        UIEventListener.Get(buyButton_Obj).onClick += OnClickFunction;

        // The GameObjects are kept alongside the textures for the buy-all flight, which takes
        // GameObjects.
        certificate_Objs = new GameObject[certificate_Textures.Length];
        for (int i=0; i<certificate_Objs.Length; i++) {
            certificate_Objs[i] = certificate_Textures[i].gameObject;
        }
	}
	
	/// <summary>
	/// Enables each buy button only when GameMoney covers its price and stock is above zero.
	/// Passing shouldReset false, as OnLabelAnimation does, leaves the owned-count label, max_Count
	/// and the card stack as the animation left them.
	/// </summary>
	public void SetInfo(CSApi.Offer info, bool shouldReset = true) {
		m_Info = info;

		title_Label.text = Localization.GetString("Shop", "shop_title_5");
		productName_Label.text = Localization.GetString("ItemName", "itemname_" + info.itemID.ToString());
		
        Dictionary<int, int> certificates = CSApi.Instance.GetCertificateInfo();

		certificateHave_Label.text = Localization.GetString("Shop", "shop_haveamount");
		stock_Label.text = Localization.GetString("Shop", "buy_lave");

        int stock = info.sellAmount - info.buyAmount;
        stockCount_Label.text = "x" + stock.ToString();

		buyAll_Label.text = Localization.GetString("Shop", "btn_buy_all");
		buy_Label.text = Localization.GetString("Shop", "btn_buy_only");

		buyAllPrice_Label.text = info.payAllAmount.ToString("N0");
		buyPrice_Label.text = info.payAmount.ToString("N0");

		SetButtonState(buyAllButton_Obj.transform, (AccountManager.Instance.GameMoney >= info.payAllAmount && stock > 0));
		SetButtonState(buyButton_Obj.transform, (AccountManager.Instance.GameMoney >= info.payAmount && stock > 0));
        
        if (shouldReset) {
            certificateSelf_Label.text = certificates.ContainsKey(info.itemID) ? certificates[info.itemID].ToString("N0") : "0";
        
            max_Count = (info.sellAmount - info.buyAmount);
            
            // Shifts the whole stack so the first visible card lands on start_Pos: with stock 2,
            // slots 0 and 1 are hidden, the offset is (50, 50), and slot 2 moves from (-255, 20)
            // to (-205, 70).
            float offset_Value = (4 - max_Count) * gap_Value;
            Vector2 offset = max_Count <= 3 ? new Vector2(offset_Value, offset_Value) : Vector2.zero;
            certificate_Obj.transform.localPosition = offset;
            
            SetCertificate(GameCharacterResources.Instance.GetCertificateTexture(info.itemID));
        }
	}
    
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
			GamePanelManager.Instance.ClosePopup(this);
		}
	}
    
    /// <summary>
    /// Puts texture i in slot i with name i and depth 5 + i, so higher slots draw on top. Buy-all
    /// passes null to restack while keeping the current images.
    /// </summary>
    private void SetCertificate(Texture2D texture = null) {
        for (int i = 0; i < certificate_Textures.Length; i++) {
            certificate_Textures[i].mainTexture = texture != null ? texture : certificate_Textures[i].mainTexture;
            certificate_Textures[i].MakePixelPerfect();
            
            float offset = i * gap_Value;
            certificate_Textures[i].transform.localPosition = new Vector3(start_Pos.x - offset, start_Pos.y - offset, 0);
            
            SetCertificateDetail(certificate_Textures[i], 5 + i, i.ToString(), true, Color.white);
		}
    }
    
    /// <summary>
    /// name is the slot number as text, parsed back with default 0. A disabled slot is renamed -99
    /// and hidden, whatever isActive says; slot 0 is drawn at half alpha.
    /// </summary>
    private void SetCertificateDetail(UITexture texture, int depth, string name, bool isActive, Color color) {
        int scale = Utilities.LoadInt(name, 0);
        bool isDisable = max_Count < 4 && scale <= (max_Count - 3) * -1;

		texture.depth = depth;
		texture.name = isDisable ? "-99" : name;
		texture.gameObject.SetActive(isDisable ? !isDisable : isActive);
		texture.color = scale == 0 ? new Color(color.r, color.g, color.b, 0.5f) : color;
    }
    
    /// <summary>
    /// Colliders stay off until OnLabelAnimation. The card in slot 3 is hidden, renamed -1 so the
    /// restack treats it as sitting behind slot 0, and flown to anchor_Transform with
    /// ShowSingleCardAnimation as the flight's callback.
    /// </summary>
    private void ShowCardAnimation() {
        SetCollider(false);
        
        for (int i = 0; i < certificate_Textures.Length; i++) {
            int scale = Utilities.LoadInt(certificate_Textures[i].name, 0);
            if (scale == 3) {
                certificate_Textures[i].gameObject.SetActive(false);
                certificate_Textures[i].name = "-1";

                MainLobby.Instance.ShowFlyingDutchman(certificate_Textures[i].gameObject, 0.15f, certificate_Textures[i].transform.position, anchor_Transform.position, false, FlyingType.FadeOut, ShowSingleCardAnimation);
            }
        }
    }
    
    private void ShowSingleCardAnimation() {
        for (int i = 0; i < certificate_Textures.Length; i++) {
            int scale = Utilities.LoadInt(certificate_Textures[i].name, 0);
            // Snaps each card to its current slot before animating it to the next one.
            certificate_Textures[i].transform.localPosition = new Vector3(start_Pos.x - scale * gap_Value, start_Pos.y - scale * gap_Value, 0);
            
            // Each card moves up one slot and slot 3 wraps to -1, so slots -1, 0, 1, 2 become 0,
            // 1, 2, 3. The new slot 0 fades from 0 to half alpha; the others stay opaque.
            scale = scale + 1 >= 4 ? -1 : scale + 1;
            
            float alpha_From = scale == 0 ? 0 : 1;
            float alpha_To = scale == 0 ? 0.5f : 1;
            
            bool isActive = (scale == 0 && max_Count < 4) ? false : true;

			string id = isActive ? scale.ToString() : "-99";

            // With no stock left, slot 0 becomes 100. This gives depth 105, an end point far off
            // the stack, and a callback value of 100, which passes the last-index check in
            // CheckAnimationState.
            if (max_Count <= 0 && scale == 0) scale = 100;
            SetCertificateDetail(certificate_Textures[i], 5 + scale, id, isActive, new Color(1, 1, 1, alpha_From));

            Vector2 end_Pos = new Vector2(start_Pos.x - gap_Value * scale, start_Pos.y - gap_Value * scale);
            SingleCardAnimation(scale, certificate_Textures[i], end_Pos, alpha_From, alpha_To);
        }
    }
    
    private void ReCenterAnimation(Vector2 end_Pos) {
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCMoveTo.Create(certificate_Obj, 0.1f, end_Pos, CCCoordinate.Local)
            )
        );
    }
    
    /// <summary>
    /// Fades and moves the card together, then calls CheckAnimationState with the card's new slot
    /// number.
    /// </summary>
    private void SingleCardAnimation(int index, UITexture texture, Vector2 end_Pos, float alphaFrom, float alphaTo) {
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCSpawn.Create(
                CCActionTween.Create(0.15f, gameObject, "OnColorAnimation", texture, alphaFrom, alphaTo),
                CCEaseBackOut.Create(CCMoveTo.Create(texture.gameObject, 0.15f, end_Pos, CCCoordinate.Local))
                ),
            CCCallFunc.Create(gameObject, "CheckAnimationState", index.ToString())
            )
        );
    }

    /// <summary>
    /// Grows the owned-count label to double size, swaps in the new text, shrinks it back with a
    /// back-in ease, then hands over to OnLabelAnimation.
    /// </summary>
    private void LabelAnimation(string count) {
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCScaleTo.Create(certificateSelf_Label.gameObject, 0.1f, new Vector3(2, 2, 1)),
            CCCallFunc.Create(gameObject, "SetText", count),
            CCEaseBackIn.Create(CCScaleTo.Create(certificateSelf_Label.gameObject, 0.1f, new Vector3(1, 1, 1))),
            CCCallFunc.Create(gameObject, "OnLabelAnimation", count)
            )
        );
    }
    
    private void SetText(string arg) {
        certificateSelf_Label.text = arg;
    }
    
    /// <summary>
    /// paras holds the tweened alpha first and the target texture second; only the alpha changes.
    /// </summary>
    private void OnColorAnimation(object[] paras) {
        float alpha = Utilities.LoadFloat(paras[0]);
        
        UITexture sprite = (UITexture)paras[1];
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
    }
    
    private void SetCollider(bool isOn) {
        buyAllButton_Obj.GetComponent<BoxCollider>().enabled = isOn;
        buyButton_Obj.GetComponent<BoxCollider>().enabled = isOn;

        closeButton_Obj.GetComponent<BoxCollider>().enabled = isOn;
    }
    
    /// <summary>
    /// Only a card that ends at the last index or beyond, or the value -100, starts the label
    /// animation. Buy-all calls this with 100.
    /// </summary>
    private void CheckAnimationState(string arg) {
        int index = Utilities.LoadInt(arg);
        if (index >= (certificate_Textures.Length - 1) || index == -100) {
            LabelAnimation(CSApi.Instance.GetCertificateInfo().ContainsKey(m_Info.itemID)?
                    CSApi.Instance.GetCertificateInfo()[m_Info.itemID].ToString("N0") : buy_Count.ToString("N0"));
        }
    }
    
    /// <summary>
    /// Colliders are switched on before SetInfo, so that SetButtonState can switch off again a
    /// button the player can no longer afford or that has no stock.
    /// </summary>
    private void OnLabelAnimation(string arg) {
        SetCollider(true);
        if (m_Info.sellAmount - m_Info.buyAmount <= 0) {
            ClosePopup();
        } else {
            SetInfo(m_Info, false);
        }
    }
    
	/// <summary>
	/// On failure nothing changes. On success, the cached certificate count, the offer's prices
	/// (taken from the server's merge info) and its bought amount are updated, and the offer is
	/// written back into the full shop list under its id.
	/// </summary>
	private void OnBuyShopMerge(bool isSuccess, object userData) {
		if (isSuccess) {
            // userData is the amount sent with the request: the remaining stock for buy-all, or
            // 1.
            buy_Count = Utilities.LoadInt(userData);
            
            if (CSApi.Instance.GetCertificateInfo().ContainsKey(m_Info.itemID)) {
                CSApi.Instance.GetCertificateInfo()[m_Info.itemID] += buy_Count;
            } else {
                CSApi.Instance.GetCertificateInfo()[m_Info.itemID] = buy_Count;
            }
            
            m_Info.payAmount = CSApi.Instance.GetBuyShopMergeInfo().certificateSingle;
            m_Info.payAllAmount = CSApi.Instance.GetBuyShopMergeInfo().certificateAll;
            m_Info.buyAmount += buy_Count;
            
            for (int i=0; i<CSApi.Instance.GetAllShopInfo().offerInfos.Length; i++) {
                if (CSApi.Instance.GetAllShopInfo().offerInfos[i].id == m_Info.id) {
                    CSApi.Instance.GetAllShopInfo().offerInfos[i] = m_Info;
                }
            }
            
            // A single purchase animates only the front card. Buy-all restacks with the current
            // textures, flies every card, then forces the label step with 100.
            if (buy_Count == 1) {
                ShowCardAnimation();
            } else {
                SetCertificate(null);
                MainLobby.Instance.ShowMultipleFlyingDutchman(certificate_Objs, 0.25f, anchor_Transform.position, false, FlyingType.MultipleFadeOut, delegate() {
                    CheckAnimationState("100");
                });
            }

            // New remaining stock, for example 3 after buying 1 of 4.
            max_Count = (m_Info.sellAmount - m_Info.buyAmount);

			MainLobby.Instance.UpdateTopInfo();

        }
	}

	/// <summary>
	/// Tints the button's sprites and labels white or grey, except the two buy labels, and switches
	/// its collider with the same flag so a greyed button can't be clicked.
	/// </summary>
	private void SetButtonState(Transform tempTransform, bool isOn) {
		Color targetColor = isOn ? Color.white : Color.grey;
		foreach (Transform child in tempTransform) {
			if (child.GetComponent<UISprite>() != null) {
				child.GetComponent<UISprite>().color = targetColor;
			} else if (child.GetComponent<UILabel>() != null) {
				switch (child.name) {
				default: 
					child.GetComponent<UILabel>().color = targetColor;
					break;
				
				case "BuyAll_Label":
				case "Buy_Label":
					child.GetComponent<UILabel>().color = isOn ? buy_Color : buy_Color * 0.5f;
					break;
				} 
			}
		}
		tempTransform.gameObject.GetComponent<BoxCollider>().enabled = isOn;
	}

    /// <summary>
    /// Both buys call BuyShopMerge with OnBuyShopMerge as the callback. They differ only in the
    /// flag (1 for all, 0 for one) and the amount passed as userData.
    /// </summary>
    private void OnClickFunction(GameObject go) {
        if (go == closeButton_Obj) {
            ClosePopup();
        } else if (go == buyAllButton_Obj) {
            CSApi.Instance.BuyShopMerge(2, -1, string.Empty, m_Info.id, m_Info.itemID, 1, OnBuyShopMerge, m_Info.sellAmount - m_Info.buyAmount);
        } else if (go == buyButton_Obj) {
            CSApi.Instance.BuyShopMerge(2, -1, string.Empty, m_Info.id, m_Info.itemID, 0, OnBuyShopMerge, 1);
        }
    }
}
