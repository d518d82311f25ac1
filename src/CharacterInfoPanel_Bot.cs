/*
 * Shows the player's characters as a horizontally scrolling row of pooled cards under one anchor,
 * and sends the settled card's character to the left and right info panels. In requests avatar
 * data, and OnAvatarInfo spawns a card per character and then calls base.In. OnIn slides the
 * anchor from BasePos to page 0 after 0.25 s. Drags move the anchor and releases snap it to a
 * page. Every frame, Update derives currentPage and each card's scale, position, tint and depth
 * from the anchor's x.
 */
using UnityEngine;
using System.Collections;
using GalleTec;
using System.Collections.Generic;

public class CharacterInfoPanel_Bot : GamePanel {

    /// <summary>
    /// Card spacing and the anchor shift per page: page n is centred when the anchor's local x is n
    /// * -122.5.
    /// </summary>
    private const float BaseTarget = 122.5f;
    private const float NewTarget = BaseTarget - 70f;//52.5f;
    private const float BasePos = -245f;
    private const float BaseScale = 0.9f;
    private const float TargetScale = 1.2f;
    private const float OffSetScale = 0.3f;
    /// <summary>
    /// Shifts the focus windows in Update 5 units left, so page n is current for x in [-n*122.5 -
    /// 5, -n*122.5 + 117.5).
    /// </summary>
    private const float OffsetPos = -5f;

    public Transform anchor_Transform;
    public GameObject touch_Obj;
    public GameObject card_Obj;
    public UILabel collection_Label;
    /// <summary>
    /// Written by Update every frame, so OnPress and StartSettingInfo read the value from the last
    /// frame.
    /// </summary>
    public int currentPage;

    private bool isLeft;
    private List<Transform> card_Transforms = new List<Transform>();
    /// <summary>
    /// Cleared only when a snap ends, so releasing a card after a drag snaps like a background
    /// release instead of jumping to that card.
    /// </summary>
    private bool isDragging;

    private int tempCurrentPage;

    public LeftPanel_CharacterInfo leftPanel;
    public RightPanel_CharacterInfo rightPanel;

    private void Start() {
        UIEventListener.Get(touch_Obj).onDrag += OnDrag;
        UIEventListener.Get(touch_Obj).onPress += OnPress;
    }

    /// <summary>
    /// action is handed to the avatar request and comes back as userData in OnAvatarInfo, which
    /// passes it to base.In, so the panel opens only once data has arrived.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction action = null) {
        anchor_Transform.localPosition = new Vector3(BasePos,
            anchor_Transform.localPosition.y,
            anchor_Transform.localPosition.z);

        card_Transforms.Clear();

