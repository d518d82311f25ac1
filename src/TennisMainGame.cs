/*
 * Runs a tennis rhythm round on top of the GameBase state machine. Balls come from a child pool
 * under "Balls". The enemy serves a ball, the player returns it through receive_tennisball, and
 * add_tennisscore credits the points to TennisGameSystem and drives the score and nice-shot
 * displays. Each frame in the Play state, update_gamerun counts down several visual timers. It
 * also raises difficulty over time and moves the bonus score target, which turns into all targets
 * during max fever. TennisGameSystem must be initialised in Start before any other call, since
 * most methods read its singleton state.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class TennisMainGame : GameBase
{
    public TennisUI tennisUI;
    public TennisItemBox tennisItemBox;
    public IngameItemCoins ingameItemCoins;

    public TennisUIScoreCombo m_txtscore;
    public GameObject[] m_colider_score;
    public GameObject[] m_colider_score_alarm;
    public TennisNote m_tennisnote;
    public GameObject m_racket;
    public AudioClip[] m_audioclips;

    public TennisEnemy m_eplayer;
    public Animation m_txtMiss;

    public Animation m_txtNice;
    public GameObject m_feverflash;
    public GameObject[] m_luckyball;
    public ParticleSystem m_goaleffect;
    public ParticleSystem m_feverballeffect;//Ball_Blitz
    public Material m_matFeverball;//Tennis feverball
    public GameObject[] m_niceshot_dummy;//Nice shot spriteglow dummy list
	public AudioClip[] m_voiceClips;

    /// <summary>
    /// A pool of balls is reused rather than spawned. In normal play, m_current_ball is the one
    /// ball in play, and it is cleared by leaved_ball.
    /// </summary>
    private TennisBall[] m_tennisballs;
    private TennisBall m_current_ball;

    /// <summary>
    /// ObscuredFloat, from the anti-cheat library, keeps these values masked in memory. They are
    /// used like ordinary floats.
    /// </summary>
    private ObscuredFloat m_timer_racketswing;

    /// <summary>
    /// Holds one countdown per score alarm object, indexed 0 to 3 to match the cb argument of
    /// play_goaleffect.
    /// </summary>
    private float[] m_timer_scorealarm = new float[4];
    /// <summary>
    /// Starting at 5.0 makes the first Play frame pick a random bonus target immediately.
    /// </summary>
    private ObscuredFloat m_timer_bonuscolider = 5.0f;

    /// <summary>
    /// Stays true for the whole time the max-fever visuals are active. The first normal frame after
    /// fever uses it to reset the bonus target.
    /// </summary>
    private bool m_feverbegin = false;//Fever mod start at next ball

    private ObscuredFloat m_difficult;
    private ObscuredFloat m_timer_difficult ;


    private bool m_itemmode = false;
    /// <summary>
    /// Set on each player hit, and read afterwards by scoring so that the lucky bonus applies to
    /// the points from that hit.
    /// </summary>
    private LuckySystem.LuckyType m_currLuckType = LuckySystem.LuckyType.None;

    /// <summary>
    /// Delay in seconds before the difficulty ramp in update_gamerun starts.
    /// </summary>
    private ObscuredFloat m_timer_difficult_after = 0;

    private bool m_isTimeOver = false;

    private void Awake()
    {
        GameObject balls = GameObject.Find("Balls");
        if(balls != null)
	        m_tennisballs = balls.GetComponentsInChildren<TennisBall>();//GetComponentsInChildren<TennisBall>() type TennisBall, not Part_base!

        // The difficulty multiplier starts at 1.0 and later ranges from 1.0 to 1.6.
        m_difficult = 1.0f;
    }

    // Use this for initialization
    void Start()
    {
        // Init has to run before SetGameSystemBase and before IsSportItemMode is read, because
        // both depend on the initialised singleton.
        TennisGameSystem.Instance.Init(this);
        
        SetGameSystemBase(TennisGameSystem.Instance);
        
        m_itemmode = TennisGameSystem.Instance.IsSportItemMode;
        
        this.InitGame();
        this.InitEquipment();

        float difficult = GameSportManager.Instance.GetDifficulty(CommonDefine.Game.Tennis, GameData.Instance.CurrentSportLeague);
        // A positive value from GetDifficulty is used as a countdown in seconds. Until it reaches
        // zero, difficulty does not rise.
        if (difficult > 0)
        {
            m_timer_difficult_after = difficult;
        }
    }
    
    private void InitEquipment()
    {
        // A null equipment means nothing is equipped, so the default tennis asset path is used
        // instead.
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        
        string fullPath;
        if(equipment == null)
        {
            fullPath = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Tennis);
        }
        else
        {
            fullPath = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
        }
        
        AssetBundle assetBundle = AssetBundle.LoadFromFile(fullPath);
        if (assetBundle != null)
        {
            UnityEngine.Object racket = assetBundle.LoadAsset("tennisracket");
            if (racket != null)
            {
                // The racket is instantiated under "Player" with a fixed local pose, and this
                // replaces whatever m_racket referenced before.
                this.m_racket = (GameObject)Instantiate(racket);
                this.m_racket.transform.parent = GameObject.Find("Player").transform;
                this.m_racket.transform.localPosition = new UnityEngine.Vector3(1.01f, 0.369f, -0.415f);
                this.m_racket.transform.localRotation = UnityEngine.Quaternion.Euler(0.0f, 180.0f, 0.0f);
                this.m_racket.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
                this.m_racket.SetActive(true);
                // Unload(false) releases the bundle but keeps the instantiated racket alive.
                assetBundle.Unload(false);
            }
            else
            {
                // In both fallback branches the racket already assigned to m_racket is shown
                // instead.
                this.m_racket.SetActive(true);
            }
        }
        else
        {
            this.m_racket.SetActive(true);
        }

    }

    /// <summary>
    /// Returns the first ball that is not playing. If every ball is playing, it falls back to
    /// element 0 even though that ball is busy.
    /// </summary>
    private TennisBall find_holdball()
    {
        foreach(TennisBall ball in m_tennisballs)
        {
            if(ball.isPlaying() == false)
            {
                return ball;
            }
        }
        return m_tennisballs[0];
    }

    /// <summary>
    /// The effect keeps its own height and only copies the ball's x and z. Stop before Play
    /// restarts it even if it is still running.
    /// </summary>
    public void play_goaleffect(TennisBall ball,int cb)
    {
        Vector3 pos = m_goaleffect.transform.position;
        pos.x = ball._position.x;
        pos.z = ball._position.z;
        m_goaleffect.transform.position = pos;
        m_goaleffect.Stop();
        m_goaleffect.Play();

        // A cb of -1 means no score target was hit. Otherwise cb picks one of the four alarms,
        // which stays visible for 0.30 s until update_gamerun hides it.
        if (cb > -1)
        {
            m_timer_scorealarm[cb] = 0.30f;
            m_colider_score_alarm[cb].SetActive(true);
            play_wave(5);
        }
    }

    public bool get_itemmode()
    {
        return m_itemmode;
    }

    public void set_itemmode(bool mode)
    {
        m_itemmode = mode;
    }

    public void start_serveball(bool isFevermode)
    {
        // In normal mode a serve starts only when no ball is current. Fever serves take a free
        // ball without setting m_current_ball, so several balls can be in flight at once and the
        // note follows the newest one.
        if (isFevermode == false)
        {
            if (m_current_ball == null)
            {
                m_current_ball = find_holdball();
                m_current_ball.begin_serveball();
                m_tennisnote.m_currentball = m_current_ball;
            }
        }
        else
        {
            TennisBall tb = find_holdball();
            if (tb)
            {
                tb.begin_serveball();
                m_tennisnote.m_currentball = tb;
            }
        }
    }
    public float get_difficult()
    {
        return m_difficult;
    }

    private TennisBall find_playing_normalball()
    {
        foreach (TennisBall ball in m_tennisballs)
        {
            if (ball.isPlaying())
            {
                return ball;
            }
        }
        return null;
    }

    /// <summary>
    /// Called each Play frame unless the round has ended. Every timer here decreases by
    /// Time.deltaTime and snaps to 0 when it runs out.
    /// </summary>
    private void update_gamerun()
    {
        // This timer is set to 0.40 s by receive_tennisball. When it expires, the racket goes back
        // to its idle animation.
        if (m_timer_racketswing > 0.0f)
        {
            m_timer_racketswing -= Time.deltaTime;
            if(m_timer_racketswing <= 0)
            {
                m_timer_racketswing = 0.0f;
                m_racket.GetComponent<Animation>().Stop();
                m_racket.GetComponent<Animation>().Play("tennis_idle");
            }
        }

        for(int i = 0; i < 4; i++)
        {
            if(m_timer_scorealarm[i] > 0.0f)
            {
                m_timer_scorealarm[i] -= Time.deltaTime;
                if(m_timer_scorealarm[i] <= 0)
                {
                    m_timer_scorealarm[i] = 0.0f;
                    m_colider_score_alarm[i].SetActive(false);
                }
            }
        }

        if (m_timer_difficult_after > 0)
        {
            m_timer_difficult_after -= Time.deltaTime;
            if (m_timer_difficult_after <= 0)
            {
                m_timer_difficult_after = 0;
            }
        }
        else
        {
            // After the delay, each 15 s adds 0.20 to the difficulty, clamped to 1.0–1.6. Starting
            // from 1.0 it goes 1.2, 1.4, 1.6 after 45 s and then stays there. Resetting to 0 drops
            // any time left over past 15 s.
            m_timer_difficult += Time.deltaTime;
            if (m_timer_difficult > 15.0f)
            {
                m_timer_difficult = 0;
                m_difficult = Mathf.Clamp((float)m_difficult + 0.20f, 1.0f, 1.6f);


            }
        }

		if (!TennisGameSystem.Instance.IsMaxFever)
		{
            // This is the first normal frame after max fever. Setting the timer to 5.0 makes the
            // next check pick a fresh single target straight away.
            if (m_feverbegin)//Fever mod start at next ball
            {
                m_feverbegin = false;
                m_timer_bonuscolider = 5.0f;
                m_feverflash.SetActive(false);
            }
            m_timer_bonuscolider += Time.deltaTime;
            if (m_timer_bonuscolider >= 5.0f)
            {
                m_timer_bonuscolider = 0.0f;
                foreach(GameObject go in m_colider_score)
                {
                    go.SetActive(false);
                }
                // The integer Random.Range excludes its upper bound, so any index from 0 to
                // Length-1 can be chosen.
                m_colider_score[UnityEngine.Random.Range(0, m_colider_score.Length)].SetActive(true);
            }
        }
        else
        {
            // The guard makes the flash and the all-targets state turn on only once per max-fever
            // period.
            if (m_feverbegin == false)
            {
                m_feverbegin = true;
                m_feverflash.SetActive(true);

                foreach (GameObject go in m_colider_score)
                {
                    go.SetActive(true);
                }
            }
            
        }



        //start another ball
        if (m_current_ball == null)
        {
            // The enemy serves again only when its normal serve timer has run out and no ball in
            // the pool is still playing.
            if (m_eplayer.get_timer_serveball_normal() <= 0 && find_playing_normalball() == null)
            {
                m_eplayer.set_serveball_start();
            }
        }
    }

    /// <summary>
    /// Called when the player hits a ball. It starts the 0.40 s swing and rolls whether this hit is
    /// lucky. Lucky type A or B attaches the matching marker to the ball.
    /// </summary>
    public void receive_tennisball(TennisBall ball)
    {
        m_timer_racketswing = 0.40f;
        m_racket.GetComponent<Animation>().Stop();
        m_racket.GetComponent<Animation>().Play("tennis_swing");
        

        //Lucky
        bool bo = TennisGameSystem.Instance.IsMakeLucky();        
        // クリアしてnullに
        m_currLuckType = LuckySystem.LuckyType.None;
        if (bo)
        {            
            m_currLuckType = TennisGameSystem.Instance.MakeLuckyType();
            if(m_currLuckType == LuckySystem.LuckyType.TypeA)
            {
                m_luckyball[0].SetActive(true);
                ball.set_luckyBall(m_luckyball[0]);
            }
            else if(m_currLuckType == LuckySystem.LuckyType.TypeB)
            {
                m_luckyball[1].SetActive(true);
                ball.set_luckyBall(m_luckyball[1]);
            }
        }
        else
        {
            m_luckyball[0].SetActive(false);
            m_luckyball[1].SetActive(false);
            ball.set_luckyBall(null);
        }
        //ラッキーチェンジの数更新
        TennisGameSystem.Instance.UpdateLuckyCount();

        
        this.play_wave(0);
    }

    //leaved ball at hitERR_
    public void leaved_ball(TennisBall ball)
    {
        // Only clears the tracking when the leaving ball is the current one, so fever balls that
        // were never current leave it unchanged.
        if(m_current_ball == ball)
        {
            if(m_tennisnote.m_currentball == ball)
            {
                m_tennisnote.m_currentball = null;
            }
            m_current_ball = null;
        }
    }
    

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentGameState == GameBase.GameState.Ready)
        {
            UpdateReady();
        }

        if (CurrentGameState == GameBase.GameState.Play)
        {
            UpdatePlay();
        }
    }

    private void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed)
            return;
    }

    private void UpdatePlay()
    {
        // m_isTimeOver latches the first time IsGameOver is seen, and OnResumeGame clears it
        // again.
        if (!m_isTimeOver && this.IsGameOver)
        {
            m_isTimeOver = true;
        }
        if (this.IsEndPlay())
        {
            this.EndGame();
        }
        else
        {
            update_gamerun();
        }
        // A pending item is applied, then the next item time is scheduled from the current time,
        // and then it is marked done. Reordering these could apply or schedule the same item
        // twice.
        if (itemManager.IsDoItem)
        {
            this.DoItem(itemManager.DoItemType);
            itemManager.NextItem(this.CurrentTime);
            itemManager.ItemDone();
        }
        // When an item time is reached, the item box appears and the next time is scheduled.
        // Applying the item waits until IsDoItem is raised.
        if (itemManager.IsItemTime(this.CurrentTime))
        {            
            tennisItemBox.Play(this.CurrentTime);
            itemManager.NextItem(this.CurrentTime);           
        }

        ingameItemCoins.UpdateTime(this.CurrentTime);
        tennisItemBox.UpdateTime(this.CurrentTime);
    }

    /// <summary>
    /// Only displays points, because the actual scoring happens in AddScore. The shown value is the
    /// point times the total bonus, plus the lucky bonus when that is positive, truncated by the
    /// int cast. For example, 100 points with a bonus of 1.5 and a lucky bonus of 0.5 shows 200.
    /// </summary>
    public void play_tennisscore(int point,bool isBonus = true)//parameter 'isBonus' is not used
    {
        if (point > 0)
        {            
            m_txtscore.gameObject.SetActive(true);
            ObscuredFloat t_scorebonus = TennisGameSystem.Instance.TotalScoreBonus;
            {
                if (TennisGameSystem.Instance.GetLuckyScoreBonus(m_currLuckType) > 0)
                {
                    t_scorebonus += TennisGameSystem.Instance.GetLuckyScoreBonus(m_currLuckType);
                }
            }
            point = (int)(point * t_scorebonus);
            // The three-argument Play passes fever 0, so the normal animation plays and the combo
            // text is cleared.
            m_txtscore.Play(point, 0, m_currLuckType);
        }
    }

    public void stop_wave(int idx)
    {
        // An index at or past the end of the array is ignored, and so is a missing array.
        if (m_audioclips != null && idx < m_audioclips.Length)
        {
            AudioManager.Instance.StopAudioClip(m_audioclips[idx]);
        }
    }

    public void play_wave(int idx)
    {
        if (m_audioclips != null && idx < m_audioclips.Length )
        {
            AudioManager.Instance.PlayAudioClip(m_audioclips[idx]);
        }
    }
    /// <summary>
    /// 声類のサウンドを再生する
    /// </summary>
    public void play_voice(int idx)
    {
        if (m_voiceClips != null && idx < m_voiceClips.Length)
        {
            AudioManager.Instance.PlayAudioClip(m_voiceClips[idx]);
        }
    }

    /// <summary>
    /// Points are added to the system first, then shown. A positive nice_addpoint also shows the
    /// "Nice" text with a glow tier.
    /// </summary>
    public void add_tennisscore(int point, int nice_addpoint, bool isFever)
    {
        TennisGameSystem.Instance.AddScore(point, isFever, m_currLuckType);
        play_tennisscore(point);



        if (nice_addpoint > 0)
        {
            m_txtNice.gameObject.SetActive(true);
            if (m_current_ball != null)
                m_txtNice.transform.localPosition = m_current_ball._position.x > 1003 ? new Vector3(-165, 150, 0) : new Vector3(167, 150, 0);
            // Tiers are checked from the highest down. For example, 1200 fails the 1500 check and
            // turns on glow 1. Values from 1 to 499 show the text with no glow.
            if (nice_addpoint >= 1500)//Ball_NiceScore_3
            {
                m_niceshot_dummy[0].SetActive(false);
                m_niceshot_dummy[1].SetActive(false);
                m_niceshot_dummy[2].SetActive(true);
            }
            else if (nice_addpoint >= 1000)//Ball_NiceScore_2
            {
                m_niceshot_dummy[0].SetActive(false);
                m_niceshot_dummy[1].SetActive(true);
                m_niceshot_dummy[2].SetActive(false);
            }
            else if (nice_addpoint >= 500)//Ball_NiceScore_1
            {
                m_niceshot_dummy[0].SetActive(true);
                m_niceshot_dummy[1].SetActive(false);
                m_niceshot_dummy[2].SetActive(false);
            }
            else//Normal
            {
                m_niceshot_dummy[0].SetActive(false);
                m_niceshot_dummy[1].SetActive(false);
                m_niceshot_dummy[2].SetActive(false);
            }
            m_txtNice.Stop();
            m_txtNice.Play();
        }
    }
    
    public static float _receiveBallPower = 0;

    private bool IsEndPlay()
    {
        return IsGameOver;
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        // Coin items also start the coin display before the system applies the item.
        if(itemType == CommonDefine.ItemType.Coin)
        {
            this.PlayCoin();
        }
        
        TennisGameSystem.Instance.DoItem(itemType);
        
        if(tennisUI != null)
        {
            tennisUI.PlayItem(itemType);
        }
    }
    
    #region GameBase Abstract Quick Methods

    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }
    
    protected override void OnPlayGame()
    {
        // Schedules the first item counting from game time 0.
        itemManager.NextItem(0);
    }
    
    protected override void OnPauseGame()
    {
    }
    
    protected override void OnResumeGame()
    {
        // Clears the latch so that a resumed round can detect game over again.
        m_isTimeOver = false;
    }

    protected override void OnEndGame()
    {
    }
    
    protected override void OnExitGame()
    {
    }
    
    
    protected override void OnChangeState(GameState state)
    {
        if(state == GameState.Result)
        {
            PlayFinishPopupPanel();
        }
    }
    
    #endregion
    
    public override void PlayCoin()
    {
        // Passes the current game time plus 10 seconds to the coin display.
        this.ingameItemCoins.Play(this.CurrentTime + 10.0f);
    }
}
