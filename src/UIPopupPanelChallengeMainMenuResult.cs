/*
 * Shows the outcome of a one-on-one challenge. Play stores the challenge id, opponent, scores and
 * sport, and OnIn then builds both player cards, the win or lose visuals and the button layout
 * from those values. On a loss a revenge button appears. Tapping it checks the local account
 * setting, then asks the server whether the opponent accepts challenges; if so, it registers a
 * rechallenge with ChallengeManager and closes the popup.
 */
using UnityEngine;
using GalleTec;
using MiniJSON;
using System;
using System.Collections.Generic;

public class UIPopupPanelChallengeMainMenuResult : UIPopupPanel
{
    public GameObject btnOk;
    public GameObject btnRevenge;
    public UILabel labelReward;

    public ChallengeResultPlayerInfo myResultPlayerInfo;
    public ChallengeResultPlayerInfo friendResultPlayerInfo;

    public GameObject bonusBuffInfo;

    public UISprite result_Sprite;
    public UILabel title_Label;
    public UILabel rewardTitle_Label;
    public UILabel revenge_Label;
    public Animation spotlight_Animations;

    public Animation[] light_Anims;

    int m_ChallengeId;
    string m_TargetUId;
    CommonDefine.Game m_SportType;

    int m_iMyScore;
    String m_FriendName;
    int m_iFriendScore;
    private bool m_isWin;

    private void Awake()
    {
        UIEventListener.Get(this.btnOk).onClick += this.OnClickFunction;
        UIEventListener.Get(this.btnRevenge).onClick += this.OnClickFunction;

    }

    protected override void OnIn(bool isFirstCall)
    {
        InitPlayerInfo();
        InitWinAndLose();
        InitResultButton();

        LanguageCheck();
    }

    private void LanguageCheck()
    {
        title_Label.text = Localization.GetString("Result", "vs_title");
        revenge_Label.text = Localization.GetString("Result", "vs_again");
    }

    /// <summary>
    /// Must be called before the popup opens, because OnIn reads only these stored fields.
    /// </summary>
    public void Play(int challengeId, string targetUId, int myScore, string targetName, int targetScore, CommonDefine.Game sportType)
    {
        m_ChallengeId = challengeId;
        m_TargetUId = targetUId;
        m_SportType = sportType;

        m_iMyScore = myScore;
        m_FriendName = targetName;
        m_iFriendScore = targetScore;

        // A tie counts as a win: 50 against 50 gives true.
        m_isWin = (myScore >= targetScore);
    }

    private void InitPlayerInfo()
    {
        // The cards use the current game from GameData, not m_SportType.
        CommonDefine.Game gameType = GameData.Instance.CurrentGame;
        int curCharacterID = GameCharacterManager.Instance.GetCurrentCharacterID(gameType);
        int curEquipmentID = EquipmentManager.Instance.GetCurrentEquipmentID(gameType);


        myResultPlayerInfo.Play(AccountManager.Instance.Name, curCharacterID, curEquipmentID, m_iMyScore, 0.00f, AccountManager.Instance.ProfileUrl);


        // The opponent is looked up by uid among game friends, and their card uses the sport info
        // for the same game.
        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_TargetUId);

        GameFriendInfo.SportInfo friendSportInfo = friendInfo.GetSportInfo(gameType);
        int friendCharacterID = friendSportInfo.characterID;
        int friendEquipmentID = friendSportInfo.equipID;


        friendResultPlayerInfo.PlayFriend(m_FriendName, friendCharacterID, friendEquipmentID, m_iFriendScore, friendInfo.ProfileURL, true);
    }

    private void InitWinAndLose()
    {
        // A win plays the spotlight and spinning lights and shows the win reward. A loss hides the
        // spotlight, idles the lights and shows the rechallenge reward amount.
        if (m_isWin == true)
        {
            spotlight_Animations.gameObject.SetActive(true);
            spotlight_Animations.Play("Result_Idle");

            for (int i = 0; i < light_Anims.Length; i++)
            {
                light_Anims[i].Play("SpinLight_On");
            }

            result_Sprite.spriteName = "Challenge-Final_Win";
            rewardTitle_Label.text = Localization.GetString("Result", "vs_win_reward");
            this.labelReward.text = Localization.GetString("Original",
                    "Number", CommonDefine.ContentsDefine.i32ChallengeWinRewardGameMoney);
        }
        else
        {
            spotlight_Animations.gameObject.SetActive(false);

            for (int i = 0; i < light_Anims.Length; i++)
            {
                light_Anims[i].Play("SpinLight_Idle");
            }
            rewardTitle_Label.text = Localization.GetString("Result", "vs_again_reward");
            result_Sprite.spriteName = "Challenge-Final_Lose";
            this.labelReward.text = Localization.GetString("Original",
                    "Number", CommonDefine.ContentsDefine.i32ReChallengeRewardGameMoney);
        }
    }

    private void InitResultButton()
    {
        if (this.m_isWin == true)
        {
            // On a win there is no revenge button, so OK sits centred; on a loss OK moves left to
            // make room for the revenge button.
            btnOk.transform.localPosition = new Vector3(0f, -481f, 0f);
        }
        else
        {
            btnOk.transform.localPosition = new Vector3(-311f, -481f, 0f);
        }

        btnRevenge.SetActive(!m_isWin);

        // The bonus buff info is shown exactly when the revenge button is.
        bonusBuffInfo.SetActive(btnRevenge.activeSelf);
    }

    private void CheckReceiveChallengeOnOff(string uId)
    {
        CSApi.Instance.CheckReceiveChallengeOnOff(uId, this.CheckReceiveChallengeOnOffCallback);
    }

    public void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;
        // The v11 flag in the reply decides whether the rechallenge goes ahead.
        bool receiveChallengeOnOff = Convert.ToBoolean(jsonResponse["v11"]);

        if (receiveChallengeOnOff == true)
        {
            // Registers a rechallenge with the same opponent, challenge id and sport, then closes
            // this popup.
            ChallengeManager.Instance.SetChallengeInfo(this.m_TargetUId, CommonDefine.ChallengeType.ReChallenge, this.m_ChallengeId, this.m_SportType);

            this.Out();
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Original",
                    "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
        }
    }

    private void OnClickFunction(GameObject go)
    {
        if (this.btnRevenge == go)
        {
            // When the local account's IsReceiveChallenge is false, only a message is shown and no
            // request is sent.
            if (AccountManager.Instance.IsReceiveChallenge == false)
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Original",
                        "MessageBox_SendChallenge"));
            }
            else
            {
                this.CheckReceiveChallengeOnOff(this.m_TargetUId);
            }
        }
        else if (this.btnOk == go)
        {
            this.Out();
        }
    }
}
