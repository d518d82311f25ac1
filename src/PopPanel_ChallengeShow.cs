/*
 * Shows a versus card of the local player and the challenge opponent: character image, equipment,
 * character name, avatar and user name. It closes itself as soon as its opening transition
 * finishes. In reads all the data from the current account and the stored challenge info. On close
 * the panel frees both character textures, calls the game base's CheckShowTorial, and unloads
 * unused assets, so SetGameBase must be called before it closes.
 */
using UnityEngine;
using GalleTec;

public class PopPanel_ChallengeShow : GamePanel
{
    public UITexture MyCharTexture;
    public ChestEquipControl MyItem;
    public UILabel MyCharName_Label;
    public SimplePlayerControl MyHead;
    public UILabel MyUserName_Label;

    public UITexture EnemyTexture;
    public ChestEquipControl EnemyItem;
    public UILabel EnemyCharName_Label;
    public SimplePlayerControl EnemyHead;
    public UILabel EnemyUserName_Label;

    private GameBase m_gameBase;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        MyCharTexture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
        MyItem.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame]);
        MyCharName_Label.text = Localization.GetString("CharName", "char_" + CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
        MyHead.SetPlayerInfo(AccountManager.Instance.ProfileUrl);
        MyUserName_Label.text = AccountManager.Instance.Name;

        EnemyTexture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(CSApi.Instance.GetGetChallengeInfo().charID);
        // The opponent's equipment is rebuilt from separate fields, and both id and spriteID take
        // the equipment sprite ID.
        CSApi.Equipment mEquip = new CSApi.Equipment();
        mEquip.quality = CSApi.Instance.GetGetChallengeInfo().equipQuality;
        mEquip.spriteID = CSApi.Instance.GetGetChallengeInfo().equipSpriteID;
        mEquip.id = CSApi.Instance.GetGetChallengeInfo().equipSpriteID;
        mEquip.sportType = (int)GameData.Instance.CurrentGame;
        EnemyItem.SetEquipInfo(mEquip);
        EnemyCharName_Label.text = Localization.GetString("CharName", "char_" + CSApi.Instance.GetGetChallengeInfo().charID);
        EnemyHead.SetPlayerInfo(CSApi.Instance.GetGetChallengeInfo().profileURL);
        EnemyUserName_Label.text = CSApi.Instance.GetGetChallengeInfo().name;

        base.In(action);
    }

    protected override void OnIn()
    {
        // Closing straight from OnIn means the card stays on screen only for the panel's in and
        // out transitions.
        GamePanelManager.Instance.ClosePopup(this);
    }

    protected override void OnOut()
    {
        if (MyCharTexture.mainTexture != null)
        {
            MyCharTexture.mainTexture = null;
        }

        if (EnemyTexture.mainTexture != null)
        {
            EnemyTexture.mainTexture = null;
        }
        m_gameBase.CheckShowTorial();
        // Runs after both textures are cleared, so the unload can release them.
        Resources.UnloadUnusedAssets();
    }

    public void SetGameBase(GameBase gameBase)
    {
        m_gameBase = gameBase;
    }
}
