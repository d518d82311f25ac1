/*
 * Builds the character room hub. On each In it refreshes the tutorial markers, the new-equipment
 * badge, the banner strip and all labels before base.In shows the panel. The character button
 * plays characterInfo_Manager, the equipment button opens the equipment screen, and Escape returns
 * to the lobby home.
 */
using UnityEngine;
using GalleTec;

public class CharacterPanel : GamePanel {

    public PanelManager characterInfo_Manager;

    /// <summary>
    /// Coach dialogue ids; one is picked at random each time the panel opens.
    /// </summary>
    private int[] talkarray = new int[7] { 101, 901, 902, 903, 1001, 1002, 1003 };

    public GameObject character_Obj;
    public UILabel coachName_Label;
    public UILabel coachtalk_Label;
    public CoachFaceControl mCoachFace;
    public UILabel charTitle_Label;
    public UILabel charCollcetTitle_Label;

    public GameObject equipment_Obj;
    public UILabel equipTitle_Label;

    public GameObject banner_Obj;
    public GameObject alert_Obj;
    public GameObject char_Obj;
    public GameObject equip_Obj;
    public UILabel alert_Label;

    public UILabel equipCollectTitle_Label;

    public override void In(UnityEngine.Events.UnityAction action) {
        CheckTutorial();
        CheckNotification();
        CheckBanner();
        InitialText();
        base.In(action);
    }

    protected override void OnOut() {

    }

    private void Start() {
        UIEventListener.Get(character_Obj).onClick += OnClickFunction;
        UIEventListener.Get(equipment_Obj).onClick += OnClickFunction;
    }

    private void CheckBanner() {
        if (CSApi.Instance.GetBannerInfos().bannerInfos.Length > 0) {
            banner_Obj.SetActive(true);
            banner_Obj.GetComponent<BannerScrollView>()
                .SetPageScrollValue(46)
                .SetPoolManagerBannerKey("EquipBanner")
                .SetPoolManagerPageKey("EquipPage");
            banner_Obj.GetComponent<BannerScrollView>().ShowBanners();
        } else {
            banner_Obj.SetActive(false);
        }
    }
    
    /// <summary>
    /// Escape goes home only while the current panel has focus, no teaching is running and a
    /// previous panel exists. It then passes 0 to the lobby's ChangeBtnStatus.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)
         && GamePanelManager.Instance.CurrentPanel.isFocus
         && !MainLobby.Instance.IsTeaching
         && GamePanelManager.Instance.PreviousPanel != null) {
            MainLobby.Instance.ShowHome();
            MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(0);
        }
    }

    /// <summary>
    /// Markers stay visible until tutorial 900, which the character info panel shows on first
    /// visit, and tutorial 1000 are completed.
    /// </summary>
    private void CheckTutorial() {
        char_Obj.SetActive(!MainLobby.Instance.HasCompleteTutorial(900));
        equip_Obj.SetActive(!MainLobby.Instance.HasCompleteTutorial(1000));
    }

    private void CheckNotification() {
        alert_Obj.SetActive(CSApi.Instance.GetNewEquipmentCount() > 0);
        alert_Label.text = CSApi.Instance.GetNewEquipmentCount().ToString();
    }

    /// <summary>
    /// Counts unlocked characters for the collection label. The equipment label turns red only when
    /// owned items exceed capacity; equal counts keep the default blue-grey.
    /// </summary>
    private void InitialText() {

        int charCollectCount = 0;
        foreach (CSApi.Character character in CSApi.Instance.GetCharacterInfo().characters) {
            if (character.isUnlocked) {
                charCollectCount++;
            }
        }

        if (AccountManager.Instance.EquipHaveCount > AccountManager.Instance.EquipSpacelMax) {
            equipCollectTitle_Label.color = Color.red;
        } else {
            equipCollectTitle_Label.color = new Color(0.22352941f, 0.3137255f, 0.4392157f);
        }

        equipCollectTitle_Label.text = Localization.GetString("CharRoom",
        "void_equip", AccountManager.Instance.EquipHaveCount,
        AccountManager.Instance.EquipSpacelMax);

        charCollcetTitle_Label.text = Localization.GetString("CharRoom",
            "collect_rate_char", charCollectCount, CSApi.Instance.GetCharacterInfo().characters.Length);

        coachName_Label.text = Localization.GetString("Tutorial", "coach_name");
        charTitle_Label.text = Localization.GetString("CharRoom", "btn_char");
        equipTitle_Label.text = Localization.GetString("CharRoom", "btn_equip");

        // Random.Range with int bounds excludes the maximum, so any of the seven ids can be
        // chosen.
        int indexString = UnityEngine.Random.Range(0, talkarray.Length);
        coachtalk_Label.text = Localization.GetString("Tutorial", "coach_say_" + talkarray[indexString]);
        // Restarts the typewriter effect so the new line types out from its beginning.
        coachtalk_Label.GetComponent<TypewriterEffect>().ResetToBeginning();

        // Reads the coach-face field of the same dialogue entry as the face id, with 0 as the
        // default passed to LoadInt.
        int faceId = Utilities.LoadInt(Localization.GetStringWithLanguage("Tutorial", "coach_say_" + talkarray[indexString], "coach-face"), 0);
        mCoachFace.SetCoachFace(faceId);
    }

    private void OnClickFunction(GameObject obj) {
        if (obj == character_Obj) {
            characterInfo_Manager.Play();
        } else if (obj == equipment_Obj) {
            MainLobby.Instance.ShowEquipment();
        }
    }
}
