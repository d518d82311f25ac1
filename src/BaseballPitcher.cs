/*
 * Plays the pitcher animation shortly before each scheduled ball and switches on the effect
 * objects tied to that animation. SetNextRoundTime arms one pitch pitchAnimationDelay before the
 * given ball time, and Update fires it when the game clock reaches that point, choosing the fever
 * or the normal clip. Play starts the clip, turns every effect off and then enables the effects
 * listed for the clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseballPitcher : MonoBehaviour {
	public Animation animationObject = null;
	public string pitchAnimation = null;
	public string feverAnimation = null;

	Dictionary<string, string[]> m_dictAnim = new Dictionary<string, string[]>();

	 string[] fever = {
		 "Fx_Robot@animation_baseball"
	 };
	 string[] normal = {
		 "Fx_Robot@animation_baseball"
	 };

	public GameObject[] effect_Objs;
	
	public float pitchAnimationDelay = 0.5f;
	private bool m_isPitch = false;
	private float m_fNextPitchTime = 0.0f;

	void Awake() {
		if(animationObject == null) {
			animationObject = GetComponentInChildren<Animation>();
		}

		m_dictAnim.Add("fever", fever);
		m_dictAnim.Add("default", normal);
	}

	public void Reset()
	{
		for(int i=0;i<effect_Objs.Length;i++)
		{
			effect_Objs[i].SetActive(false);
		}
	}

	void SetChild(Transform parent)
	{
		foreach(Transform childItem in parent)
		{
			if(childItem.GetComponent<ParticleSystem>() != null)
			{
				childItem.GetComponent<ParticleSystem>().Play();
				
				// Descends only through children that carry a particle system, so a child without
				// one ends the descent on that branch.
				SetChild(childItem);
			}
		}
	
	}
	
	public bool IsPlaying() {
		return animationObject.isPlaying;
	}

	public void Stop() {
		animationObject.Stop();
		Reset();
	}

	public void Play(string name, bool isCrossFade) {
		Reset();
		if(!isCrossFade)
		{
			animationObject.Play(name);
		}
		else
		{
			animationObject.CrossFade(name);
		}
		// Looks up effects by the clip name itself, so pitchAnimation and feverAnimation must
		// equal a key added in Awake, or the dictionary lookup throws.
		string[] arrayTemp = m_dictAnim[name];
			//For off
			for(int i=0;i<effect_Objs.Length;i++)
			{	
				effect_Objs[i].SetActive(false);
			}
			
			//Enable
			for(int i=0;i<arrayTemp.Length;i++)
			{
				for(int y=0;y<effect_Objs.Length;y++)
				{	
					if(effect_Objs[y].name == arrayTemp[i])
					{	
						if(effect_Objs[y].activeSelf == false)
						{
							effect_Objs[y].SetActive(true);
							SetChild(effect_Objs[y].transform);
						}
					}
				}	
			}
		
	}

	void Update() {
		if(!m_isPitch && m_fNextPitchTime <= BaseballGameSystem.Instance.CurrentTime) {
			Pitch();
		}
	}

	public void SetNextRoundTime(float time) {
		// Example: a ball due at 10.0 with a delay of 0.5 arms the pitch at 9.5, and clearing
		// m_isPitch allows exactly one more pitch.
		m_fNextPitchTime = time - pitchAnimationDelay;
		m_isPitch = false;
	}

	void Pitch() {
		if(m_isPitch) { 
			return;
		}

		if(BaseballGameSystem.Instance.IsMaxFever)
			Play(feverAnimation, false);
		else
			Play(pitchAnimation, false);

		m_isPitch = true;
	}
}
