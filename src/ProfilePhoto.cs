using UnityEngine;

/// <summary>
/// Loads a profile photo into a slot's texture through the LoadProfile on that texture's object:
/// the texture is hidden until the photo has loaded.
/// </summary>
public static class ProfilePhoto
{
	public static void Load(UITexture texPhoto, string profileUrl)
	{
		texPhoto.gameObject.SetActive(false);

		LoadProfile loadProfile = texPhoto.gameObject.GetComponent<LoadProfile>();
		if (loadProfile == null)
		{
			loadProfile = texPhoto.gameObject.AddComponent<LoadProfile>();
		}
		loadProfile.profile_Texture = texPhoto;
		loadProfile.LoadTexture(profileUrl);
	}
}
