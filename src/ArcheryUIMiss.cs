/*
 * Miss popup: it activates the object, restarts its one animation, and plays its sound and the
 * optional extra clip when set.
 */
using UnityEngine;

public class ArcheryUIMiss : MonoBehaviour {

	public AudioClip comboAudioClip;

	public string feverAnimation;
	public UIPlaySound msound;
	
	public void Play(){
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		
		PlayAnimation();
		msound.Play();
		if(comboAudioClip != null){
			AudioManager.Instance.PlayAudioClip(comboAudioClip);
		}
	}
	
	void PlayAnimation(){
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play(feverAnimation);
	}
}
