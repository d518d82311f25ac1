/*
 * Shows one player's avatar. A null info hides the object, and the local player's entry gets an
 * opaque white background. The profile image loads asynchronously, and the default head sprite is
 * shown if the load fails.
 */
using UnityEngine;

public class PlayerHeadControl : MonoBehaviour
{
	public UISprite PlayerBg_Sprite;
	public UISprite RankNum_Sprite;
	public UITexture PlayerHead_Texture;
	public UISprite PlayerHead_Sprite;

	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}

	public void SetPlayerInfo(CSApi.TournamentPlayerInfo minfo = null)
	{
		if (minfo == null)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);

			if(minfo.uid == AccountManager.Instance.UID)
			{
				PlayerBg_Sprite.color = new Color(1, 1, 1, 1);
			}
			else
			{
				PlayerBg_Sprite.color = new Color(0, 0, 0, 0);
			}
			WWWManager.Instance.LoadWWWAsync(minfo.profileURL, ProfileLoadComplete);
		}
	}
	
	private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		// Both are hidden first so that only one of them ends up shown.
		PlayerHead_Texture.gameObject.SetActive(false);
		PlayerHead_Sprite.gameObject.SetActive(false);
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			//Default 用的
			PlayerHead_Sprite.gameObject.SetActive(true);
			PlayerHead_Sprite.spriteName = "Default Head";
			return;
		}
		
		PlayerHead_Texture.gameObject.SetActive(true);
		PlayerHead_Texture.mainTexture = wwwObject.Texture;
	}
}
