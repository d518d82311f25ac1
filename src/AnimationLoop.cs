/*
 * Each LateUpdate asks the Animation component to play the named clip again, but only while that
 * component exists and is enabled and the object is active.
 */
using UnityEngine;

public class AnimationLoop : MonoBehaviour {
	public string animationName;
	
	void LateUpdate () {	
		if(GetComponent<Animation>() != null && GetComponent<Animation>().enabled && gameObject.activeSelf  ) {
			GetComponent<Animation>().Play(animationName);
		}
	}
}
