/*
 * Shows the end-of-tournament results popup: podium heads for ranks 1 to 3, a pooled row for each
 * player, and the local player's reward. Opening may first mark tutorials 400 and 500 as complete.
 * OnIn then requests the grade change, fills the rows, finds the local player's rank and gift, and
 * checks mission toasts against that rank. The reward button or Escape shows the reward overlay
 * when there is a gift, and closes the popup otherwise. OnOut finishes the tournament with the
 * server, returns home, and may show the grade-up popup or a loss tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopPanel_TournamentResult : GamePanel
{
    public static List<GameObject> m_slotObjects = new List<GameObject>();
    public GameObject Endtournament_obj;
    public GameObject Reward_Btn;
    public UILabel RewardTitle_Label;
    public UILabel EndTournamet_Label;

    /// <summary>
    /// Heads for ranks 1, 2 and 3, in that order; a rank that no player holds leaves its head
    /// unchanged.
    /// </summary>
    public SimplePlayerControl[] NumberHead = new SimplePlayerControl[3];
    public GameObject No1Head_obj;
    public GameObject No2Head_obj;
    public GameObject No3Head_obj;

    public UILabel TopTitle_Label;
    public UILabel TitleRank_Label;
    public UILabel TitleReward_Label;
    public UILabel TitlePlayerInfo_Label;
    public UILabel TitleScore_Label;

    public GameObject player_obj;
    public UIGrid PlayerList_Grid;
    public GameObject TournamentReward_obj;
    public PopPanel_GradeUpShow mPopGradeUpShow;
    public UIPlaySound msound;
    /// <summary>
    /// Set from the grade response and read in OnOut. If the response has not arrived by then, the
    /// earlier value (false at first) is used.
    /// </summary>
    public bool isGradeUp;
    /// <summary>
    /// Set by SetResultData when the local uid is found and otherwise left at its earlier value, -1
    /// at first. The value -1 skips both the loss tip and the first-place mission toasts.
    /// </summary>
    public int mRank = -1;


    public override void In(UnityEngine.Events.UnityAction action)
    {
        InitialText();

        // Until tutorial 400 is complete, the panel opens only after tutorials 400 and 500 are
        // both completed.
        if (!MainLobby.Instance.HasCompleteTutorial(400))
        {
            MainLobby.Instance.CompleteTutorial(
                new string[] { "400", "500" }
                , () => base.In(action)
            );
        }
        else
        {
            base.In(action);
        }
    }

    protected override void OnIn()
    {
        // Asynchronous; isGradeUp changes whenever the reply comes.
        CSApi.Instance.TournamentGrade(OnUpdateTournamentGrade);
        PlayStart();
        // SetResultData must run before CheckMissionToast, which reads mRank.
        SetResultData();

        // Re-enabled on each opening because a click or Escape disables it.
        Reward_Btn.GetComponent<BoxCollider>().enabled = true;
        CheckMissionToast();
    }

    public void OnUpdateTournamentGrade(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            isGradeUp = CSApi.Instance.GetTournamentGradeInfo().hasRankedUp;
        }
    }

    protected override void OnOut()
    {
        MainLobby.Instance.RightLobby.CheckInfo();
        ClearPlayerSlots();
        // The grade-up popup is skipped at level 1 even when hasRankedUp is true.
        if (isGradeUp && AccountManager.Instance.TournamentLevel > 1)
        { 
            GamePanelManager.Instance.PlayPopup(mPopGradeUpShow);
        }

        CSApi.Instance.TournamentFinish();
        MainLobby.Instance.ShowHome();

        // Ranks 6 and below show the loss tip; rank 5 does not.
        if (mRank > 5)
            MainLobby.Instance.ShowLoseTip();

        foreach (SimplePlayerControl mSimplePlayerControl in NumberHead)
        {
            mSimplePlayerControl.PlayerHead_Texture.mainTexture = null;
        }
        Resources.UnloadUnusedAssets();
    }

    void Start()
    {
        UIEventListener.Get(Reward_Btn).onClick += this.OnClickFunction;
    }

    void Update()
    {
        // Acts only when this is the top popup. With a gift (a non-empty id or a non-zero score),
        // the first Escape shows the reward overlay and the next one closes the panel; without a
        // gift, Escape closes at once.
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this)
        {
            if (mGiftInfo != null)
            {
                if (!string.IsNullOrEmpty(mGiftInfo.id) || mGiftInfo.score != 0)
                {
                    if (TournamentReward_obj.activeSelf)
                    {
                        EndThisPanel();
                    }
                    else
                    {
                        TournamentReward_obj.SetActive(true);
                        TournamentReward_obj.GetComponent<TournamentRewardControl>().SetRewardInfo(mRank, mGiftInfo);
                        TournamentReward_obj.GetComponent<Animation>().Play("tournamentrewardshow");
                        MainLobby.Instance.Chest_Lobby.RefreshChest();
                    }
                }
                else
                {
                    EndThisPanel();
                }
            }
            else
            {
                EndThisPanel();
            }
            Reward_Btn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void SetResultData()
    {
        CSApi.TournamentInfo TInfo = CSApi.Instance.GetTournamentInfo();
        int PlayCount = TInfo.playerInfos.Length;
        for (int i = 0; i < PlayCount; i++)
        {
            if (TInfo.playerInfos[i].rank == 1)
            {
                NumberHead[0].SetPlayerInfo(TInfo.playerInfos[i].profileURL, null, null);
            }
            if (TInfo.playerInfos[i].rank == 2)
            {
                NumberHead[1].SetPlayerInfo(TInfo.playerInfos[i].profileURL, null, null);
            }
            if (TInfo.playerInfos[i].rank == 3)
            {
                NumberHead[2].SetPlayerInfo(TInfo.playerInfos[i].profileURL, null, null);
            }

            // Every player gets a row, including the top three.
            MakeTournamentSlot(TInfo.playerInfos[i], TInfo.giftInfos[i], TInfo.playerInfos[i].rank, i);

            // The local player's row supplies mRank and mGiftInfo. Without a match, mGiftInfo can
            // stay null, and the reward button then just closes the panel.
            if (TInfo.playerInfos[i].uid == AccountManager.Instance.UID)
            {
                mRank = TInfo.playerInfos[i].rank;
                mGiftInfo = TInfo.giftInfos[i];
            }
        }
        PlayerList_Grid.Reposition();
    }

    void InitialText()
    {
        RewardTitle_Label.text = GalleTec.Localization.GetString("GameMode", "btn_receive");
        EndTournamet_Label.text = GalleTec.Localization.GetString("GameMode", "integral_over_desc");
        TopTitle_Label.text = GalleTec.Localization.GetString("GameMode", "integral_over");
        TitleRank_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_1");
        TitleReward_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_2");
        TitlePlayerInfo_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_3");
        TitleScore_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_4");
    }

    public void PlayStart()
    {
        PlayAnimation("tournamentresultstart", null);
        msound.Play();
    }

    public void OnClickFunction(GameObject btn)
    {
        if (btn == Reward_Btn)
        {
            if (mGiftInfo != null)
            {
                // A non-empty id or a positive score counts as a reward; showing it also refreshes
                // the lobby chest.
                if (!string.IsNullOrEmpty(mGiftInfo.id) || mGiftInfo.score > 0)
                {
                    TournamentReward_obj.SetActive(true);
                    TournamentReward_obj.GetComponent<TournamentRewardControl>().SetRewardInfo(mRank, mGiftInfo);
                    TournamentReward_obj.GetComponent<Animation>().Play("tournamentrewardshow");
                    MainLobby.Instance.Chest_Lobby.RefreshChest();
                }
                else
                {
                    EndThisPanel();
                }
            }
            else
            {
                EndThisPanel();
            }
            // Disabled after one click so the overlay cannot be triggered twice; OnIn enables it
            // again.
            Reward_Btn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Ends up holding the last player passed to MakeTournamentSlot.
    /// </summary>
    CSApi.TournamentPlayerInfo mPlayerInfo;
    CSApi.TournamentGiftInfo mGiftInfo;

    public void EndThisPanel()
    {
        GamePanelManager.Instance.ClosePopup(this);
    }

    void MakeTournamentSlot(CSApi.TournamentPlayerInfo minfo, CSApi.TournamentGiftInfo mgiftinfo, int rank, int index)
    {

        GameObject go = PoolManager.Instance.Spawn("TournamentList", player_obj);
        mPlayerInfo = minfo;
        go.transform.parent = PlayerList_Grid.transform;
        go.transform.localPosition = player_obj.transform.localPosition;
        go.transform.localScale = player_obj.transform.localScale;
        go.transform.localRotation = player_obj.transform.localRotation;
        // Rows are named by rank here, not by index as in PopPanel_Tournament.
        go.name = rank.ToString();
        go.SetActive(true);
        go.GetComponent<TournamentListPlayer>().SetPlayer(minfo, mgiftinfo, rank, index);
        m_slotObjects.Add(go);
        // The grid is repositioned after each row and once more at the end of SetResultData.
        PlayerList_Grid.Reposition();
    }

    private void ClearPlayerSlots()
    {
        foreach (var mObj in m_slotObjects)
        {
            // Result rows share the "TournamentList" pool with PopPanel_Tournament but are tracked
            // in this class's own static list.
            PoolManager.Instance.Despawn("TournamentList", mObj);
        }
        m_slotObjects.Clear();
    }

    void CheckMissionToast()
    {
        // Missions 2, 15, 16 and 17 toast when complete_Point is exactly one above reach_Point,
        // for example 5 and 4; missions 34, 35 and 36 also need mRank to be 1. Achievements get
        // the same check, and the daily task info is then requested again.
        foreach (CSApi.Task mTask in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (mTask.missionID)
            {
                case 15:
                case 16:
                case 17:
                case 2:
                    if (mTask.complete_Point - mTask.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, mTask.missionID);
                    }
                    break;
                case 34:
                case 35:
                case 36:
                    if (mTask.complete_Point - mTask.reach_Point == 1 && mRank == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, mTask.missionID);
                    }
                    break;
            }
        }

        foreach (CSApi.Task mTask in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (mTask.missionID)
            {
                case 15:
                case 16:
                case 17:
                case 2:
                    if (mTask.complete_Point - mTask.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, mTask.missionID);
                    }
                    break;
                case 34:
                case 35:
                case 36:
                    if (mTask.complete_Point - mTask.reach_Point == 1 && mRank == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, mTask.missionID);
                    }
                    break;
            }
        }
        CSApi.Instance.DailyTasksInfo();
    }
}
