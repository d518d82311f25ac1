/*
 * Runs the in-game HUD: score, remaining time, the fever gauge tiers, item effects and, in
 * tournament and friend matches, a challenger panel showing the next player above you. In resets
 * the display and configures it for the current game mode. Update refreshes labels each frame and
 * drains the score-bonus item bar. In tournament and friend modes a polling coroutine and its
 * server callback repeat every few seconds; each response picks a target opponent and can cut the
 * game's limit time down to the server-reported remaining time. SetGameBase and SetGameSystemBase
 * must be called before In, because both references are read there.
 */
using UnityEngine;
using System.Collections;

public class PopPanel_TournamentUI : GamePanel {
    /// <summary>
    /// Game controller, used for the limit timer, exiting the game and the focus-loss pause; the
    /// system object below supplies score, time, fever and money.
    /// </summary>
    GameBase m_gameBase;
    GameSystemBase m_gameSystemBase;
	/// <summary>
	/// Wall-clock moment the app lost focus during a timed tournament or friend match.
	/// OnApplicationFocus subtracts it from the moment focus returns.
	/// </summary>
	System.DateTime unfocustime;
    public UIAnchor TopAnchor;
    public UIAnchor TRAnchor;
    public UIAnchor TLAnchor;
    public UIAnchor LeftAnchor;
    public UIAnchor RightAnchor;
    public UIAnchor BRAnchor;
    public SimplePlayerControl myhead;
    public UITexture Char_Texture;
    public UILabel Tip_Label;
    public GameObject Challenge_obj;
    public UILabel TipChallenge_Label;
    public SimplePlayerControl EnemyHead;

