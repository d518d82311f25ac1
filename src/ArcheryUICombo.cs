/*
 * Shows a score popup: it fills every score and combo label, restarts the animation chosen by the
 * fever index, and toggles a lucky badge with its sound. The four-argument form writes "N Combo"
 * text, and the three-argument form clears the combo labels.
 */
using UnityEngine;

public class ArcheryUICombo : MonoBehaviour {
	public UILabel[] scoreLabels;
	public UILabel[] comboLabels;
	public string[] feverAnimations;

	public GameObject LuckyObj;
	public UISprite spriteLucky;
	public AudioClip audioLucky1;
	public AudioClip audioLucky2;

	public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType){
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}

		string scoreText = score.ToString();
		foreach(UILabel uiLabel in scoreLabels){
			uiLabel.text = scoreText;
		}

		string comboText = ComboText(combo);
		foreach(UILabel uiLabel in comboLabels){
			uiLabel.text = comboText;
		}
		
		PlayAnimation(fever);

		PlayLucky(luckyType);
	}

	public void Play(int score, int fever, LuckySystem.LuckyType luckyType){
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		
		string scoreText = score.ToString();
		foreach(UILabel uiLabel in scoreLabels){
			uiLabel.text = scoreText;
		}
		
		string comboText = string.Empty;
		foreach(UILabel uiLabel in comboLabels){
			uiLabel.text = comboText;
		}
		
		PlayAnimation(fever);

		PlayLucky(luckyType);
	}

	void PlayAnimation(int fever){
		GetComponent<Animation>().Stop();
		// The fever value indexes feverAnimations directly, so it must lie within that array.
		GetComponent<Animation>().Play(feverAnimations[fever]);
	}
	
	string ComboText(int combo){
		return combo + " Combo";
	}

	void PlayLucky(LuckySystem.LuckyType luckyType){
		// The badge shows for any type other than None, but only TypeA and TypeB play a sound.
		LuckyObj.SetActive(LuckySystem.LuckyType.None != luckyType);

		if(LuckySystem.LuckyType.TypeA == luckyType){
			AudioManager.Instance.PlayAudioClip(audioLucky1);
		}else if(LuckySystem.LuckyType.TypeB == luckyType){
			AudioManager.Instance.PlayAudioClip(audioLucky2);
		}
	}
}
