/*
 * Runs the chest opening popup. SetChestValue builds one animated reward card and one summary item
 * per opened entry, and taps then step through Nowstatus. State 0 is the closed chest, 1 reveals
 * rewards one by one, 2 pops summary items in, and 3 waits for the close. In resets state and
 * opens the panel only after its materials' textures load. OnOut returns spawned objects to their
 * pools, continues a tutorial or checks an ad, and frees those textures.
 */
using System.Collections;
using System.Collections.Generic;
using static CommonDefine;
using UnityEngine;
using UnityEngine.Events;

public class PopPanel_ChestOpen : GamePanel
{
    public GameObject Click_obj;
    public GameObject Touch_obj;
    public UISprite BotChest_Sprite;
    public UISprite TopChest_Sprite;
    public UISprite ChestSwitch_Sprite;
    /// <summary>
    /// 0 closed, 1 showing rewards, 2 showing summary, 3 closing; OnClickFunction branches on it.
    /// </summary>
    public int Nowstatus = 0;

    public GameObject Reward_obj;
    public GameObject Total_obj;
    public GameObject item_obj;
    public GameObject ParticleLight_obj;

    public BGAPlayer openbox_bgn;
    public BGAPlayer openbox_start;

    public List<GameObject> mRewardlist;
    public int RewardIndex = 0;
    /// <summary>
    /// While true, a tap skips the current reward's show animation to its end.
    /// </summary>
    public bool RewardPlaying = false;

    public List<GameObject> mTotalItemlist;
    public int TotalIndex = 0;
    public bool TotalPlaying = false;

