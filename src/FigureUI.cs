/*
 * Links the in-game HUD to FigureGameSystem: each frame it sends any score gain to the score meter
 * and the max-fever state to the fever guide. It owns nine hit positions found by name in Awake,
 * and the note methods take an index into that list, so index i is the HitPos under FigureNote i.
 * A hit also shows the touch result, and a coroutine fades a white camera flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FigureUI : MonoBehaviour {

    public FigureUIScoreMeter uiIngameScoreMeter;
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;
    public UIIngameFeverGuide uiIngameFeverGuide;

    public GameObject goMiss;
    public FigureTouchResult touchResult;

    public UISprite uiCameraFlash;

    List<FigureUIHitPos> m_uiFigureUIHitPosList = null;
    float m_currScore = 0;


    // Use this for initialization
    void Awake () {

        m_uiFigureUIHitPosList = new List<FigureUIHitPos>();


        string strHitPos = string.Empty;
        GameObject goHitPosEntry = null;
        Transform traHitPosEntry = null;
        // Each of FigureNote0 to FigureNote8 must exist with a HitPos child, or the lookup throws.
        // Each one is hidden and deactivated until EnableNote.
        for (int i = 0; i < 9; ++i)
        {
            strHitPos = "FigureNote" + i.ToString();
            goHitPosEntry = GameObject.Find(strHitPos);
            traHitPosEntry = goHitPosEntry.transform.Find("HitPos");
            m_uiFigureUIHitPosList.Add(traHitPosEntry.GetComponent<FigureUIHitPos>());
            traHitPosEntry.gameObject.SendMessage("Hide");
            traHitPosEntry.gameObject.SetActive(false);
        }
	}
    void Start()
    {
        m_currScore = 0;
    }

    // Update is called once per frame
    void Update () {
        // Only an increase is sent, as the gain since the last frame: a score of 100 followed by
        // 130 plays 30. m_currScore is resynced every frame, so a drop is simply absorbed.
        if (m_currScore < FigureGameSystem.Instance.Score)
        {
            int score = (int)(FigureGameSystem.Instance.Score - m_currScore);
            uiIngameScoreMeter.Play(score, 0, FigureGameSystem.Instance.CurrentFever, FigureGameSystem.Instance.LastLuckyType);
        }

        uiIngameFeverGuide.Play(FigureGameSystem.Instance.IsMaxFever);
        m_currScore = FigureGameSystem.Instance.Score;
    }

    public void PlayItem(CommonDefine.ItemType itemType)
    {
        uiIngameTournament.PlayItem(itemType);
        uiIngameChallenge.PlayItem(itemType);
    }

    public void PlayMiss()
    {
        if (false == goMiss.activeInHierarchy)
        {
            goMiss.SetActive(true);
        }
       
        goMiss.GetComponent<Animation>().Play();
    }

    public void Init()
    {
        // Resyncing here keeps the next Update from showing the whole existing score as one gain.
        m_currScore = FigureGameSystem.Instance.Score;
    }

    public bool EnableNote(int iIndex)
    {
        // A slot whose note is still running is left unchanged and reported with false.
        if(true == m_uiFigureUIHitPosList[iIndex].isPlay)
        {
            return false;
        }
        m_uiFigureUIHitPosList[iIndex].gameObject.SetActive(true);

        m_uiFigureUIHitPosList[iIndex].Init(iIndex);

        return true;
    }

    public void DisableNote(int iIndex)
    {
        m_uiFigureUIHitPosList[iIndex].Stop();
        m_uiFigureUIHitPosList[iIndex].gameObject.SetActive(false);
    }

    public void DisableNoteAll()
    {
        for(int i = 0; i < m_uiFigureUIHitPosList.Count; ++i)
        {
            m_uiFigureUIHitPosList[i].Stop();
            m_uiFigureUIHitPosList[i].gameObject.SetActive(false);
        }
    }

    public void StartNote(int iIndex, int iSpawnPcm, int iJustPcm, int iJustEndPcm)
    {
        m_uiFigureUIHitPosList[iIndex].StartNote(iSpawnPcm, iJustPcm, iJustEndPcm);
    }

    public void HitNote(int iIndex, FigureNoteManager.eNoteSuccessType touchType)
    {
        m_uiFigureUIHitPosList[iIndex].Hit();
        // The result object is activated first so its animation can play.
        if (false == touchResult.gameObject.activeInHierarchy)
        {
            touchResult.gameObject.SetActive(true);
        }

        touchResult.TouchSuccess(touchType);
    }

    public void PlayCameraFlash()
    {
        StartCoroutine(CameraFlash(0.3f));
    }

    public void PlayBitAnimation()
    {
        for(int i = 0; i < m_uiFigureUIHitPosList.Count; ++i)
        {
            if(true == m_uiFigureUIHitPosList[i].isPlay)
            {
                m_uiFigureUIHitPosList[i].PlayBitAnimation();
            }
        }
    }

    public void FirstNote(int iIndex, LuckySystem.LuckyType luckyType)
    {
        m_uiFigureUIHitPosList[iIndex].SetFirst(luckyType);
    }

    System.Collections.IEnumerator CameraFlash(float fSec)
    {
        float fOrgSec = fSec;
        // Alpha falls linearly from 0.75 to 0 over fSec. With 0.3 seconds, alpha is 0.375 when
        // 0.15 seconds remain. After the loop alpha is set to 0 so no faint flash is left.
        float fAlpha = 0.75f;

        Color col = Color.white;
        col.a = fAlpha;

        while (true)
        {
            fSec -= Time.deltaTime;
            if (0.0f >= fSec)
            {
                break;
            }

            col.a = (fSec / fOrgSec) * fAlpha;
            uiCameraFlash.color = col;
            yield return new WaitForEndOfFrame();
        }

        col.a = 0.0f;
        uiCameraFlash.color = col;
        
        
    }

    public void ShowNote(int iIndex, bool isShow)
    {
        m_uiFigureUIHitPosList[iIndex].OnShow(isShow);
    }

}
