using UnityEngine;


public class ChallengeGameCountControl : MonoBehaviour {

	public UISprite[] GameCount_Sprite;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Lights the first count sprites; count 0 or less lights none and counts above the array
	/// length light all.
	/// </summary>
	public void SetGameCount(int count){
		for(int a=0 ; a < GameCount_Sprite.Length ; a ++){
			if(a+1<=count){
				GameCount_Sprite[a].spriteName = "Home_challenge_Wins_Y";
			}else{
				GameCount_Sprite[a].spriteName = "Home_challenge_Wins_N";
			}
		}
	}

}
