using UnityEngine;

/// <summary>
/// Only fills in the localized confirm text on its label.
/// </summary>
public class TempSetOkBtn : MonoBehaviour {
    public UILabel ok_Label;
	// Use this for initialization
	void Start () {
        ok_Label.text = GalleTec.Localization.GetString("Common", "confirm");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
