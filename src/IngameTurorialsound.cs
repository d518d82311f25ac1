using UnityEngine;

/// <summary>
/// Starts the assigned BGA player when the object starts. mbga must be set.
/// </summary>
public class IngameTurorialsound : MonoBehaviour {
    public BGAPlayer mbga;
	// Use this for initialization
	void Start () {
        mbga.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
