/*
 * Shows the reward popup for a finishing rank. SetRewardInfo picks the icon and texts from the
 * rank, shows the chest and rank-point rows the gift carries, and disables the background button's
 * collider. SetColider turns the collider back on. A click on the background then closes the
 * popup, refreshes the lobby chest and disables the collider again.
 */
using UnityEngine;

public class TournamentRewardControl : MonoBehaviour 
{
	public GameObject BlackBack_btn;
	
	
	public UISprite Winner_Sprite;
	public UILabel WinRank_Label;
	public UISprite TopIcon_Sprite;
	public UILabel TopTitle_Label;
	
	
	public GameObject ChestReward_obj;
	public UISprite ChestKind_Sprite;
	public UILabel ChestKind_Label;
	
	public GameObject RankPointReward_obj;
	public UILabel RankTitle_Label;
	public UILabel RankPoint_Label;

	public UIGrid mGrid;
	
	public bool isSet;
	
	void Start () 
	{
		UIEventListener.Get(BlackBack_btn).onClick += OnClickFunction;
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Both reward rows are hidden first, so a reused popup keeps none from a prior call. The grid
	/// is repositioned last to lay out only the rows left active.
	/// </summary>
	public void SetRewardInfo(int index, CSApi.TournamentGiftInfo mgiftinfo)
	{
		Vector3 pot = WinRank_Label.gameObject.transform.localPosition;
		
		BlackBack_btn.GetComponent<BoxCollider>().enabled = false;
		
		// Ranks above 4 drop the winner sprite and raise the rank text to y -210. Ranks up to 4
		// keep the sprite, with the text at y -240.
		if(index > 4)
		{
			Winner_Sprite.gameObject.SetActive(false);
			WinRank_Label.gameObject.transform.localPosition = new Vector3(pot.x, -210, pot.z);
		}
		else
		{
			Winner_Sprite.gameObject.SetActive(true);
			WinRank_Label.gameObject.transform.localPosition = new Vector3(pot.x, -240, pot.z);
		}
		
		switch(index)
		{
			// Ranks 1 to 3 get the cup sprites match_finish_cup_1 to match_finish_cup_3. Every
			// other rank, including 4, gets the supply icon.
			case 1: case 2: case 3:
				TopIcon_Sprite.spriteName = "match_finish_cup_" + index;
				break;
			
			default:
				TopIcon_Sprite.spriteName = "match_finish_supply";
				break;
		}
		
		WinRank_Label.text = GalleTec.Localization.GetString("GameMode","receive_desc_1") + "\n" + GalleTec.Localization.GetString("GameMode","receive_desc_2", index);
		TopTitle_Label.text = GalleTec.Localization.GetString("GameMode","reward_title_1", index);
		
		ChestReward_obj.SetActive(false);
		RankPointReward_obj.SetActive(false);
		
		if(string.IsNullOrEmpty( mgiftinfo.id )== false)
		{
			ChestReward_obj.SetActive(true);
			ChestKind_Label.text = GalleTec.Localization.GetString("Box", mgiftinfo.name, GalleTec.Localization.GetString("Common", "box_level_"+mgiftinfo.grade) );
			ChestKind_Sprite.spriteName = mgiftinfo.spriteID;
		}
		
		if(mgiftinfo.score > 0)
		{
			RankPointReward_obj.SetActive(true);
			RankTitle_Label.text = GalleTec.Localization.GetString("GameMode","reward_title_2");
			RankPoint_Label.text = "+"+ mgiftinfo.score;
		}
		
		mGrid.Reposition();
	}
	
	void SetColider()
	{
		BlackBack_btn.GetComponent<BoxCollider>().enabled = true;
	}
	
	void OnClickFunction(GameObject mbtn)
	{
		if(BlackBack_btn == mbtn)
		{
			GamePanelManager.Instance.ClosePopup(MainLobby.Instance.PopTournamentResult);
			
			MainLobby.Instance.Chest_Lobby.RefreshChest();
			
			BlackBack_btn.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
}
