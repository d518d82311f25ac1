/*
 * Loads a note chart from an XML resource into PcmNote objects with spawn and judging thresholds
 * in bgaPcm units. Each FixedUpdate moves notes whose spawn point has passed from the pending list
 * to the active list and onto a free UI slot. Active notes either run past their end and count as
 * failures, or are graded when OnNoteTouch reports a touch on their slot. Fever clears active
 * notes and drops any that spawn meanwhile, and AddRecycleNotes queues the late chart notes again.
 * Note and CommandNote are separate judges that this manager does not use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using UnityEngine;

/// <summary>
/// Waits out fWaitTime, then raises eventNoteStart once and starts counting its lifetime. Past the
/// lifetime it goes inactive and raises eventNoteFail, and it raises it again on every later
/// Update, so callers must stop updating it.
/// </summary>
public class Note
{
	// Event
	public event System.Action<int> eventNoteFail;
	public event System.Action<int, float> eventNoteStart;

	// Property
	public bool active { get; set; }
	public int index { get { return m_iIndex; } }
	public float lifeTime { get { return m_info.fLifeTime; } }
	
	// Variable
	private int m_iIndex;
	private NoteData m_info;
	private bool m_bStart = false;
	private float m_fTime = 0f;

	public void Init(int iIndex, NoteData info)
	{
		active = true;

		m_iIndex = iIndex;
		m_info = info;
		m_fTime = 0.0f;

		m_bStart = false;
	}

	public void Update(float fDeltaTime)
	{
		if (!m_bStart)
		{
			m_info.fWaitTime -= fDeltaTime;
			if (0 >= m_info.fWaitTime)
			{
				m_bStart = true;
				if (eventNoteStart != null)
				{
					eventNoteStart(m_iIndex, m_info.fLifeTime);
				}
			}
		}
		else
		{
			m_fTime += fDeltaTime;

			if (m_fTime >= m_info.fLifeTime)
			{
				active = false;
				if (eventNoteFail != null)
				{
					eventNoteFail(m_iIndex);
				}
			}
		}
	}

	/// <summary>
	/// Grades against fSpawnTime plus elapsed lifetime, with checks in rising order: FAIL, EARLY,
	/// JUST, then LATE. A press judges only TAP notes. A release with a non-TAP type judges the
	/// note and fails on a type mismatch. Any other input returns TOTAL and leaves the note active.
	/// </summary>
	public FigureNoteManager.eNoteSuccessType OnTouch(bool isPress, FigureNoteManager.eNoteType noteType)
	{
		float fCurrTime = m_info.fSpawnTime + m_fTime;

		if (isPress)
		{
			if (m_info.noteType == FigureNoteManager.eNoteType.TAP)
			{
				active = false;

				if (m_info.fEarlyFailTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.FAIL;
				if (m_info.fEarlyTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.EARLY;
				if (m_info.fLateTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.JUST;
				return FigureNoteManager.eNoteSuccessType.LATE;
			}
		}
		else
		{
			if (noteType != FigureNoteManager.eNoteType.TAP)
			{
				active = false;

				if (m_info.noteType == noteType)
				{
					if (m_info.fEarlyFailTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.FAIL;
					if (m_info.fEarlyTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.EARLY;
					if (m_info.fLateTime > fCurrTime) return FigureNoteManager.eNoteSuccessType.JUST;
					return FigureNoteManager.eNoteSuccessType.LATE;
				}
				else
				{
					return FigureNoteManager.eNoteSuccessType.FAIL;
				}
			}
		}
		
		return FigureNoteManager.eNoteSuccessType.TOTAL;
	}
}

/// <summary>
/// Judges one command with no timing. A press passes only a TAP command, and a press on any other
/// command returns TOTAL and leaves it unjudged. A release passes a matching type and fails any
/// other. It counts as judged until Init arms it.
/// </summary>
public class CommandNote
{
    private FigureNoteManager.eNoteType m_noteType;
	private bool m_bCoin;
    public bool isJudged
    {
        get { return m_bJudged; }
        set { m_bJudged = value; }
    }
    private bool m_bJudged = true;
    public bool isCoin
	{
		get { return m_bCoin; }
		set { m_bCoin = value; }
	}

    public FigureNoteManager.eNoteType noteType { get { return m_noteType; } }
    public void Init(FigureNoteManager.eNoteType noteType, bool bCoin)
    {
        m_noteType = noteType;
        m_bJudged = false;
		m_bCoin = bCoin;
    }

    public FigureNoteManager.eNoteSuccessType OnTouch(FigureNoteManager.eNoteType noteType, bool isPressed)
    {
        if (isPressed)
        {
            if (m_noteType == FigureNoteManager.eNoteType.TAP)
            {
                m_bJudged = true;
                return FigureNoteManager.eNoteSuccessType.JUST;
            }
        }
        else
        {
            m_bJudged = true;
            if (noteType == m_noteType)
            {
                return FigureNoteManager.eNoteSuccessType.JUST;
            }
            else
            {
                return FigureNoteManager.eNoteSuccessType.FAIL;
            }
        }

        return FigureNoteManager.eNoteSuccessType.TOTAL;
    }
}

/// <summary>
/// LoadPcmNote fills the thresholds so that early-fail &lt; early &lt; just &lt; late &lt; end,
/// which the ordered checks in OnTouch rely on. bJust turns on once the early-fail point passes and
/// off at spawn, marking the note as a current target.
/// </summary>
public class PcmNote
{
	public event Action eventSpawn;
	public event Action eventFail;

	public FigureNoteManager.eNoteType    noteType;			// 노트 타입

	public int iJustPcm;				// 정답
	public int iEarlyFailPcm;			// 빠름 실패
	public int iEarlyPcm;				// 빠름
	public int iLatePcm;				// 늦음

	public int iEndTime;				// 끝남 Pcm
	public int iSpawnPcm;				// 생성 Pcm
	public int iDurationPcm;			// 지속 시간 Pcm
	public int iPos;					// 위치
	public bool bActive;               // 활성화
	public bool bRecycleNote;			// 리사이클 노트
	public bool bJust;					// 바로다음?
	public LuckySystem.LuckyType luckyType = LuckySystem.LuckyType.None;

	public bool SpawnCheck(int iCurBgaPcm)
	{
		// A note already past its end is never spawned and stays in the list.
		if (iEndTime <= iCurBgaPcm)
		{
			return false;
		}
		if (iSpawnPcm <= iCurBgaPcm)
		{
		    if (eventSpawn != null)
		    {
	            eventSpawn.Invoke();
		    }
			bJust = false;
		    return true;
		}

	    return false;
	}

	/// <summary>
	/// 진행
	/// </summary>
	/// <param name="iCurBgaPcm"></param>
	/// <returns></returns>
	public bool Update(int iCurBgaPcm)
	{
		if (iEndTime <= iCurBgaPcm)
		{
		    if (eventFail != null)
		    {
	            eventFail.Invoke();
		    }
			return false;
		}

		if (iEarlyFailPcm <= iCurBgaPcm)
		{
			bJust = true;
		}

	    return true;
	}

	/// <summary>
	/// For example, a just point of 100000 in normal mode grades EARLY_FAIL before 60310, EARLY
	/// before 93385, JUST before 106615, LATE before 119845, and FAIL after that.
	/// </summary>
	public FigureNoteManager.eNoteSuccessType OnTouch(int iCurBgaPcm)
	{
		if (iEarlyFailPcm > iCurBgaPcm) return FigureNoteManager.eNoteSuccessType.EARLY_FAIL;
		if (iEarlyPcm > iCurBgaPcm) return FigureNoteManager.eNoteSuccessType.EARLY;
		if (iLatePcm > iCurBgaPcm) return FigureNoteManager.eNoteSuccessType.JUST;
		if (iEndTime > iCurBgaPcm) return FigureNoteManager.eNoteSuccessType.LATE;
		return FigureNoteManager.eNoteSuccessType.FAIL;
	}
}

/// <summary>
/// FigureNoteManager
/// </summary>
public class FigureNoteManager : MonoBehaviour
{
	public enum eNoteSuccessType
	{
		EARLY_FAIL,
		EARLY,
		JUST,
		LATE,
		FAIL,

		TOTAL
	}

	public enum eNoteType
	{
		TAP,
		LONG,
		TOTAL,
		SLIDE_LEFT,
		SLIDE_RIGHT,
		SLIDE_UP,
		SLIDE_DOWN,
	}
	
	private static FigureNoteManager m_instance = null;

	public FigureUI figureUI;

	public LuckySystem luckySystem;

	private bool m_isPick = false;
	private Vector3 m_pressPos01;		// 누른 위치
	private Vector3 m_dragPos01;		// 드래그 위치
	private Vector3 m_feverDragPos;		// 피버 드래그위치
	private bool m_isChecking = false;
	private Note[] m_arrActiveNote;

	private NoteData m_feverNoteData;

	private NoteData m_stdBitNoteData;

	private bool m_isEasyNote;

	private List<PcmNote> m_noteList;
	/// <summary>
	/// Holds the late chart notes, as the same objects also held in m_noteList, so that
	/// AddRecycleNotes can queue them again.
	/// </summary>
	private List<PcmNote> m_recycleNoteList;
	private List<PcmNote> m_activeNoteList;

	private bool m_isNormalNote = false;

#region Getter
	public static FigureNoteManager Instance { get { return m_instance; } }
#endregion
#region Initialize

	/// <summary>
	/// With a step of 0.25 the note lives 0.3, with windows at 0, 0.1875 and 0.3. A press 0.2 into
	/// its life grades JUST, and one at 0.1 grades EARLY.
	/// </summary>
	private void CreateFeverNote()
	{
		float fTempBit = 0.25f;

		m_feverNoteData = new NoteData();
		m_feverNoteData.fLifeTime = fTempBit * 1.2f;
		m_feverNoteData.fSpawnTime = 0.0f;
		m_feverNoteData.fEndTime = m_feverNoteData.fSpawnTime + fTempBit * 1.2f;
		m_feverNoteData.fWaitTime = 0.0f;
		m_feverNoteData.fEarlyFailTime = m_feverNoteData.fSpawnTime + fTempBit * 0.0f;
		m_feverNoteData.fEarlyTime = m_feverNoteData.fSpawnTime + fTempBit * 0.75f;
		m_feverNoteData.fLateTime = m_feverNoteData.fSpawnTime + fTempBit * 1.2f;
		m_feverNoteData.iOrganic = 0;
		m_feverNoteData.isHidden = false;
	}
	/// <summary>
	/// Uses the same window shape, scaled so the lifetime is 0.923 - fRevTime. For example,
	/// fRevTime 0.023 gives a step of 0.75 and windows at 0, 0.5625 and 0.9. It reads
	/// m_feverNoteData, so CreateFeverNote must run first.
	/// </summary>
	private void CreateStdBitNote(float fRevTime)
	{
		float fTempBit = (0.923f - fRevTime) / 1.2f;

		m_stdBitNoteData = new NoteData();
		m_stdBitNoteData.fLifeTime = fTempBit * 1.2f;
		m_stdBitNoteData.fSpawnTime = 0.0f;
		m_stdBitNoteData.fEndTime = m_feverNoteData.fSpawnTime + fTempBit * 1.2f;
		m_stdBitNoteData.fWaitTime = 0.0f;
		m_stdBitNoteData.fEarlyFailTime = m_feverNoteData.fSpawnTime + fTempBit * 0.0f;
		m_stdBitNoteData.fEarlyTime = m_feverNoteData.fSpawnTime + fTempBit * 0.75f;
		m_stdBitNoteData.fLateTime = m_feverNoteData.fSpawnTime + fTempBit * 1.2f;
		m_stdBitNoteData.iOrganic = 0;
		m_stdBitNoteData.isHidden = false;
	}
#endregion

	/// <summary>
	/// 생성자
	/// </summary>
	void Awake()
	{
		m_instance = this;
		m_noteList = new List<PcmNote>();
		m_recycleNoteList = new List<PcmNote>();
		m_activeNoteList = new List<PcmNote>();
		m_isNormalNote = true;
	}

	void Start()
	{
		LoadPcmNote();		// 노트 정보 읽기
	}

	/// <summary>
	/// The hard chart is used only when the weekly best score is at least 100000 and a draw from 0
	/// to 9999 is at most 2000, which is 2001 chances in 10000. Otherwise the easy chart loads.
	/// </summary>
	public void LoadPcmNote()
	{
		string strNoteFileName = string.Empty;
		float totalScore = (float)AccountManager.Instance.GetSportWeeklyBestScore(CommonDefine.Game.Figure);
		m_isEasyNote = true;
		if (totalScore >= 100000f) {
			if (UnityEngine.Random.Range(0, 10000) <= 2000) {		// 20%확률로
				m_isEasyNote = false;			// 어려운 곡
			}
		}

		if (m_isEasyNote) {
			strNoteFileName = "Game/Figure/figure_note_easy";
		}
		else {
			strNoteFileName = "Game/Figure/figure_note_hard";
		}

		// XML 열기
		var asset = Resources.Load(strNoteFileName) as TextAsset;
		var stream = new MemoryStream(asset.bytes);
		var doc = new XmlDocument();
		doc.Load(stream);
		
		// 노트 읽기
		XmlNodeList xnList = doc.SelectNodes("root/note");
		int iJustTime = 6615;	// 정타
		int iNormalMissTime = 6615;
		// Item mode doubles the early and late margins, so JUST spans 13230 on either side of the
		// just point instead of 6615.
		if (FigureGameSystem.Instance.IsSportItemMode)
		{
			iJustTime = iJustTime * 2;
			iNormalMissTime = iNormalMissTime * 2;
		}
		
		// 최대범위 음표 아슬아슬하게 나오는 요곡.
		int iSafe2Note = 13230;

		// Difficulty moves the phase boundaries earlier. At level 0 they fall at just points of
		// 661500, 1323000 and 1984500.
		int iSpawnTimeType = (int)GameSportManager.Instance.GetDifficulty(CommonDefine.Game.Figure, GameData.Instance.CurrentSportLeague);
		int intervalNoteType1 = 15 - iSpawnTimeType;
		int intervalNoteType2 = 30 - iSpawnTimeType;
		int intervalNoteType3 = 45 - iSpawnTimeType;

		foreach (XmlNode node in xnList)
		{
			PcmNote note = new PcmNote();
			note.noteType = (FigureNoteManager.eNoteType)Convert.ToInt32(node.SelectSingleNode("notetype").InnerText);
			note.iJustPcm = (int)Convert.ToSingle(node.SelectSingleNode("just_pcm").InnerText);
			note.iPos = Convert.ToInt32(node.SelectSingleNode("pos").InnerText);
			note.iDurationPcm = Convert.ToInt32(node.SelectSingleNode("duration").InnerText);

			// Earlier phases spawn further ahead of the just point, by 79380, 66150, 52920 or
			// 39690. For example, a just point of 500000 at level 0 spawns at 420620.
			if (44100 * intervalNoteType1 > note.iJustPcm)
			{
				note.iSpawnPcm = note.iJustPcm - (39690 + iSafe2Note*3);
			}
			else if (44100 * intervalNoteType2 > note.iJustPcm)
			{
				note.iSpawnPcm = note.iJustPcm - (39690 + iSafe2Note*2);
			}
			else if (44100 * intervalNoteType3 > note.iJustPcm)
			{
				note.iSpawnPcm = note.iJustPcm - (39690 + iSafe2Note);
			}
			else
			{
				note.iSpawnPcm = note.iJustPcm - 39690;
			}
			// Every lead is at least 39690, so a note always spawns at or before its early-fail
			// point.
			note.iEarlyFailPcm = note.iJustPcm - 39690;
			note.iEarlyPcm = note.iJustPcm - iJustTime;
			note.iLatePcm = note.iJustPcm + iNormalMissTime;
			note.iEndTime = note.iJustPcm + 19845;
			note.bActive = false;
			// Just points past 2420790 mark the notes that AddRecycleNotes queues again.
			note.bRecycleNote = note.iJustPcm > (39690 + 699600 + 1681500);
			if (note.bRecycleNote)
			{
				m_recycleNoteList.Add(note);
			}

			m_noteList.Add(note);
		}
	}

	/// <summary>
	/// Touch input is read every frame, while spawning and expiry run in FixedUpdate; both happen
	/// only while the game system reports play.
	/// </summary>
	void Update()
	{
		if (!FigureGameSystem.Instance.IsPlaying) return;
		
		UpdatePick();

		if (FigureGameSystem.Instance.IsMaxFever)
		{
			UpdateFeverNote();
		}
	}

	void FixedUpdate()
	{
		if (!FigureGameSystem.Instance.IsPlaying) return;

		UpdateNote();
	}

	private void UpdateNote()
	{
		// On the easy chart, random slots are limited to 0-2 before time 15 and 0-5 before time
		// 30. Otherwise all slots 0-8 are used.
		int spawnRange = 9;
		if (m_isEasyNote)
		{
			if(15.0f > FigureGameSystem.Instance.CurrentTime)
			{
				spawnRange = 3;
			}
			else if (30.0f > FigureGameSystem.Instance.CurrentTime)
			{
				spawnRange = 6;
			}
		}

		// Each spawned note is removed from the list where it stands.
		for (int i = 0; i < m_noteList.Count; i++)
		{
			PcmNote note = m_noteList[i];
			if(note.SpawnCheck(FigureGameSystem.Instance.bgaPcm))
			{
				m_noteList.RemoveAt(i--);

				// During max fever the note is lost for good, since it has already left
				// m_noteList.
				if (FigureGameSystem.Instance.IsMaxFever)
				{
					continue;	// 노트 생성 안함
				}
				m_activeNoteList.Add(note);

				if(luckySystem.IsMakeLucky())
				{
					note.luckyType = luckySystem.MakeLuckyType;
				}
				else
				{
					note.luckyType = LuckySystem.LuckyType.None;
				}
				luckySystem.UpdateLuckyCount();

				// A position of -1 means random: up to 1000 picks are tried until the UI reports
				// the slot free. A fixed position is only rechecked. After the last try, the note
				// starts on that slot anyway.
				int iTest = 1000;
				bool isRandomPos = note.iPos == -1;
				do
				{
					if (isRandomPos)
					{
						note.iPos = UnityEngine.Random.Range(0, spawnRange);
					}
					if (--iTest == 0)
					{
						break;
					}
				} while (!figureUI.EnableNote(note.iPos));
				figureUI.StartNote(note.iPos, note.iSpawnPcm, note.iLatePcm, note.iEndTime);
			}
		}
		UpdateActiveNote();
	}

	private void UpdateActiveNote()
	{
		for (int i = 0; i < m_activeNoteList.Count; i++)
		{
			PcmNote note = m_activeNoteList[i];

			// The oldest note and any note inside its judging span are highlighted every step,
			// with their lucky type.
			if ((i == 0) || (note.bJust))
			{
				figureUI.FirstNote(note.iPos, note.luckyType);
			}

			// An expired note is removed where it stands, also behind a live one.
			if (!note.Update(FigureGameSystem.Instance.bgaPcm))
			{
				m_activeNoteList.RemoveAt(i--);
				figureUI.DisableNote(note.iPos);
				FigureGameSystem.Instance.OnNoteFail();
			}
		}
	}

	/// <summary>
	/// While the touch is held, each frame in which it moved more than 5 on either axis since the
	/// previous frame adds 10 fever skill points.
	/// </summary>
	private void UpdateFeverNote()
	{
		if (InputHelper.IsPress)
		{
			Vector3 v = InputHelper.TouchPos - m_feverDragPos;
			if (5.0f < Mathf.Abs(v.x) || 5.0f < Mathf.Abs(v.y))
			{
				FigureGameSystem.Instance.AddFeverSkillPoint(10);
			}

			m_feverDragPos = InputHelper.TouchPos;
		}
	}

	private void UpdatePick()
	{
		if (!m_isPick)
		{
			if (InputHelper.IsPressed)
			{
				StartPick();
			}
		}
		else if (m_isPick)
		{
			if (!InputHelper.IsPress)
			{
				StopPick();
			}
			else
			{
				m_dragPos01 = InputHelper.TouchPos01;
			}
		}
	}

    private void StartPick()
    {
        m_isPick = true;
        m_isChecking = true;
        m_pressPos01 = InputHelper.TouchPos01;
    }

    private void StopPick()
    {
        m_isPick = false;

        if (m_isChecking)
        {
        }
    }

	public void OnFever()
	{
		ClearNotes();
	}

	public void OnNormal()
	{
		StartCoroutine(ToNormalNote(0.3f));
	}

	/// <summary>
	/// Restores the normal-note flag that ClearNotes turned off, after the given delay in seconds.
	/// </summary>
	IEnumerator ToNormalNote(float fSec)
	{
		yield return new WaitForSeconds(fSec);
		
		m_isNormalNote = true;
	}

	/// <summary>
	/// Only active notes and their slots are cleared; pending notes stay queued.
	/// </summary>
	private void ClearNotes()
	{
		m_isNormalNote = false;
		figureUI.DisableNoteAll();
		m_activeNoteList.Clear();
	}

	public void PlayGame()
	{

	}

	public void OnEndGame()
	{
		ClearNotes();
	}

	/// <summary>
	/// 갈아치기 노트(보석) 적용
	/// </summary>
	public void AddRecycleNotes()
	{
		ClearNotes();
		
		foreach (var note in m_recycleNoteList)
		{
			m_noteList.Add(note);
		}

		if (!FigureGameSystem.Instance.IsMaxFever)
		{
			StartCoroutine(ToNormalNote(0.3f));
		}
	}

	/// <summary>
	/// 노트 터치 시 호출
	/// </summary>
	/// <param name="iIndex"></param>
	public void OnNoteTouch(int iIndex)
	{
		if (0 < m_activeNoteList.Count)
		{
			PcmNote firstNote = null;
			foreach (var note in m_activeNoteList)
			{
				if (note.iPos == iIndex)
				{
					firstNote = note;
				}
			}

			if (firstNote != null)
			{
				var result = firstNote.OnTouch(FigureGameSystem.Instance.bgaPcm);
				switch (result)
				{
					case eNoteSuccessType.EARLY_FAIL:
					case eNoteSuccessType.FAIL:
						figureUI.HitNote(firstNote.iPos, result);
						FigureGameSystem.Instance.OnNoteFail();
						break;
					case eNoteSuccessType.EARLY:
						figureUI.HitNote(firstNote.iPos, result);
						figureUI.PlayCameraFlash();
						FigureGameSystem.Instance.OnNoteSuccess(FigureDefine.SCORE_EARLY, false, firstNote.luckyType);
						break;
					case eNoteSuccessType.JUST:
						figureUI.HitNote(firstNote.iPos, result);
						figureUI.PlayCameraFlash();
						FigureGameSystem.Instance.OnNoteSuccess(FigureDefine.SCORE_JUST, true, firstNote.luckyType);
						break;
					case eNoteSuccessType.LATE:
						figureUI.HitNote(firstNote.iPos, result);
						figureUI.PlayCameraFlash();
						FigureGameSystem.Instance.OnNoteSuccess(FigureDefine.SCORE_LATE, false, firstNote.luckyType);
						break;
				}
				
				figureUI.DisableNote(firstNote.iPos);
				m_activeNoteList.Remove(firstNote);
			}
		}
	}
}
