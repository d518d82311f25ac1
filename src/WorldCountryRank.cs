/*
 * Drives one country entry on the top-three board. Play shows the score with thousands separators
 * and starts loading the country's flag, and Reset hides the entry by zeroing the flag scale and
 * every alpha.
 */
using UnityEngine;

public class WorldCountryRank : MonoBehaviourObject {

	public UITexture flag_Texture;
	public UISprite crown_Sprite;
	public UILabel score_Label;
	public UISprite[] sprites;

	public Transform flag_Transform;

	public void Play(string country, int score)
	{
		score_Label.text = score.ToString("N0");
		
		StartCoroutine( AssetBundleManager.Instance.LoadFlag(flag_Texture, country) );
	}

	public void Reset()
	{
		flag_Transform.localScale = Vector3.zero;
		for(int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = new Color(1, 1, 1, 0);
		}
		score_Label.color = new Color(score_Label.color.r, score_Label.color.g, score_Label.color.b, 0);
	}
}
