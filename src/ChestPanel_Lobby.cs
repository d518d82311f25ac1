/*
 * Keeps four lobby chest slots in step with the server's chest list. In and OnRefreshChest both
 * call SetChestInfo. SetChestInfo maps each chest to its slot, picks each slot's state through
 * ChestState, and decides which slots play the top jump animation.
 */
using UnityEngine;

public class ChestPanel_Lobby : GamePanel
{
    /// <summary>
    /// Set to true by ChestState when any chest is opening; only In and RefreshChest clear it.
    /// </summary>
    public bool isOpeningChest = false;
    public ChestControl[] mChest = new ChestControl[4];
    private float ramaintime = 0f;

    /// <summary>
    /// For each slot, the position of its chest in the chests array, or -1 when the slot is empty.
    /// </summary>
    public int[] haveChest = {-1,-1,-1,-1};

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        haveChest = new []{-1,-1,-1,-1};
        isOpeningChest = false;
        SetChestInfo(CSApi.Instance.GetChestInfo());
        base.In(action);
    }

    protected override void OnIn()
    {
    }

    public void RefreshChest()
    {
        isOpeningChest = false;
        // Requests fresh chest data; the slots are redrawn only when the callback reports success.
        CSApi.Instance.GiftBoxInfo(OnRefreshChest);
    }

    private void OnRefreshChest(bool isSuccess,object mObj)
    {
        if (isSuccess)
        {
            SetChestInfo(CSApi.Instance.GetChestInfo());
            if (MainLobby.Instance.mTopPanel.IsIn)
            {
                MainLobby.Instance.UpdateTopInfo();
            }
        }
    }

    public void SetChestInfo(CSApi.ChestInfo minfo)
    {
        bool isOpen = false;
        haveChest = new []{-1,-1,-1,-1};
        for (int i = 0; i < minfo.chests.Length; i++)
        {
            // Chest indexes start at 1, so a chest with index 1 fills slot 0. An index outside 1
            // to 4 throws, and when an index repeats, the later chest wins.
            haveChest[minfo.chests[i].index - 1] = i;
        }

        for (int i = 0; i < haveChest.Length; i++)
        {
            if (haveChest[i] != -1)
            {
                mChest[i].TopJumpAnimation.Stop("ChestTopJump");
            }            
        }
        
        for (int i = 0; i < haveChest.Length; i++)
        {
            int mstate = 0;
            if (haveChest[i] != -1)
            {
                mChest[i].GetComponent<BoxCollider>().enabled = true;
                mChest[i].SetChestState(i,ChestState(minfo.chests[haveChest[i]]),minfo.chests[haveChest[i]]);
                if (minfo.chests[haveChest[i]].isOpening)
                {
                    mChest[i].TopJumpAnimation.Play("ChestTopJump");
                    isOpen = true;
                }
            }
            else
            {
                mChest[i].SetChestState(i,mstate);
                // Empty slots get the empty layout and ignore taps.
                mChest[i].GetComponent<BoxCollider>().enabled = false;
            }
            
        }
        
        // When no chest is opening, every filled slot bounces; otherwise only the opening chest
        // does.
        if(isOpen == false)
        {
            for (int i = 0; i < haveChest.Length; i++)
            {
                if (haveChest[i] != -1)
                {
                    mChest[i].TopJumpAnimation.Play("ChestTopJump");
                }            
            }
        }


    }

    private int ChestState(CSApi.Chest mChest)
    {

        // Ready takes precedence over opening when both flags are set.
        if (mChest.isReady)
        {
            return 1;
        }
        else if (mChest.isOpening)
        {
            isOpeningChest = true;
            return 2;
        }
        else
            return 3;
    }
}
