/*
 * Shows one sport skill of a character being upgraded. SetUpgradeData receives the pre-upgrade
 * values and fills the card, cost labels and description, then ChangeToNew or playsoundeffect
 * switch the display to the upgraded state from the skill record it looked up. Both read minfo, so
 * SetUpgradeData must run before either. When the panel closes with isupgrade set, it hands over
 * to the character grade-up popup for the same character. Every close also unloads unused assets
 * and refreshes the lobby's character info, and entering the panel toasts nearly finished
 * missions.
 */
using GalleTec;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopPanel_CharSportupShow : GamePanel
{
    public GameObject facebook_btn;

    public UILabel facebook_Label;

    public GameObject reward_btn;

    public UILabel rewardtitle_Label;

    public UILabel rewardamount_Label;

    public UISprite rewardkind_Sprite;

    public GameObject Bg_btn;

    public UILabel BigTitle_Label;

    public int MainSportType;

    public UISprite SportBg_Sprite;

    public UILabel Level_Label;

    public UISprite Lock_Sprite;

    public UISprite Icon_Sprite;

    public UISprite DesBg_Sprite;

    public UILabel Des_Label;

    public UITexture Card_Texture;

    public UILabel Card_Label;

    public UILabel Coin_Label;

    public UITexture MainChar_Texture;

    public ParticleSystem[] mParticle = new ParticleSystem[2];

    public PopPanel_CharGradeUp mGradeUpShow;

    public BGAPlayer msound;

    public UILabel Tap_Label;

    private int oldgrade;

    private int mid;

    private int mtype;

    private int oldlevel;

    /// <summary>
    /// Skill record for the upgraded sport, taken from the character list at setup; ChangeToNew and
    /// playsoundeffect read its next effect, max flag and point.
    /// </summary>
    private CSApi.SportSkill minfo;

    /// <summary>
    /// Set from outside; OnOut reads it to decide whether the grade-up popup follows, then clears
    /// it so a later close does not show that popup again.
    /// </summary>
    public bool isupgrade;

    private void Start()
    {
        UIEventListener.Get(Bg_btn).onClick += OnClickFunction;
        UIEventListener.Get(reward_btn).onClick += OnClickFunction;
        UIEventListener.Get(facebook_btn).onClick += OnClickFunction;
    }

    public override void In(UnityAction action = null)
    {
        Tap_Label.text = Localization.GetString("Common", "tap_tip");
        // Share and reward buttons are hidden each time the panel opens, and the click handler
        // reacts only to the background.
        facebook_btn.SetActive(false);
        reward_btn.SetActive(false);
        BigTitle_Label.text = Localization.GetString("CharRoom", "btn_enchant");
        base.In(action);
    }

    protected override void OnIn()
    {
        CheckMissionToast();
    }

    protected override void OnOut()
    {
        if (isupgrade)
        {
            // The grade-up popup is given this character before it opens, since its entry check
            // reads the character's rank.
            mGradeUpShow.SetGradeData(mid);
            GamePanelManager.Instance.PlayPopup(mGradeUpShow);
            isupgrade = false;
        }
        Resources.UnloadUnusedAssets();
        MainLobby.Instance.UpdateCharacterInfo();
    }

    public void SetUpgradeData(int sporttype, int charid, int moldlevel, int oldeffect, int oldcostcoin, int oldcostcard, int chargrade)
    {
        oldlevel = moldlevel;
        oldgrade = chargrade;
        mid = charid;
        mtype = sporttype;
        // If no character matches mid, minfo keeps its previous value.
        foreach (CSApi.Character character in CSApi.Instance.GetCharacterInfo().characters)
        {
            if (character.id == mid)
            {
                minfo = character.sportSkills[mtype];
            }
        }
        DesBg_Sprite.color = new Color(1f, 1f, 1f, 1f);
        foreach (ParticleSystem obj in this.mParticle)
        {
            ParticleSystem.MainModule main = obj.main;
            main.startColor = new Color(0.79607844f, 0.9647059f, 1f, 1f);
        }
        MainSportType = sporttype;
        // An old level of 0 means the skill was not learned yet: the background is drawn at half
        // alpha with the lock icon and no level number.
        if (moldlevel == 0)
        {
            SportBg_Sprite.color = new Color(0.36078432f, 0.49803922f, 0.67058825f, 0.5019608f);
            Lock_Sprite.gameObject.SetActive(true);
            Level_Label.gameObject.SetActive(false);
        }
        else
        {
            SportBg_Sprite.color = new Color(0.36078432f, 0.49803922f, 0.67058825f, 1f);
            Lock_Sprite.gameObject.SetActive(false);
            Level_Label.gameObject.SetActive(true);
            Level_Label.text = moldlevel.ToString();
        }
        MainChar_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(charid);
        Card_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(charid);
        // The description is formatted with the old effect value; ChangeToNew and playsoundeffect
        // swap in minfo.nextEffect.
        Des_Label.text = Localization.GetString("Skill", "skilldesc_" + minfo.skillType, oldeffect);
        Card_Label.text = oldcostcard.ToString();
        Coin_Label.text = oldcostcoin.ToString();
        // Casting to CommonDefine.Game makes the sprite name use the enum member name, or the
        // plain number if the value is not a defined member.
        Icon_Sprite.spriteName = "Icon_s_" + (CommonDefine.Game)sporttype;
    }

    public void ChangeToNew()
    {
        DesBg_Sprite.color = new Color(0.7764706f, 1f, 0.7764706f, 1f);
        Des_Label.text = Localization.GetString("Skill", "skilldesc_" + minfo.skillType, minfo.nextEffect);
        // A maxed skill gets its own background color; otherwise the normal opaque background
        // replaces the half-alpha locked one.
        if (minfo.isMax)
        {
            SportBg_Sprite.color = new Color(1f, 0.654902f, 0.39215687f, 1f);
        }
        else
        {
            SportBg_Sprite.color = new Color(0.36078432f, 0.49803922f, 0.67058825f, 1f);
        }
        // When point is 1, the lock icon hides and the level label shows, undoing the locked look
        // that SetUpgradeData set up for old level 0.
        if (minfo.point == 1)
        {
            Lock_Sprite.gameObject.SetActive(false);
            Level_Label.gameObject.SetActive(true);
        }
        foreach (ParticleSystem obj in this.mParticle)
        {
            ParticleSystem.MainModule main = obj.main;
            main.startColor = new Color(1f, 0.99607843f, 0.73333335f, 1f);
        }
    }

    /// <summary>
    /// Does the same display switch as ChangeToNew, and also plays the sound and raises the level
    /// label by one, so an old level of 4 shows 5.
    /// </summary>
    public void playsoundeffect()
    {
        msound.Play();
        Level_Label.text = (oldlevel + 1).ToString();
        DesBg_Sprite.color = new Color(0.7764706f, 1f, 0.7764706f, 1f);
        Des_Label.text = Localization.GetString("Skill", "skilldesc_" + minfo.skillType, minfo.nextEffect);
        if (minfo.isMax)
        {
            SportBg_Sprite.color = new Color(1f, 0.654902f, 0.39215687f, 1f);
        }
        else
        {
            SportBg_Sprite.color = new Color(0.36078432f, 0.49803922f, 0.67058825f, 1f);
        }
        if (minfo.point == 1)
        {
            Lock_Sprite.gameObject.SetActive(false);
            Level_Label.gameObject.SetActive(true);
        }
        foreach (ParticleSystem obj in this.mParticle)
        {
            ParticleSystem.MainModule main = obj.main;
            main.startColor = new Color(1f, 0.99607843f, 0.73333335f, 1f);
        }
    }

    public void OnClickFunction(GameObject btn)
    {
        if (btn == Bg_btn)
        {
            // A tap during the show animation skips it to the end; a tap after it stops closes the
            // popup and triggers OnOut.
            if (base.gameObject.GetComponent<Animation>().isPlaying)
            {
                base.gameObject.GetComponent<Animation>()["charsportupshow"].normalizedTime = 1f;
            }
            else
            {
                ClosePopup();
            }
        }
    }

    private void CheckMissionToast()
    {
        // Missions 10 and 53 toast when unclaimed and one point short of completion: a reach of 4
        // out of 5 gives 4 + 1 >= 5. Achievements follow the same rule below.
        foreach (CSApi.Task task3 in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task3.missionID)
            {
                case 10:
                case 53:
                    if (task3.isReceive == 0 && task3.reach_Point + 1 >= task3.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task3.missionID);
                    }
                    break;
            }
        }
        foreach (CSApi.Task task2 in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (task2.missionID)
            {
                case 10:
                case 53:
                    if (task2.isReceive == 0 && task2.reach_Point + 1 >= task2.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task2.missionID);
                    }
                    break;
            }
        }
        // Requests daily task info with no callbacks after the checks, which used the data read
        // beforehand.
        CSApi.Instance.DailyTasksInfo(null, null);
    }
}
