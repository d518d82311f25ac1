using UnityEngine;

public class CoachFaceControl : MonoBehaviour {

    /// <summary>
    /// Face sprite names are "coach_face" followed by the index, for example index 3 gives
    /// "coach_face3".
    /// </summary>
    public UISprite Face_Sprite;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetCoachFace(int index)
    {
        Face_Sprite.spriteName = "coach_face" + index;
    }
}
