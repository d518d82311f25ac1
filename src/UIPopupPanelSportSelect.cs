/*
 * Shows a horizontal carousel of pooled sport slots, one per key in AccountManager's SportsData,
 * which the player drags or pages through before starting a game. OnIn spawns the slots. A
 * 0.25-second tween (Swipe, PositionAnimation, AnimationFinished) then moves scroll_Transform to
 * the target page. AnimationFinished updates page, moves the far slot to the other end so the ring
 * wraps, and refreshes score, character and ranking. Drags on the background or on a slot shift
 * the scroll directly; releases choose a page, and pressing a settled slot or Play calls
 * mainMenu.PlaySport. Opening may start a first-play tutorial or a star-rating prompt, and OnOut
 * despawns every slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupPanelSportSelect : UIPopupPanel
{
    List<Animation> anim_List = new List<Animation>();

    /// <summary>
    /// Current slots keyed by page index. The keys always run contiguously from currentMin to
    /// currentMax and shift as slots wrap, and each slot's x position is its key times
    /// basedScroll_Value.
    /// </summary>
    Dictionary<int, GameObject> m_slotObjects = new Dictionary<int, GameObject>();
    /// <summary>
    /// Snapshot of the key-to-slot map, taken in OnIn before any wrap; ResetPosition copies it back
    /// to return the keys to 0..N-1.
    /// </summary>
    Dictionary<int, GameObject> m_originalObjects = new Dictionary<int, GameObject>();

    public Mainmenu mainMenu;
    public UIPopupPanelSportRank uiPopupPanelSportRank;

    public UIGrid sport_Grid;

    // 스포츠 추가 시 사용됨.
    public GameObject sport_Obj;

    public Transform left_Transform;
    public Transform right_Transform;

    public UITexture character_Texture;

    public UILabel scoreTitle_Label;  // 현재 사용하지 않음.
    public UILabel score_Label;
    public UILabel detail_Label;  // 현재 사용하지 않음.

    public GameObject btn_Detail;
    public Transform scroll_Transform;
    public GameObject sport_Button;
    /// <summary>
    /// Width of one page: a slot's x is its key times this value, and the centred page sits at
    /// scroll x = -(page * 1080).
    /// </summary>
    float basedScroll_Value = 1080f;

    /// <summary>
    /// page is the key of the centred slot and can go negative or past N-1 as the ring wraps;
    /// currentMin and currentMax are the lowest and highest keys in m_slotObjects.
    /// </summary>
    int page = 0;
    int currentMax = 0;
    int currentMin = 0;

    public GameObject btn_Left;
    public GameObject btn_Right;

    public UIPopupPanelWorldRank uiPopupPanelWorldRank;

    public GameObject btn_Play;
    public GameObject play_Background;
    public GameObject play_BackgroundVS;

    // 평점
    public UIPopupPanelFiveStar uiPanelFiveStar;

    
    /*
    * Mono Events 
    */
    private void Awake()
    {
        // 태블릿 해상도에서 페이지 넘어갔을 때 양 옆 여백을 채우기 위해서
        float f_ScreenRatio = (1.7777778f / ((float)Screen.height / (float)Screen.width)) + 0.3f;

        // Widens both side fillers by 1.7777778 / (height / width) + 0.3. A screen whose
        // height/width is 1.7777778 gives 1.3, and one with 1.3333 gives about 1.63.
        left_Transform.localScale = new Vector3(left_Transform.localScale.x * f_ScreenRatio, left_Transform.localScale.y, left_Transform.localScale.z);
        right_Transform.localScale = new Vector3(right_Transform.localScale.x * f_ScreenRatio, right_Transform.localScale.y, right_Transform.localScale.z);        

        // A background drag adds its delta to the scroll. The release is handled in OnPress, which
        // also serves the detail, play and arrow buttons.
        UIEventListener.Get(sport_Button).onDrag += OnClickFunction;
        UIEventListener.Get(sport_Button).onPress += OnPress;
        UIEventListener.Get(btn_Detail).onPress += OnPress;
        UIEventListener.Get(btn_Play).onPress += OnPress;
        UIEventListener.Get(btn_Left).onPress += OnPress;
        UIEventListener.Get(btn_Right).onPress += OnPress;
    }

    protected override void OnUpdate()
    {
        // Runs on every update, so the play button art follows the game mode as soon as it
        // changes; Challenge also shows the VS overlay.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            play_BackgroundVS.SetActive(true);
            play_Background.GetComponent<UISprite>().spriteName = "Character-store-r-BTN";
        }
        else
        {
            play_BackgroundVS.SetActive(false);
            play_Background.GetComponent<UISprite>().spriteName = "Character-yo-BTN";
        }
    }

    // 배경을 누르면 해당 게임으로 들어감.
    // 배경 밑에 있는 버튼을 누르면 랭킹 팝업이 뜸.

    /*
    * Protected - Override & Unity API
    */

    
    protected override void OnIn(bool isFirstCall)
    {
        // SportsData 에 있는 게임 개수 만큼 슬롯 만듦. 그리고 GameType 을 이름으로 세팅.
        Dictionary<string, bool> dic_SportData = AccountManager.Instance.SportsData;

        // Keys start as 0..N-1 in the enumeration order of SportsData's keys.
        currentMax = dic_SportData.Count - 1;
        currentMin = 0;

        int index = 0;
        // Starts on page 1 with scroll at +1080, so the Right swipe below ends on page 0 and runs
        // the normal wrap and refresh in AnimationFinished.
        page = 1;

        scroll_Transform.localPosition = new Vector3(basedScroll_Value, scroll_Transform.localPosition.y, scroll_Transform.localPosition.z);
        
        // 스포츠 종류별 슬롯을 만든다.
        foreach (var sportData in dic_SportData.Keys)
        {
            MakeSportSlot(index, sportData);
            index++;
        }

        // Slot key 1 must exist here, so SportsData needs at least two entries; slot names hold
        // the game number as text.
        int game = System.Convert.ToInt32(m_slotObjects[page].name);

        // 랭킹을 불러옴.
        StartCoroutine(m_slotObjects[page].GetComponent<SportSelectSportButton>().PlayRanking((CommonDefine.Game)game));

        // Taken before the swipe, so it holds the unwrapped layout.
        m_originalObjects = new Dictionary<int, GameObject>(m_slotObjects);

        // Tweens from +1080 to 0. With four sports, AnimationFinished then sets page 0 and moves
        // slot 3 to key -1 (x -1080), which leaves keys -1..2.
        Swipe(scroll_Transform.localPosition.x, -(page - 1) * basedScroll_Value, "Right");

        LanguageCheck();

        // Either the tutorial or the rating prompt runs on opening, never both.
        PlayTutorial_1();
    }

    void PlayTutorial_1()
    {
        // Runs only while the first-play tutorial is unfinished and
        // UIPopupPanelManager.CurrentLevel is 0 or less. The tutorial's action presses the left
        // arrow, and that page change ends in PlayTutorial_2.
        if (AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialGroup.FirstPlay) == false && UIPopupPanelManager.CurrentLevel <= 0) // 튜토리얼 캐릭터 메시지 스크린
        {
            string txt = GalleTec.Localization.GetString("Tutorial", ((int)Tutorials.TutorialDetail.SelectCharacter_1).ToString());

            Tutorial tutorial = new Tutorial(btn_Left.transform, txt, new Vector2(200f, 200f), Vector2.zero, true, false, delegate ()
            {
                OnPress(btn_Left, false);
            });

            Dictionary<int, Tutorial> dic_Tutorial = new Dictionary<int, Tutorial>();

            dic_Tutorial.Add(0, tutorial);

            TutorialManagerCles.Instance().SetTutorial(dic_Tutorial);
            TutorialManagerCles.Instance().ShowTutorial(false);
        }
        else
        {
            Rating();
        }
    }

    void PlayTutorial_2()
    {
        // Called after every Left page change. While the first-play tutorial is unfinished, it
        // points at the centred slot's Icon child, and its action starts that slot's sport.
        if (AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialGroup.FirstPlay) == false) // 튜토리얼 캐릭터 메시지 스크린
        {
            string txt = GalleTec.Localization.GetString("Tutorial", ((int)Tutorials.TutorialDetail.SetLobby_2).ToString(), AccountManager.Instance.Name);

            // 게임 종류
            Transform target_Transform = m_slotObjects[page].transform.FindChild("Icon");
            int gameType = System.Convert.ToInt32(m_slotObjects[page].name);

            Tutorial tutorial = new Tutorial(target_Transform, txt, new Vector2(600f, 600f), new Vector2(0f, -80f), false, false, delegate ()
            {
                mainMenu.PlaySport((CommonDefine.Game)gameType);
            });

            Dictionary<int, Tutorial> dic_Tutorial = new Dictionary<int, Tutorial>();

            dic_Tutorial.Add(0, tutorial);

            TutorialManagerCles.Instance().SetTutorial(dic_Tutorial);
            TutorialManagerCles.Instance().ShowTutorial(false);
        }
    }

    void Rating()
    {
        // The bands 5–9, 10–14 and 15+ exclude each other, so one call shows at most one prompt.
        // Each band passes its own FiveStar detail ID as user data for OnRating.
        if (AccountManager.Instance.IsReview == true)
        {        
            //5 레벨에 도달하면 띄운다.
            if (AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialGroup.FiveStar) == false
                && AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialDetail.FiveStar_Rating2) == false
                && AccountManager.Instance.Level >= 5
                && AccountManager.Instance.Level < 10)
            {
                Dictionary<string, string> paraDic = new Dictionary<string, string>();

                paraDic.Add("cancelButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_cancel"));
                paraDic.Add("serviceButtonTxt", GalleTec.Localization.GetString("Message", "btn_service"));
                paraDic.Add("ratingButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_confirm"));
                paraDic.Add("bannerImageID", "rating");

                GalleTec.API.StarRating(1, AccountManager.Instance.BillingIdentity, AccountManager.Instance.UID, paraDic, new GalleTec.API.OnCallback(OnRating), (int)Tutorials.TutorialDetail.FiveStar_Rating2);

                UIPopupPanelManager.PlayPopup(uiPanelFiveStar);
            }

            //10 레벨에 도달하면 띄운다.
            if (AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialGroup.FiveStar) == false
                && AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialDetail.FiveStar_Rating3) == false
                && AccountManager.Instance.Level >= 10
                && AccountManager.Instance.Level < 15)
            {
                Dictionary<string, string> paraDic = new Dictionary<string, string>();

                paraDic.Add("cancelButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_cancel"));
                paraDic.Add("serviceButtonTxt", GalleTec.Localization.GetString("Message", "btn_service"));
                paraDic.Add("ratingButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_confirm"));
                paraDic.Add("bannerImageID", "rating");

                GalleTec.API.StarRating(1, AccountManager.Instance.BillingIdentity, AccountManager.Instance.UID, paraDic, new GalleTec.API.OnCallback(OnRating), (int)Tutorials.TutorialDetail.FiveStar_Rating3);

                UIPopupPanelManager.PlayPopup(uiPanelFiveStar);
            }

            if (AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialGroup.FiveStar) == false
                && AccountManager.Instance.HasCompletedTutorial((int)Tutorials.TutorialDetail.FiveStar_Rating4) == false
                && AccountManager.Instance.Level >= 15)
            {
                Dictionary<string, string> paraDic = new Dictionary<string, string>();

                paraDic.Add("cancelButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_cancel"));
                paraDic.Add("serviceButtonTxt", GalleTec.Localization.GetString("Message", "btn_service"));
                paraDic.Add("ratingButtonTxt", GalleTec.Localization.GetString("Message", "btn_rate_confirm"));
                paraDic.Add("bannerImageID", "rating");

                GalleTec.API.StarRating(1, AccountManager.Instance.BillingIdentity, AccountManager.Instance.UID, paraDic, new GalleTec.API.OnCallback(OnRating), (int)Tutorials.TutorialDetail.FiveStar_Rating4);

                UIPopupPanelManager.PlayPopup(uiPanelFiveStar);
            }
        }
    }

    void OnRating(bool isSuccess, object userData)
    {
        GalleTec.API.StarRatingInfo info = GalleTec.API.GetStarRatingInfo();

        // type is the detail ID passed by the band in Rating, read with 0 as the default.
        int type = GalleTec.Utilities.LoadInt(userData, 0);

        // Success with status 1 marks the whole FiveStar group done, which stops all prompts. A
        // failure marks only that band's detail, so a later band can still appear. Success with
        // any other status marks nothing.
        if (isSuccess == true)
        {
            if(info.status == 1)
            {
                AccountManager.Instance.UpdateTutorial((int)Tutorials.TutorialGroup.FiveStar);
            }
        }
        else
        {
            AccountManager.Instance.UpdateTutorial((int)type);
        }

        // The five-star panel closes in every case.
        uiPanelFiveStar.Out();
    }

    protected override void OnOut()
    {
        // Empties the slot maps so the next OnIn can add keys from 0 again; m_slotObjects.Add
        // would throw on a repeated key.
        ClearSportSlots();
    }
    

    void LanguageCheck()
    {
    }
    
    void SetSportButton(SportSelectSportButton sportButton, CommonDefine.Game game)
    {
        StartCoroutine(sportButton.Play(game));
    }

    void SetScore(CommonDefine.Game game)
    {
        SelfRankingInfo selfRankingInfo = RankManager.Instance.GetSelfGlobalRankingInfo(((int)game).ToString());

        // Hidden first, so a character ID with no info leaves no stale texture; ChangeCharacter
        // shows it again only when info is found.
        character_Texture.gameObject.SetActive(false);

        int score = selfRankingInfo.score;

        score_Label.text = score.ToString();

        ChangeCharacter(GameCharacterManager.Instance.GetCurrentCharacterID(game));
    }

    void ChangeCharacter(int charID)
    {
        GameCharacterInfo curCharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);

        if (curCharInfo != null)
        {
            character_Texture.gameObject.SetActive(true);
            character_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(curCharInfo.AssetID);
        }
    }
    
    void MakeSportSlot(int index, string name)
    {
        // The SportsData key must be an integer string or int.Parse throws. The same text becomes
        // the object name, which later handlers parse back into the game.
        int gameType = int.Parse(name);

        GameObject sportObject_Temp = PoolManager.Instance.Spawn("SportsSelect", sport_Obj);

        sportObject_Temp.transform.parent = sport_Grid.transform;
        sportObject_Temp.transform.name = name;

        // Placed at index * 1080 along x, taking y, z, scale and rotation from the template
        // sport_Obj.
        sportObject_Temp.transform.localPosition = new Vector3(index * basedScroll_Value, sport_Obj.transform.localPosition.y, sport_Obj.transform.localPosition.z);
        sportObject_Temp.transform.localScale = sport_Obj.transform.localScale;
        sportObject_Temp.transform.localRotation = sport_Obj.transform.localRotation;

        sportObject_Temp.SetActive(true);

        SportSelectSportButton sportButton = sportObject_Temp.GetComponent<SportSelectSportButton>();

        // The slot's rank event opens the sport rank popup for its game through SportRank.
        sportButton.onSportRank += SportRank;
        sportButton.isloadedranking = false;

        // Press and drag on a slot are routed like the background, so a drag that starts on a slot
        // still moves the carousel.
        UIEventListener.Get(sportObject_Temp).onPress += OnClick;
        UIEventListener.Get(sportObject_Temp).onDrag += OnDrag;

        SetSportButton(sportButton, (CommonDefine.Game)gameType);

        Animation anim = sportObject_Temp.GetComponent<Animation>();

        anim_List.Add(anim);

        // 버튼 오브젝트는 Object Pull 적용
        m_slotObjects.Add(index, sportObject_Temp);
    }

    void SportRank(CommonDefine.Game game)
    {
        uiPopupPanelSportRank.SetNextViewSport(game);
        UIPopupPanelManager.PlayPopup(uiPopupPanelSportRank);
    }

    void OnClick(GameObject go, bool isPress)
    {
        if (isPress == false)
        {
            // While a swipe is running the background collider is off; a release then does nothing.
            if (sport_Button.GetComponent<BoxCollider>().enabled == false)
                return;

            CommonDefine.Game game = (CommonDefine.Game)int.Parse(go.name);

            // If a drag left the carousel off-centre, the release settles or changes page like a
            // background release instead of starting the game.
            if (scroll_Transform.localPosition.x != -(page * basedScroll_Value))
            {
                OnPress(sport_Button, false);
            }
            else
            {
                // When the carousel is centred, the centred slot plays Sports_In and its game
                // starts.
                GameObject sportObject_Temp = m_slotObjects[page];

                sportObject_Temp.GetComponent<Animation>().Play("Sports_In");

                mainMenu.PlaySport(game);
            }
        }
        else
        {
            // Pressing down on any slot plays Sports_Out on the centred slot, not necessarily the
            // one pressed.
            GameObject sportObject_Temp = m_slotObjects[page];

            sportObject_Temp.GetComponent<Animation>().Play("Sports_Out");
        }
    }

    void OnDrag(GameObject go, Vector2 pos)
    {
        // Forwards the drag as if it were on the background, because OnClickFunction moves the
        // scroll only for sport_Button.
        OnClickFunction(sport_Button, pos);
    }

    void OnClickFunction(GameObject go, Vector2 pos)
    {
        if (go == sport_Button)
        {
            // pos is the drag delta, so each drag event shifts the carousel horizontally by that
            // amount.
            scroll_Transform.localPosition = new Vector3(scroll_Transform.localPosition.x + pos.x, scroll_Transform.localPosition.y, scroll_Transform.localPosition.z);
        }
    }

    public void OnPress(GameObject go, bool isPressed)
    {
        if (go == sport_Button && isPressed == false)
        {

            // Any leftward offset from the page centre, even one unit, moves to the next page, and
            // any rightward offset moves back. For example, on page 2 the centre is -2160, and a
            // release at -2200 goes Left to page 3. Only an exact centre re-swipes in place with
            // None, which keeps the page but still refreshes the slot in AnimationFinished.
            if(scroll_Transform.localPosition.x < -(page * basedScroll_Value))
			{
				ChangePage("Left", 1);
			}
			else if(scroll_Transform.localPosition.x > -(page * basedScroll_Value))
			{
				ChangePage("Right", -1);
			}
			else
			{
				Swipe(scroll_Transform.localPosition.x, -(page * basedScroll_Value), "None");
			}
        }
        else if (go == sport_Button && isPressed == true)
        {
            GameObject sportObject_Temp = m_slotObjects[page];

            sportObject_Temp.GetComponent<Animation>().Play("Sports_Out");
        }
        else if (go == btn_Detail && isPressed == false)
        {
            // Reads the game from the centred slot's name, or 0 if it does not parse.
            CommonDefine.Game game = (CommonDefine.Game) GalleTec.Utilities.LoadInt(m_slotObjects[page].name, 0);

            uiPopupPanelWorldRank.SetGameType(game);
            uiPopupPanelWorldRank.SetQueryType(CheerySportsCommon.eSportsRankingType.eSportsRankingType_Specific);
            UIPopupPanelManager.PlayPopup(uiPopupPanelWorldRank);
        }
        else if (go == btn_Left && isPressed == false)
        {
            GameObject sportObject_Temp = m_slotObjects[page];

            sportObject_Temp.GetComponent<Animation>().Play("Sports_Out");

            // Left means the content slides left, so page rises by one; Right lowers it.
            ChangePage("Left", 1);
        }
        else if (go == btn_Right && isPressed == false)
        {
            GameObject sportObject_Temp = m_slotObjects[page];

            sportObject_Temp.GetComponent<Animation>().Play("Sports_Out");

            ChangePage("Right", -1);
        }
        else if(go == btn_Play && isPressed == false)
        {
            GameObject sportObject_Temp = m_slotObjects[page];

            sportObject_Temp.GetComponent<Animation>().Play("Sports_In");

            CommonDefine.Game game = (CommonDefine.Game)int.Parse(m_slotObjects[page].name);
            mainMenu.PlaySport(game);            
        }
    }

    void ChangePage(string direction, int value)
    {
        // Disables the detail, background and arrow colliders until AnimationFinished enables them
        // again, so a second page change cannot start mid-tween. OnClick also checks the
        // background collider to ignore slot releases in the meantime.
        btn_Detail.GetComponent<BoxCollider>().enabled = false;
        sport_Button.GetComponent<BoxCollider>().enabled = false;
        btn_Left.GetComponent<BoxCollider>().enabled = false;
        btn_Right.GetComponent<BoxCollider>().enabled = false;

        int toPage = page + value;

        // Tweens from the current x, which may be mid-drag, to the target page centre; page 2 with
        // value 1 tweens to -3240.
        Swipe(scroll_Transform.localPosition.x, -(toPage * basedScroll_Value), direction);
    }

    void ResetPosition()
    {
        // Restores keys 0..N-1 from the snapshot, puts every slot back at key * 1080 and the
        // scroll back at 0, so page never grows past one lap.
        m_slotObjects = new Dictionary<int, GameObject>(m_originalObjects);


        foreach (var key in m_slotObjects.Keys)
        {
            m_slotObjects[key].transform.localPosition = new Vector3(key * basedScroll_Value, m_slotObjects[key].transform.localPosition.y, m_slotObjects[key].transform.localPosition.z);
        }

        scroll_Transform.localPosition = Vector3.zero;
        page = 0;

        currentMax = m_slotObjects.Count - 1;
        currentMin = 0;

        // Repeats the Right wrap from OnIn: with at least three slots, the last one moves to key
        // -1 so page 0 has a neighbour on its left.
        if (page <= currentMax - 2)
        {
            GameObject nextObject = m_slotObjects[currentMax];
            m_slotObjects.Remove(currentMax);

            currentMin = currentMin - 1;
            currentMax = currentMax - 1;

            m_slotObjects.Add(currentMin, nextObject);

            nextObject.transform.localPosition = new Vector3(currentMin * basedScroll_Value, nextObject.transform.localPosition.y, nextObject.transform.localPosition.z);
        }
    }

    void Swipe(float from, float to, string direction)
    {
        // Runs a 0.25-second tween that passes each value between from and to to
        // PositionAnimation, then calls AnimationFinished with direction. Both methods are given
        // here by name as strings.
        CocosAction.RunAction(gameObject,
                                CCSequence.Create(
                               CCActionTween.Create(0.25f, gameObject, "PositionAnimation", scroll_Transform, from, to),
                               CCCallFunc.Create(gameObject, "AnimationFinished", direction)));
    }

    void PositionAnimation(object[] paras)
    {
        // paras[0] holds the current tween value; only x changes.
        float f_Value = GalleTec.Utilities.LoadFloat(paras[0], 0f);

        scroll_Transform.transform.localPosition = new Vector3(f_Value, scroll_Transform.transform.localPosition.y, scroll_Transform.transform.localPosition.z);
    }



    void AnimationFinished(string arg)
    {
        if (arg == "Left")
        {
            page += 1;

            // Once the centred key is two above currentMin, the lowest slot moves to currentMax +
            // 1, so one neighbour stays on each side. With four sports and keys -1..2, going from
            // page 0 to 1 moves the slot at -1 to key 3, giving keys 0..3.
            if (page >= currentMin + 2)
            {
                GameObject nextObject = m_slotObjects[currentMin];
                m_slotObjects.Remove(currentMin);

                currentMin = currentMin + 1;
                currentMax = currentMax + 1;

                m_slotObjects.Add(currentMax, nextObject);

                nextObject.transform.localPosition = new Vector3(currentMax * basedScroll_Value, nextObject.transform.localPosition.y, nextObject.transform.localPosition.z);
            }

            PlayTutorial_2();
        }
        else if (arg == "Right")
        {
            page -= 1;

            // Mirror of the Left case: once page is two below currentMax, the highest slot moves
            // to currentMin - 1.
            if (page <= currentMax - 2)
            {
                GameObject nextObject = m_slotObjects[currentMax];
                m_slotObjects.Remove(currentMax);

                currentMin = currentMin - 1;
                currentMax = currentMax - 1;

                m_slotObjects.Add(currentMin, nextObject);

                nextObject.transform.localPosition = new Vector3(currentMin * basedScroll_Value, nextObject.transform.localPosition.y, nextObject.transform.localPosition.z);
            }
        }

        // After a full lap in either direction, such as page 4 or -4 with four sports, the layout
        // is rebuilt from the snapshot at page 0.
        if (Mathf.Abs(page) == m_slotObjects.Count)
        {
            ResetPosition();
        }


        // Runs for Left, Right and None alike: the centred slot animates in, its score and
        // character refresh, input is enabled again and its ranking loads.
        GameObject sportObject_Temp = m_slotObjects[page];

        sportObject_Temp.GetComponent<Animation>().Play("Sports_In");

        CommonDefine.Game game = (CommonDefine.Game)int.Parse(m_slotObjects[page].name);
        SetScore(game);
        
        sport_Button.GetComponent<BoxCollider>().enabled = true;
        btn_Detail.GetComponent<BoxCollider>().enabled = true;
        btn_Left.GetComponent<BoxCollider>().enabled = true;
        btn_Right.GetComponent<BoxCollider>().enabled = true;

        int gameType = System.Convert.ToInt32(m_slotObjects[page].name);
        StartCoroutine(m_slotObjects[page].GetComponent<SportSelectSportButton>().PlayRanking((CommonDefine.Game)gameType));
    }

    void ClearSportSlots()
    {
        // Each slot is unhooked from OnClick and OnDrag, moved to the origin and played Sports_Out
        // before returning to the pool. m_slotObjects holds the same objects as the snapshot, only
        // under shifted keys, so this loop covers all of them.
        foreach (int key in m_slotObjects.Keys)
        {
            UIEventListener.Get(m_slotObjects[key]).onPress -= OnClick;
            UIEventListener.Get(m_slotObjects[key]).onDrag -= OnDrag;

            m_slotObjects[key].transform.localPosition = Vector3.zero;
            m_slotObjects[key].GetComponent<Animation>().Play("Sports_Out");

            PoolManager.Instance.Despawn("SportsSelect", m_slotObjects[key]);
        }

        m_originalObjects.Clear();
        m_slotObjects.Clear();
        anim_List.Clear();
    }
}