    /// <summary>
    /// Seconds left in the tournament or friend room as last known, -1 until In sets it. It is
    /// compared with the game's remaining time so a round never runs past the server-side event.
    /// </summary>
    public float tournamenttime = -1;
    public UILabel EnemyScore_Label;
    public UITexture EnemyChar_Texture;
    public UILabel TimeTitle_Label;
    public UILabel Time_Label;
    public UILabel MineScoreTitle_Label;
    public UILabel MineScore_Label;
    public UISprite BarFrame_Sprite;
    public UISprite Bar_FilledSprite;
    public UISprite BarFrameLight_Sprite;
    public UISprite FeverIcon_Sprite;
    public UISprite FeverFireLight_Sprite;
    public GameObject InBonus_obj;
    public UISprite FeverWordIcon_Sprite;
    public UISprite FeverTitle_Sprite;
    public UILabel FeverWord1_Label;
    public UILabel FeverWord2_Label;
    public Animation threeAnimation;
    /// <summary>
    /// Energy icons that light from right to left as the fever tier rises: tier 1 lights index 2,
    /// tier 2 lights indexes 1 and 2, and tier 3 lights all three.
    /// </summary>
    public UISprite[] Power_Sprite = new UISprite[3];
    public GameObject Fever_obj;
    public UITexture FeverChar_Texture;
    public GameObject Pause_btn;
    public GameObject Item_obj;
    public GameObject ItemMoney_obj;
    public UILabel ItemMoney_Label;
    public GameObject ItemElse_obj;
    public UISprite Bg_filled;
    public UILabel ItemDes_Label;
    public UIPlaySound countdown;
    public UILabel Number_Label;
    /// <summary>
    /// Set once the countdown sound has started, so it plays only once per round. In clears it.
    /// </summary>
    public bool playcountdown = false;
    public UISprite Vs_Sprite;
    void Start() {
        UIEventListener.Get(Pause_btn).onClick += OnClickFunction;
    }
    /// <summary>
    /// Resets every HUD element to its no-fever, no-item state and then applies the mode-specific
    /// timer, pause button and challenger panel setup. Reset values must match case 0 of
    /// CheckFeverStatus.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction action = null) {
        if (Screen.height == 2436) {
            
        }
        EnemyScore_Label.text = string.Empty;
        EnemyChar_Texture.mainTexture = null;
        mMainTarget = -1;
        myhead.SetPlayerInfo(AccountManager.Instance.ProfileUrl);
        playcountdown = false;
        Bg_filled.fillAmount = 0;
        isShowFever = false;
        FeverChar_Texture.mainTexture = GameCharacterResources.Instance.GetFeverTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
        // Tournament mode: if the tournament timer is positive and shorter than the game's
        // remaining time, the round is cut to it. For example, 30 s left in the tournament against
        // 60 s of play gives a 30 s round. Pausing is hidden in shared-time modes.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament) {
            this.tournamenttime = (float)GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time");
            Pause_btn.SetActive(false);
            if (this.tournamenttime <= m_gameSystemBase.RemainTime && this.tournamenttime > 0) {
                m_gameBase.m_limitGameTimer.SetLimitTime(this.tournamenttime);
            }
        } else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend) {
            // Friend mode takes the room's time directly from the cached room info rather than
            // from a scheduled timer.
            int temptime = CSApi.Instance.GetFriendlyRoomInfo().time;
            this.tournamenttime = temptime;
            Pause_btn.SetActive(false);

            if (this.tournamenttime <= m_gameSystemBase.RemainTime && this.tournamenttime > 0) {
                m_gameBase.m_limitGameTimer.SetLimitTime(this.tournamenttime);
            }
        } else {
            Pause_btn.SetActive(true);
        }
        Bar_FilledSprite.fillAmount = 0;
        BarFrameLight_Sprite.gameObject.SetActive(false);
        FeverFireLight_Sprite.gameObject.SetActive(false);
        InBonus_obj.SetActive(false);
        FeverIcon_Sprite.gameObject.transform.localScale = new Vector3(.6f, .6f, .6f);
        Power_Sprite[0].spriteName = "Gameplay_energy_dark";
        Power_Sprite[1].spriteName = "Gameplay_energy_dark";
        Power_Sprite[2].spriteName = "Gameplay_energy_dark";
        FeverTitle_Sprite.spriteName = "Gameplay_fever_word1";
        MineScore_Label.text = m_gameSystemBase.Score.ToString("N0");
        Time_Label.text = m_gameSystemBase.RemainTime.ToString("00");
        InBonus_obj.SetActive(false);
        Char_Texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
        // Challenge mode shows its fixed opponent immediately at x -153. Friend and tournament
        // modes park the panel off at x 247 and start polling with no delay (flashTime 0), so the
        // panel appears only once a higher-scoring player is found.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge) {
            Vs_Sprite.gameObject.SetActive(true);
            Number_Label.gameObject.SetActive(false);
            Challenge_obj.transform.localPosition = new Vector3(-153, 653, 0);
            EnemyHead.SetPlayerInfo(CSApi.Instance.GetGetChallengeInfo().profileURL);
            EnemyScore_Label.text = CSApi.Instance.GetGetChallengeInfo().score.ToString("N0");
            EnemyChar_Texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(CSApi.Instance.GetGetChallengeInfo().charID);
        } else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend) {
            Vs_Sprite.gameObject.SetActive(false);
            Number_Label.gameObject.SetActive(true);
            Challenge_obj.transform.localPosition = new Vector3(247, 653, 0);
            moveOutChallenge_obj();
            flashTime = 0;
            StartCoroutine("GetFriendly");
        } else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament) {
            Vs_Sprite.gameObject.SetActive(false);
            Number_Label.gameObject.SetActive(true);
            Challenge_obj.transform.localPosition = new Vector3(247, 653, 0);
            moveOutChallenge_obj();
            flashTime = 0;
            StartCoroutine("GetTournament");
        }
        // Localized texts are reapplied on every In, and base.In runs last, after the panel is
        // fully set up.
        InitialText();
        base.In(action);
    }

    void InitialText() {
        FeverWord1_Label.text = GalleTec.Localization.GetString("GamePlay", "fever_tip_1");
        FeverWord2_Label.text = GalleTec.Localization.GetString("GamePlay", "fever_tip_2");
        Tip_Label.text = GalleTec.Localization.GetString("GamePlay", "gameplay_uitip_1");
        TimeTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "gameplay_uitip_2");
        MineScoreTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "gameplay_uitip_3");
        TipChallenge_Label.text = GalleTec.Localization.GetString("GamePlay", "gameplay_uitip_4");
    }
    protected override void OnIn() {

    }
    void Update() {
        // Escape pauses only in Challenge mode, and only while this panel is the current pop
        // panel. The shared-time modes cannot be paused.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            
            if (GamePanelManager.Instance.CurrentPopPanel == this)
            {
                if(GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge){
                    m_gameSystemBase.PauseGame();
                }
            }
        }
        // While playing, the score is shown with group separators and the remaining time as two
        // digits, for example 7 becomes 07.
        if (m_gameSystemBase != null && m_gameSystemBase.IsPlaying) {
            MineScore_Label.text = m_gameSystemBase.Score.ToString("N0");
            Time_Label.text = m_gameSystemBase.RemainTime.ToString("00");
            // Below 10 seconds the time turns red and the countdown sound starts, guarded by
            // playcountdown so it starts only once.
            if (m_gameSystemBase.RemainTime < 10) {
                Time_Label.color = Color.red;

                if (!playcountdown) {
                    countdown.Play();
                    playcountdown = true;
                }
            }
            // The poll callbacks schedule these timers five seconds before the server-reported
            // end. Once their interval drops below zero, the match is exited.
            if (GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time") < 0 && GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament) {
                m_gameBase.ExitGame();
            }
            if (GalleTec.Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime") < 0 && GameData.Instance.CurrentGameMode == GameData.GameMode.Friend) {
                m_gameBase.ExitGame();
            }
            CheckFeverStatus();
        }
        // While the tournament game is not playing, the latest tournament time keeps being
        // applied, so updates that arrive before play still shorten the limit.
        if (m_gameSystemBase != null && !m_gameSystemBase.IsPlaying && GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament) {
            if (this.tournamenttime > 0 && this.tournamenttime <= m_gameSystemBase.RemainTime) {
                m_gameBase.m_limitGameTimer.SetLimitTime(this.tournamenttime);
            }
        }


        // The money label is refreshed every frame, whether or not the game is playing.
        ItemMoney_Label.text = m_gameSystemBase.GameMoney.ToString("N0");
        // Drains the score-bonus bar linearly. For a 10 s bonus after 4 s, fillAmount = 6 / 10 =
        // 0.6. When the time goes below zero, the item box is scaled to nothing.
        if (isItemFilled) {
            mitemTime -= Time.deltaTime;
            Bg_filled.fillAmount = mitemTime / mdefineTime;
            if (mitemTime < 0) {
                isItemFilled = false;
                ItemElse_obj.transform.localScale = new Vector3(0, 0, 1);
            }
        }
    }
    /// <summary>
    /// mitemTime holds the seconds left on the active score-bonus item and mdefineTime its full
    /// length. isItemFilled turns on through SetFilledBool after the box's pop-in animation.
    /// </summary>
    public float mitemTime;
    public float mdefineTime;
    public bool isItemFilled;
    /// <summary>
    /// Makes the FeverShow animation play once per entry into tier 3. It is cleared at tier 0 and
    /// by In.
    /// </summary>
    public bool isShowFever = false; 
    /// <summary>
    /// Maps the fever score multiplier to a tier by exact float comparison: 0 gives 0, 1.5 gives 1,
    /// 2 gives 2 and 3 gives 3. Any other value leaves the tier at 0 and resets the display. The
    /// local GaugeCount hides the public field of the same name, which is left untouched here.
    /// </summary>
    public void CheckFeverStatus() {
        int GaugeCount = 0;
        Bar_FilledSprite.fillAmount = m_gameSystemBase.FeverGauge;
        if (m_gameSystemBase.FeverScoreBonus == 0) {
            GaugeCount = 0;
        } else if (m_gameSystemBase.FeverScoreBonus == 1.5f) {
            GaugeCount = 1;
        } else if (m_gameSystemBase.FeverScoreBonus == 2f) {
            GaugeCount = 2;
        } else if (m_gameSystemBase.FeverScoreBonus == 3f) {
            GaugeCount = 3;
        }

        switch (GaugeCount) {
            // Tier 0 turns off the glow and bonus objects, shrinks the fever icon to 0.6 and stops
            // the looping tier 3 animation.
            case 0:
                isShowFever = false;
                BarFrameLight_Sprite.gameObject.SetActive(false);
                FeverFireLight_Sprite.gameObject.SetActive(false);
                InBonus_obj.SetActive(false);
                FeverIcon_Sprite.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                FeverTitle_Sprite.spriteName = "Gameplay_fever_word1";
                FeverTitle_Sprite.MakePixelPerfect();
                BarFrame_Sprite.spriteName = "Gameplay_feverbar1";
                Bar_FilledSprite.spriteName = "Gameplay_feverbar3";
                Power_Sprite[0].spriteName = "Gameplay_energy_dark";
                Power_Sprite[1].spriteName = "Gameplay_energy_dark";
                Power_Sprite[2].spriteName = "Gameplay_energy_dark";
               
				threeAnimation.Stop("threequeck");

			break;
            // Tier 1 shows the 1.5 multiplier and colours the fever texts green. Tier 2 sets no
            // text colours, so it keeps whatever tier 1 or 3 last applied.
            case 1:
                InBonus_obj.SetActive(true);
                FeverIcon_Sprite.gameObject.transform.localScale = new Vector3(1, 1, 1);
                FeverWordIcon_Sprite.spriteName = "Gameplay_fever1.5";
                Bar_FilledSprite.spriteName = "Gameplay_feverbar3";
                BarFrame_Sprite.spriteName = "Gameplay_feverbar1";
                FeverTitle_Sprite.spriteName = "Gameplay_fever_word2";
                FeverTitle_Sprite.MakePixelPerfect();
                Power_Sprite[0].spriteName = "Gameplay_energy_dark";
                Power_Sprite[1].spriteName = "Gameplay_energy_dark";
                Power_Sprite[2].spriteName = "Gameplay_energy_bright";
                FeverWord1_Label.effectColor = new Color(28/255f, 77/255f, 21/255f);
                FeverWord1_Label.color = new Color(108 / 255f, 255 / 255f, 201 / 255f);
                FeverWord2_Label.effectColor = new Color(28 / 255f, 77 / 255f, 21 / 255f);
                FeverWord2_Label.color = new Color(108 / 255f, 255 / 255f, 201 / 255f);
                break;
            case 2:
                InBonus_obj.SetActive(true);
                FeverIcon_Sprite.gameObject.transform.localScale = new Vector3(1, 1, 1);
                FeverWordIcon_Sprite.spriteName = "Gameplay_fever2";
                BarFrame_Sprite.spriteName = "Gameplay_feverbar1";
                Bar_FilledSprite.spriteName = "Gameplay_feverbar3";
                FeverTitle_Sprite.spriteName = "Gameplay_fever_word2";
                FeverTitle_Sprite.MakePixelPerfect();
                Power_Sprite[0].spriteName = "Gameplay_energy_dark";
                Power_Sprite[1].spriteName = "Gameplay_energy_bright";
                Power_Sprite[2].spriteName = "Gameplay_energy_bright";
                break;
            // Tier 3 lights every icon, turns the fever texts white with a red outline, loops
            // threequeck and turns on both glows. It does not turn them off again; only tier 0
            // does.
            case 3:
                FeverWordIcon_Sprite.spriteName = "Gameplay_fever3";
                BarFrame_Sprite.spriteName = "Gameplay_feverbar1";
                Bar_FilledSprite.spriteName = "Gameplay_feverbar2";
                InBonus_obj.SetActive(true);
                FeverIcon_Sprite.gameObject.transform.localScale = new Vector3(1, 1, 1);
                FeverTitle_Sprite.spriteName = "Gameplay_fever_word3";
                FeverTitle_Sprite.MakePixelPerfect();
                Power_Sprite[0].spriteName = "Gameplay_energy_bright";
                Power_Sprite[1].spriteName = "Gameplay_energy_bright";
                Power_Sprite[2].spriteName = "Gameplay_energy_bright";
                FeverWord1_Label.effectColor = new Color(160 / 255f, 43 / 255f, 43 / 255f);
                FeverWord1_Label.color = Color.white;
                FeverWord2_Label.effectColor = new Color(160 / 255f, 43 / 255f, 43 / 255f);
                FeverWord2_Label.color = Color.white;
			threeAnimation.Play ("threequeck");
				BarFrameLight_Sprite.gameObject.SetActive(true);
				FeverFireLight_Sprite.gameObject.SetActive(true);
				
				if (!isShowFever) {
					Fever_obj.GetComponent<Animation> ().Play ("FeverShow");
					isShowFever = true;
				}
                break;
        }
    }

    /// <summary>
    /// Both timers are zeroed first, so only the score-bonus items leave a running countdown. Fever
    /// and time items show the item box with a 0.4 s grow, a 0.8 s hold and a 0.4 s shrink.
    /// Score-bonus items grow in 0.2 s and then call SetFilledBool, so the box stays until Update's
    /// drain ends.
    /// </summary>
    public void PlayItem(CommonDefine.ItemType itemType) {
        mitemTime = 0;
        mdefineTime = 0;
        if (itemType == CommonDefine.ItemType.Coin) {
            ItemMoney_Label.text = m_gameSystemBase.GameMoney.ToString();
            ItemMoney_obj.GetComponent<Animation>().Play("InGameCoin");
        } else if (itemType == CommonDefine.ItemType.AddFeverPoint) {
            ItemDes_Label.text = GalleTec.Localization.GetString("GamePlay", "item_box_fever");
            Bg_filled.fillAmount = 0;
            m_gameSystemBase.FeverPointItem();
            CocosAction.RunAction(this.gameObject, CCSequence.Create(CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.4f, new Vector3(1, 1, 1))), CCDelayTime.Create(0.8f), CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.4f, new Vector3(0, 0, 0)))));
        } else if (itemType == CommonDefine.ItemType.AddScoreBonus) {
            ItemDes_Label.text = GalleTec.Localization.GetString("GamePlay", "item_box_score_2");
            m_gameSystemBase.ScoreBonusItem(CommonDefine.item_scorebonus, CommonDefine.item_scorebonus_time);
            mitemTime = CommonDefine.item_scorebonus_time;
            mdefineTime = CommonDefine.item_scorebonus_time;

            CocosAction.RunAction(this.gameObject, CCSequence.Create(CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.2f, new Vector3(1, 1, 1))), CCCallFunc.Create(this.gameObject, "SetFilledBool")));
        } else if (itemType == CommonDefine.ItemType.AddSuperScoreBonus) {
            ItemDes_Label.text = GalleTec.Localization.GetString("GamePlay", "item_box_score_3");
            m_gameSystemBase.ScoreBonusItem(CommonDefine.item_superscorebonus, CommonDefine.item_superscorebonus_time);
            mitemTime = CommonDefine.item_superscorebonus_time;
            mdefineTime = CommonDefine.item_superscorebonus_time;

            CocosAction.RunAction(this.gameObject, CCSequence.Create(CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.2f, new Vector3(1, 1, 1))), CCCallFunc.Create(this.gameObject, "SetFilledBool")));
        } else if (itemType == CommonDefine.ItemType.AddTimeLimit) {
            // The time item is applied only while time remains.
            if (m_gameSystemBase.RemainTime > 0) {
                m_gameSystemBase.TimeBonusItem();
                ItemDes_Label.text = GalleTec.Localization.GetString("GamePlay", "item_box_time");
                Bg_filled.fillAmount = 0;
                CocosAction.RunAction(this.gameObject, CCSequence.Create(CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.4f, new Vector3(1, 1, 1))), CCDelayTime.Create(0.8f), CCEaseBackOut.Create(CCScaleTo.Create(ItemElse_obj, 0.4f, new Vector3(0, 0, 0)))));
            }

        } else if (itemType == CommonDefine.ItemType.EventItem) {
            // Event items are passed to the game system without any HUD change.
            m_gameSystemBase.AddEventItem();

        }
    }

    /// <summary>
    /// Called by name through CCCallFunc when the pop-in animation ends, so the drain starts only
    /// after the box is fully shown.
    /// </summary>
    public void SetFilledBool() {
        isItemFilled = true;
    }

    /// <summary>
    /// Index, in the server's player list, of the opponent being chased; -1 means none yet. If a
    /// poll finds no one above, it keeps its previous value.
    /// </summary>
    int mMainTarget = -1;
    /// <summary>
    /// Each response restarts this coroutine, so polling continues every 4 seconds, also after a
    /// failed request.
    /// </summary>
    public IEnumerator GetTournament() {
        // Waits 0 s on the first call from In and 4 s after each successful response.
        yield return new WaitForSeconds(flashTime);
        CSApi.Instance.TournamentGet(OnGetTournament);
    }

    public IEnumerator GetFriendly() {
        yield return new WaitForSeconds(flashTime);
        CSApi.Instance.FriendlyMatchGet(OnGetFriendlyMatch);
    }

    /// <summary>
    /// The coroutines are started by string name, which is what allows StopCoroutine by name to
    /// stop them.
    /// </summary>
    public void StopMyCoroutine() {
        StopCoroutine("GetTournament");
        StopCoroutine("GetFriendly");
    }



    /// <summary>
    /// Friend-room response: schedules the exit timer five seconds before the room ends, cuts the
    /// game limit when the room time is shorter, then picks the opponent to chase.
    /// </summary>
    public void OnGetFriendlyMatch(bool issuccess, System.Object mobj) {
        if (issuccess) {
            GalleTec.Utilities.ScheduleTimer("FriendlyRoomInfo.LessTime", (CSApi.Instance.GetFriendlyRoomInfo().time - 5));
            this.tournamenttime = CSApi.Instance.GetFriendlyRoomInfo().time;
            if (this.tournamenttime < m_gameSystemBase.RemainTime) {
                m_gameBase.m_limitGameTimer.SetLimitTime(CSApi.Instance.GetFriendlyRoomInfo().time);
            }
            string tempTargetUID = string.Empty;
            // Keeps the last player, in list order, who scores above you and is not you. With
            // scores 900, 500 and 300 and your own 400, indexes 0 and 1 qualify and index 1 (500)
            // wins.
            for (int i = 0; i < CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo.Length; i++) {
                if (m_gameSystemBase.Score < CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].Score) {
                    if (CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].UID != AccountManager.Instance.UID) {
                        tempTargetUID = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].UID;
                        mMainTarget = i;
                    }
                }
            }
            Number_Label.text = "No." + mMainTarget.ToString();

            // A new target slides the panel out and back in with the new player. If no one is
            // above, the panel slides out and stays out.
            if (mMainTarget >= 0 && TargetUID != tempTargetUID) {
                TargetUID = tempTargetUID;
                moveInOutChallenge_obj();
            } else {
                if (string.IsNullOrEmpty(tempTargetUID)) {
                    moveOutChallenge_obj();
                }
            }
            flashTime = 4;

            StartCoroutine("GetFriendly");
        } else {
            StartCoroutine("GetFriendly");
        }
    }

    /// <summary>
    /// Tournament response, handled the same way as the friend-room one but reading the tournament
    /// player list and its lowercase fields.
    /// </summary>
    public void OnGetTournament(bool issuccess, System.Object mobj) {
        if (issuccess) {
            this.tournamenttime = CSApi.Instance.GetTournamentInfo().time;
            GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time", tournamenttime - 5);
            if (tournamenttime < m_gameSystemBase.RemainTime) {
                m_gameBase.m_limitGameTimer.SetLimitTime(CSApi.Instance.GetTournamentInfo().time);
            }

            string tempTargetUID = string.Empty;
            for (int i = 0; i < CSApi.Instance.GetTournamentInfo().playerInfos.Length; i++) {
                if (m_gameSystemBase.Score < CSApi.Instance.GetTournamentInfo().playerInfos[i].score) {
                    if (CSApi.Instance.GetTournamentInfo().playerInfos[i].uid != AccountManager.Instance.UID) {
                        tempTargetUID = CSApi.Instance.GetTournamentInfo().playerInfos[i].uid;
                        mMainTarget = i;
                    }
                }
            }
            Number_Label.text = "No." + mMainTarget.ToString();
            if (mMainTarget >= 0 && TargetUID != tempTargetUID) {

                TargetUID = tempTargetUID;
                moveInOutChallenge_obj();
            } else {
                if (string.IsNullOrEmpty(tempTargetUID)) {
                    moveOutChallenge_obj();
                }
            }

            flashTime = 4;

            StartCoroutine("GetTournament");

        } else {
            StartCoroutine("GetTournament");
        }
    }

    /// <summary>
    /// Fills the opponent's head, score and character from entry mMainTarget of the current mode's
    /// list. It runs midway through moveInOutChallenge_obj, while the panel is off screen.
    /// </summary>
    void SetEnemyInfo() {
        if ((GameData.Instance.CurrentGameMode == GameData.GameMode.Friend)) {
            EnemyHead.SetPlayerInfo(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[mMainTarget].ProfileURL);
            EnemyScore_Label.text = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[mMainTarget].Score.ToString("N0");
            EnemyChar_Texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[mMainTarget].avatar_id);
        } else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament) {
            EnemyHead.SetPlayerInfo(CSApi.Instance.GetTournamentInfo().playerInfos[mMainTarget].profileURL);
            EnemyScore_Label.text = CSApi.Instance.GetTournamentInfo().playerInfos[mMainTarget].score.ToString("N0");
            EnemyChar_Texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(CSApi.Instance.GetTournamentInfo().playerInfos[mMainTarget].charID);
        }
    }
    string TargetUID;
    /// <summary>
    /// Slides the panel off to x 247 in 0.4 s, swaps in the new opponent, then slides back to x
    /// -153 in 0.4 s.
    /// </summary>
    public void moveInOutChallenge_obj() {
        CocosAction.RunAction(Challenge_obj, CCSequence.Create(
                               CCMoveTo.Create(0.4f, new Vector3(247, 653, 0), CCCoordinate.Local),
                               CCCallFunc.Create(SetEnemyInfo),
                               CCMoveTo.Create(0.4f, new Vector3(-153, 653, 0), CCCoordinate.Local)
           )
        );
    }


    /// <summary>
    /// Slides the panel off to x 247 in 0.4 s, with a back-in ease.
    /// </summary>
    public void moveOutChallenge_obj() {
        CocosAction.RunAction(Challenge_obj, CCEaseBackIn.Create(CCMoveTo.Create(0.4f, new Vector3(247, 653, 0), CCCoordinate.Local)
           )
        );
    }

    public void OnClickFunction(GameObject btn) {



        if (btn == Pause_btn) {
            m_gameSystemBase.PauseGame();
        }
    }

    public int GaugeCount;
    /// <summary>
    /// Delay in seconds before the next poll: 0 when In starts polling, 4 after a successful
    /// response.
    /// </summary>
    float flashTime;

    #region 设置父类
    /// <summary>
    /// Both setters must run before In, which reads the game base and the game system.
    /// </summary>
    public void SetGameBase(GameBase gameBase) {
        m_gameBase = gameBase;
    }
    public void SetGameSystemBase(GameSystemBase gameSystemBase) {
        m_gameSystemBase = gameSystemBase;
    }
    #endregion

	/// <summary>
	/// Tournament and friend games keep running while the app is unfocused. On return, the time
	/// away is subtracted from the limit. For example, with 40 s remaining, 15 s away takes 15 s
	/// off the limit, while 50 s away exits the game. Other modes simply pause on focus loss.
	/// </summary>
	void OnApplicationFocus(bool isFocus)
	{
		if (!isFocus) {
            if (GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament || GameData.Instance.CurrentGameMode == GameData.GameMode.Friend)
            {
                if (m_gameBase.IsPlaying == true)
                {
                    unfocustime = System.DateTime.Now;
                }
            }
            else {
                m_gameBase.PauseGame();
            }
		} else {
            if (GameData.Instance.CurrentGameMode == GameData.GameMode.Tournament || GameData.Instance.CurrentGameMode == GameData.GameMode.Friend)
			{
				if (m_gameBase.IsPlaying == true) {
					System.TimeSpan unfocustotal = System.DateTime.Now.Subtract(unfocustime);
					if (m_gameBase.RemainTime - unfocustotal.TotalSeconds <= 0)
					{
						m_gameBase.ExitGame();
					}
					else {
						m_gameBase.m_limitGameTimer.SetLimitTime (m_gameBase.LimitTime - (float)unfocustotal.TotalSeconds);
					}
				}
			}
		}
	}

}
