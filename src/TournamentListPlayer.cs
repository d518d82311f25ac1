/*
 * Fills one row of a ranking list, either for a friendly player or for a tournament player with a
 * reward. Both setters follow the same steps. They set avatar, country and name, and format the
 * score with group separators. They build an equipment record for the current sport to drive the
 * equipment icon and color the row. Ranks 1 to 3 show as a sprite and any other rank as a number.
 */
using UnityEngine;

public class TournamentListPlayer : MonoBehaviour 
{
	public UISprite FrameBg_Sprite;

	public UILabel PlayerName_Label;
	public UILabel Score_Label;
	public UILabel RankNum_Label;
	public UISprite RankNum_Sprite;
	public UILabel RewardPoint_Label;

	public UISprite ChestKind_Sprite;
	public UITexture Char_Texture;
	public ChestEquipControl mEquipControl;
	
	public SimplePlayerControl mPlayerControl;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Unlike SetPlayer, this does not set the reward point label or the chest sprite.
	/// </summary>
	public void SetFriendlyPlayer(CSApi.FriendlyPlayerInfo minfo, int rank, int index)
	{
		mPlayerControl.SetPlayerInfo(minfo.ProfileURL, minfo.country, null);
		Char_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(minfo.avatar_id);
		
		PlayerName_Label.text = minfo.Name;
		Score_Label.text = minfo.Score.ToString("N0");

		// A fresh Equipment is filled with only quality, sport and sprite ID, and that is all the
		// equipment control is given here.
		CSApi.Equipment mequip = new CSApi.Equipment();
		mequip.quality = minfo.quality;
		mequip.sportType = (int)GameData.Instance.CurrentGame;
		mequip.spriteID = minfo.module_id;
		mEquipControl.SetEquipInfo(mequip);
		
		// The local account's row gets a highlight color. Other rows alternate two shades by index
		// parity, so indexes 0, 2 and 4 share the darker shade.
		if(minfo.UID != AccountManager.Instance.UID)
		{
			if(index % 2 == 0)
			{
				FrameBg_Sprite.color = new Color(0.85f, 0.89f, 0.92f);
			}
			else
			{
				FrameBg_Sprite.color = new Color(0.93f, 0.965f, 0.985f);
			}
		}
		else
		{
			FrameBg_Sprite.color = new Color(0.65f, 1f, 0.94f);
		}
		
		// Ranks 1 to 3 swap the number label for a rank sprite named by the rank. Any other value,
		// including 0 or a negative one, shows as text.
		if(rank == 1)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO1";
		}
		else if(rank == 2)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO2";
		}
		else if(rank == 3)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO3";
		}
		else
		{
			RankNum_Label.gameObject.SetActive(true);
			RankNum_Label.text = rank.ToString();
			RankNum_Sprite.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Same steps as SetFriendlyPlayer, plus the reward points and chest sprite from the gift info.
	/// The field names on the tournament record differ.
	/// </summary>
	public void SetPlayer(CSApi.TournamentPlayerInfo minfo, CSApi.TournamentGiftInfo mgiftinfo, int rank, int index)
	{
		mPlayerControl.SetPlayerInfo(minfo.profileURL, minfo.country, null);
		Char_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(minfo.charID);
		
		RewardPoint_Label.text = mgiftinfo.score.ToString();
		PlayerName_Label.text = minfo.name;
		Score_Label.text = minfo.score.ToString("N0");
		ChestKind_Sprite.spriteName = mgiftinfo.spriteID;
		
		
		CSApi.Equipment mequip = new CSApi.Equipment();
		mequip.quality = minfo.equip_quality;
		mequip.sportType = (int)GameData.Instance.CurrentGame;
		mequip.spriteID = minfo.equipID;
		mEquipControl.SetEquipInfo(mequip);
		
		if(minfo.uid != AccountManager.Instance.UID)
		{
			if(index % 2 == 0)
			{
				FrameBg_Sprite.color = new Color(0.85f, 0.89f, 0.92f);
			}
			else
			{
				FrameBg_Sprite.color = new Color(0.93f, 0.965f, 0.985f);
			}
		}
		else
		{
			FrameBg_Sprite.color = new Color(0.65f, 1f, 0.94f);
		}

		if(rank == 1)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO1";
		}
		else if(rank == 2)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO2";
		}
		else if(rank == 3)
		{
			RankNum_Label.gameObject.SetActive(false);
			RankNum_Sprite.gameObject.SetActive(true);
			RankNum_Sprite.spriteName = "match_zipper_NO3";
		}
		else
		{
			RankNum_Label.gameObject.SetActive(true);
			RankNum_Label.text = rank.ToString();
			RankNum_Sprite.gameObject.SetActive(false);
		}
	}
}
