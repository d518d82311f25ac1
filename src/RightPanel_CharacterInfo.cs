/*
 * Shows one character's profile in a side panel: rank, experience, certificate count, story text
 * and a grid of sport-skill slots, or a lock notice when the character is not unlocked. In() first
 * requests avatar consume info and only runs the base panel entry after a successful reply;
 * SetInfo then rebuilds the view, and OnUpdated reruns it with fresh server data. Slots are pooled
 * objects tracked by skill type, and pressing one reparents a shared detail popup into it. The
 * detail and train buttons both open the skill screen for the last selected skill.
 */
using GalleTec;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class RightPanel_CharacterInfo : GamePanel
{
    public GameObject originalSkill_Obj;

    public GameObject skillButton_Obj;
    public GameObject storyButton_Obj;
    public GameObject next_Obj;

    public GameObject detail_Obj;
    public GameObject detailButton_Obj;
    public GameObject trainButton_Obj;

    public GameObject back_Obj;

    public Transform sportSkill_Transform;

    public UISprite expBar_Sprite;
    public UISprite NowGrade_Sprite;
    public UISprite grade_Sprite;
    public UILabel exp_Label;
    public UILabel idCount_Label;
    public UILabel skill_Label;
    public UILabel story_Label;
    public UILabel name_Label;
    public UILabel storyTitle_Label;
    public UILabel storyContent_Label;
    public UILabel train_Label;
    public UILabel detail_Label;

    public UITexture id_Texture;

    public GameObject skill_Obj;
    public GameObject skillContent_Obj;
    public GameObject storyContent_Obj;


    /// <summary>
    /// The skill whose slot was last released, and the character whose slots are shown; OnClicked
    /// passes both to the skill info screen.
    /// </summary>
    CSApi.SportSkill current_Info;
    int current_ID;

    public enum Page
    {
        Sport, Story
    }

    /// <summary>
    /// Horizontal offset of each grid column and vertical spacing between rows; OnPressed also uses
    /// Y_POS to turn a slot's y back into a row number.
    /// </summary>
    const float X_POS = 117.5f;
    const float Y_POS = 260f;

    /// <summary>
    /// Current row while slots are laid out; Reset must zero it before a new layout.
    /// </summary>
    int y_Index = 0;

    /// <summary>
    /// Keyed by skill type, so two skills of the same type cannot both get a slot, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    Dictionary<int, GameObject> m_slotSkillObjs = new Dictionary<int, GameObject>();

    CSApi.Character m_CharacterInfo = null;
    RightPanel_CharacterInfo.Page current_Page;


    public GameObject lock_Obj;
    bool isCharacterLocked = false;
    public UILabel[] lock_Labels;
    public UILabel lockInfo_Label;


    void Start()
    {
        // All five buttons share OnClicked, which tells them apart by comparing the sender object.
        UIEventListener.Get(detailButton_Obj).onClick += OnClicked;
        UIEventListener.Get(trainButton_Obj).onClick += OnClicked;

        UIEventListener.Get(skillButton_Obj).onClick += OnClicked;
        UIEventListener.Get(storyButton_Obj).onClick += OnClicked;

        UIEventListener.Get(back_Obj).onClick += OnClicked;
    }

    void LanguageCheck()
    {
        skill_Label.text = Localization.GetString("CharRoom", "char_page_title_1");
        story_Label.text = Localization.GetString("CharRoom", "char_page_title_2");
        storyTitle_Label.text = Localization.GetString("CharRoom", "char_page_title_2");
        train_Label.text = Localization.GetString("CharRoom", "btn_enchant");
        detail_Label.text = Localization.GetString("CharRoom", "btn_detailed");

		Localization.UpdateLabels (lock_Labels,
                                    "CharRoom",
                                    "char_lock_off");
    }

    public override void In(UnityAction action)
    {
        // The base entry is wrapped so it travels as userData through the request and runs only
        // after OnAvatarConsume succeeds.
        UnityAction inAction = delegate { base.In(action); };
		CSApi.Instance.AvatarConsumeInfo(OnAvatarConsume, inAction);
    }

    //True-성공 False-실패
    void OnAvatarConsume(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            LanguageCheck();
            Reset();

            UnityAction action = (UnityAction)userData;
            if (action != null)
                action();
        }
        else
        {
            // On failure the panel is never entered and the manager plays its back-out instead.
            GamePanelManager.Instance.PlayBackOut("test", "test");
        }
    }

    public void SetInfo(CSApi.Character info)
    {
        m_CharacterInfo = info;
        lock_Obj.SetActive(!info.isUnlocked);

        // A locked character shows only the lock overlay, message and name; the skill and story
        // content stay hidden because SetTab checks isCharacterLocked.
        if (!info.isUnlocked)
        {
            isCharacterLocked = true;

            if (info.unlockLevel != 99)
            {
                lockInfo_Label.text = Localization.GetString("CharRoom",
                                                             "char_lock_desc",
                                                             info.unlockLevel);
            }
            else
            {
                lockInfo_Label.text = Localization.GetString("CharRoom",
                                                             "char_off_unlocked");
            }
        }
        else
        {
            isCharacterLocked = false;

            // Opening an unlocked character always starts on the sport tab, after the old slots go
            // back to the pool.
            current_Page = Page.Sport;
            Reset();

            m_CharacterInfo = info;

            current_ID = info.id;

            exp_Label.text = info.exp.ToString("N0") + "  /  " + info.nextExp.ToString("N0");

            // With exp 1500 and nextExp 6000 the bar fills to 0.25; exp of zero or less gives an
            // empty bar.
            expBar_Sprite.fillAmount = info.exp > 0 ? ((float)info.exp / (float)info.nextExp) : 0;

            next_Obj.SetActive(true);

            if (!info.isMaxRank)
            {
                // The right-hand badge shows the next rank, or the rank-5 badge once the maximum
                // is reached.
                grade_Sprite.spriteName = "CharacterGrade_" + info.nextRank;
            }
            else
            {
                grade_Sprite.spriteName = "CharacterGrade_5";
            }

            NowGrade_Sprite.spriteName = "CharacterGrade_" + info.rank;

            // Slot numbers start at 1 and rise only for skills present in SportsData, so skipped
            // skills leave no gaps in the grid.
            int count = 1;

            foreach (int key in info.sportSkills.Keys)
            {
                if (AccountManager.Instance.SportsData.ContainsKey(info.sportSkills[key].type.ToString()))
                {
                    PopulateSportSkill(count, info.sportSkills[key], info.id);
                    count++;
                }
            }

            var dtCert = CSApi.Instance.GetCertificateInfo();

            int idCount = dtCert[info.id];
            this.idCount_Label.text = idCount.ToString("N0");
            this.id_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(info.id);

            storyContent_Label.text = Localization.GetString("CharStory", "charstory_" + info.id);
        }

        name_Label.text = Localization.GetString("CharName", "char_" + info.id);
        // For a locked character the tab stays on whatever page was last shown.
        SetTab(current_Page);
    }

    /// <summary>
    /// Places slots in two columns: odd indices on the left, even on the right, a new row at each
    /// odd index above 2. Index 1 and 2 give row 0, 3 and 4 row 1 at y -260, and 5 row 2 at y -520.
    /// </summary>
    void PopulateSportSkill(int index, CSApi.SportSkill info, int id)
    {
        GameObject go = PoolManager.Instance.Spawn("CharacterSportSkill", originalSkill_Obj);
        go.transform.parent = sportSkill_Transform;
        go.transform.localScale = originalSkill_Obj.transform.localScale;

        float x = index % 2 == 0 ? X_POS : -X_POS;
        y_Index = index > 2 && x == -X_POS ? y_Index + 1 : y_Index;
        float y = y_Index * -Y_POS;

        Vector3 pos = new Vector3(x, y, 0f);

        go.transform.localPosition = pos;

        SportSkillOneSlot script = go.GetComponent<SportSkillOneSlot>();
        script.SetInfo(index, info, id);

        go.SetActive(true);

        // Reset removes this handler before despawning, so a reused pooled object does not collect
        // duplicate handlers.
        UIEventListener.Get(go).onPress += OnPressed;

        m_slotSkillObjs.Add(info.type, go);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && MainLobby.Instance.HasCompleteTutorial(900))
        {
            if (GamePanelManager.Instance.CurrentPanel.isFocus)
            {
                GamePanelManager.Instance.PlayPreviousPanel();
            }
        }
    }

    public override void OnUpdated()
    {
        // Nothing refreshes until SetInfo has been called at least once.
        if (m_CharacterInfo != null)
        {
            // Swaps in the latest entry with the same id; if none matches, the older object is
            // kept.
            CSApi.Character[] characters = CSApi.Instance.GetCharacterInfo().characters;
            for (int i = 0; i < characters.Length; i++)
            {
                if (m_CharacterInfo.id == characters[i].id)
                {
                    m_CharacterInfo = characters[i];
                }
            }

            SetInfo(m_CharacterInfo);
            UpdateDetailInfo();
        }
    }

    /// <summary>
    /// After a refresh, finds the slot whose skill type matches the selected one, updates
    /// current_Info from it and recomputes which button shows, with the same rule as SetDetailInfo.
    /// </summary>
    void UpdateDetailInfo()
    {
        foreach (GameObject go in m_slotSkillObjs.Values)
        {
            var script = go.GetComponent<SportSkillOneSlot>();
            var info = script.m_Info;

            if (info.type == current_Info.type)
            {
                current_Info = info;

                bool isUpgraed = false;
                int idCount = CSApi.Instance.GetCertificateInfo()[script.m_ID];

                if ((float)idCount / (float)info.nextTicket >= 1f)
                {
                    isUpgraed = true;
                }

                detailButton_Obj.SetActive(!isUpgraed || info.isMax);
                trainButton_Obj.SetActive(isUpgraed && !info.isMax);

                detail_Obj.SetActive(true);

                return;
            }
        }
    }

    void SetTab(Page page)
    {
        current_Page = page;

        SetTabButton(skillButton_Obj, page == Page.Sport);
        SetTabButton(storyButton_Obj, page == Page.Story);

        // Content panels only open for an unlocked character, whichever tab is active.
        skillContent_Obj.SetActive(page == Page.Sport && !isCharacterLocked);
        storyContent_Obj.SetActive(page == Page.Story && !isCharacterLocked);
    }

    /// <summary>
    /// The active tab sits 10 units higher, shows its label, draws a white background above the
    /// inactive grey one and moves its icon to the left; each tab has its own resting icon spot
    /// when inactive.
    /// </summary>
    void SetTabButton(GameObject obj, bool isOn)
    {
        Vector3 position = obj.transform.localPosition;
        position.y = isOn ? 471 : 461;
        obj.transform.localPosition = position;

        GameObject label_Obj = obj.transform.FindChild("Tab_Label").gameObject;
        label_Obj.SetActive(isOn);

        UISprite back_Sprite = obj.transform.FindChild("Background_Slice").gameObject.GetComponent<UISprite>();
        back_Sprite.color = isOn ? Color.white : new Color(100f / 255f, 100f / 255f, 100f / 255f);
        back_Sprite.depth = isOn ? 4 : 0;

        Transform icon_Transform = obj.transform.FindChild("Icon_Sprite");
        Vector3 iconPosition = icon_Transform.localPosition;

        if (obj == storyButton_Obj)
        {
            iconPosition = isOn ? new Vector3(-42f, -2.5f, 0f) : new Vector3(62f, 12f, 0f);
        }
        else
        {
            iconPosition = isOn ? new Vector3(-42f, -2.5f, 0f) : new Vector3(-25f, 12f, 0f);
        }

        icon_Transform.transform.localPosition = iconPosition;
    }

    /// <summary>
    /// Clears the name and returns every slot to the pool; SetInfo relies on this before laying out
    /// a new grid.
    /// </summary>
    void Reset()
    {
        name_Label.text = string.Empty;
        y_Index = 0;

        foreach (int key in m_slotSkillObjs.Keys)
        {
            UIEventListener.Get(m_slotSkillObjs[key]).onPress -= OnPressed;
            PoolManager.Instance.Despawn("CharacterSportSkill", m_slotSkillObjs[key]);
        }

        m_slotSkillObjs.Clear();
    }

    /// <summary>
    /// Moves the shared detail popup into the pressed slot. With 30 certificates against a
    /// nextTicket of 25 the ratio is 1.2, so train shows unless the skill is maxed; with 10 the
    /// ratio is 0.4 and only detail shows.
    /// </summary>
    void SetDetailInfo(Transform parent, CSApi.SportSkill info, int id)
    {
        detail_Obj.transform.parent = parent;
        detail_Obj.transform.localPosition = Vector3.zero;

        bool isUpgraed = false;
        int idCount = CSApi.Instance.GetCertificateInfo()[id];

        if ((float)idCount / (float)info.nextTicket >= 1f)
        {
            isUpgraed = true;
        }

        detailButton_Obj.SetActive(!isUpgraed || info.isMax);
        trainButton_Obj.SetActive(isUpgraed && !info.isMax);

        detail_Obj.SetActive(true);
    }

    /// <summary>
    /// Every slot's panel depth goes back to 1, undoing the raise a selected slot gets in
    /// OnPressed.
    /// </summary>
    void CloseDetailInfo()
    {
        detail_Obj.SetActive(false);

        foreach (int key in m_slotSkillObjs.Keys)
        {
            m_slotSkillObjs[key].GetComponent<UIPanel>().depth = 1;
        }
    }

    void OnPressed(GameObject obj, bool isPress)
    {
        // Runs on both press and release, so touching any slot hides the popup; only the release
        // opens it again.
        CloseDetailInfo();

        if (!isPress)
        {
            foreach (int key in m_slotSkillObjs.Keys)
            {
                if (obj == m_slotSkillObjs[key])
                {
                    obj.GetComponent<UIPanel>().depth = 2;

                    SportSkillOneSlot script = obj.GetComponent<SportSkillOneSlot>();
                    var info = script.m_Info;
                    var characterId = script.m_ID;

                    // Scrolls so the chosen row is in view: a slot at y -520 gives row 2, minus
                    // one, so 1 × 260 + 130 = 390; row 1 gives 130 and row 0 gives 0.
                    float posY = obj.transform.localPosition.y < 0f ? Mathf.Abs(obj.transform.localPosition.y / Y_POS) : 0f;
                    float y = 0f;
                    if (posY > 0f)
                    {
                        posY -= 1;
                        y = posY * Y_POS + (Y_POS / 2f);
                    }

                    SpringPanel.Begin(skill_Obj, new Vector3(0f, y, 0f), 8f);

                    current_Info = info;
                    SetDetailInfo(obj.transform, info, characterId);
                }
            }
        }
    }

    void OnClicked(GameObject obj)
    {
        if (obj == detailButton_Obj || obj == trainButton_Obj)
        {
            // Both buttons open the same skill screen with the stored skill and character.
            MainLobby.Instance.ShowSportSkillInfo(current_Info, current_ID);
        }
        else if (obj == skillButton_Obj)
        {
            if (current_Page != Page.Sport)
            {
                SetTab(Page.Sport);
            }
        }
        else if (obj == storyButton_Obj)
        {
            if (current_Page != Page.Story)
            {
                SetTab(Page.Story);
            }
        }
        else if (obj == back_Obj)
        {
            GamePanelManager.Instance.PlayPreviousPanel();
        }
    }
}
