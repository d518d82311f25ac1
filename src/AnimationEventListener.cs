/*
 * When DoEvent is called, runs the method named invokeFunction on the assigned script with zero
 * delay.
 */
using UnityEngine;

public class AnimationEventListener : MonoBehaviour {
	public MonoBehaviour script;
	public string invokeFunction;
	void DoEvent(){
		if(script != null){
			script.Invoke(invokeFunction, 0.0f);
		}
	}
}
