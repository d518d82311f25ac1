/*
 * Shows a score pop-up: it activates itself, writes the score and an optional distance text such
 * as 120m into every bound label, restarts the animation chosen by fever level, and shows the
 * lucky marker with a sound for lucky hits.
 */
using UnityEngine;

public class BaseballUIScoreMeter : MonoBehaviour {
	public UILabel[] scoreLabels;
	public UILabel[] meterLabels;
	public string[] feverAnimations;
	public GameObject LuckyObj;
	public UISprite spriteLucky;
	public AudioClip audioLucky1;
	public AudioClip audioLucky2;

	public void Play(int score, int meter, int fever, LuckySystem.LuckyType luckyType) {
		Show(score, MeterText(meter), fever, luckyType);
	}

	public void Play(int score, int fever, LuckySystem.LuckyType luckyType) {
		Show(score, string.Empty, fever, luckyType);
	}

	void Show(int score, string meterText, int fever, LuckySystem.LuckyType luckyType) {
		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}

		SetLabels(scoreLabels, score.ToString());
		SetLabels(meterLabels, meterText);

		PlayAnimation(fever);
		PlayLucky(luckyType);
	}

	void SetLabels(UILabel[] labels, string text) {
		foreach(UILabel label in labels) {
			label.text = text;
		}
	}

	void PlayAnimation(int fever) {
		Animation anim = GetComponent<Animation>();
		anim.Stop();
		// feverAnimations is indexed directly by the fever value, so it needs an entry for every
		// fever level the game reports.
		anim.Play(feverAnimations[fever]);
	}

	string MeterText(int meter) {
		return meter.ToString() + "m";
	}

	void PlayLucky(LuckySystem.LuckyType luckyType) {
		LuckyObj.SetActive(luckyType != LuckySystem.LuckyType.None);
		// Any lucky type other than None shows the marker, but only TypeA and TypeB play a sound.
		if(luckyType == LuckySystem.LuckyType.TypeA) {
			AudioManager.Instance.PlayAudioClip(audioLucky1);
		} else if(luckyType == LuckySystem.LuckyType.TypeB) {
			AudioManager.Instance.PlayAudioClip(audioLucky2);
		}
	}
}
