/*
 * Shows or hides a player's icon sprite and country texture. Start hides both plus the icon
 * texture, SetPlayer shows the sprite and country texture, and ClosePlayer hides them again.
 */
using UnityEngine;

public class TournamentPlayer : MonoBehaviour 
{
	public UISprite PlayerIcon_Sprite;
	public UITexture PlayerIcon_Texture;
	public UITexture PlayerCountry_Textur;
	
	void Start () 
	{	
		PlayerIcon_Sprite.gameObject.SetActive(false);
		PlayerIcon_Texture.gameObject.SetActive(false);
		PlayerCountry_Textur.gameObject.SetActive(false);
	}
	
	void Update () 
	{
	
	}
	
	public void LoadPlayerIcon()
	{
	}
	
	public void SetPlayer(string Url)
	{
		PlayerIcon_Sprite.gameObject.SetActive(true);
		PlayerCountry_Textur.gameObject.SetActive(true);
	}
	
	public void ClosePlayer()
	{
		PlayerIcon_Sprite.gameObject.SetActive(false);
		PlayerCountry_Textur.gameObject.SetActive(false);
	}
}
