using UnityEngine;

/// <summary>
/// Who the chosen supporter is: a special supporter's name, or a player's photo and flag. The
/// supporter slot fills country, profileURL and special_name when the player picks one.
/// </summary>
public class CharacterReadySupportInfo : MonoBehaviourObject
{
	public UILabel labelName;
	public UITexture texPhoto;
	public UITexture texCountry;
	public GameObject empty_Obj;

	[HideInInspector]
	public string country = string.Empty;
	[HideInInspector]
	public string profileURL = string.Empty;
	[HideInInspector]
	public string special_name = string.Empty;

	public void Play(bool hasSupporter)
	{
		empty_Obj.SetActive(!hasSupporter);
		labelName.gameObject.SetActive(hasSupporter && !string.IsNullOrEmpty(special_name));
		texCountry.gameObject.SetActive(hasSupporter && !string.IsNullOrEmpty(country));

		if (!hasSupporter)
		{
			texPhoto.gameObject.SetActive(false);
			return;
		}

		labelName.text = GalleTec.Localization.GetString("CharName", special_name);

		if (texCountry.gameObject.activeSelf)
		{
			StartCoroutine(AssetBundleManager.Instance.LoadFlag(texCountry, country));
		}

		ProfilePhoto.Load(texPhoto, profileURL);
	}
}
