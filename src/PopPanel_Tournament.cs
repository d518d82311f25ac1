/*
 * Shows the live standings popup for either a tournament or a friendly room, chosen from
 * GameData.Instance.CurrentSportLeague each time it opens. In builds one pooled slot per player
 * from the cached CSApi info and styles the bars; in friendly mode it also shows the prize total.
 * It then starts CheckReNew, which refreshes the same slots every 3 seconds. Update shows the
 * remaining time from the timer of the current league. OnOut returns the slots to the pool
 * matching the league and empties the static slot list, so the league must stay the same while the
 * popup is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopPanel_Tournament : GamePanel
{
    /// <summary>
    /// Static, so it is shared by every instance of this class. Slots are added in player order, so
    /// index i in CheckReNew matches player i. This list is separate from
    /// PopPanel_TournamentResult's list of the same name.
    /// </summary>
    public static List<GameObject> m_slotObjects = new List<GameObject>();
    public UILabel LiveTotal_Label;
    public UILabel TimeTitle_Label;
    public GameObject Close_Btn;
    public GameObject SlotPlayerInfo_obj;
    public GameObject SlotPlayerInfo2_obj;
    public UIGrid PlayerTournamentList_Grid;
    public UIPanel playerlistPanel;
    public UISprite TopBar_Sprite;
    public UISprite BotBar_Sprite;
    public UISprite TVIcon_Sprite;
    public GameObject Bg_btn;

    public UILabel Time_Label;
    public UILabel Title1_Label;
    public UILabel Title2_Label;
    public UILabel Title3_Label;
    public UILabel Title4_Label;

    public GameObject FriendWin_Obj;
    public UILabel FriendlyTotalTitle_Label;
    public UILabel FriendlyTotalWin_Label;
    public UISprite WinKind_Sprite;

    protected override void OnIn()
    {
        PlayerTournamentList_Grid.Reposition();
    }
    protected override void OnOut()
    {
        ClearTournamentSlots();
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        InitialText();
        if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Tournament)
        {
            // Player and gift arrays are read with the same index, so giftInfos must be at least
            // as long as playerInfos.
            CSApi.TournamentInfo TInfo = CSApi.Instance.GetTournamentInfo();
            int PlayCount = TInfo.playerInfos.Length;
            for (int i = 0; i < PlayCount; i++)
            {
                MakeTournamentSlot(CSApi.Instance.GetTournamentInfo().playerInfos[i], CSApi.Instance.GetTournamentInfo().giftInfos[i], CSApi.Instance.GetTournamentInfo().playerInfos[i].rank, i);
            }

            TopBar_Sprite.spriteName = "match_live_BTN";
            BotBar_Sprite.spriteName = "match_live_BTN";
            TVIcon_Sprite.spriteName = "match_live_ICON";
            FriendWin_Obj.SetActive(false);
            // The second title column is shown only for tournaments and is hidden in friendly
            // mode.
            Title2_Label.gameObject.SetActive(true);
        }
        else if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Friend)
        {
            CSApi.FriendlyRoomInfo FInfo = CSApi.Instance.GetFriendlyRoomInfo();
            int PlayCount = FInfo.PlayerInfo.Length;
            for (int i = 0; i < PlayCount; i++)
            {
                MakeFriendlySlot(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i], CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].Rank, i);
            }
            TopBar_Sprite.spriteName = "match_friendly_BTN";
            BotBar_Sprite.spriteName = "match_friendly_BTN";
            TVIcon_Sprite.spriteName = "Friends_live";

            FriendWin_Obj.SetActive(true);

            FriendlyTotalTitle_Label.text = GalleTec.Localization.GetString("GameMode", "room_bonus_total");
            // Shows GiftAmount times 0.9 times PlayerCount, rounded and with group separators. For
            // example, 1000 with 4 players gives 3600, printed as "3,600" in an English culture.
            FriendlyTotalWin_Label.text = Mathf.Round(CSApi.Instance.GetFriendlyRoomInfo().GiftAmount * 0.9f * CSApi.Instance.GetFriendlyRoomInfo().PlayerCount).ToString("N0");

            int KIND = CSApi.Instance.GetFriendlyRoomInfo().GiftType;

            // Gift type 0 uses white text and hides the currency icon. Types 1 and 2 get their own
            // gradients and icon names from SetCostKindSpriteName. Any other value keeps the
            // colours from the previous opening.
            if (KIND == 0)
            {
                FriendlyTotalWin_Label.color = Color.white;
                FriendlyTotalWin_Label.gradientBottom = Color.white;
                WinKind_Sprite.gameObject.SetActive(false);
            }
            else if (KIND == 1)
            {
                FriendlyTotalWin_Label.color = new Color32(255, 244, 120, 255);
                FriendlyTotalWin_Label.gradientBottom = new Color32(255, 162, 52, 255);
            }
            else if (KIND == 2)
            {
                FriendlyTotalWin_Label.color = new Color32(154, 255, 221, 255);
                FriendlyTotalWin_Label.gradientBottom = new Color32(108, 255, 50, 255);
            }

            if (KIND != 0)
                WinKind_Sprite.spriteName = SetCostKindSpriteName(KIND);


            Title2_Label.gameObject.SetActive(false);
        }

        TVIcon_Sprite.MakePixelPerfect();
        PlayerTournamentList_Grid.Reposition();
        // CheckReNew's first pass runs at once, up to its first wait, over the slots just created.
        StartCoroutine(CheckReNew(GameData.Instance.CurrentSportLeague));

        base.In(action);
    }
    void Start()
    {
        UIEventListener.Get(Close_Btn).onClick += this.OnClickFunction;
        UIEventListener.Get(Bg_btn).onClick += this.OnClickFunction;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePopup();
        }

        // Leagues other than these two leave 0, which shows as "00:00". The tournament timer is
        // the one set in LeftPanel_Tournament.PlayFinishMatch.
        double TimeCount = 0;
        if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Tournament)
            TimeCount = GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time");
        else if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Friend)
            TimeCount = GalleTec.Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime");


        // Only the minute and second components are printed, so hours are dropped.
        DateTime predictTime = DateTime.Now.AddSeconds(TimeCount);
        TimeSpan ts2 = predictTime.Subtract(DateTime.Now);

        Time_Label.text = ts2.Minutes.ToString("00") + ":" + ts2.Seconds.ToString("00");
    }

    public void InitialText()
    {
        TimeTitle_Label.text = GalleTec.Localization.GetString("Common", "time_all");
        LiveTotal_Label.text = GalleTec.Localization.GetString("GameMode", "btn_live");
        Title1_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_1");
        Title2_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_2");
        Title3_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_3");
        Title4_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_4");
    }

    public void OnClickFunction(GameObject btn)
    {
        // Both the close button and the background return to the lobby's tournament list.
        if (btn == Close_Btn || btn == Bg_btn)
        {
            MainLobby.Instance.ShowTournamentList();
        }
    }

    IEnumerator CheckReNew(CommonDefine.GameSportLeague mLeague)
    {
        // Updates the existing slots in place rather than rebuilding them. The player count must
        // not exceed the number of slots made in In, or m_slotObjects[i] goes out of range.
        if (mLeague == CommonDefine.GameSportLeague.Tournament)
        {
            CSApi.TournamentInfo TInfo = CSApi.Instance.GetTournamentInfo();
            int PlayCount = TInfo.playerInfos.Length;
            for (int i = 0; i < PlayCount; i++)
            {
                m_slotObjects[i].GetComponent<TournamentListPlayer>().SetPlayer(CSApi.Instance.GetTournamentInfo().playerInfos[i], CSApi.Instance.GetTournamentInfo().giftInfos[i], CSApi.Instance.GetTournamentInfo().playerInfos[i].rank, i);
            }
        }
        else if (mLeague == CommonDefine.GameSportLeague.Friend)
        {
            CSApi.FriendlyRoomInfo FInfo = CSApi.Instance.GetFriendlyRoomInfo();
            int PlayCount = FInfo.PlayerInfo.Length;
            for (int i = 0; i < PlayCount; i++)
            {
                m_slotObjects[i].GetComponent<TournamentListPlayer>().SetFriendlyPlayer(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i], CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].Rank, i);
            }
        }
        // Each pass waits 3 seconds, reads the league again and starts a fresh copy, so the
        // refresh loops for as long as coroutines on this object keep running.
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(CheckReNew(GameData.Instance.CurrentSportLeague));
    }

    void MakeTournamentSlot(CSApi.TournamentPlayerInfo minfo, CSApi.TournamentGiftInfo mgiftinfo, int rank, int index)
    {
        // Spawned from the pool keyed "TournamentList" using the template, then given the
        // template's local transform under the grid; ClearTournamentSlots must despawn it to the
        // same key.
        GameObject go = PoolManager.Instance.Spawn("TournamentList", SlotPlayerInfo_obj);
        go.transform.parent = PlayerTournamentList_Grid.transform;
        go.transform.localPosition = SlotPlayerInfo_obj.transform.localPosition;
        go.transform.localScale = SlotPlayerInfo_obj.transform.localScale;
        go.transform.localRotation = SlotPlayerInfo_obj.transform.localRotation;
        go.name = index.ToString();
        go.SetActive(true);
        go.GetComponent<TournamentListPlayer>().SetPlayer(minfo, mgiftinfo, rank, index);
        m_slotObjects.Add(go);
    }

    void MakeFriendlySlot(CSApi.FriendlyPlayerInfo minfo, int rank, int index)
    {
        // Friendly slots use their own template and the pool key "FriendlyReadyList".
        GameObject go = PoolManager.Instance.Spawn("FriendlyReadyList", SlotPlayerInfo2_obj);
        go.transform.parent = PlayerTournamentList_Grid.transform;
        go.transform.localPosition = SlotPlayerInfo2_obj.transform.localPosition;
        go.transform.localScale = SlotPlayerInfo2_obj.transform.localScale;
        go.transform.localRotation = SlotPlayerInfo2_obj.transform.localRotation;
        go.name = index.ToString();
        go.SetActive(true);
        go.GetComponent<TournamentListPlayer>().SetFriendlyPlayer(minfo, rank, index);
        m_slotObjects.Add(go);
    }

    private void ClearTournamentSlots()
    {
        foreach (var mObj in m_slotObjects)
        {
            // The pool is picked from the league at close time, which must still be the league
            // that In used. Under any other league the slots are not despawned, though the list is
            // still cleared.
            if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Tournament)
                PoolManager.Instance.Despawn("TournamentList", mObj);
            else if (GameData.Instance.CurrentSportLeague == CommonDefine.GameSportLeague.Friend)
                PoolManager.Instance.Despawn("FriendlyReadyList", mObj);
            // The slot textures are dropped before UnloadUnusedAssets, so the pooled objects no
            // longer reference the loaded images and those images can be freed.
            mObj.GetComponent<TournamentListPlayer>().Char_Texture.mainTexture = null;
            mObj.GetComponent<TournamentListPlayer>().mPlayerControl.PlayerHead_Texture.mainTexture = null;
        }
        Resources.UnloadUnusedAssets();
        m_slotObjects.Clear();
    }

    private string SetCostKindSpriteName(int CostKind)
    {
        // Kinds 1 and 2 map to currency icons; any other kind gives an empty name.
        if (CostKind == 1)
        {
            return "ICON_coin";

        }
        else if (CostKind == 2)
        {
            return "ICON_crystal";
        }
        return string.Empty;
    }
}
