/*
 * Shows friends' scores from last week as a ranked list: on first entry the panel hides itself and
 * requests the scores, then the callback reopens it, sorts the entries, spawns one pooled slot per
 * friend under the grid and repositions it. Slots are returned to the pool when the panel goes
 * out, and a failed request closes the panel instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MiniJSON;

public class UIPopupPanelLastWeekRank : UIPopupPanel
{
	class LastWeekRankInfo
	{
		public LastWeekRankInfo(string _uid, int _characterId, int _lastWBScore, bool _isMe)
		{
			uid				= _uid;
			characterId		= _characterId;
			lastWBScore		= _lastWBScore;
			isMe			= _isMe;
		}

		public string		uid;
		public int			characterId;
		public int			lastWBScore;
		public bool			isMe;
	};

	public GameObject	lastWeekRankOrginalObject;
	public UIGrid		uiGrid;

	public UILabel		title_Label;
	public UILabel		reward_Label;
	public UILabel		des_Label;

	List<GameObject>	m_listObject	= new List<GameObject>();

	override protected void OnIn(bool isFirstCall)
	{
		// Only the first entry requests data; the panel stays hidden until the reply arrives and
		// calls In or Out.
		if( isFirstCall )
		{
			SetActive(false);

			LanguageCheck();

			CSApi.Instance.FriendsLastWBScore(FriendManager.Instance.GetGameFriendUIDs(), FriendsLastWbScoreCallback);
		}
	}

	void LanguageCheck()
	{
		title_Label.text				= GalleTec.Localization.GetString("Result", "tournament_title");
		reward_Label.text				= GalleTec.Localization.GetString("Result", "tournament_reward");
		des_Label.text				= GalleTec.Localization.GetString("Result", "tournament_des");
	}

	override protected void OnOut()
	{
		foreach(GameObject obj in m_listObject)
		{
			PoolManager.Instance.Despawn("LastWeekRank", obj);
		}
	}

	public void FriendsLastWbScoreCallback(bool isSuccess, int errorCode, string responseData)
	{
		if( !isSuccess )
		{
			Out();
			return;
		}

		In();

		List<LastWeekRankInfo> list = new List<LastWeekRankInfo>();

		Dictionary<string, object> dicRes			= (Dictionary<string, object>)Json.Deserialize(responseData);
		
		// A reply without the friend list still opens the panel and marks the rank as viewed, just
		// with no rows.
		if(dicRes.ContainsKey("x02"))
		{
			List<object> dic_Friends				= (List<object>)dicRes["x02"];
			foreach(object obj in dic_Friends)
			{
				var content = (Dictionary<string, object>)obj;
				string uid				= Convert.ToString(content["UID"]);
				int characterId			= Convert.ToInt32(content["a40"]);
				int lastWBScore			= Convert.ToInt32(content["a14"]);
				bool isMe				= uid == AccountManager.Instance.UID;
				list.Add(new LastWeekRankInfo(uid, characterId, lastWBScore, isMe));
			}
		}
		
		list.Sort(CompareRankInfo);

		// Ranks start at 1 and follow the sorted order, so tied scores still get distinct
		// consecutive ranks.
		int i = 1;
		foreach(LastWeekRankInfo info in list)
		{
			MakeLastWeekRankSlot(info.uid, info.characterId, info.lastWBScore, i);
			i++;
		}
		
		uiGrid.Reposition();

		AccountManager.Instance.SetViewLastWeekRank(false);
	}

	void MakeLastWeekRankSlot(string uid, int characterId, int lastWBScore, int Rank)
	{
		// Each slot copies the template's local position, scale and rotation after being parented
		// under the grid, so pooled objects reused from elsewhere match the template before the
		// grid lays them out.
		GameObject obj							= PoolManager.Instance.Spawn("LastWeekRank", lastWeekRankOrginalObject);
		obj.transform.parent					= uiGrid.transform;
		obj.transform.localPosition				= lastWeekRankOrginalObject.transform.localPosition;
		obj.transform.localScale				= lastWeekRankOrginalObject.transform.localScale;
		obj.transform.localRotation				= lastWeekRankOrginalObject.transform.localRotation;

		LastWeekRankSlot lastWeekRankSlot		= obj.GetComponent<LastWeekRankSlot>();
		lastWeekRankSlot.Play(uid, characterId, lastWBScore, Rank);

		// Five-digit zero padding keeps name order equal to rank order, for example 00002 sorting
		// before 00010, where unpadded names would put 10 before 2.
		obj.name								= string.Format("{0:00000}", Rank); //tricky 문자열 정렬을 위해
		obj.SetActive(true);

		m_listObject.Add(obj);
	}
	
	/// <summary>
	/// Orders scores from highest to lowest; on equal scores the current player's entry comes
	/// first, and ties between two other friends keep no defined order.
	/// </summary>
	int CompareRankInfo(LastWeekRankInfo a, LastWeekRankInfo b)
	{
		int nCompare		= b.lastWBScore-a.lastWBScore;
		if( nCompare == 0 && a.isMe == true && b.isMe == false )
			nCompare	= -1;
		if( nCompare == 0 && a.isMe == false && b.isMe == true )
			nCompare	= 1;
		
		return nCompare;
	}
}
