/*
 * Shows a horizontal strip of sport cards that the player swipes or taps through, and reports the
 * chosen sport to the equipment side panel. In builds one pooled card per page inside
 * anchor_Transform: page 0 with key -1, then one page per SportsData key. It records each page's
 * sport id in sportlist. Drags move the anchor, and a release snaps it to a page with a short
 * eased tween. Update lays out every card from the anchor's x each frame, derives currentPage, and
 * sends a tab change once the page has held while idle.
 */
using System.Collections;
using System.Collections.Generic;
using static CommonDefine;
using UnityEngine;

public class ChestPanel_Equipment : GamePanel
{
    /// <summary>
    /// Parent of all cards; its local x is the scroll offset, and page i sits at i * -BaseTarget
    /// (page 0 at 0, page 1 at -244.5).
    /// </summary>
    public Transform anchor_Transform;
    public GameObject touch_Obj;
    public GameObject card_Obj;

    /// <summary>
    /// Cards in page order; a card's index here equals its page number and its GameObject name.
    /// </summary>
    private List<Transform> card_Transforms = new List<Transform>();
    /// <summary>
    /// Set by Update to the page whose interval [-i*BaseTarget, -i*BaseTarget + BaseTarget)
    /// contains the anchor x; if x lies in none, the previous value is kept.
    /// </summary>
    public int currentPage = 0;
    private bool isLeft = false;
    /// <summary>
    /// True from a drag, or from opening, until a snap tween finishes. It pauses the page-change
    /// timer in Update and makes a card release act as a swipe release rather than a tap.
    /// </summary>
    private bool isDragging = false;

    /// <summary>
    /// Spacing between card slots and between the anchor's page positions.
    /// </summary>
    private const float BaseTarget = 244.5f; //기존 스트라이크
    private const float NewTarget = 52.5f; //축소율
    private const float BasePos = -245f; //기본 위치
    private const float BaseScale = 0.9f; //기본 크기
    private const float TargetScale = 1f; //타겟 크기
    private const float OffSetScale = 0.1f; //크기편차
    
    public LeftPanel_Equipment mLeftPanel_Equipment;
    public UIPlaySound msound;
    private int tempCurrentPage = 0;
    
