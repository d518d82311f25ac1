/*
 * Shows the player's profile popup: name, level, country, tournament points and grade, and bonus
 * values that depend on level. It also shows the character and equipment in use for the current
 * game, with one pooled history row per sport. Opening first requests ranking data for the game
 * friends, and the panel's base entry runs only when that reply arrives, after the labels are
 * filled. History rows are spawned from a pool and tracked in a list so they can be returned
 * before each refill. Closing clears two textures before unloading unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopPanel_Profile : GamePanel {
    public GameObject Close_btn;

    // Use this for initialization
    void Start () {
        // Close button clicks go through OnClickFunction, which compares the sender against
        // Close_btn.
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;        
    }
    
    /// <summary>
    /// Wraps base.In and its callback in a delegate and passes it as the request's user data;
    /// OnRankingInfo casts it back and runs it, so the panel enters only after the reply has filled
    /// the labels.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction action = null) {
        UnityEngine.Events.UnityAction act = delegate
        {
           base.In(action);
        };
        CSApi.Instance.RankingInfo(FriendManager.Instance.GetGameFriendUIDs(), OnRankingInfo, act);
    }

    protected override void OnOut() {
        // Dropping both texture references first lets UnloadUnusedAssets release those textures,
        // since a texture still referenced by a UITexture counts as used.
        mPlayerControl.PlayerHead_Texture.mainTexture = null;
        Char_Texture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Runs whatever isSuccess is, so the panel still opens after a failed request, filled from
    /// what AccountManager and CSApi return at that point.
    /// </summary>
    private void OnRankingInfo(bool isSuccess, object userData) {
        Reset();
        UpdateInfo();
        InitialText();

        // userData must be the UnityAction built in In; any other object makes this cast throw.
        UnityEngine.Events.UnityAction act = (UnityEngine.Events.UnityAction)userData;
        act();
    }
    
    void Update() {
        // Escape closes this popup only while it is the manager's current pop panel, so it does
        // not fire while another popup is current.
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    private void UpdateInfo() {
        UserName_Label.text = AccountManager.Instance.Name;
        Lv_Label.text = "LV " + AccountManager.Instance.Level.ToString();

        CountryName_Label.text = AccountManager.Instance.Country;
        // N0 groups thousands with no decimals, e.g. 1234567 becomes 1,234,567 under a culture
        // that uses commas.
        Point_Label.text = AccountManager.Instance.TournamentScore.ToString("N0");

        // Grade text and sprite share the tournament level as suffix: level 3 reads key
        // integral_level_3 and sprite Qualifying_3.
        Grade_Label.text = GalleTec.Localization.GetString("Common", "integral_level_" + AccountManager.Instance.TournamentLevel.ToString());
        Grade_Sprite.spriteName = "Qualifying_" + AccountManager.Instance.TournamentLevel.ToString();

        mPlayerControl.SetPlayerInfo(AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country, null);

        skillTitle_1_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_9");
        skillTitle_2_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_10");
        skillTitle_3_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_11");
        
        // Bonus row 0 applies only at level 1; every other level reads row 1, so userBonusInfos
        // needs at least two entries for any level other than 1.
        if (AccountManager.Instance.Level == 1)
        {
            skillEffect_1_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].balloonBonus.ToString() + "%";
            skillEffect_2_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].boxBonus.ToString() + "%";
            // The third bonus is shown as time taken off, e.g. a timeBonus of 5 reads "-5 s".
            skillEffect_3_Label.text = "-" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[0].timeBonus.ToString() + " s";


        }
        else {

            skillEffect_1_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].balloonBonus.ToString() + "%";
            skillEffect_2_Label.text = "+" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].boxBonus.ToString() + "%";
            skillEffect_3_Label.text = "-" + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].timeBonus.ToString() + " s";
        }
     
        // currentChar and currentEquip are indexed by the current game's enum value; a null entry
        // falls back to defaults inside SetCharacterInfo and SetEquipmentInfo.
        SetCharacterInfo(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame]);
        SetEquipmentInfo(CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame]);

        // Each SportsData key is a numeric string naming a game, and its bool value is not read
        // here. int.Parse throws on a non-numeric key, and the parsed number also indexes
        // GetSelfRankInfo.
        Dictionary<string, bool> data = AccountManager.Instance.SportsData;
        // Returns existing rows to the pool first, so repeated calls do not stack duplicate
        // history entries.
        Reset();
        foreach (string game in data.Keys) {
            PopulateHistory(int.Parse(game), CSApi.Instance.GetSelfRankInfo()[int.Parse(game)]);
        }
        // Grid layout is recalculated once, after every row has been spawned.
        ui_Grid.Reposition();
    }
    /// <summary>
    /// Despawns every tracked row under the History pool key and empties the list; rows must come
    /// from PopulateHistory so the pool key matches.
    /// </summary>
    private void Reset() {
        foreach (GameObject go in historyList) {
            PoolManager.Instance.Despawn("History", go);
        }
        historyList.Clear();
    }

    private List<GameObject> historyList = new List<GameObject>();

    /// <summary>
    /// Spawns a copy of the history_Obj template under the template's own parent. It copies the
    /// template's local scale because reparenting keeps world scale, then activates the copy and
    /// records it in historyList so Reset can return it.
    /// </summary>
    private void PopulateHistory(int type, CSApi.RankInfo info) {
        GameObject item = PoolManager.Instance.Spawn("History", history_Obj);
        item.transform.parent = history_Obj.transform.parent;
        item.transform.localScale = history_Obj.transform.localScale;
        item.SetActive(true);
        HistoryControl hc = item.GetComponent<HistoryControl>();
        // type is the parsed SportsData key, cast straight to CommonDefine.Game.
        hc.SetHistory((CommonDefine.Game)type, info.rank, info.score);

        historyList.Add(item);
    }
    //이벤트처리
    private void OnClickFunction(GameObject go)
    {
        if (Close_btn == go)
        {
            // Uses the base class ClosePopup, whereas Escape in Update goes through
            // GamePanelManager.ClosePopup(this).
            ClosePopup();
        }
    }

    public UILabel Title_Label;

    public UILabel UserName_Label;
    public UILabel Lv_Label;
    public SimplePlayerControl mPlayerControl;

    public UILabel CountryTitle_Label;
    public UILabel CountryName_Label;

    public UILabel RankPointTitle_Label;
    public UILabel Point_Label;

    public UILabel RankGradeTitle_Label;
    public UILabel Grade_Label;
    public UISprite Grade_Sprite;

    public UILabel NowUsedTitle_Label;
    public UITexture Char_Texture;
    public UISprite GradeIcon_Sprite;
    public UISprite[] Skill_Sprite = new UISprite[4];
    public ChestEquipControl mEquip;
    public UILabel UseCharTitle_Label;
    public UILabel CharName_Label;
    public UILabel SkillTitle_Label;
    public UILabel UseEquipTitle_Label;
    public UILabel EquipName_Label;
    public UILabel EquipSkillTitle_Label;
    public UILabel AtkTitle_Label;
    public UILabel AtkNum_Label;
    public UILabel HistroyTitle_Label;
    public UILabel skillTitle_1_Label;
    public UILabel skillEffect_1_Label;
    public UILabel skillTitle_2_Label;
    public UILabel skillEffect_2_Label;
    public UILabel skillTitle_3_Label;
    public UILabel skillEffect_3_Label;

    public UISprite[] EquipSkill_Sprite = new UISprite[2];

    public GameObject history_Obj;
    public UIGrid ui_Grid;

    

    /// <summary>
    /// When tempChar is null the loop keeps overwriting it, so the last unlocked character in list
    /// order is shown; with A unlocked, B locked and C unlocked, C is chosen.
    /// </summary>
    private void SetCharacterInfo(CSApi.Character tempChar) {
        if (tempChar == null) {
            foreach(var character in CSApi.Instance.GetCharacterInfo().characters) {
                if(character.isUnlocked) {
                    tempChar = character;
                }
            }
        }
    
        Char_Texture.mainTexture = GameCharacterResources.Instance.GetCardTexture(tempChar.id);
        CharName_Label.text = GalleTec.Localization.GetString("CharName", tempChar.name);
        GradeIcon_Sprite.spriteName = "CharacterGrade_" + tempChar.rank.ToString();
        
        // skills is indexed by rank, then by slot, and skills[rank] needs at least
        // Skill_Sprite.Length entries. Slot i shows only if its type is not -1 and rank reaches
        // its unlockLevel, so at rank 2 a skill with unlockLevel 3 stays hidden.
        for (int i = 0; i < Skill_Sprite.Length; i++) {
            if (tempChar.skills[tempChar.rank][i].type != -1 && tempChar.rank >= tempChar.skills[tempChar.rank][i].unlockLevel) {
                Skill_Sprite[i].gameObject.SetActive(true);
                Skill_Sprite[i].spriteName = "skill_" + tempChar.skills[tempChar.rank][i].type.ToString();
            }
            else {
                Skill_Sprite[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetEquipmentInfo(CSApi.Equipment tempEquip) {
        // A null tempEquip falls back to the first equipment of the first group.
        if (tempEquip == null) {
            tempEquip = CSApi.Instance.GetEquipmentInfo().equipments[0][0];
        }

        AtkNum_Label.text = tempEquip.minAttack.ToString("N0") + " ~ " + tempEquip.maxAttack.ToString("N0");
        // Each sprite slot shows the matching equipment skill or hides; with one skill, slot 0
        // shows skill_<id> and slot 1 is hidden.
        for (int i = 0; i < EquipSkill_Sprite.Length; i++) {
            if (i < tempEquip.skills.Length) {
                EquipSkill_Sprite[i].gameObject.SetActive(true);
                EquipSkill_Sprite[i].spriteName = "skill_" + tempEquip.skills[i].id.ToString();
            }
            else {
                EquipSkill_Sprite[i].gameObject.SetActive(false);
            }
        }
        // The name key is built from spriteID, not from the equipment id.
        EquipName_Label.text = GalleTec.Localization.GetString("EquipName", "equipname_" + tempEquip.spriteID);
        mEquip.SetEquipInfo(tempEquip);
    }

    /// <summary>
    /// Fills the static title labels; runs after UpdateInfo on every ranking reply. Both skill
    /// title labels use profile_title_15.
    /// </summary>
    private void InitialText()
    {
        CountryTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_5"); ;
        RankPointTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_6"); ;
        RankGradeTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_7"); ;
        NowUsedTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_4"); ;
        UseCharTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_12"); ;
        UseEquipTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_13"); ;
        HistroyTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_2"); ;
        SkillTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_15"); ;
        EquipSkillTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_15"); ;
        AtkTitle_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_14"); ;
        Title_Label.text = GalleTec.Localization.GetString("Profile", "profile_title_1"); ;
    }
}
