using UnityEngine;
using System.Collections;
using Player;
using GalleTec;
using GalleTec.Mainmenu;

/// <summary>
/// 스포츠 랭킹들을 올림픽 깃발을 이용해서 출력하는 UI
/// </summary>
public class SportRankingOneSlot : MonoBehaviourObject
{
	/// <summary>
	/// 없는 랭킹.
	/// </summary>
	public GameObject noRanking_Obj;

	/// <summary>
	/// The country object.
	/// </summary>
	public GameObject country_Obj;
	
	/// <summary>
	/// The country transforms.
	/// </summary>
	public Transform[] country_Transforms;
	
	/// <summary>
	/// The line objects.
	/// 1등 2등 3등의 OBJ
	/// </summary>
	public GameObject[] line_Objs;
	
	/// <summary>
	/// The icon texture.
	/// </summary>
	public UITexture icon_Texture;
	
	/// <summary>
	/// The self animation.
	/// </summary>
	public Animation self_Anim;

	/// <summary>
	/// The scale transforms.
	/// </summary>
	public Transform[] scale_Transforms;
	
	/// <summary>
	/// 부모 찾아가야함..
	/// </summary>
	public UIPopupPanelWorldRank uiPopupPanelWorldRank;
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		// Near-zero scale instead of 0, so the entries can grow back with their animation.
		foreach (Transform scale in scale_Transforms)
		{
			scale.localScale = new Vector3(0.001f, 0.001f, 1.000f);
		}
		for (int i=0; i<country_Transforms.Length; i++)
		{
			country_Transforms[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Play the specified key and info.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="info">Info.</param>
	public IEnumerator Play(string key, RankingInfo[] info)
	{
		Reset();
		
		StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(icon_Texture, key));
		// Yields one frame; this does not wait for the icon download to finish.
		yield return icon_Texture.mainTexture;

		// line_Objs and country_Transforms must have at least as many entries as each other.
		for (int i=0; i<line_Objs.Length; i++)
		{
			line_Objs[i].SetActive(false);
			country_Transforms[i].gameObject.SetActive(false);
		}

		if (info.Length > 0)
		{
			noRanking_Obj.SetActive(false);
		}
		else
		{
			noRanking_Obj.SetActive(true);
		}

		PlayerInfo[] playerInfos = new PlayerInfo[3];

		// Only the first three entries are shown; the list is expected to be sorted by rank
		// already.
		for (int i=0; i<info.Length; i++)
		{
			if (i < 3)
			{
				line_Objs[i].SetActive(true);
				playerInfos[i ] = RankManager.Instance.GetPlayerInfo(info[i].index);

				int rank = info[i].rank;
				string country = playerInfos[i].languageCode; 
				country_Transforms[i].gameObject.SetActive(true);
				UITexture flagTexture    = country_Transforms[i].FindChild("Icon").GetComponent<UITexture>();
				UISprite  countryCrown = country_Transforms[i].FindChild("Rank").GetComponent<UISprite>();
				// The crown sprite name is built from the rank, so each rank needs a matching
				// sprite.
				countryCrown.spriteName = "Country_CrownNO" + rank + "_icon";
					
				StartCoroutine(AssetBundleManager.Instance.LoadFlag(flagTexture, country));
			}
			else
			{
				break;
			}
		}

		PlayAnimation();
	}

	/// <summary>
	/// Plays the animation.
	/// </summary>
	private void PlayAnimation()
	{
		// The icon pops in first and the slot animation plays after it.
		CocosAction.RunAction(gameObject, CCSequence.Create(
		                      CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "ScaleAnimation", icon_Texture, 0.0f, 1.0f))
		                      ,                      CCCallFunc.Create(gameObject, "AnimationFinished", "AnimationFinished")
		                      ));
	}

	/// <summary>
	/// LoadTexture.
	/// </summary>
	void LoadTexture(string key)
	{
		// The icon is stored as raw image bytes in a TextAsset; LoadImage resizes the 0x0 texture
		// to fit them.
		var textAsset = Resources.Load("SportIcons/" + key) as TextAsset;
		
		Texture2D decodedTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		decodedTexture.LoadImage(textAsset.bytes);
		// Making it non-readable frees the CPU copy of the pixels.
		decodedTexture.Apply(false, true);
		icon_Texture.mainTexture = decodedTexture;
		
	}

	/// <summary>
	/// Scales the animation.
	/// </summary>
	/// <param name="paras">Paras.</param>
	void ScaleAnimation(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		icon_Texture.transform.localScale = new Vector3(scale, scale, 1.0f);
	}

	/// <summary>
	/// Animation the finished.
	/// </summary>
	/// <param name="arg">Argument.</param>
	void AnimationFinished(string arg)
	{
		self_Anim.Play("SportsRanking_In");
	}
}
