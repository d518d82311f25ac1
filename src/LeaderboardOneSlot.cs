/*
 * Fills one pooled leaderboard row from a rank record and lazily downloads the row's profile
 * picture and country flag. SetInfo first calls Reset to clear the previous row's state. It then
 * sets labels, sprites and the character and equipment textures from the record. Update polls
 * every frame and starts each download only after the row has been visible on camera for over one
 * second, at most once per SetInfo call. The panel calls CleanUp when it returns the row to its
 * pool.
 */
using System;
using UnityEngine;

public class LeaderboardOneSlot : MonoBehaviour
{
	public UILabel combination_Label;

	public UILabel rank_Label;

	public UILabel name_Label;

	public UILabel rankPoint_Label;

	public UILabel hofRankPoint_Label;

	public UILabel hofHighistScoreTitle_Label;

	public UISprite rank_Sprite;

	public UISprite rankGrade_Sprite;

	public UISprite equipGrade_Sprite;

	public UISprite equipType_Sprite;

	public UISprite bg_Sprite;

	public UISprite bgSelf_Sprite;

	public UISprite cup_Sprite;

	public UISprite profile_Sprite;

	public UITexture profile_Texture;

	public UITexture country_Texture;

	public UITexture char_Texture;

	public UITexture equip_Texture;

	public GameObject gloRanking_Obj;

	public GameObject hofRanking_Obj;

	private const float profileLoadDelay = 1f;

	private const float flagLoadDelay = 1f;

	private string m_profileUrl;

	private string m_country;

	private bool m_isLoadProfile;

	private bool m_isVisiable;

	private float m_fVisiableTime;

	private bool m_isLoadingFlag;

	/// <summary>
	/// True once more than one second of real time has passed since OnBecameVisible last fired;
	/// e.g. a row seen at 10.0 s may start loading after 11.0 s.
	/// </summary>
	private bool IsLoadProfileTime
	{
		get
		{
			return this.m_fVisiableTime + 1f < TimeHelper.realtimeSinceStartup;
		}
	}