        CSApi.Instance.AvatarInfo(OnAvatarInfo, action);
    }

    /// <summary>
    /// On failure nothing happens and the panel stays closed. Card colliders stay off until the
    /// first snap ends, so cards cannot be tapped while the row slides in.
    /// </summary>
    private void OnAvatarInfo(bool isSuccess, object userData) {

        if (isSuccess) {
            CSApi.CharacterInfo charInfo = CSApi.Instance.GetCharacterInfo();
            for (int i = 0; i < charInfo.characters.Length; i++) {
                PopulateCards(i, charInfo.characters[i]);
            }

            collection_Label.text = Localization.GetString("CharRoom",
                        "collect_rate_char",
                        CSApi.Instance.CurrentCharacterCount().ToString("N0"),
                        CSApi.Instance.MaxCharacterCount().ToString("N0"));

            SetCardColliders(false);

            if (!MainLobby.Instance.HasCompleteTutorial(900)) {
                MainLobby.Instance.ShowTutorial(900);
            }

            base.In((UnityEngine.Events.UnityAction)userData);
        } else {

        }

    }

    protected override void OnIn() {
        StartCoroutine(Reset());
    }

    private void SetCardColliders(bool isOn) {
        foreach (Transform card in card_Transforms) {
            card.gameObject.GetComponent<BoxCollider>().enabled = isOn;
        }
    }

    private IEnumerator Reset() {
        yield return new WaitForSeconds(.25f);
        AutoPosAnimation(anchor_Transform.localPosition.x, 0);
    }

    /// <summary>
    /// Handlers are removed before despawning because PopulateCards adds them again to the reused
    /// object. Each card's texture is destroyed before the pool takes the card back.
    /// </summary>
    protected override void OnOut() {
        foreach (Transform card in card_Transforms) {
            UIEventListener.Get(card.gameObject).onPress -= OnPress;
            UIEventListener.Get(card.gameObject).onDrag -= OnDrag;
            UITexture texture = card.transform.Find("Character_Texture").GetComponent<UITexture>();
            if (texture.mainTexture != null) {
                DestroyImmediate(texture.mainTexture, true);
            }
            PoolManager.Instance.Despawn("CharacterCard", card.gameObject);
        }
        GameCharacterResources.Instance.Reset();
        Resources.UnloadUnusedAssets();
        card_Transforms.Clear();
    }

    /// <summary>
    /// Drags on a card are forwarded as background drags. The clamp allows x from -Count*122.5 to
    /// 122.5, for example [-612.5, 122.5] with 5 cards, which is one card past each end.
    /// </summary>
    private void OnDrag(GameObject obj, Vector2 pos) {
        isDragging = true;
        if (obj == touch_Obj) {
            Vector3 newPos = anchor_Transform.localPosition;
            newPos.x += pos.x;

            newPos.x = Mathf.Clamp(newPos.x, -(card_Transforms.Count - 1) * BaseTarget - BaseTarget, BaseTarget);

            anchor_Transform.localPosition = newPos;
        } else {
            OnDrag(touch_Obj, pos);
        }
        isLeft = pos.x < 0;
    }

    /// <summary>
    /// A background release picks a snap target from the last drag direction. Leftward settles on
    /// the current page, or on the last card once x is past it. Rightward goes to the page before
    /// currentPage, or to 0. Example: with currentPage 2, x = -240 moving right snaps to -122.5. A
    /// card release jumps to the index in the card's name unless a drag happened since the last
    /// snap.
    /// </summary>
    private void OnPress(GameObject obj, bool isPressed) {
        if (obj == touch_Obj) {
            if (!isPressed) {
                if (isLeft) {
                    if (anchor_Transform.localPosition.x < BaseTarget - currentPage * BaseTarget) {
                        if (anchor_Transform.localPosition.x >= currentPage * -BaseTarget) {
                            AutoPosAnimation(anchor_Transform.localPosition.x, currentPage * -BaseTarget);
                            return;
                        }
                    }
                }

                if (isLeft) {
                    if (anchor_Transform.localPosition.x < BaseTarget - (card_Transforms.Count - 1) * BaseTarget) {
                        AutoPosAnimation(anchor_Transform.localPosition.x, (card_Transforms.Count - 1) * -BaseTarget);
                        return;
                    }
                }


                if (!isLeft) {
                    if (anchor_Transform.localPosition.x > currentPage * -BaseTarget) {
                        if (currentPage > 0) {
                            AutoPosAnimation(anchor_Transform.localPosition.x, (currentPage - 1) * -BaseTarget);
                        } else {
                            AutoPosAnimation(anchor_Transform.localPosition.x, 0);
                        }

                    }
                }

            }
        } else {
            if (!isPressed) {
                // Card names are "index_id", so part 0 is the page.
                int gotoPage = Utilities.LoadInt(GetContent(obj.name, 0), 0);
                if (!isDragging) {
                    AutoPosAnimation(anchor_Transform.localPosition.x, gotoPage * -BaseTarget);
                } else {
                    OnPress(touch_Obj, false);
                }
            }
        }
    }

    /// <summary>
    /// Input is blocked for the 0.25 s back-out tween and restored in OnAnimationFinished.
    /// PositionAnimation and OnAnimationFinished are referenced here by string name, so renaming
    /// either breaks the snap.
    /// </summary>
    private void AutoPosAnimation(float from, float to) {
        touch_Obj.GetComponent<BoxCollider>().enabled = false;
        CocosAction.StopAllActions(gameObject);
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCEaseBackOut.Create(
            CCActionTween.Create(0.25f, gameObject, "PositionAnimation", anchor_Transform, from, to)),
            CCCallFunc.Create(gameObject, "OnAnimationFinished", "Test")
            ));
    }

    /// <summary>
    /// paras[0] is the tweened x and paras[1] the anchor; only x changes.
    /// </summary>
    private void PositionAnimation(object[] paras) {
        float x = Utilities.LoadFloat(paras[0], 0f);
        Transform trans = (Transform)paras[1];

        trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
    }

    private void OnAnimationFinished(string arg) {
        touch_Obj.GetComponent<BoxCollider>().enabled = true;
        SetCardColliders(true);
        isDragging = false;
        StartSettingInfo();
    }

    /// <summary>
    /// The name of the card at currentPage carries the character id that SetCharacterInfo reads.
    /// </summary>
    private void StartSettingInfo() {
        CocosAction.RunAction(gameObject,
             CCSequence.Create(
        CCCallFunc.Create(gameObject, "SetCharacterInfo", card_Transforms[currentPage].name)));
    }

    private string GetContent(string arg, int index) {
        string[] splitString = arg.Split('_');

        return splitString[index];
    }

    /// <summary>
    /// Sends the first character matching the id to both side panels; if nothing matches, they are
    /// left unchanged.
    /// </summary>
    private void SetCharacterInfo(string arg) {
        int id = Utilities.LoadInt(GetContent(arg, 1), 0);
        CSApi.CharacterInfo charInfo = CSApi.Instance.GetCharacterInfo();
        for (int i = 0; i < charInfo.characters.Length; i++) {
            if (charInfo.characters[i].id == id) {
                leftPanel.SetCharacterInfo(charInfo.characters[i]);
                rightPanel.SetInfo(charInfo.characters[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Each card falls into one of four cases. The card whose window holds x becomes currentPage
    /// and grows white toward 1.2 as it centres. The card just left of it shrinks back as the next
    /// card centres. Cards not yet reached rest grey, with nearer ones drawn on top. Cards already
    /// passed rest grey with their depth unchanged.
    /// </summary>
    private void Update() {
        for (int i = 0; i < card_Transforms.Count; i++) {
            if (anchor_Transform.localPosition.x < BaseTarget - i * BaseTarget + OffsetPos
                && anchor_Transform.localPosition.x >= i * -BaseTarget + OffsetPos) {
                currentPage = i;
                int depth = -999;

                if (anchor_Transform.localPosition.x <= i * -BaseTarget + 80f) {
                    depth = card_Transforms.Count + 7;
                }

                float part = i * -BaseTarget;
                // distance is 1 when the card is centred: i = 1 and x = -150 give distance ≈ 0.78,
                // scale ≈ 1.13 and position ≈ -122.5 - 40.7 = -163.2.
                float distance = 1 - Mathf.Abs(part - anchor_Transform.localPosition.x) / BaseTarget;
                float targetPos = BasePos + i * BaseTarget - NewTarget * distance;

                SetCard(card_Transforms[i], BaseScale + OffSetScale * distance, targetPos, Color.white, depth);
            } else if (anchor_Transform.localPosition.x < i * -BaseTarget
                && anchor_Transform.localPosition.x >= (i + 1) * -BaseTarget) {
                // Here distance is measured to card i+1's centre, so card i is back at rest scale
                // and position when x reaches -(i+1)*122.5.
                int depth = -999;
                if (anchor_Transform.localPosition.x <= i * -BaseTarget + OffsetPos * 10f) {
                    depth = i + 7;
                }

                float part = (i + 1) * -BaseTarget;
                float distance = 1 - Mathf.Abs(part - anchor_Transform.localPosition.x) / BaseTarget;
                float targetPos = BasePos + i * BaseTarget - NewTarget + NewTarget * distance;

                SetCard(card_Transforms[i], TargetScale - OffSetScale * distance, targetPos, Color.grey, depth);
            } else if (anchor_Transform.localPosition.x >= i * -BaseTarget) {
                int depth = card_Transforms.Count - i + 7;
                float targetPos = BasePos + i * BaseTarget;
                SetCard(card_Transforms[i], BaseScale, targetPos, Color.grey, depth);
            } else {
                float targetPos = BasePos + i * BaseTarget;
                SetCard(card_Transforms[i], BaseScale, targetPos, Color.grey, -999);
            }
        }

        if (currentPage != tempCurrentPage) {
            gameObject.GetComponent<UIPlaySound>().Play();
            tempCurrentPage = currentPage;
        }
    }

    /// <summary>
    /// Places a pooled copy of card_Obj at its resting slot and names it "index_id", for example
    /// "3_1042", so OnPress and SetCharacterInfo can recover both values.
    /// </summary>
    private void PopulateCards(int index, CSApi.Character info) {
        GameObject obj = PoolManager.Instance.Spawn("CharacterCard", card_Obj);
        obj.name = index + "_" + info.id;
        obj.transform.parent = anchor_Transform;
        obj.transform.localPosition = new Vector3(BasePos + index * BaseTarget,
            card_Obj.transform.localPosition.y,
            card_Obj.transform.localPosition.z);
        obj.transform.localScale = new Vector3(BaseScale, BaseScale, 1f);
        SetCardInfo(obj, info);
        obj.SetActive(true);

        UIEventListener.Get(obj).onPress += OnPress;
        UIEventListener.Get(obj).onDrag += OnDrag;

        card_Transforms.Add(obj.transform);
    }

    private void SetCardInfo(GameObject obj, CSApi.Character info) {
        UISprite icon = obj.transform.FindChild("Icon_Sprite").gameObject.GetComponent<UISprite>();
        GameObject lockObj = obj.transform.FindChild("Lock_Sprite").gameObject;
        UITexture image = obj.transform.FindChild("Character_Texture").gameObject.GetComponent<UITexture>();

        lockObj.SetActive(!info.isUnlocked);
        icon.gameObject.SetActive(info.isUnlocked);

        icon.spriteName = "CharacterGrade_" + info.rank;
        image.mainTexture = GameCharacterResources.Instance.GetCardTexture(info.id);
    }

    /// <summary>
    /// A depth of -999 leaves the card's UIPanel depth untouched.
    /// </summary>
    private void SetCard(Transform targetTransform, float scale, float posX, Color color, int depth) {
        targetTransform.localScale = new Vector3(scale, scale, 1f);
        targetTransform.localPosition = new Vector3(posX,
            targetTransform.localPosition.y,
            targetTransform.localPosition.z);
        SetCardColor(targetTransform, color);
        UIPanel panel = targetTransform.gameObject.GetComponent<UIPanel>();
        if (depth != -999) {
            panel.depth = depth;
        }
    }

    private void SetCardColor(Transform cardTransform, Color tempColor) {
        foreach (Transform trans in cardTransform) {
            if (trans.gameObject.GetComponent<UISprite>() != null) {
                trans.gameObject.GetComponent<UISprite>().color = tempColor;
            } else if (trans.gameObject.GetComponent<UITexture>() != null) {
                trans.gameObject.GetComponent<UITexture>().color = tempColor;
            };
        }
    }
}
