/*
 * On start, the SetShader coroutine gives two textures the clipped text shader, then switches them
 * to the transparent colored shader after one second. mtexture needs at least two entries.
 */
using UnityEngine;
using System.Collections;

public class ChallengeShowShader : MonoBehaviour {
	public bool isShow;
	public UITexture[] mtexture = new UITexture[2];

	// Use this for initialization
	void Start () {
		StartCoroutine(SetShader());
	}

	IEnumerator SetShader(){
		setMineShader_0();
		yield return new WaitForSeconds(1);
		setMineShader_1 ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetBool(){
		isShow= !isShow;
	}
	public void setMineShader_0(){
		mtexture[0].shader = Shader.Find ("Hidden/Unlit/Text (TextureClip)");
		mtexture[1].shader = Shader.Find ("Hidden/Unlit/Text (TextureClip)");
	}
	public void setMineShader_1(){
		mtexture[0].shader = Shader.Find ("Unlit/Transparent Colored");
		mtexture[1].shader = Shader.Find ("Unlit/Transparent Colored");
	}
}