	private bool IsLoadFlagTime
	{
		get
		{
			return this.m_fVisiableTime + 1f < TimeHelper.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// The downloaded profile texture is destroyed. The character, equipment and flag textures come
	/// from lookups and are only unreferenced here.
	/// </summary>
	public void CleanUp()
	{
		UnityEngine.Object.DestroyImmediate(this.profile_Texture.mainTexture, true);
		this.char_Texture.mainTexture = null;
		this.equip_Texture.mainTexture = null;
		this.country_Texture.mainTexture = null;
	}

	public void SetInfo(CSApi.RankInfo info, RankingType type, int rankLevel)
	{
		// Clears the load flags and hides every texture, so a reused slot shows nothing from its
		// previous row until this call and the later downloads fill it in.
		this.Reset();
		if (this.rank_Label != null)
		{
			this.rank_Label.text = info.rank.ToString();
		}
		else if (this.rank_Sprite != null)
		{
			this.rank_Sprite.spriteName = "match_zipper_NO" + info.rank.ToString();
		}
		if (this.bg_Sprite != null)
		{
			if (this.bgSelf_Sprite != null)
			{
				this.bgSelf_Sprite.gameObject.SetActive(false);
			}
			this.bg_Sprite.gameObject.SetActive(true);
			// Ranks 1 to 3 each get their own numbered background, and any lower rank uses the
			// shared list background.
			this.bg_Sprite.spriteName = ((info.rank > 3) ? "Friends_list_item_N" : ("Ranking_list_NO" + info.rank.ToString()));
		}
		// The player's own row below the top three shows the highlighted background instead.
		if (info.isSelf && info.rank > 3)
		{
			this.bg_Sprite.gameObject.SetActive(false);
			this.bgSelf_Sprite.gameObject.SetActive(true);
		}
		this.equipGrade_Sprite.spriteName = "SE_frame_" + info.equipQuality;
		this.equipType_Sprite.spriteName = "Icon_s_" + ((CommonDefine.Game)info.sportType).ToString();
		if (this.cup_Sprite != null && info.rank <= 3)
		{
			this.cup_Sprite.spriteName = "match_finish_cup_" + info.rank.ToString();
		}
		this.rankGrade_Sprite.spriteName = "Qualifying_" + rankLevel;
		this.name_Label.text = info.name;
		this.rankPoint_Label.text = info.score.ToString("N0");
		this.hofRankPoint_Label.text = info.score.ToString("N0");
		this.hofHighistScoreTitle_Label.text = GalleTec.Localization.GetString("Rank", "rank_tip_2");
		this.combination_Label.text = GalleTec.Localization.GetString("Rank", "combination");
		this.m_profileUrl = info.profileURL;
		// With no URL the placeholder sprite is shown, and the load flag is set so UpdateProfile
		// never requests a picture for this row.
		if (string.IsNullOrEmpty(this.m_profileUrl))
		{
			this.m_isLoadProfile = true;
			this.profile_Sprite.gameObject.SetActive(true);
		}
		this.m_country = info.country;
		if (info.rank <= 3)
		{
			this.char_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.characterID);
		}
		else
		{
			this.char_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(info.characterID);
		}
		this.char_Texture.gameObject.SetActive(true);
		// An equipment ID ending in zero is looked up as the next ID; e.g. 120 fetches the image
		// for 121.
		if (info.equipmentID % 10 == 0)
		{
			info.equipmentID++;
		}
		this.equip_Texture.mainTexture = EquipmentResources.Instance.GetImageTexture(info.equipmentID);
		this.equip_Texture.gameObject.SetActive(true);
		// Shows the points panel for the four regular types or the record panel for the two
		// hall-of-fame types.
		switch (type)
		{
		case RankingType.GlobalTop:
		case RankingType.Global:
		case RankingType.FriendTop:
		case RankingType.Friend:
			this.gloRanking_Obj.SetActive(true);
			this.hofRanking_Obj.SetActive(false);
			break;
		case RankingType.GlobalHof:
		case RankingType.FriendHof:
			this.gloRanking_Obj.SetActive(false);
			this.hofRanking_Obj.SetActive(true);
			break;
		}
	}

	private void Reset()
	{
		this.m_isLoadProfile = false;
		this.m_isLoadingFlag = false;
		this.m_profileUrl = string.Empty;
		this.m_country = string.Empty;
		this.profile_Sprite.gameObject.SetActive(false);
		this.profile_Texture.gameObject.SetActive(false);
		this.country_Texture.gameObject.SetActive(false);
		this.char_Texture.gameObject.SetActive(false);
		this.equip_Texture.gameObject.SetActive(false);
	}

	private void Update()
	{
		this.UpdateProfile();
	}

	private void UpdateProfile()
	{
		// The flag is set right after the request, so the next frame does not send the request
		// again.
		if (this.m_isVisiable && !this.m_isLoadProfile && this.IsLoadProfileTime && !string.IsNullOrEmpty(this.m_profileUrl))
		{
			string requestUrl = this.m_profileUrl;
			WWWManager.Instance.LoadWWWAsync(this.m_profileUrl, new WWWManager.CallbackLoadComplete(delegate(WWWManager.WWWObject wwwObject)
			{
				// A pooled slot may have been given a new row while this request was pending.
				if (requestUrl == this.m_profileUrl)
				{
					this.ProfileLoadComplete(wwwObject);
				}
			}));
			this.m_isLoadProfile = true;
		}
		// The asset bundle coroutine loads the flag into country_Texture, and the texture object
		// is shown only when that coroutine invokes its completion callback.
		if (this.m_isVisiable && !this.m_isLoadingFlag && this.IsLoadFlagTime && !string.IsNullOrEmpty(this.m_country))
		{
			this.m_isLoadingFlag = true;
			base.StartCoroutine(AssetBundleManager.Instance.LoadFlag(this.country_Texture, this.m_country, delegate
			{
				this.SetGameObject(this.country_Texture.gameObject, true);
			}));
		}
	}

	private void SetGameObject(GameObject obj, bool isOn)
	{
		obj.SetActive(isOn);
	}

	private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		// After a failed download the profile texture stays hidden, and there is no retry because
		// m_isLoadProfile stays set.
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			return;
		}
		this.profile_Texture.gameObject.SetActive(true);
		this.profile_Texture.mainTexture = wwwObject.Texture;
	}

	private void OnBecameVisible()
	{
		this.m_isVisiable = true;
		// The timestamp restarts on every reappearance, so a row that stays visible for less than
		// one second starts no downloads.
		this.m_fVisiableTime = TimeHelper.realtimeSinceStartup;
	}

	private void OnBecameInvisible()
	{
		this.m_isVisiable = false;
	}
}
