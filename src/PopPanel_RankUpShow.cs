/*
 * Shows a rank-up popup for the current sport. In loads that sport's icon and the tip text, the
 * background button closes the popup, and closing it loads the main menu scene.
 */
using UnityEngine;
using CSProtocol;
using GalleTec;

public class PopPanel_RankUpShow : GamePanel
{
    public GameObject Bg_btn;
    public UILabel sportkind_Label;
    public UITexture Sportkind_Texture;
    public UILabel RankupTip_Label;
    // Use this for initialization
    void Start() {
        UIEventListener.Get(Bg_btn).onClick += OnClickFunction;
    }
    public override void In(UnityEngine.Events.UnityAction action = null) {
        CommonDefine.Game tmpGame = GameData.Instance.CurrentGame;
        // The icon is looked up by the current game's enum number as a string and is loaded by a
        // coroutine running on this panel.
        StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(Sportkind_Texture, ((int)tmpGame).ToString()));
        RankupTip_Label.text = Localization.GetString("Common", "rank_up");
        string kindName = Localization.GetString("Common", tmpGame.ToString());
    }

    void Update() {
    }
    protected override void OnOut() {
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
    }
    void OnClickFunction(GameObject btn) {
        if (btn == Bg_btn) {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }
}
