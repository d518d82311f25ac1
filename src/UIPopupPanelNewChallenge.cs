/*
 * Shows a count of incoming challenges fetched from the server and hands a button press to a
 * handler the caller supplies. When the panel opens uninitialized, it hides itself and requests
 * the list. The callback marks the panel initialized, opens it, rebuilds ChallengeManager's
 * received-challenge list from the response, and writes the count label. Closing clears the flag,
 * so every later open fetches again. If SetGoChallengeAdminFunc was never called, the button only
 * closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelNewChallenge : UIPopupPanel
{
	// Game Object
	public GameObject btnGo;

	// UI
	public UILabel labelChallengeNum;

	// var
	private bool m_isInit = false;

	// Function
	public delegate void OnGoChallengeaAdmin();
	private OnGoChallengeaAdmin m_OnGoAdmin = null;

	void Awake ()
	{
		UIEventListener.Get(btnGo).onClick += OnClickFunc;
	}

	protected override void OnIn(bool isFirstCall)
	{
		// The panel stays hidden until the request succeeds; on failure the callback returns early
		// and the panel remains inactive.
		if(!m_isInit)
		{
			// 비활성화 시킨다.
			SetActive(false);

			ReceiveChallengeList();
		}
	}
		
	protected override void OnOut()
	{
		m_isInit = false;
	}

	public void SetGoChallengeAdminFunc(OnGoChallengeaAdmin onGoAdmin)
	{
		m_OnGoAdmin = onGoAdmin;
	}
		
	public void ReceiveChallengeList()
	{
		CSApi.Instance.ReceiveChallengeList(ReceiveChallengeListCallback);
	}

	public void ReceiveChallengeListCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(!isSuccess)
		{
			return;
		}
			
		if(!m_isInit)
		{
			// The flag is set before In() so that, if In() reaches OnIn again, no second request
			// is sent.
			m_isInit = true;

			In();
		}
			
		// 리셋
		ChallengeManager.Instance.AllRemoveReceiveChallengeInfo();

		var json = Json.Deserialize(responseData) as Dictionary<string, object>;

		// 받은 챌린지 카운트
		int receiveChallengeCnt = 0;

		// If the list key is absent, no entries are added and 0 is passed on as the real count;
		// with three entries the loop adds three and passes 3.
		if(json.ContainsKey("x22"))
		{
			var listObjects = json["x22"] as List<object>;
			foreach(var obj in listObjects)
			{
				var result = obj as Dictionary<string, object>;

				int sender	 	= System.Convert.ToInt32(result["b65"]);		// 보낸사람
				string senderName = System.Convert.ToString(result["a54"]);		// 보낸사람 닉네임
				CommonDefine.Game gameType	= (CommonDefine.Game)System.Convert.ToInt32(result["a39"]);		// 게임종류
				int grade 		= System.Convert.ToInt32(result["b58"]);		// 등급
				int amount 		= System.Convert.ToInt32(result["b59"]);		// 보상수량
				int characterId	= System.Convert.ToInt32(result["b60"]);		// 캐릭터index
				int score	= System.Convert.ToInt32(result["a59"]);			// 소지돈 목표

				// 챌린지 정보 갱신
				ChallengeManager.Instance.AddReceiveChallengeInfo(sender, senderName, gameType, grade, amount, (int)characterId, score);
				// 의뢰 카운트 올림
				receiveChallengeCnt++;
			}
		}

		// 실제 의뢰가 온 개수를 넘겨준다.
		ChallengeManager.Instance.SetRealReceiveChallengeCnt(receiveChallengeCnt);

		UpdateChallengeInfo();
	}
		
	private void UpdateChallengeInfo()
	{
		labelChallengeNum.text = GalleTec.Localization.GetString ("Original", "Challenge_NewChallenge", ChallengeManager.Instance.ReceiveChallengeInfoCnt);
	}

	// 버튼 클릭
	private void OnClickFunc(GameObject go)
	{
		if(go == btnGo)
		{
			if(m_OnGoAdmin != null)
			{
				m_OnGoAdmin ();
			}

			// The handler runs before the panel closes.
			Out ();
		}
	}
}
