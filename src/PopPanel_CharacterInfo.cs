/*
 * Detailed character popup. SetInfo fills the name, art and grade, the four skills of the current
 * rank, a highlighted preview of the next rank, and fixed tables of the skills at grade rows C, B,
 * A and S. Static captions are localized and the scroll view reset on In. Escape or the close
 * button dismisses it.
 */
using UnityEngine;
using GalleTec;

public class PopPanel_CharacterInfo : GamePanel {

    //Title
    public UITexture char_Texture;
    public UISprite grade_Sprite;

    //Skill
    public Transform current_Transform;
    public Transform next_Transform;
    public Transform c_Transform;
    public Transform b_Transform;
    public Transform a_Transform;
    public Transform s_Transform;

    //Label
    public UILabel title_Label;
    public UILabel status_Label;
    public UILabel current_Label;
    public UILabel next_Label;
    public UILabel c_Label;
    public UILabel b_Label;
    public UILabel a_Label;
    public UILabel s_Label;
    public UILabel name_Label;
    public UILabel max_Label;

    //Buttons
    public GameObject close_Obj;

    //ScollView
    public UIScrollView ui_Scroll;

    private void Start() {
        UIEventListener.Get(close_Obj).onClick += OnClicked;
    }

    //On In
    public override void In(UnityEngine.Events.UnityAction action) {
        ui_Scroll.ResetPosition();
        LanguageCheck();
        base.In(action);
    }

    protected override void OnOut() {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Escape closes this popup only when it is the current pop panel, so an Escape aimed at
    /// another popup leaves this one open.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)
            && GamePanelManager.Instance.CurrentPopPanel == this) {
               GamePanelManager.Instance.ClosePopup(this);
        }
    }

    private void LanguageCheck() {
        title_Label.text = Localization.GetString("CharRoom", "char_info");
        status_Label.text = Localization.GetString("CharRoom", "char_info_title_1");
        current_Label.text = Localization.GetString("CharRoom", "char_skill");
        next_Label.text = Localization.GetString("CharRoom", "char_skill_next");
        c_Label.text = Localization.GetString("CharRoom", "char_info_title_2");
        b_Label.text = Localization.GetString("CharRoom", "char_info_title_3");
        a_Label.text = Localization.GetString("CharRoom", "char_info_title_4");
        s_Label.text = Localization.GetString("CharRoom", "char_info_title_5");
        max_Label.text = Localization.GetString("CharRoom", "char_info_rankmax");
    }

    /// <summary>
    /// info.skills is indexed by rank, and four entries are read from each row shown. The current
    /// rank applies unlock checks, while the next-rank preview and the grade tables pass dontCheck.
    /// </summary>
    public void SetInfo(CSApi.Character info) {
        name_Label.text = Localization.GetString("CharName", "char_" + info.id);
        char_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.id);
        grade_Sprite.spriteName = "CharacterGrade_" + info.rank;

        CSApi.CharacterSkill[] currentSkill = info.skills[info.rank];
        for (int i = 0; i < 4; i++) {
            Transform skillTransform = current_Transform.FindChild("Skill_" + (i + 1));
            SetSkill(skillTransform, currentSkill[i], info.rank, false);
        }

        GameObject maxLabel = next_Transform.FindChild("Max_Label").gameObject;
        maxLabel.SetActive(info.isMaxRank);
        // At max rank there is no next row to read, so the preview slots are hidden and Max_Label
        // is shown instead.
        if (!info.isMaxRank) {
            CSApi.CharacterSkill[] nextSkill = info.skills[info.rank + 1];
            for (int i = 0; i < 4; i++) {
                Transform skillTransform = next_Transform.FindChild("Skill_" + (i + 1));
                SetSkill(skillTransform, nextSkill[i], info.rank + 1, true, true);
            }
        } else {
            for (int i = 0; i < 4; i++) {
                next_Transform.FindChild("Skill_" + (i + 1)).gameObject.SetActive(false);
            }
        }

        // Grade rows take skills[1] to skills[4] and show 1, 2, 3 and 4 slots respectively. The
        // rank passed to SetSkill has no effect here because dontCheck is true.
        CSApi.CharacterSkill[] CSkin = info.skills[1];
        for (int i = 0; i < 1; i++) {
            Transform skillTransform = c_Transform.FindChild("Skill_" + (i + 1));
            SetSkill(skillTransform, CSkin[i], info.rank, true);
        }

        CSApi.CharacterSkill[] BSkin = info.skills[2];
        for (int i = 0; i < 2; i++) {
            Transform skillTransform = b_Transform.FindChild("Skill_" + (i + 1));
            SetSkill(skillTransform, BSkin[i], 2, true);
        }

        CSApi.CharacterSkill[] ASkin = info.skills[3];
        for (int i = 0; i < 3; i++) {
            Transform skillTransform = a_Transform.FindChild("Skill_" + (i + 1));
            SetSkill(skillTransform, ASkin[i], 3, true);
        }

        CSApi.CharacterSkill[] SSkin = info.skills[4];
        for (int i = 0; i < 4; i++) {
            Transform skillTransform = s_Transform.FindChild("Skill_" + (i + 1));
            SetSkill(skillTransform, SSkin[i], 4, true);
        }

    }

    /// <summary>
    /// Without dontCheck, a slot shows only when the skill exists (type not -1) and rank has
    /// reached unlockLevel; with dontCheck it shows whenever the skill exists. Visible slots get
    /// the skill_&lt;type&gt; icon and the localized description with the effect filled in.
    /// </summary>
    private void SetSkill(Transform go, CSApi.CharacterSkill info, int rank, bool dontCheck, bool shouldColor = false) {
        if ((info.type == -1 || rank < info.unlockLevel) && !dontCheck) {
            go.gameObject.SetActive(false);
        } else if (info.type == -1) {
            go.gameObject.SetActive(false);
        } else if (rank >= info.unlockLevel || dontCheck) {
            go.gameObject.SetActive(true);

            UISprite icon = go.FindChild("Icon_Sprite").gameObject.GetComponent<UISprite>();
            UILabel title = go.FindChild("Skill_Label").gameObject.GetComponent<UILabel>();

            icon.spriteName = "skill_" + info.type;
            // shouldColor wraps the effect in NGUI colour markup [65FF55]...[-]; only the
            // next-rank preview sets it, so those values stand out.
            string effect = shouldColor ? "[65FF55]" + info.effect.ToString() + "[-]" : info.effect.ToString();
            title.text = Localization.GetString("Skill", info.description, effect);
        }
    }

    private void OnClicked(GameObject obj) {
        if (obj == close_Obj) {
            ClosePopup();
        }
    }
}
