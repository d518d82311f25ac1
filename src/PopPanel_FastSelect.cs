/*
 * Runs a horizontally scrolling card picker for characters, equipment or sports, with the mode
 * chosen by MainLobby.Instance.FastSelectIndex (1, 2 or 3). In builds pooled cards under
 * anchor_Transform, each named "index_id". Dragging moves the anchor, and releasing snaps it to a
 * slot one BaseTarget apart through an eased tween. When the tween finishes, input is re-enabled
 * and the info panel for the focused card pops up. Update lays out every card each frame from the
 * anchor's x, but only moves currentPage while isReady is true; OnOut unhooks the cards and
 * despawns them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalleTec;

public class PopPanel_FastSelect : GamePanel
{
    /// <summary>
    /// Distance a card is pulled left as it takes focus in Update; at full focus a card sits 52.5
    /// left of its resting slot.
    /// </summary>
    private const float NewTarget = 52.5f;
    /// <summary>
    /// Local x of card 0 under the anchor; card i rests at BasePos + i * BaseTarget, so card 2
    /// rests at -245 + 245 = 0 with the default spacing.
    /// </summary>
    private const float BasePos = -245f;
    /// <summary>
    /// Scale lost by the card just left of the focus as the next card takes over: TargetScale - 0.1
    /// * t, where t reaches 1 when the next card is fully focused.
    /// </summary>
    private const float OffSetScale = 0.1f;
    /// <summary>
    /// Parent of every card; its local x is the scroll offset, where 0 focuses card 0 and -i *
    /// BaseTarget focuses card i.
    /// </summary>
    public Transform anchor_Transform;
    /// <summary>
    /// Full-area drag surface; its collider is disabled while a snap tween runs and re-enabled in
    /// OnAnimationFinished.
    /// </summary>
    public GameObject touch_Obj;
    /// <summary>
    /// Template spawned for character cards; its local y and z are also copied onto every card in
    /// PopulateCards, whatever the mode.
    /// </summary>
    public GameObject character_Obj;
    public GameObject equipment_Obj;
    public GameObject sportkind_Obj;
    public GameObject WhiteBack_obj;

    /// <summary>
    /// Info panels are kept active but scaled to zero whenever the anchor moves, and DelaySport
    /// grows them back to full size after a snap.
    /// </summary>
    public GameObject sportInfo_Obj;
    public GameObject equipInfo_Obj;
    public GameObject charInfo_Obj;

    public GameObject collection_Obj;
    public UILabel collection_Label;

    /// <summary>
    /// Slot spacing: the distance between neighbouring cards and the anchor step per page. In sets
    /// it again for each mode.
    /// </summary>
    private float BaseTarget = 122.5f;

    private float BaseScale = 1f;

    private float TargetScale = 1.1f;

    /// <summary>
    /// Shifts each card's focus window in Update; with -5, card 1 counts as focused for anchor x in
    /// [-127.5, -5) instead of [-122.5, 0).
    /// </summary>
    private float OffsetPos = -5f;

    public UIPlaySound mslidesound;

    /// <summary>
    /// Index into card_Transforms of the focused card; seeded by In and PopulateCards, then
    /// followed by Update once isReady is true.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Cards in the same order as the data they were built from; RefreshCharacter and
    /// RefreshEquipment index this list by data position.
    /// </summary>
    private List<Transform> card_Transforms = new List<Transform>();

    /// <summary>
    /// Direction of the last drag delta, where a negative x counts as left; OnPress uses it to
    /// choose the snap target.
    /// </summary>
    private bool isLeft;

    /// <summary>
    /// Set by any drag and cleared only when a snap tween finishes, so a card release after a drag
    /// counts as a swipe rather than a tap.
    /// </summary>
    private bool isDragging;

    /// <summary>
    /// False from In until the first snap ends, and again after OnOut; while it is false, Update
    /// keeps currentPage instead of following the anchor, so the seeded page survives the intro
    /// tween.
    /// </summary>
    private bool isReady;

    /// <summary>
    /// Last page the slide sound was played for.
    /// </summary>
    private int tempcurrentpage;

    /// <summary>
    /// The background handlers are hooked once here, while each card's handlers are hooked in
    /// PopulateCards and removed in OnOut.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(touch_Obj).onDrag += OnDrag;
        UIEventListener.Get(touch_Obj).onPress += OnPress;
        UIEventListener.Get(WhiteBack_obj).onClick += OnClickFunction;
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Info panels stay hidden until the intro snap ends, so nothing from an earlier opening
        // shows.
        ResetInfoObjs();
        currentPage = 0;
        // Resetting x to 0 matches the tween in Reset, which starts from 0.
        anchor_Transform.localPosition = new Vector3(0, anchor_Transform.localPosition.y, anchor_Transform.localPosition.z);
        card_Transforms.Clear();

        // Each mode sets its layout values before calling PopulateCards, because PopulateCards
        // reads BaseScale and BaseTarget when it places each card.
        switch(MainLobby.Instance.FastSelectIndex)
        {
            case 1:

                BaseTarget = 122.5f;
                BaseScale = 0.9f;
                TargetScale = 1f;
                OffsetPos = -5f;
                
                CSApi.CharacterInfo characterInfo = CSApi.Instance.GetCharacterInfo();
                // One card per character in array order, so card index equals array index.
                for(int i = 0;i < characterInfo.characters.Length;i ++)
                {
                    PopulateCards(i,characterInfo.characters[i]);
                }

                collection_Obj.SetActive(true);
                collection_Label.text = Localization.GetString("Common","quickslect_tip_char");
            break;

            case 2:
                BaseTarget = 122.5f;
                BaseScale = 1f;
                TargetScale = 1.3f;
                OffsetPos = -5f;
                
                CSApi.EquipmentInfo equipmentInfo = CSApi.Instance.GetEquipmentInfo();
                // Only the current game's equipment list is shown; PopulateCards may move
                // currentPage onto an equipped item.
                for(int i = 0;i < equipmentInfo.equipments[(int)GameData.Instance.CurrentGame].Count;i ++)
                {
                    PopulateCards(i,equipmentInfo.equipments[(int)GameData.Instance.CurrentGame][i]);
                    
                }
                collection_Obj.SetActive(true);
                collection_Label.text = Localization.GetString("Common","quickslect_tip_equip");
            break;

            case 3:

                BaseScale = 0.9f;
                TargetScale = 1f;
                BaseTarget = 122.5f;
                OffsetPos = -10f;
                int index = 0;
                // Cards follow the order of the SportsData keys, and each key is parsed as a sport
                // number; the card matching the current game becomes the starting page.
                foreach(string key in AccountManager.Instance.SportsData.Keys)
                {
                    PopulateCards(index,int.Parse(key));

                    if((int)GameData.Instance.CurrentGame == Utilities.LoadInt(key))
                    {
                        currentPage = index;
                    }
                    index ++;
                }
                collection_Obj.SetActive(true);
                collection_Label.text = Localization.GetString("Common","quickslect_tip_sport");
            break;
        }

        // Card colliders stay off until OnAnimationFinished, so no card can be pressed during the
        // intro tween.
        isReady = false;
        SetCardColliders(false);
        base.In(action);
    }

    protected override void OnIn ()
    {
        StartCoroutine(Reset());
    }

    private void SetCardColliders(bool isOn)
    {
        foreach(Transform obj in card_Transforms)
        {
            obj.gameObject.GetComponent<BoxCollider>().enabled = isOn;
        }
    }

    private IEnumerator Reset()
    {
        // Waits a quarter second after the panel comes in, then tweens the anchor from 0 to the
        // seeded page; for example, page 3 gives -367.5.
        yield return new WaitForSeconds(0.25f);

        AutoPosAnimation(0,currentPage * - BaseTarget);
    }
    private void ResetInfoObjs(){
        // A zero scale hides the panels without deactivating them; the scale-to-one step in
        // DelaySport brings them back.
        sportInfo_Obj.transform.localScale = Vector3.zero;
        equipInfo_Obj.transform.localScale = Vector3.zero;
        charInfo_Obj.transform.localScale = Vector3.zero;
    }
    protected override void OnOut()
    {
        isReady = false;

        foreach(Transform obj in card_Transforms)
        {
            UIEventListener.Get(obj.gameObject).onPress -= OnPress;
            UIEventListener.Get(obj.gameObject).onDrag -= OnDrag;

            // Buttons are looked up by child name because each card type has different children;
            // only character cards hold a Character_Texture.
            if(obj.FindChild("Equip_Obj") != null)
            {
                GameObject equipBtn_Obj = obj.FindChild("Equip_Obj").gameObject;
                UIEventListener.Get(equipBtn_Obj).onClick -= OnClickFunction;
            }
            if(obj.FindChild("Char_Obj") != null)
            {
                GameObject charBtn_Obj = obj.FindChild("Char_Obj").gameObject;
                UIEventListener.Get(charBtn_Obj).onClick -= OnClickFunction;
            }
            if(obj.FindChild("Character_Texture") != null)
            {
                if(obj.FindChild("Character_Texture").GetComponent<UITexture>().mainTexture != null)
                {
                    // Frees the card texture that SetCharacterCardInfo assigned, before the card
                    // goes back to the pool.
                    DestroyImmediate(obj.FindChild("Character_Texture").GetComponent<UITexture>().mainTexture,true);
                }
            }
            // The card is passed to Despawn under each of the three pool names used in
            // PopulateCards.
            PoolManager.Instance.Despawn("FastCharacterCard",obj.gameObject);
            PoolManager.Instance.Despawn("FastEquipmentCard",obj.gameObject);
            PoolManager.Instance.Despawn("FastSportKindCard",obj.gameObject);
        }
        card_Transforms.Clear(); 
    }

    private void OnDrag(GameObject obj,Vector2 pos)
    {
        // Any drag hides the info panels until the next snap finishes.
        ResetInfoObjs();
        isDragging = true;
        if(obj == touch_Obj)
        {
            Vector3 tempVector = anchor_Transform.localPosition;
            tempVector.x += pos.x;
            // The anchor may overshoot one slot past either end. With 5 cards, x stays within
            // [-612.5, 122.5].
            tempVector.x = Mathf.Clamp(tempVector.x, ((card_Transforms.Count - 1) * -BaseTarget) - BaseTarget,BaseTarget);
            anchor_Transform.localPosition = tempVector;
        }
        else
        {
            // A drag on a card is forwarded here, so cards and the background scroll the anchor
            // the same way.
            OnDrag(touch_Obj,pos);
        }

        isLeft = pos.x < 0 ? true : false;
    }

    private void OnPress(GameObject obj,bool isPressed)
    {
        // A release on the background picks a snap target from the drag direction and from where
        // the anchor sits relative to the current page's rest point, -currentPage * BaseTarget.
        if(obj == touch_Obj && !isPressed)
        {
            if(isLeft)
            {
                // A left swipe that has not yet passed the current page's rest point snaps back to
                // it; for page 1, that means x in [-122.5, 0).
                if(anchor_Transform.localPosition.x < BaseTarget - (currentPage * BaseTarget))
                {
                    if(anchor_Transform.localPosition.x >= (currentPage * - BaseTarget))
                    {
                        AutoPosAnimation(anchor_Transform.localPosition.x, currentPage * - BaseTarget);
                        return;
                    }    
                }                
            }
            if(isLeft)
            {
                // A left swipe past the second-to-last card's rest point goes to the last card.
                // With 5 cards, any x below -367.5 snaps to -490.
                if(anchor_Transform.localPosition.x < BaseTarget - ((card_Transforms.Count - 1) * BaseTarget))
                {
                    AutoPosAnimation(anchor_Transform.localPosition.x,(card_Transforms.Count - 1) * - BaseTarget);
                    return;
                }
            }
            if(!isLeft)
            {
                // A right swipe that leaves the anchor right of the current rest point moves one
                // page back. For example, page 2 with x = -200 snaps to -122.5; page 0 snaps to 0.
                if(anchor_Transform.localPosition.x > currentPage * - BaseTarget)
                {
                    if(currentPage > 0)
                    {
                        AutoPosAnimation(anchor_Transform.localPosition.x, (currentPage - 1) * - BaseTarget);
                    }
                    else
                    {
                        AutoPosAnimation(anchor_Transform.localPosition.x, 0);
                    }
                }
            }
        }
        else if(!isPressed)
        {
            // The card's name prefix gives its index. A tap, meaning no drag since the last snap,
            // centres that card, so card 3 goes to -367.5; a release after a drag falls back to
            // the background rule.
            int index = Utilities.LoadInt(GetContent(obj.name,0));
            if(!isDragging)
            {
                AutoPosAnimation(anchor_Transform.localPosition.x, index * - BaseTarget);
            }
            else
            {
                OnPress(touch_Obj,false);
            }
        }
    }

    private void AutoPosAnimation(float from,float to)
    {
        ResetInfoObjs();

        // Blocks background drags while the tween runs; OnAnimationFinished turns the collider
        // back on.
        touch_Obj.GetComponent<BoxCollider>().enabled = false;
        // Stopping every action on this object also cancels an earlier snap and any pending
        // DelaySport pop-up.
        CocosAction.StopAllActions(this.gameObject);
        // A 0.25 s eased tween calls PositionAnimation on each step and OnAnimationFinished at the
        // end. Both methods are named by string here, so renaming either one breaks the snap.
        CocosAction.RunAction(gameObject,CCSequence.Create(
            CCEaseBackOut.Create(CCActionTween.Create(0.25f,gameObject,"PositionAnimation",anchor_Transform,from,to)),
            CCCallFunc.Create(gameObject,"OnAnimationFinished","Test")
            ));
    }

    private void PositionAnimation(object[] paras)
    {
        // Reads the tweened value from paras[0] and the target transform from paras[1]; only x
        // changes, and y and z are kept.
        float tempTarget = Utilities.LoadFloat(paras[0]);
        Transform targetTransform = (Transform)paras[1];
        targetTransform.localPosition = new Vector3(tempTarget,targetTransform.localPosition.y,targetTransform.localPosition.z);
    }

    private void OnAnimationFinished(string arg)
    {
        // Accepts input again and lets Update follow the anchor; SetInfo then shows the panel for
        // whichever card is focused.
        isReady = true;
        touch_Obj.GetComponent<BoxCollider>().enabled = true;
        SetCardColliders(true);
        isDragging = false;

        SetInfo();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)){
            GamePanelManager.Instance.ClosePopup (this);
        }

		// Each card gets one of three layouts from the anchor's x: its focus window, the slot just
		// left of the focus, or its resting slot.
		for(int i = 0;i < card_Transforms.Count; i ++)
        {
            bool isPlaced = false;

            // Card i is focused while x lies in [-i * BaseTarget + OffsetPos, BaseTarget - i *
            // BaseTarget + OffsetPos).
            if(anchor_Transform.localPosition.x < BaseTarget - ((i * BaseTarget)) + OffsetPos)
            {
                if(anchor_Transform.localPosition.x >= ((i * -BaseTarget) + OffsetPos))
                {
                    currentPage = isReady ? i : currentPage;

                    int tempDepth = -999;

                    int mainDepth = gameObject.GetComponent<UIPanel>().depth;

                    // Within 80 of its rest point, the focused card is raised to mainDepth + Count
                    // + 1, above the highest resting depth, mainDepth + Count, which goes to card
                    // 0. A value of -999 tells SetCard to leave the depth alone.
                    if(anchor_Transform.localPosition.x <= ((i * -BaseTarget) + 80.0f))
                    {
                        tempDepth = (mainDepth + card_Transforms.Count + 1);
                    }

                    float basePos = i * - BaseTarget;

                    // t is 1 at the rest point and falls off linearly. For i = 1 and x = -61.25, t
                    // = 0.5, so the card sits at -245 + 122.5 - 26.25 = -148.75.
                    float tempOffsetTarget = 1.0f - Mathf.Abs(basePos - anchor_Transform.localPosition.x) / BaseTarget;

                    float newTarget = BasePos + (i * BaseTarget)- (NewTarget * tempOffsetTarget);

                    SetCard(card_Transforms[i],TargetScale,newTarget,Color.white, tempDepth);
                    isPlaced = true;
                }
            }
            // The anchor has passed card i's rest point but not the next card's, so card i is the
            // left neighbour of the focused card.
            if(!isPlaced && anchor_Transform.localPosition.x < i * - BaseTarget)
            {

                if(anchor_Transform.localPosition.x >= ((i + 1) * -BaseTarget))
                {
                    int tempDepth = -999;

                    int mainDepth = gameObject.GetComponent<UIPanel>().depth;

                    // Once the anchor is 50 past card i's rest point, card i takes depth mainDepth
                    // + i + 1; before that, its depth is left alone.
                    if(anchor_Transform.localPosition.x <= ((i * -BaseTarget) + -50.0f))
                    {
                        tempDepth = mainDepth + i + 1;
                    }
                    float basePos = (i + 1) * -BaseTarget;

                    // t measures closeness to the next card's rest point. At t = 0, card i matches
                    // the edge of its focused layout (52.5 left, TargetScale). At t = 1, it is
                    // back at its slot with TargetScale - 0.1, which equals BaseScale in modes 1
                    // and 3.
                    float tempOffsetTarget = 1.0f - Mathf.Abs(basePos - anchor_Transform.localPosition.x) / BaseTarget;

                    float newTarget = BasePos + (i * BaseTarget)- (NewTarget) + (NewTarget * tempOffsetTarget);

                    SetCard(card_Transforms[i],TargetScale - (OffSetScale * tempOffsetTarget),newTarget,Color.grey, tempDepth);
                    isPlaced = true;
                }
            }

            // Cards outside both windows rest at their slot at BaseScale in grey. Cards right of
            // the anchor get depths that fall as i rises, so nearer cards overlap farther ones;
            // cards farther left keep their depth.
            if(!isPlaced)
            {
                if(anchor_Transform.localPosition.x >= i * - BaseTarget)
                {
                    int mainDepth = gameObject.GetComponent<UIPanel>().depth;
                    int tempDepth = mainDepth + (card_Transforms.Count - i);

                    float tempTarget = BasePos + (i * BaseTarget);

                    SetCard(card_Transforms[i],BaseScale,tempTarget,Color.grey,tempDepth);

                }
                else
                {
                    float tempTarget = BasePos + (i * BaseTarget);

                    SetCard(card_Transforms[i],BaseScale,tempTarget,Color.grey, -999);
                }
            }

            // Per-mode buttons and focus frames are refreshed for every card on every frame, with
            // only currentPage counted as on.
            if(currentPage == i)
            {
                CheckCardState(card_Transforms[i],true);
            }
            else
            {
                CheckCardState(card_Transforms[i],false);
            }
		}
        
        // Plays the slide sound once each time the focused page changes.
        if(tempcurrentpage != currentPage){
            mslidesound.Play();
            tempcurrentpage = currentPage;
        }
    }

    /// <summary>
    /// Card names are "index_id": part 0 is the position in card_Transforms, and part 1 is the
    /// character id, equipment uid or sport number. An index beyond the parts throws.
    /// </summary>
    private string GetContent(string arg,int index)
    {
        string[] parts = arg.Split('_');

        return parts[index];
    }

    private void PopulateCards(int index,object info)
    {
        GameObject cardObj = null;

        switch(MainLobby.Instance.FastSelectIndex)
        {
            case 1:
                CSApi.Character tempChar = (CSApi.Character)info;
                
                cardObj = PoolManager.Instance.Spawn("FastCharacterCard",character_Obj);
                SetCharacterCardInfo(cardObj,tempChar);
                cardObj.name = index.ToString() + "_" + tempChar.id;
            break;

            case 2:
                CSApi.Equipment tempEquip = (CSApi.Equipment)info;

                cardObj = PoolManager.Instance.Spawn("FastEquipmentCard",equipment_Obj);
                SetEquipmentCardInfo(cardObj,tempEquip);

                // Once currentPage turns positive, it sticks, so the first equipped item after
                // index 0 becomes the start page. With items 0 and 3 both equipped, the panel
                // opens on 3.
                currentPage = (currentPage <= 0 && tempEquip.equipStatus > 0) ? index : currentPage;
                cardObj.name = index.ToString() + "_" + tempEquip.uid;
            break;

            case 3:
                int tempSport = Utilities.LoadInt(info);

                cardObj = PoolManager.Instance.Spawn("FastSportKindCard",sportkind_Obj);
                SetSportCardInfo(cardObj.transform,tempSport);
                cardObj.name = index.ToString() + "_" + tempSport;
            break;
        }

        // Parenting to the anchor lets one x offset scroll every card; each card starts at its
        // resting slot and BaseScale.
        cardObj.transform.parent = anchor_Transform;
        cardObj.transform.localPosition = new Vector3(BasePos + (index * BaseTarget), character_Obj.transform.localPosition.y,character_Obj.transform.localPosition.z);

        cardObj.transform.localScale = new Vector3(BaseScale,BaseScale, 1);

        cardObj.SetActive(true);

        // Press and drag handlers are hooked here and removed in OnOut; the buttons are hooked in
        // the Set*CardInfo methods.
        UIEventListener.Get(cardObj).onPress += OnPress;
        UIEventListener.Get(cardObj).onDrag += OnDrag;

        card_Transforms.Add(cardObj.transform);
    }

    /// <summary>
    /// Every card needs a UIPanel; a depth of -999 leaves that panel's depth unchanged.
    /// </summary>
    private void SetCard(Transform targetTransform,float scale,float posX, Color color, int depth)
    {
        targetTransform.localScale = new Vector3(scale,scale,1);
        targetTransform.localPosition = new Vector3(posX,targetTransform.localPosition.y,targetTransform.localPosition.z);
        SetCardColor(targetTransform,color);
        UIPanel tempPanel = targetTransform.gameObject.GetComponent<UIPanel>();
        if(depth != -999){
            tempPanel.depth = depth;
        }
    }

    private void OnClickFunction(GameObject btn)
    {
        // Buttons are told apart by object name, and the id comes from part 1 of the parent card's
        // name.
        if(btn == WhiteBack_obj)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
        else if(btn.name == "Equip_Obj")
        {
            int targetID = Utilities.LoadInt(GetContent(btn.transform.parent.name,1));

            // The id is passed as user data, so the callback knows which item was chosen.
            CSApi.Instance.ChooseEquipV2(targetID,OnChooseEquip,targetID);
        }
        else if(btn.name == "Char_Obj")
        {
            int targetID = Utilities.LoadInt(GetContent(btn.transform.parent.name,1));
            CSApi.Instance.CheckChar(targetID,(int)GameData.Instance.CurrentGame,OnCheckChar,targetID);
        }
    }

    private void OnChooseEquip(bool isSuccess,object userData)
    {
        if(isSuccess)
        {
            // On success, the equipped state is recorded and every card is rebuilt, so the
            // Equipped_Obj markers move to the new item.
            int targetID = Utilities.LoadInt(userData);
            CSApi.Instance.SetEquipStatus(targetID,(int)GameData.Instance.CurrentGame);
            RefreshEquipment();
        }
    }

    private void OnCheckChar(bool isSuccess,object userData)
    {
        if(isSuccess)
        {
            int targetID = Utilities.LoadInt(userData);
            
            CSApi.Character[] tempChars = CSApi.Instance.GetCharacterInfo().characters;
            CSApi.Character tempChar = null;

            // Finds the character whose id matches; if none does, tempChar stays null when passed
            // to SetCurrentCharacter.
            for(int i = 0; i < tempChars.Length; i ++)
            {
                if(tempChars[i].id == targetID)
                {
                    tempChar = tempChars[i];
                }
            }

            CSApi.Instance.SetCurrentCharacter((int)GameData.Instance.CurrentGame,tempChar);
            RefreshCharacter();
        }
    } 

    private void SetCardColor(Transform cardTransform,Color tempColor)
    {
        // Recurses through every descendant of the card, tinting sprites, textures and labels.
        foreach(Transform t in cardTransform)
        {
            if(t.gameObject.GetComponent<UISprite>() != null)
            {
                if(t.name == "Circle_Sprite")
                {
                    UISprite tempSprite = t.gameObject.GetComponent<UISprite>();

                    Color firstColor = new Color(1,237.0f / 255.0f,155.0f / 255.0f,1);
                    Color secondColor = new Color(0.36f,0.5f,0.67f,1);

                    // The circle's base colour is recovered from its current colour, either plain
                    // or already multiplied by grey, so repeated tinting each frame never
                    // compounds. A grey tint gives firstColor * 0.5, which is recognised again on
                    // the next frame.
                    Color tempTargetColor = tempSprite.color == firstColor || tempSprite.color == (firstColor * Color.grey) ? firstColor : 
                                                                        secondColor;

                    tempTargetColor.a = 1.0f;
                    tempSprite.color = tempTargetColor * tempColor;
                }
                else if(t.name == "CircleS_Sprite")
                {
                    UISprite tempSprite = t.gameObject.GetComponent<UISprite>();
                    
                    Color firstColor = new Color(126.0f/255.0f,131.0f / 255.0f,104.0f / 255.0f,1);

                    // Same recovery as above, with white as the default base colour.
                    Color tempTargetColor = tempSprite.color == firstColor || tempSprite.color == (firstColor * Color.grey) ? firstColor : 
                                                                        Color.white;

                    tempTargetColor.a = 1.0f;
                    tempSprite.color = tempTargetColor * tempColor;
                }
                else if(t.name != "LightBar_Sprite")
                {
                    t.gameObject.GetComponent<UISprite>().color = tempColor;
                }                
            }
            else if(t.gameObject.GetComponent<UITexture>() != null)
            {
                t.gameObject.GetComponent<UITexture>().color = tempColor;
            }
            else if(t.gameObject.GetComponent<UILabel>() != null)
            {
                t.gameObject.GetComponent<UILabel>().color = tempColor;
            }
            SetCardColor(t,tempColor);
        }
    }

    private void SetCharacterCardInfo(GameObject obj, CSApi.Character info,bool isRefresh = false)
    {
        UISprite icon_Sprite = obj.transform.FindChild("Icon_Sprite").gameObject.GetComponent<UISprite>();
        GameObject lock_Obj = obj.transform.FindChild("Lock_Sprite").gameObject;

        UITexture character_Texture = obj.transform.FindChild("Character_Texture").gameObject.GetComponent<UITexture>();

        UILabel selected_Label = obj.transform.FindChild("Selected_Label").gameObject.GetComponent<UILabel>();
        selected_Label.text = Localization.GetString("Common","selected");
        
        // Locked characters show the lock and hide the grade icon.
        lock_Obj.SetActive(!info.isUnlocked);

        GameObject charButton_Obj = obj.transform.FindChild("Char_Obj").gameObject;

        // On refresh, the handler is removed before being added, so repeated refreshes never stack
        // click handlers.
        if(isRefresh)
        {
            UIEventListener.Get(charButton_Obj).onClick -= OnClickFunction;
        }

        UIEventListener.Get(charButton_Obj).onClick += OnClickFunction;

        UILabel equip_Label = charButton_Obj.transform.FindChild("Equip_Label").gameObject.GetComponent<UILabel>();
        equip_Label.text = Localization.GetString("CharRoom","btn_equip_off");

        icon_Sprite.gameObject.SetActive(info.isUnlocked);

        icon_Sprite.spriteName = "CharacterGrade_" + info.rank;

        character_Texture.mainTexture = GameCharacterResources.Instance.GetCardTexture(info.id);

        // Starts hidden; SetCharCardState shows the button each frame, only on the focused card.
        charButton_Obj.SetActive(false);
    }

    private void RefreshCharacter()
    {
        CSApi.CharacterInfo characterInfo = CSApi.Instance.GetCharacterInfo();
        // Relies on card_Transforms matching the character array order set up in In.
        for(int i = 0;i < characterInfo.characters.Length;i ++)
        {
            SetCharacterCardInfo(card_Transforms[i].gameObject,characterInfo.characters[i],true);
        }

        // Refreshes the lobby's left-side info for the current game after the change.
        MainLobby.Instance.SetLeftLobbyInfo((int)GameData.Instance.CurrentGame);
    }

    private void SetEquipmentCardInfo(GameObject obj, CSApi.Equipment info,bool isRefresh = false)
    {
        ChestEquipControl equipment = obj.transform.FindChild("Equipment").GetComponent<ChestEquipControl>();

        equipment.SetEquipInfo(info);

        GameObject equippedSlash_Obj = obj.transform.FindChild("Equipped_Obj").gameObject;
        // The equipped marker follows equipStatus; SetEquipCardState hides the Equip button
        // wherever the marker is active.
        equippedSlash_Obj.SetActive(info.equipStatus > 0);

        GameObject equipButton_Obj = obj.transform.FindChild("Equip_Obj").gameObject;
        
        if(isRefresh)
        {
            UIEventListener.Get(equipButton_Obj).onClick -= OnClickFunction;
        }

        UIEventListener.Get(equipButton_Obj).onClick += OnClickFunction;

        UILabel equip_Label = equipButton_Obj.transform.FindChild("Equip_Label").gameObject.GetComponent<UILabel>();
        equip_Label.text = Localization.GetString("CharRoom","btn_equip_off");

        // Hidden here; SetEquipCardState shows it on the focused, unequipped card.
        equipButton_Obj.SetActive(false);
    }

    private void RefreshEquipment()
    {
        CSApi.EquipmentInfo equipmentInfo = CSApi.Instance.GetEquipmentInfo();

        for(int i = 0;i < equipmentInfo.equipments[(int)GameData.Instance.CurrentGame].Count;i ++)
        {
            SetEquipmentCardInfo(card_Transforms[i].gameObject,equipmentInfo.equipments[(int)GameData.Instance.CurrentGame][i],true);
        }

        MainLobby.Instance.SetLeftLobbyInfo((int)GameData.Instance.CurrentGame);
    }

    private void SetSportCardInfo(Transform cardTransform,int sportKind)
    {
         foreach(Transform t in cardTransform)
        {
            if(t.gameObject.GetComponent<UISprite>() != null && t.name == "SportKind_Sprite")
            {
                t.gameObject.GetComponent<UISprite>().spriteName = "Icon_s_" + ((CommonDefine.Game)sportKind).ToString();
            }
            else if(t.gameObject.GetComponent<UILabel>() != null)
            {
                UILabel tempLabel = t.gameObject.GetComponent<UILabel>();

                string tempStr = string.Empty;

                if(t.name == "SportKindf_Label"){
                    tempStr = Localization.GetString("Common",((CommonDefine.Game)sportKind).ToString());                                         
                }
                else if(t.name == "SportKind_Label")
                {
                    tempStr = ((CommonDefine.Game)sportKind).ToString();
                }
                else if(t.name == "Selected_Label")
                {
                    t.gameObject.SetActive(false);
                    tempStr = Localization.GetString("Common","selected");
                }
                tempLabel.text = tempStr;
            }
            SetSportCardInfo(t,sportKind);
        }
    }

    private void SetCharCardState(Transform cardTransform,bool isOn)
    {
        // The id from the card name must match a character, because tempChar is dereferenced
        // below.
        int targetID = Utilities.LoadInt(GetContent(cardTransform.name,1));

        CSApi.Character[] tempChars = CSApi.Instance.GetCharacterInfo().characters;
            
        CSApi.Character tempChar = null;

        for(int i = 0; i < tempChars.Length; i ++)
        {
            if(tempChars[i].id == targetID)
            {
                tempChar = tempChars[i];
            }
        }

        // The Selected label and the button are mutually exclusive: the button shows only on the
        // focused card, for an unlocked character that is not already the current one.
        cardTransform.FindChild("Selected_Label").gameObject.SetActive(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id == targetID);
        cardTransform.FindChild("Char_Obj").gameObject.SetActive(isOn && tempChar.isUnlocked && !(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id == targetID));
    }

    private void SetEquipCardState(Transform cardTransform,bool isOn)
    {
        if(cardTransform.FindChild("Equipped_Obj")  != null)
        {
            // The Equip button shows only on the focused card, and only when its item is not
            // already equipped.
            if(!cardTransform.FindChild("Equipped_Obj").gameObject.activeSelf)
            {
                cardTransform.FindChild("Equip_Obj").gameObject.SetActive(isOn);
            }
            else
            {
                cardTransform.FindChild("Equip_Obj").gameObject.SetActive(false);
            }
        }
    }

    private void SetSportCardState(Transform cardTransform,bool isOn)
    {
        if(cardTransform.FindChild("OnFocus") != null)
        {
            // Switches between the focused and unfocused look; a card with OnFocus must also have
            // NotFocus.
            cardTransform.FindChild("OnFocus").gameObject.SetActive(isOn);
            cardTransform.FindChild("NotFocus").gameObject.SetActive(!isOn);
        }
    }

    private void CheckSportInfo(Transform cardTransform,bool isSelected)
    {
        // These colours match firstColor and secondColor in SetCardColor, so the selected look
        // survives the per-frame tinting.
        cardTransform.FindChild("Circle_Sprite").gameObject.GetComponent<UISprite>().color = isSelected == true ? new Color(1,237.0f / 255.0f,155.0f / 255.0f,1) : new Color(0.36f,0.5f,0.67f,1);
        cardTransform.FindChild("CircleS_Sprite").gameObject.GetComponent<UISprite>().color = isSelected == true ? new Color(126.0f / 255.0f,131.0f / 255.0f,104.0f / 255.0f,1) : Color.white;
        cardTransform.FindChild("Selected_Label").gameObject.SetActive(isSelected);
    }
	
    private void SetSportInfo(int sportType)
    {
        foreach(Transform t in card_Transforms)
        {
            // Only the card at currentPage is marked selected; every other card is cleared.
            CheckSportInfo(t,t == card_Transforms[currentPage] ? true : false);
        }
        
        // Changing CurrentGame changes which equipment list, skills and current character the
        // other modes read.
        GameData.Instance.CurrentGame = (CommonDefine.Game)sportType;
        MainLobby.Instance.SetLeftLobbyInfo(sportType);
    }

    private void CheckCardState(Transform cardTransform,bool isOn)
    {
        switch(MainLobby.Instance.FastSelectIndex)
        {
            case 1:
                SetCharCardState(cardTransform,isOn);
            break;

            case 2:
                SetEquipCardState(cardTransform,isOn);
            break;

            case 3:
                SetSportCardState(cardTransform,isOn);
            break;
        }
    }

    private void SetInfo()
    {
        switch (MainLobby.Instance.FastSelectIndex)
        {
            case 1:

                // The panel becomes active but stays at zero scale. For a locked character
                // DelaySport is never called, so nothing appears.
                SetObj(charInfo_Obj,true);
                

                Transform tempTransform = charInfo_Obj.transform.FindChild("Info");

                UILabel info = tempTransform.FindChild("Info_Label").gameObject.GetComponent<UILabel>();

                
                UILabel level_Label = tempTransform.FindChild("Level_Label").gameObject.GetComponent<UILabel>();

                UILabel bonus_Label = tempTransform.FindChild("Bonus_Label").gameObject.GetComponent<UILabel>();

                UISprite sport_Sprite = tempTransform.FindChild("Sport_Sprite").gameObject.GetComponent<UISprite>();

                CSApi.Character[] tempChars = CSApi.Instance.GetCharacterInfo().characters;

                CSApi.Character tempChar = null;

                // The focused card's name supplies the character id.
                int tempResult = Utilities.LoadInt(GetContent(card_Transforms[currentPage].name,1));

                for(int i = 0; i < tempChars.Length; i ++)
                {
                    if(tempChars[i].id == tempResult)
                    {
                        tempChar = tempChars[i];
                    }
                }

                if(tempChar.isUnlocked)
                {
                    info.text = Localization.GetString("CharName","char_" + tempResult);

                    CSApi.SportSkill tempSportSkill = tempChar.sportSkills[(int)GameData.Instance.CurrentGame];

                    sport_Sprite.spriteName = "Icon_s_" + GameData.Instance.CurrentGame.ToString();

                    level_Label.text = "LEVEL " + tempSportSkill.point;

                    bonus_Label.text = Localization.GetString("Skill","skilldesc_" + tempSportSkill.skillType,tempSportSkill.effect);

                    // All four slots are hidden first, then re-shown only for skills whose effect
                    // is above zero as an int, so 0.9 stays hidden. The rank's skill list must
                    // have no more than four entries, because each Skill_n child must exist.
                    for(int i = 0;i < 4; i ++)
                    {
                        GameObject tempSkill = tempTransform.FindChild("Skill_" + (i + 1).ToString()).gameObject;
                        tempSkill.SetActive(false);
                    }

                    for(int i = 0; i < tempChar.skills[tempChar.rank].Length; i ++)
                    {
                        Transform tempTargetTransform = tempTransform.FindChild("Skill_" + (i + 1).ToString());

                        UISprite tempSkill = tempTargetTransform.FindChild("Skill").gameObject.GetComponent<UISprite>();
                        UILabel tempLabel = tempTargetTransform.FindChild("Skill_Label").gameObject.GetComponent<UILabel>();

                        tempSkill.spriteName = "skill_" + tempChar.skills[tempChar.rank][i].type;
                        tempLabel.text = tempChar.skills[tempChar.rank][i].effect + "%" ;

                        if((int)tempChar.skills[tempChar.rank][i].effect > 0)
                        {
                            tempTargetTransform.gameObject.SetActive(true);
                        }
                    }

                // The delayed action is empty; DelaySport is used here only to set the depth and
                // scale the panel up.
                DelaySport(charInfo_Obj,.25f,delegate () {
                    Empty();
                });
                }
            break;

            case 2:
                SetObj(equipInfo_Obj,true);

                Transform tempTransform1 = equipInfo_Obj.transform.FindChild("Info");

                UILabel info1 = tempTransform1.FindChild("Info_Label").gameObject.GetComponent<UILabel>();

                UILabel atkLabel = tempTransform1.FindChild("ATKNumber_Label").gameObject.GetComponent<UILabel>();

                UILabel skill1Label = tempTransform1.FindChild("Skill_1_Label").gameObject.GetComponent<UILabel>();
                UILabel skill2Label = tempTransform1.FindChild("Skill_2_Label").gameObject.GetComponent<UILabel>();

                UISprite skill1Sprite = tempTransform1.FindChild("Skill_1").gameObject.GetComponent<UISprite>();
                UISprite skill2Sprite = tempTransform1.FindChild("Skill_2").gameObject.GetComponent<UISprite>();


                List<CSApi.Equipment> tempEquipments = CSApi.Instance.GetEquipmentInfo().equipments[(int)GameData.Instance.CurrentGame];

                CSApi.Equipment tempEquip = null;

                int tempResult1 = Utilities.LoadInt(GetContent(card_Transforms[currentPage].name,1));

                for(int i = 0; i < tempEquipments.Count; i ++)
                {
                    if(tempEquipments[i].uid== tempResult1)
                    {
                        tempEquip = tempEquipments[i];
                    }
                }
             
                SetCardColor(card_Transforms[currentPage],Color.white);
                info1.text = Localization.GetString("EquipName","equipname_" + tempEquip.spriteID);

                // The "N0" format rounds to whole numbers with group separators for the current
                // culture.
                atkLabel.text = tempEquip.minAttack.ToString("N0") + " - " + tempEquip.maxAttack.ToString("N0");

                SetEquipSkill(skill1Label,skill1Sprite,tempEquip,0);
                SetEquipSkill(skill2Label,skill2Sprite,tempEquip,1);

                DelaySport(equipInfo_Obj,.25f,delegate () {
                    Empty();
                });
            break;

            case 3:
                SetObj(sportInfo_Obj,true);
                
                UITexture character_Texture = sportInfo_Obj.transform.FindChild("Current").FindChild("Character_Texture").GetComponent<UITexture>();
                ChestEquipControl equipment = sportInfo_Obj.transform.FindChild("Current").FindChild("Equipment").GetComponent<ChestEquipControl>();
                UILabel current_Label = sportInfo_Obj.transform.FindChild("Current").FindChild("Current_Label").GetComponent<UILabel>();
                current_Label.text = Localization.GetString("Profile","profile_title_4");

                // The sport number from the card name indexes the current character and equipment
                // tables.
                int sportType = Utilities.LoadInt(GetContent(card_Transforms[currentPage].name,1));

                character_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[sportType].id);

                equipment.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[sportType]);

                // The sport choice is committed only after the delay, and a new snap in the
                // meantime cancels it through StopAllActions.
                DelaySport(sportInfo_Obj,.25f,delegate () {
                    SetSportInfo(sportType);
                });
            break;
        }

        

        
    }

    private void SetEquipSkill(UILabel tempLabel,UISprite tempSprite, CSApi.Equipment tempEquip,int index)
    {
        // The label shows the effect as a percent only when that skill exists and its effect, cast
        // to int, is above zero; otherwise it is blank. The sprite name is blank only when the
        // index is past the skills.
        tempLabel.text = index < (tempEquip.skills.Length)? ((int)tempEquip.skills[index].effect > 0) ? tempEquip.skills[index].effect + "%" : string.Empty : string.Empty;
        tempSprite.spriteName = index < (tempEquip.skills.Length) ? "skill_" + tempEquip.skills[index].id : string.Empty;

    }

    private void SetObj(GameObject obj,bool isOn)
    {
        obj.SetActive(isOn);
    }

    private void Empty()
    {

    }

    private void SetDepth(GameObject obj)
    {
        UIPanel tempPanel = obj.GetComponent<UIPanel>();

        // Puts the info panel one depth above the focused card.
        tempPanel.depth = card_Transforms[currentPage].gameObject.GetComponent<UIPanel>().depth + 1;
    }

    private void DelaySport(GameObject obj,float sec,UnityEngine.Events.UnityAction action)
    {
        // The sequence sets the depth, waits, runs the action, then eases the panel from zero
        // scale to 1 over 0.25 s; it is cancelled if a new snap starts.
        CocosAction.RunAction(gameObject,CCSequence.Create(
            CCCallFunc.Create(delegate(){
                SetDepth(obj);
            }),
            CCDelayTime.Create(sec),
            CCCallFunc.Create(delegate(){
                action();
            }),
            CCEaseBackOut.Create(CCScaleTo.Create(obj,0.25f,new Vector3(1,1,1)))
        ));
    }
    
}
