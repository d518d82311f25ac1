/*
 * Plays a list of clip names in order on an Animation, starting the first at once and queuing the
 * rest behind it; this runs each time the object is enabled unless PlayAutomatically is false.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GALNEVEX/UTIL/Animation Queue")]
public class AnimationQueue : MonoBehaviour {
	public Animation animationObject;
	public string[] animations;
	public bool PlayAutomatically = true;
	
	void Awake() {
		if (animationObject == null) animationObject = GetComponent<Animation>();
	}
	
	void OnEnable() {
		if (PlayAutomatically) Play();
	}
	
	public void Play() {
		// The animations array must not be null; an empty array plays nothing.
		if (animationObject != null && animations.Length > 0)
		{
			animationObject.Play(animations[0]);
			for (int i = 1; i < animations.Length; i ++)
			{
				animationObject.PlayQueued(animations[i]);	
			}
		}
	}
}
