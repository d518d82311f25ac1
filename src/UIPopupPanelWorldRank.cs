/*
 * Rebuilds the slot list each time the panel opens. OnIn picks the sport, or All for the general
 * ranking, sets its icon and asks RankManager for that ranking. MakeRankSlots then destroys the
 * previous slots and clones the template slot under the grid once per entry, filling each clone
 * with that player's data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// World ranking of one sport (Specific) or of all sports together (General), from the ranking
/// RankManager holds. Set the sport and the query type before opening.
/// </summary>
public class UIPopupPanelWorldRank : UIPopupPanel
{
	public UISprite spriteSport;
	public GameObject originalSlotObject;
	public UIGrid uiGrid;

	private List<GameObject> m_slotObjects = new List<GameObject>();
	private CommonDefine.Game m_game = CommonDefine.Game.None;
	private CheerySportsCommon.eSportsRankingType m_queryType = CheerySportsCommon.eSportsRankingType.eSportsRankingType_General;

	public void SetGameType(CommonDefine.Game game)
	{
		m_game = game;
	}

	public void SetQueryType(CheerySportsCommon.eSportsRankingType queryType)
	{
		m_queryType = queryType;
	}

	protected override void OnIn(bool isFirstCall)
	{
		bool isSpecific = m_queryType == CheerySportsCommon.eSportsRankingType.eSportsRankingType_Specific;
		// m_game is used only for the Specific query; any other query type shows All.
		CommonDefine.Game game = isSpecific ? m_game : CommonDefine.Game.All;

		spriteSport.spriteName = SpriteNames.GetSportIcon(game);
		spriteSport.MakePixelPerfect();

		MakeRankSlots(RankManager.Instance.GetGlobalRankingInfo((int)game));
	}

	private void MakeRankSlots(RankingInfo[] infos)
	{
		// Old slots are destroyed first so reopening the panel does not append to the previous
		// list.
		foreach (GameObject go in m_slotObjects)
		{
			GameObject.Destroy(go);
		}
		m_slotObjects.Clear();

		for (int i = 0; i < infos.Length; i++)
		{
			GameObject go = (GameObject)GameObject.Instantiate(originalSlotObject);
			go.transform.parent = uiGrid.transform;
			// Copies the template's local transform after reparenting; the Reposition call at the
			// end then lays the grid out.
			go.transform.localPosition = originalSlotObject.transform.localPosition;
			go.transform.localScale = originalSlotObject.transform.localScale;
			go.transform.localRotation = originalSlotObject.transform.localRotation;
			go.SetActive(true);

			PlayerInfo player = RankManager.Instance.GetPlayerInfo(infos[i].index);
			SportRankSlot slot = go.GetComponent<SportRankSlot>();
			// The first argument is the list position i + 1, given apart from the rank stored in
			// the info.
			slot.PlayRankSlot(i + 1, player.name, infos[i].rank, infos[i].score, player.profileURL, -1, infos[i].isMyself, player.languageCode);

			m_slotObjects.Add(go);
		}

		uiGrid.Reposition();
	}
}
