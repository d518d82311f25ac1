/*
 * Lists rankings for the sport set by SetNextViewSport, with one slot per entry. OnIn rebuilds the
 * list and icon only when the requested sport differs from the last one built, so reopening for
 * the same sport keeps the existing slots. Slots are clones of a template placed under a grid and
 * tracked in m_slotObjects, so the next rebuild can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelSportRank : UIPopupPanel
{
    public UISprite spriteSport;
    public GameObject originalSlotObject;
    public UIGrid uiGrid;

	public UILabel list_Label;

    private List<GameObject> m_slotObjects = new List<GameObject>();
    /// <summary>
    /// Both fields start at None, so opening before SetNextViewSport builds nothing.
    /// </summary>
    private CommonDefine.Game m_nextGame = CommonDefine.Game.None;
    private CommonDefine.Game m_lastGame = CommonDefine.Game.None;

    protected override void OnIn(bool isFirstCall)
    {
        if (m_lastGame != m_nextGame)
        {
            MakeRankSlots();
            // Recorded after building, so a later opening with the same sport skips the rebuild.
            m_lastGame = m_nextGame;
            spriteSport.spriteName = SpriteNames.GetSportIcon(m_nextGame);
            spriteSport.MakePixelPerfect();
        }

		LanguageCheck();
    }

	/// <summary>
	/// 언어별 체크.
	/// </summary>
	private void LanguageCheck()
	{
		list_Label.text = GalleTec.Localization.GetString("SportMenu", "score_list");
	}

    public void SetNextViewSport(CommonDefine.Game game)
    {
        m_nextGame = game;
    }

    private void MakeRankSlots()
    {
        ClearRankSlots();

        // Ranks are numbered from 1 in the order RankManager returns them. The rank is passed to
        // the slot twice.
        int rankNum = 1;
        RankInfo[] rankInfos = RankManager.Instance.GetSportRanks(m_nextGame);
        foreach (RankInfo rankInfo in rankInfos)
        {
            MakeRankSlot(rankNum, rankInfo);
            ++rankNum;
        }

        uiGrid.Reposition();
    }

    private void MakeRankSlot(int rank, RankInfo info)
    {
        GameObject go = (GameObject)GameObject.Instantiate(originalSlotObject);
        // Local position, scale and rotation are copied from the template after parenting. Each
        // clone then sits under the grid with the template's local transform until Reposition
        // arranges it.
        go.transform.parent = uiGrid.transform;
        go.transform.localPosition = originalSlotObject.transform.localPosition;
        go.transform.localScale = originalSlotObject.transform.localScale;
        go.transform.localRotation = originalSlotObject.transform.localRotation;
        go.SetActive(true);

        SportRankSlot slot = go.GetComponent<SportRankSlot>();
        slot.PlayRankSlot(rank, info.name, rank, info.score, info.profileUrl, info.charID, info.isMe, info.country);

        m_slotObjects.Add(go);
    }

    private void ClearRankSlots()
    {
		// Pending web loads are stopped before the old slots are destroyed.
		WWWManager.Instance.StopAllLoadWWW();
        foreach (var obj in m_slotObjects)
        {
            DestroyImmediate(obj);
        }
        m_slotObjects.Clear();
    }
}
