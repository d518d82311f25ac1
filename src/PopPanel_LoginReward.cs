/*
 * Runs the daily login reward popup: In localizes the texts and checks reward status, and the
 * panel opens only after the reward slots are filled. When a reward can be claimed, opening plays
 * the current day's slot animation, waits, asks the server for the bonus, credits coin or gem and
 * shows the confirmation popup. Otherwise the close button stays visible and a countdown to the
 * next reward is refreshed every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalleTec;
using UnityEngine;
using UnityEngine.Events;

public class PopPanel_LoginReward : GamePanel
{
    public GameObject closeButton_Obj;
    public GameObject timer_Obj;
    public GameObject coach_Obj;
    public LoginRewardOneSlot[] reward_Script;
    public UILabel timer_Label;
    public UILabel coach_Label;
    public UILabel coachName_Label;
    UnityAction m_Action;

    public GameObject loginIcon_Obj;
    public Transform target_Transform;

    public UILabel TitleTop_Label;

    /// <summary>
    /// Day number of the first unreceived reward; it is -1 until SetInfo finds one and is reset on
    /// each status check.
    /// </summary>
    private int signDay = -1;

    void Start()
    {
        UIEventListener.Get(closeButton_Obj).onClick += OnClickFunction;
    }

    private void SetLanguage()
    {
        coach_Label.text    = Localization.GetString("LoginReward", "coach_desc");
        coachName_Label.text    = Localization.GetString("Tutorial", "coach_name");
        TitleTop_Label.text = Localization.GetString("LoginReward", "title");
    }

    void Update()
    {
        if (IsIn)
        {
            CSApi.LoginRewardInfo info  = CSApi.Instance.GetLoginRewardInfo();
            SetTime(info);
        }

        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    public override void In(UnityAction action)
    {
        SetLanguage();

        m_Action = action;

        CheckLoginStatus();
    }

    protected override void OnIn()
    {
        CSApi.LoginRewardInfo info  = CSApi.Instance.GetLoginRewardInfo();

        if (info.canGetReward)
        {
            StartCoroutine(PlayLoginAnimation());
        }
    }

    protected override void OnOut()
    {
        if (GamePanelManager.Instance.CurrentPopPanelCount <= 0)
        {
            // The icon fly-out runs only once no popups remain open.
            MainLobby.Instance.ShowFlyingDutchman(loginIcon_Obj, 1f, loginIcon_Obj.transform.position, target_Transform.position, true, FlyingType.Out);
        }
    }

    IEnumerator PlayLoginAnimation()
    {
        yield return new WaitForSeconds(0.5f);

        // signDay is a day number while the slot array is zero based, so day 2 plays
        // reward_Script[1]; this relies on reward days numbering the slots from 1.
        reward_Script[signDay - 1].PlayLoginAnimation(OnLoginAnimation);
    }

    private void OnLoginAnimation()
    {
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);

        CSApi.Instance.GetLoginBonus(OnGetLoginBonus);
    }

    private void OnGetLoginBonus(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            CSApi.LoginBonus info   = CSApi.Instance.GetGetLoginBonus();

            // Type 1 credits game money and type 2 cash here; other types add nothing locally, yet
            // the confirmation popup still opens.
            switch (info.type)
            {
                case 1:
                    AccountManager.Instance.AddGameMoney(info.giveAmount);
                    break;

                case 2:
                    AccountManager.Instance.AddCash(info.giveAmount);
                    break;
            }

            MainLobby.Instance.ShowLoginRewardConfirmation();
        }
        else
        {
            closeButton_Obj.SetActive(true);
        }
    }

    /// <summary>
    /// 출석체크 가능한지 체크
    /// </summary>
    private void CheckLoginStatus()
    {
        signDay = -1;

        CSApi.LoginRewardInfo loginRewardInfo = CSApi.Instance.GetLoginRewardInfo();

        // The close button and timer show only when nothing can be claimed; the coach hint shows
        // only when a reward is waiting.
        closeButton_Obj.SetActive(!loginRewardInfo.canGetReward);
        timer_Obj.SetActive(!loginRewardInfo.canGetReward);
        coach_Obj.SetActive(loginRewardInfo.canGetReward);

        timer_Label.text = string.Empty;

        // With nothing to claim and no time left, the user log is fetched and this check reruns on
        // success; on failure GamePanelManager.PlayBackOut is called and the panel is not opened.
        if (!loginRewardInfo.canGetReward && loginRewardInfo.remainTime <= 0)
        {
            CSApi.Instance.GetLoginBonusUserLog(OnGetLoginBonusUserLog);
        }
        else
        {
            SetInfo(loginRewardInfo);
        }
    }

    private void OnGetLoginBonusUserLog(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            CheckLoginStatus();
        }
        else
        {
            GamePanelManager.Instance.PlayBackOut("Test", "Test");
        }
    }

    private void SetInfo(CSApi.LoginRewardInfo info)
    {
        for (int i = 0; i < info.rewards.Length; i++)
        {
            reward_Script[i].SetInfo(info.rewards[i]);

            // Picks the first unreceived reward in array order, e.g. rewards for days 1 to 7 with
            // only day 1 received give signDay 2.
            if (!info.rewards[i].isReceived && signDay == -1)
            {
                signDay = info.rewards[i].day;
            }
        }

        base.In(m_Action);
    }

    private void SetTime(CSApi.LoginRewardInfo info)
    {
        if (!info.canGetReward && info.remainTime >= 0)
        {
            // The target is now plus remainTime, so gap equals remainTime; only its Hours and
            // Minutes components are shown, e.g. 5400 seconds gives 1 hr 30 min.
            DateTime targetDateTime = DateTime.Now.AddSeconds(info.remainTime);
            TimeSpan gap = targetDateTime.Subtract(DateTime.Now);

            string next_time    = Localization.GetString("LoginReward", "next_time");
            string hr   = Localization.GetString("Common", "time_hr", gap.Hours);
            string min  = Localization.GetString("Common", "time_min", gap.Minutes);

            timer_Label.text = next_time + " " + hr + " " + min;
        }
    }

    private void OnClickFunction(GameObject go)
    {
        if (go == closeButton_Obj)
        {
            ClosePopup();
        }
    }
}