    /// <summary>
    /// False during the opening animation so taps are ignored; StartShowReward sets it again.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Count of type 4 entries from SetChestValue, used by the equipment mission check at close.
    /// </summary>
    private int equipcount;
    private int goldequipment;
    /// <summary>
    /// Chest grade; 7 triggers the ad check in OnOut, after which it returns to -1.
    /// </summary>
    private int openID = -1;
    private const string openShowAni = "boxopenshow";
    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // In zeroes equipcount, so SetChestValue must run after In for its count to reach the
        // close check.
        equipcount = 0;
        ParticleLight_obj.SetActive(false);
        // Puts the summary one depth above the panel.
        Total_obj.GetComponent<UIPanel>().depth = Depth + 1;
        Nowstatus = 0;
        RewardIndex = 0;
        TotalIndex = 0;
        RewardPlaying = false;
        TotalPlaying = false;
        canClick = true;
        // The panel opens only after the textures load. Turning the object off and on re-runs its
        // disable and enable handlers before it is shown.
        TextureManager.Instance().LoadAction(materials, () =>
        {
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            // Assigned with = rather than +=, so reopening does not stack a second handler.
            UIEventListener.Get(Click_obj).onClick = OnClickFunction;
            base.In(action);
        });
    }

    protected override void OnIn()
    {
        CheckMissionToastStart();
    }
    protected override void OnOut()
    {
        openbox_bgn.Stop();
        foreach (GameObject mgameobj in mRewardlist)
        {
            PoolManager.Instance.Despawn("Reward_obj", mgameobj);
        }
        foreach (GameObject mgameobj in mTotalItemlist)
        {
            PoolManager.Instance.Despawn("Totalitem_obj", mgameobj);
        }

        mRewardlist.Clear();
        mTotalItemlist.Clear();
        // During a tutorial the next tutorial step runs instead of the ad check.
        if (MainLobby.Instance.IsTeaching)
        {
            MainLobby.Instance.NextTutorial();
        }
        else
        {
            if (openID == 7 )
            {
                // For a grade 7 chest an ad is checked, unless IsAdChest is set; in that case the
                // flag is cleared instead.
                if (!AccountManager.Instance.IsAdChest)
                {
                    GamePanelManager.Instance.CheckAD(2);
                }
                else
                {
                    AccountManager.Instance.IsAdChest = false;
                }
                openID = -1;
            }
        }

        // Destroys each loaded texture asset, then unloads unused assets, freeing what In loaded.
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].mainTexture != null)
            {
                DestroyImmediate(materials[i].mainTexture, true);
            }
        }

        Resources.UnloadUnusedAssets();
    }
    
    public void SetChestValue(CSApi.ChestOpenInfo minfo, int OpenBoxGrade)
    {
        openID = OpenBoxGrade;
        // True only for grade 7 with NewStarRating stored as 1.
        AccountManager.Instance.IsFirstChallenge = ((OpenBoxGrade == 7) && PlayerPrefs.GetInt("NewStarRating") == 1);
        TopChest_Sprite.spriteName = "supply_cover_" + OpenBoxGrade.ToString();
        BotChest_Sprite.spriteName = "supply_box_" + OpenBoxGrade.ToString();
        ChestSwitch_Sprite.spriteName = "supply_switch_" + OpenBoxGrade.ToString();
        int total = 0;
        // Reward card and summary item share the same index as their name, so entry n maps to
        // both.
        foreach (CSApi.ChestOpen mopeninfo in minfo.chestInfos)
        {
            MakeReward(total, mopeninfo);
            MakeTotalItem(total, mopeninfo);//보상 총정리 적용
            if(mopeninfo.type == 4)
                equipcount ++;
            if(mopeninfo.equipment.quality == 5)
                goldequipment ++;
            total++;
        }
        // The grid is laid out while all items are still active, then every reward and item is
        // hidden until revealed.
        Total_obj.GetComponent<UIGrid>().Reposition();
        foreach (GameObject mgameobj in mRewardlist)
        {
            mgameobj.SetActive(false);
        }
        foreach (GameObject mgameobj in mTotalItemlist)
        {
            mgameobj.SetActive(false);
        }
    }
    private void MakeReward(int index, CSApi.ChestOpen mopeninfo)
    {
        GameObject ShopItem_Btn = PoolManager.Instance.Spawn("Reward_obj", Reward_obj);
        ShopItem_Btn.name = index.ToString();
        ShopItem_Btn.transform.parent = Reward_obj.transform.parent;
        ShopItem_Btn.transform.localPosition = Reward_obj.transform.localPosition;
        ShopItem_Btn.transform.localScale = Reward_obj.transform.localScale;
        ShopItem_Btn.transform.localRotation = Reward_obj.transform.localRotation;
        ShopItem_Btn.SetActive(true);
        ChestRewardControl mchest = ShopItem_Btn.GetComponent<ChestRewardControl>();
        mchest.setReward(mopeninfo);
        mRewardlist.Add(ShopItem_Btn);
    }

    private void MakeTotalItem(int index, CSApi.ChestOpen mopeninfo)
    {
        GameObject ShopItem_Btn = PoolManager.Instance.Spawn("Totalitem_obj", item_obj);
        ShopItem_Btn.name = index.ToString();
        ShopItem_Btn.transform.parent = item_obj.transform.parent;
        ShopItem_Btn.transform.localPosition = item_obj.transform.localPosition;
        ShopItem_Btn.transform.localScale = item_obj.transform.localScale;
        ShopItem_Btn.transform.localRotation = item_obj.transform.localRotation;
        ShopItem_Btn.SetActive(true);
        ChestTotalItemControl mitem = ShopItem_Btn.GetComponent<ChestTotalItemControl>();
        mitem.SetItemInfo(mopeninfo);
        mTotalItemlist.Add(ShopItem_Btn);
    }

    public void OnClickFunction(GameObject mobj)
    {
        if (mobj == Click_obj && canClick)
        {
            if (Nowstatus == 0)
            {
                canClick = false;
                Touch_obj.SetActive(false);
                openbox_start.Play();
                // When the open animation ends, the first reward is revealed.
                PlayAnimation(openShowAni, () =>
                {
                    StartShowReward();
                });
            }
            else if (Nowstatus == 1 && RewardPlaying == false)
            {
                openbox_bgn.Play();
                StartShowReward();
            }
            else if (Nowstatus == 1 && RewardPlaying == true)
            {
                // Jumps the running show animation to its last frame so the tap skips ahead.
                mRewardlist[RewardIndex].GetComponent<Animation>()["boxopenshowitem"].normalizedTime = 1f;
                RewardPlaying = false;
                StartShowReward();
            }
            else if (Nowstatus == 2 && TotalPlaying == true)
            {
                ShowTotalobjFast();
            }
            else if (Nowstatus == 2 && TotalPlaying == false)
            {
                // State 3 matches no branch, so further taps cannot start FinalEnd twice.
                Nowstatus = 3;//꺼짐방지
                StartCoroutine(FinalEnd());
            }
        }
    }
    
    public void StartShowReward()
    {
        ParticleLight_obj.SetActive(true);
        canClick = true;
        // Past the last reward, the state moves to 2 and the summary starts; this method never
        // advances RewardIndex itself.
        if (RewardIndex < mRewardlist.Count)
        {
            Nowstatus = 1;
            // A hidden reward plays its show animation; one already shown plays its hide animation
            // instead.
            if (mRewardlist[RewardIndex].activeSelf == false)
            {
                Nowstatus = 1;
                RewardPlaying = true;
                mRewardlist[RewardIndex].SetActive(true);
                mRewardlist[RewardIndex].GetComponent<Animation>().Play("boxopenshowitem");
            }
            else
            {
                mRewardlist[RewardIndex].GetComponent<Animation>().Play("boxopenhideitem");
            }
        }
        else
        {
            Nowstatus = 2;
            TotalPlaying = true;
            StartCoroutine(ShowTotalObj());
        }
    }

    public IEnumerator ShowTotalObj()
    {
        if (TotalIndex < mTotalItemlist.Count)
        {
            // Activates the item and scales it to 1 over 0.2 s with back-out easing; PlusIndex
            // then advances TotalIndex. The next step starts 0.4 s later, after the index has
            // moved.
            CocosAction.RunAction(gameObject, CCSequence.Create(CCSetActive.Create(mTotalItemlist[TotalIndex], true), CCEaseBackOut.Create((CCActionInterval)(CCScaleTo.create(mTotalItemlist[TotalIndex], 0.2f, 1f, 1f, 1))), CCCallFunc.Create(gameObject, "PlusIndex")));
            yield return new WaitForSeconds(0.4f);
            // Each item gets a fresh coroutine, so the chain ends only when TotalIndex reaches the
            // list count.
            StartCoroutine(ShowTotalObj());
        }
        else
        {
            TotalPlaying = false;//종료
            StopCoroutine(ShowTotalObj());
        }
    }
    public IEnumerator FinalEnd()
    {
        // Mission toasts are checked before the close delay, using this chest's equipcount.
        CheckMissionToastend();
        yield return new WaitForSeconds(0.5f);
        ParticleLight_obj.SetActive(false);
        MainLobby.Instance.RefreshChest();
        ClosePopup();
    }
    
    public void ShowTotalobjFast()
    {
        // Shows every summary item at full scale at once.
        foreach (GameObject mgameobj in mTotalItemlist)
        {
            mgameobj.SetActive(true);
            mgameobj.transform.localScale = new Vector3(1, 1, 1);
        }
        TotalPlaying = false;
    }

    private void PlusIndex()
    {
        TotalIndex++;
    }
    //start Mission check
    private void CheckMissionToastStart()
    {
        foreach (CSApi.Task task in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task.missionID)
            {
                case (int)Mission_Achievement.TreasureBox_OpenCommon:
                case (int)Mission_Achievement.TreasureBox_OpenFine:
                case (int)Mission_Achievement.TreasureBox_OpenRare:
                    // Toasts when this opening completes an unreceived mission, i.e. reach_Point
                    // is one below complete_Point, such as 4 of 5.
                    if (task.isReceive == 0 && task.reach_Point + 1 == task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
            }
        }
        foreach (CSApi.Task task in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (task.missionID)
            {
                case (int)Mission_Achievement.TreasureBox_OpenCommon:
                case (int)Mission_Achievement.TreasureBox_OpenFine:
                case (int)Mission_Achievement.TreasureBox_OpenRare:
                    if (task.isReceive == 0 && task.reach_Point + 1 == task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
            }
        }
    }

    //end Mission check
    private void CheckMissionToastend()
    {
        foreach (CSApi.Task task in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (task.missionID)
            {
                case (int)Mission_Achievement.TreasureBox_EquipmentAcquisition:
                case (int)Mission_Achievement.TreasureBox_GetEquipmentSports1:
                case (int)Mission_Achievement.TreasureBox_GetEquipmentSports2:
                    // Toasts when this chest's equipment reaches the goal, e.g. reach 8 plus 3
                    // items against a goal of 10.
                    if (task.isReceive == 0 && task.reach_Point + equipcount >= task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
                case (int)Mission_Achievement.StarShop_BuyEquipment_Gold:
                    if (task.isReceive == 0 && task.reach_Point + equipcount >= task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
            }
        }
        foreach (CSApi.Task task in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (task.missionID)
            {
                case (int)Mission_Achievement.TreasureBox_EquipmentAcquisition:
                case (int)Mission_Achievement.TreasureBox_GetEquipmentSports1:
                case (int)Mission_Achievement.TreasureBox_GetEquipmentSports2:
                    if (task.isReceive == 0 && task.reach_Point + equipcount >= task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
                case (int)Mission_Achievement.StarShop_BuyEquipment_Gold:
                    if (task.isReceive == 0 && task.reach_Point + equipcount >= task.complete_Point)
                    {
                        ToastManager.Instance().ToastMessageMission(1, task.missionID);
                    }
                    break;
            }
        }
        CSApi.Instance.DailyTasksInfo();
    }
}
