/*
 * Result card for one challenge player. SetInfo fills the labels and resets the score to 0,
 * SetRollStart begins a counting animation that runs in Update, and CheckWinLose shows the win,
 * lose or draw badge.
 */
using UnityEngine;

public class ChallengeResultControl : MonoBehaviour {

	public UITexture mCharTexture;
	public UILabel ScoreTitle_Label;
	public UILabel Score_Label;
	public UILabel ScoreBonusTitle_Label;
	public UILabel ScoreBonus_Label;
	public ChestEquipControl mEquip;
	public SimplePlayerControl mHead;
	public UILabel UserName_Label;
	public bool isStartRoll;


	public GameObject WinLose_obj;
	public UISprite bg_Sprite;
	public UISprite Status_Sprite;

	public UIPlaySound mscoresound;



	private float t;
	private float mScore;
	private float mFinalScore;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Rolling ends once t passes 0.8 s or the count reaches the target, and the count then
		// snaps to the exact final score.
		if(isStartRoll && (t > 0.8f || mScore >= mFinalScore)){
			isStartRoll = false;
			mScore = mFinalScore;
			t = 0;
		}else if(isStartRoll){
			// Interpolates toward 110% of the target. With a final score of 1000, the count shows
			// 550 at t = 0.5 and about 880 at t = 0.8, then snaps to 1000. The tick sound plays
			// every frame while rolling.
			mScore = (int)Mathf.Lerp(0 , mFinalScore + mFinalScore / 10 , t);
			t+=Time.deltaTime;
			mscoresound.Play();
		}
		Score_Label.text = mScore.ToString("N0");
	}

	public void SetRollStart(){
		isStartRoll = true;
	}

	public void SetInfo(int charID , float score , float scorebonus, CSApi.Equipment mEquipInfo , string mProfileUrl , string country , string username){
		WinLose_obj.SetActive(false);
		mScore = 0;
		mCharTexture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(charID);
		Score_Label.text = mScore.ToString("N0");
		// The bonus is a fraction, so 0.25 shows as 25%.
		ScoreBonus_Label.text = (scorebonus*100).ToString("N0") + "%";
		mEquip.SetEquipInfo(mEquipInfo);
		mHead.SetPlayerInfo(mProfileUrl , country,null);
		UserName_Label.text = username;
		ScoreTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "score_totle");
		ScoreBonusTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "get_score_plus");
		mFinalScore = score;
	}

	public void CheckWinLose(int status){
//		int status - 1 win , 2 lose , 3 draw
		WinLose_obj.SetActive(true);
		// Any other status value shows WinLose_obj and leaves its sprites unchanged.
		switch(status){
		case 1:
			bg_Sprite.gameObject.SetActive(false);
			Status_Sprite.spriteName = "match_Winner";
			break;
		case 2:
			bg_Sprite.gameObject.SetActive(true);
			Status_Sprite.spriteName = "match_Loser";
			break;
		case 3:
			bg_Sprite.gameObject.SetActive(false);
			Status_Sprite.spriteName = "match_Draw";
			break;
		}
	}
}