    /// <summary>
    /// Page index to sport id; Update reads it when sending ChangeTab, so every page index needs an
    /// entry.
    /// </summary>
    private Dictionary<int, int> sportlist = new Dictionary<int, int>();
    void Start()
    {
        UIEventListener.Get(touch_Obj).onDrag += OnDrag;
        UIEventListener.Get(touch_Obj).onPress += OnPress;
    }
    
    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        Dictionary<string, bool> mSportresult = AccountManager.Instance.SportsData;
        // Keeps Update from counting toward a tab change before the opening tween has run;
        // OnAnimationFinished clears it.
        isDragging = true;
        // Starts the strip at -489, two strides left, so Reset can tween it back to page 0.
        anchor_Transform.localPosition = new Vector3(-489f, anchor_Transform.localPosition.y, anchor_Transform.localPosition.z);
        card_Transforms.Clear();
        PopulateCards(0, -1);
        if (!sportlist.ContainsKey(0))
        {
            sportlist.Add(0, -1);
        }
        int i = 1;
        foreach (string key in mSportresult.Keys)
        {
            // int.Parse throws on a key that is not an integer, so every SportsData key must be
            // numeric.
            PopulateCards(i, int.Parse(key));
            if (!sportlist.ContainsKey(i))
            {
                sportlist.Add(i, int.Parse(key));
            }
            else
            {
                sportlist[i] = int.Parse(key);
            }
            i++;
        }
        // Cards stay unclickable until the first snap finishes and OnAnimationFinished turns their
        // colliders back on.
        SetCardColliders(false);
        if (MainLobby.Instance.HasCompleteTutorial(1000) == false)
        {
            MainLobby.Instance.ShowTutorial(1000);
        }
        base.In(action);
    }

    protected override void OnIn()
    {
        StartCoroutine(Reset());
    }
    private void SetCardColliders(bool isOn)
    {
        foreach (Transform card_Transform in card_Transforms)
        {
            card_Transform.gameObject.GetComponent<BoxCollider>().enabled = isOn;
        }
    }

    private IEnumerator Reset()
    {
        // Waits a quarter second after the panel is in, then snaps from wherever the anchor is to
        // page 0.
        yield return new WaitForSeconds(0.25f);
        AutoPosAnimation(anchor_Transform.localPosition.x, 0);
    }
    protected override void OnOut()
    {
        foreach (Transform card_Transform in card_Transforms)
        {
            // PopulateCards adds these handlers on each spawn, so they are removed before the
            // object goes back to the pool.
            UIEventListener.Get(card_Transform.gameObject).onPress -= OnPress;
            UIEventListener.Get(card_Transform.gameObject).onDrag -= OnDrag;
            PoolManager.Instance.Despawn("SportKindCard", card_Transform.gameObject);
        }
        card_Transforms.Clear();
    }
    private void OnDrag(GameObject obj, Vector2 pos)
    {
        isDragging = true;//드래그 중
        if (obj == touch_Obj)
        {
            Vector3 pp = anchor_Transform.localPosition;
            pp.x += pos.x;
            // Limits x to [-count*BaseTarget, BaseTarget]; for 3 cards that is [-733.5, 244.5].
            pp.x = Mathf.Clamp(pp.x, ((card_Transforms.Count - 1) * (-BaseTarget) - BaseTarget), BaseTarget);
            anchor_Transform.localPosition = pp;
        }
        else
        {
            // A drag on a card is replayed as a drag of the touch area, so cards and background
            // scroll alike.
            OnDrag(touch_Obj, pos);
        }
        isLeft = pos.x < 0;
    }

    void OnPress(GameObject obj, bool isPressed)
    {
        if (obj == touch_Obj && !isPressed)
        {
            if (isLeft)
            {
                // Leftward release inside the current page's interval snaps to that page. Update
                // has already moved currentPage to the slot x fell into. From page 0, a release at
                // x = -100 gives currentPage 1 and snaps to -244.5.
                if (anchor_Transform.localPosition.x < BaseTarget - (currentPage * BaseTarget))
                {
                    if (anchor_Transform.localPosition.x >= (currentPage * -BaseTarget))
                    {
                        AutoPosAnimation(anchor_Transform.localPosition.x, currentPage * -BaseTarget);
                        return;
                    }
                }
            }
            if (isLeft)
            {
                // Leftward release beyond the last page's interval snaps to the last page.
                if (anchor_Transform.localPosition.x < BaseTarget - ((card_Transforms.Count - 1) * BaseTarget))
                {
                    AutoPosAnimation(anchor_Transform.localPosition.x, (card_Transforms.Count - 1) * -BaseTarget);
                    return;
                }
            }
            // Rightward release right of the current page's position goes back one page, or to 0
            // on page 0. For example, currentPage 1 with x = -100 snaps to 0. If no branch
            // matches, the anchor stays where it was released.
            if (!isLeft)
            {
                if (anchor_Transform.localPosition.x > (currentPage * -BaseTarget))
                {
                    if(currentPage > 0)
                        AutoPosAnimation(anchor_Transform.localPosition.x, (currentPage - 1) * -BaseTarget);
                    else
                        AutoPosAnimation(anchor_Transform.localPosition.x, 0);
                    return;
                }
            }
        }
        else if (!isPressed)
        {
            // The card name holds its page index from PopulateCards; a name that does not parse
            // gives page 0.
            int temppage = GalleTec.Utilities.LoadInt(obj.name, 0);
            // A release with no drag since the last tween counts as a tap and snaps to that card;
            // otherwise it is handled as a touch-area release.
            if (!isDragging)//드래그 종료
            {
                AutoPosAnimation(anchor_Transform.localPosition.x, temppage * -BaseTarget);
            }
            else
            {
                OnPress(touch_Obj, false);
            }
        }
    }

    private void AutoPosAnimation(float from, float to)
    {
        // The touch area is off for the tween's length so a drag cannot move the anchor
        // mid-animation.
        touch_Obj.GetComponent<BoxCollider>().enabled = false;
        CocosAction.StopAllActions(gameObject);
        // Running actions are stopped first so two tweens never drive the anchor. The 0.25 s
        // back-out tween overshoots slightly and then calls OnAnimationFinished by name.
        CocosAction.RunAction(gameObject, CCSequence.Create(CCEaseBackOut.Create((CCActionInterval)(CCActionTween.Create(0.25f, gameObject, "PositionAnimation", anchor_Transform, from, to))), CCCallFunc.Create(gameObject, "OnAnimationFinished", "Test")));
    }
    private void PositionAnimation(object[] paras)
    {
        // Only x is replaced, so y and z keep their layout values.
        float value = GalleTec.Utilities.LoadFloat(paras[0], 0);
        Transform anchor = (Transform)paras[1];

        anchor.localPosition = new Vector3(value, anchor.localPosition.y, anchor.localPosition.z);
    }
    private bool isEndShow = false;
    public int m_page;
    private float time = 0;
    private const float changeTime = 0.3f;

    private void OnAnimationFinished(string arg)
    {
        touch_Obj.GetComponent<BoxCollider>().enabled = true;
        SetCardColliders(true);
        isDragging = false;
    }
    void Update()
    {
        int cnt = card_Transforms.Count;
        for (int i = 0; i < cnt; i++)
        {
            // Card i is current when x lies in its page interval. percent is 1 when the card is
            // centred and 0 a full stride away. For example, i=1 and x=-200 give percent about
            // 0.818, scale about 0.982 and a left shift of about 42.9.
            if (anchor_Transform.localPosition.x < BaseTarget - (i * BaseTarget))
            {
                if (anchor_Transform.localPosition.x >= (i * -BaseTarget))
                {
                    currentPage = i;
                    int mnormal = -999;
                    // Within 80 units right of its snap point, the current card goes to depth
                    // count+1, above all others.
                    if (anchor_Transform.localPosition.x <= (i * -BaseTarget) + 80f)
                    {
                        mnormal = card_Transforms.Count + 1;
                    }
                    float target = i * -BaseTarget;
                    float percent = 1 - (Mathf.Abs(target - anchor_Transform.localPosition.x) / BaseTarget);
                    float ppy = (BasePos + (i * BaseTarget) - (NewTarget * percent));
                    float color = (138f + (117 * percent)) / 255;
                    SetCard(card_Transforms[i], (BaseScale + (OffSetScale * percent)), ppy, color, mnormal);
                    continue;
                }
            }
            // x has moved past card i toward the next page. percent rises from 0 just past
            // -i*BaseTarget to 1 at the next page, undoing the growth and shift of the current
            // case so the two meet without a jump.
            if (anchor_Transform.localPosition.x < (i * -BaseTarget))
            {
                if (anchor_Transform.localPosition.x >= ((i + 1) * -BaseTarget))
                {
                    int mnormal = -999;
                    if (anchor_Transform.localPosition.x <= (i * -BaseTarget) + (-50f))
                    {
                        mnormal = i + 1;
                    }
                    float target = (i + 1) * -BaseTarget;
                    float percent = 1 - (Mathf.Abs(target - anchor_Transform.localPosition.x) / BaseTarget);
                    float ppy = (BasePos + (i * BaseTarget) - NewTarget + (NewTarget * percent));
                    float color = (255f - (117 * percent)) / 255;
                    SetCard(card_Transforms[i], (1f - (OffSetScale * percent)), ppy, color, mnormal);
                    continue;
                }
            }
            // Cards not yet reached keep base scale and slot; depth count-i stacks cards further
            // right lower.
            if (anchor_Transform.localPosition.x >= (i * -BaseTarget))
            {
                int mnormal = card_Transforms.Count - i;
                float ppy = (BasePos + (i * BaseTarget));
                float color = 138f / 255;
                SetCard(card_Transforms[i], BaseScale, ppy, color, mnormal);
                continue;
            }

            {
                // Cards passed by more than a stride keep base layout and their depth.
                float ppy = (BasePos + (i * BaseTarget));
                float color = 138f / 255;
                SetCard(card_Transforms[i], BaseScale, ppy, color, -999);
                continue;
            }
        }
        // The timer runs only while idle and the page differs from the one last sent. After 0.3 s
        // the next branch sends the sport of currentPage, so a fast swipe across pages sends only
        // the page it settles on.
        if (time < changeTime && m_page != currentPage )
        {
            if (!isDragging)
            {
                time += Time.deltaTime;
            }
        }
        else if (time >= changeTime)
        {
            m_page = currentPage;
            int id = sportlist[m_page];
            time = 0;
            mLeftPanel_Equipment.ChangeTab(id);
        }
        // The sound plays at once on each page change, unlike the delayed tab change.
        if (tempCurrentPage != currentPage)
        {
            msound.Play();
            tempCurrentPage = currentPage;
        }
    }
    /// <summary>
    /// Spawns a card at its base slot -245 + index*244.5 inside the anchor and gives it the same
    /// press and drag handlers as the touch area.
    /// </summary>
    private void PopulateCards(int index, int key)
    {
        GameObject sportTypecard = PoolManager.Instance.Spawn("SportKindCard", card_Obj);
        sportTypecard.name = index.ToString(); ;
        sportTypecard.transform.parent = anchor_Transform;
        sportTypecard.transform.localPosition = new Vector3(BasePos + index * BaseTarget, card_Obj.transform.localPosition.y, card_Obj.transform.localPosition.z);
        sportTypecard.transform.localScale = new Vector3(BaseScale, BaseScale, 1);
        sportTypecard.SetActive(true);
        sportTypecard.GetComponent<SportKindControl>().SetCardInfo(index, key);
        UIEventListener.Get(sportTypecard).onPress += OnPress;
        UIEventListener.Get(sportTypecard).onDrag += OnDrag;
        card_Transforms.Add(sportTypecard.transform);
    }
    private void SetCard(Transform targetTransform, float scale, float posX, float color, int depth)
    {
        targetTransform.localScale = new Vector3(scale, scale, 1);
        targetTransform.localPosition = new Vector3(posX, targetTransform.localPosition.y, targetTransform.localPosition.z);
        UIPanel panel = targetTransform.gameObject.GetComponent<UIPanel>();
        // -999 means leave the panel depth unchanged.
        if (depth!= -999)
        {
            panel.depth = depth;
        }
    }
}
