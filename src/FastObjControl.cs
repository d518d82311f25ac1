/*
 * Holds a UITexture reference; Start and Update do nothing.
 */
using UnityEngine;

public class FastObjControl : MonoBehaviour {

	public UITexture Main_Texture;

	void Start () {
	}
	
	void Update () {
	
	}
}
