/*
 * Fills one tile of the hall-of-fame sport picker with the sport's icon, its localized name and
 * the profile pictures of the global top three for that sport. The id string must parse as an
 * integer, because it indexes both the sport name table and the per-sport hall-of-fame data.
 */
using UnityEngine;

public class LeaderboardSportSelect : MonoBehaviour
{
	public UITexture mSportKindTexture;

	public UILabel mSportKindLabel;

	public UISprite mNo1PlayerSprite;

	public UITexture mNo1PlayerTexture;

	public UISprite mNo2PlayerSprite;

	public UITexture mNo2PlayerTexture;

	public UISprite mNo3PlayerSprite;

	public UITexture mNo3PlayerTexture;

	public void SetSportKindTexture(string id)
	{
		CSApi.RankInfo[] array = new CSApi.RankInfo[0];
		CSApi.AllRankInfo allRankInfo = CSApi.Instance.GetAllRankInfo();
		string str = CommonDefine.s_sportname[int.Parse(id)];
		base.StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(this.mSportKindTexture, id, null));
		this.mSportKindLabel.text = GalleTec.Localization.GetString("Common", str);
		if (allRankInfo.hofRankInfo.ContainsKey(RankingType.GlobalHof))
		{
			array = allRankInfo.hofRankInfo[RankingType.GlobalHof][int.Parse(id)].rankInfo[RankingType.Top];
			// Only the first three entries are read, and each goes into a slot by its rank field
			// rather than its position, so an entry ranked outside 1 to 3 fills no slot.
			for (int i = 0; i < 3; i++)
			{
				if (i < array.Length)
				{
					if (array[i].rank == 1)
					{
						this.SetProfileTexture(this.mNo1PlayerTexture, array[i].profileURL, this.mNo1PlayerSprite);
					}
					else if (array[i].rank == 2)
					{
						this.SetProfileTexture(this.mNo2PlayerTexture, array[i].profileURL, this.mNo2PlayerSprite);
					}
					else if (array[i].rank == 3)
					{
						this.SetProfileTexture(this.mNo3PlayerTexture, array[i].profileURL, this.mNo3PlayerSprite);
					}
				}
			}
		}
	}

	private void SetProfileTexture(UITexture texture, string profilePath, UISprite sprite)
	{
		// An empty URL shows the placeholder sprite. A failed download changes nothing, so the
		// tile keeps whatever it showed before.
		if (!string.IsNullOrEmpty(profilePath))
		{
			WWWManager.Instance.LoadWWWAsync(profilePath, delegate(WWWManager.WWWObject wwwObject)
			{
				if (!WWWManager.IsSuccessWWWObject(wwwObject))
				{
					return;
				}
				texture.gameObject.SetActive(true);
				sprite.gameObject.SetActive(false);
				texture.mainTexture = wwwObject.Texture;
			});
		}
		else
		{
			texture.gameObject.SetActive(false);
			sprite.gameObject.SetActive(true);
		}
	}
}
