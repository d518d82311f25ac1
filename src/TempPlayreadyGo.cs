/*
 * Labels its button with the localized confirm text. On click it shows the game's ready-go popup
 * and stops the BGA player if one is assigned.
 */
using UnityEngine;

public class TempPlayreadyGo : MonoBehaviour {
    public GameBase mBase;
    public UILabel Confirm_Label;
    public BGAPlayer mbga;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(this.gameObject).onClick += OnClickFunction;
        Confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClickFunction(GameObject btn){
        GamePanelManager.Instance.PlayPopup(mBase.mPopPanel_ReadyGo);
        if (mbga != null) {
            mbga.Stop();
        }
    }
}
