/*
 * Left half of the character info screen. It shows the selected character's full-size art and the
 * skill icons of its current rank, and opens the detailed popup when detail_Obj is clicked.
 * SetCharacterInfo is called each time the scroller settles, In hides everything until then, and
 * OnOut frees the loaded art.
 */
using UnityEngine;
using GalleTec;

public class LeftPanel_CharacterInfo : GamePanel {

    public UITexture character_Texture;
    public GameObject[] skill_Objs;
    public GameObject detail_Obj;
    public UILabel title_Label;

    private CSApi.Character m_Info;

    private void Start() {
        UIEventListener.Get(detail_Obj).onClick += OnClicked;
    }

    protected override void OnOut() {
        if (character_Texture.mainTexture != null) {
            DestroyImmediate(character_Texture.mainTexture, true);
        }
        GameCharacterResources.Instance.Reset();
        Resources.UnloadUnusedAssets();
    }

    public override void In(UnityEngine.Events.UnityAction action) {
        Reset();
        base.In(action);
    }

    /// <summary>
    /// Uses the skill row for the character's rank. Slots whose type is -1 are hidden, and locked
    /// characters show no skills at all.
    /// </summary>
    public void SetCharacterInfo(CSApi.Character info) {
        m_Info = info;
        character_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.id);
        character_Texture.gameObject.SetActive(true);
        character_Texture.MakePixelPerfect();
        for (int i = 0; i < skill_Objs.Length; i++) {
            if (info.isUnlocked) {
                skill_Objs[i].SetActive(info.skills[info.rank][i].type != -1);
                SetSkillInfo(info.skills[info.rank][i], skill_Objs[i]);
            } else {
                skill_Objs[i].SetActive(false);
            }
        }
    }

    private void SetSkillInfo(CSApi.CharacterSkill info, GameObject obj) {
        UISprite icon = obj.transform.FindChild("Icon_Sprite").gameObject.GetComponent<UISprite>();
        GameObject lockObj = obj.transform.FindChild("Lock_Sprite").gameObject;

        icon.spriteName = "skill_" + info.type;
        // True once the rank has reached the skill's unlock level; the icon is then white and the
        // lock hidden.
        bool isLocked = m_Info.rank >= info.unlockLevel;
        icon.color = isLocked ? Color.white : Color.grey;
        lockObj.SetActive(!isLocked);

    }

    private void Reset() {
        title_Label.text = Localization.GetString("CharRoom", "btn_char");
        character_Texture.gameObject.SetActive(false);
        foreach (GameObject skill in skill_Objs) {
            skill.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the popup with whichever character was last passed to SetCharacterInfo.
    /// </summary>
    private void OnClicked(GameObject obj) {
        if (obj == detail_Obj) {
            MainLobby.Instance.ShowPopCharacterInfo(m_Info);
        }
    }
}
