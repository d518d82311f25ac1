/*
 * Runs the golf minigame scene. Start sets up the game system, loads the club model from the
 * equipped item's asset bundle, switches between the normal and sport-item course objects, and
 * sizes the target boards from the league difficulty. In the Play state, update_rungame turns a
 * touch into a two-phase club swing that shoots the current ball halfway through. Outside max
 * fever the shot power comes from a slider that swings back and forth. m_flyball holds the id of
 * the ball in flight, and while it is nonzero it blocks new swings and the end of play until
 * ready_golfball clears it. Downward rays against the board colliders turn landing points into lit
 * boards and scores, and UpdatePlay also advances the item and coin timers.
 */
using UnityEngine;
using System.Collections;

public class GolfMainGame : GameBase
{
	// Index into m_audioclips; 5 to 8 are the target boards' clips (see the board check below).
	public enum ESOUNDEFFECT
	{
		SE_FEVERCHARGE = 0,
		SE_HOLEINONE,
		SE_GOAL,
		SE_PERFECT,
		SE_GETPERFECTFEVER,
		SE_NICEHIT1 = 9,
		SE_NICEHIT2,
		SE_NICEHIT3,
		SE_CLICK,
		SE_HIT,
		SE_COLLISION,
	}

	// The board index get_holepoint gives out: 0 is the highest-scoring board, 4 misses them all.
	public enum HOLETYPE
	{
		HOLELOC_CENTERIN = 0,
		HOLELOC_CENTER,
	}

	#region Object
	public GolfUI golfUI;
	public GolfItemBox golfItemBox;
	public IngameItemCoins ingameItemCoins;
	public GolfUIScoreCombo m_txtscore;

	public GameObject m_holecup;
	public GameObject[] m_collider_land;
	public GolfSmoothFollowCamera m_camera_follower;
	public Camera m_maincamera;
	public GameObject[] m_holeTarget;
	public GameObject[] m_holeTarget_light;
	public GameObject m_landscape;
	public GameObject m_feverboard;
	public GameObject[] m_fevertarget;
	public GameObject m_slider_shot;
	public ParticleSystem m_goaleffect;
	public AudioClip[] m_audioclips;
	public GolfBall m_current_ball;
    public GameObject m_golfclub_temp;
	public GolfHuldle[] m_balloons;
	public Camera m_uicamera;
	public GolfBall m_normalBall;
	public GolfBall m_luckyBall1;
	public GolfBall m_luckyBall2;
	public GameObject[] m_baseland;
	public GameObject[] m_collider_holecup;
	public GameObject[] m_collider_green;

	/// <summary>
	/// Id of the ball in flight, or 0 when there is none. isAllSleep, IsEndPlay and both touch
	/// checks in update_rungame test this value.
	/// </summary>
	int m_flyball = 0;
	/// <summary>
	/// True while the max-fever layout is set up, so update_rungame does the entering and leaving
	/// setup only once per change of IsMaxFever.
	/// </summary>
	bool m_fevertime = false;
	float m_timer_feverboard = 0f;
	int m_count_feverboard = 0;
	/// <summary>
	/// Its parity gives the slider's direction: even moves up toward 1, odd moves down toward 0. It
	/// is incremented at each end.
	/// </summary>
	int m_shot_gagecount = 0;
	/// <summary>
	/// Counts down from 1 to 0 at 10 per second, so each swing phase lasts about 0.1 s. Any value
	/// above 0 keeps swing_club running.
	/// </summary>
	float m_timer_swing = 0f;
	/// <summary>
	/// 0 is the backswing, 1 the follow-through and 2 a finished swing. A finished swing blocks new
	/// touches until ready_golfball resets it to 0.
	/// </summary>
	int m_swing_count = 0;
	float m_slider_shot_value = 0f;
	float m_holeboard_origin_scale = 0f;
	/// <summary>
	/// The fraction the boards are shrunk by. It grows 0.1 with each set_reduce outside max fever
	/// and is capped at 0.5.
	/// </summary>
	float m_holeboard_scaling = 0f;
	private Quaternion _slider_quaternion1 = Quaternion.Euler (0, 0, -40);
	private Quaternion _slider_quaternion2 = Quaternion.Euler (0, 0, 40);

	GameObject m_golfclub = null;
	/// <summary>
	/// Counts swings started outside max fever. set_reduce releases the balloons once it reaches 3.
	/// </summary>
	int m_nomalshot_count = 0;
    LuckySystem.LuckyType m_currLuckType = LuckySystem.LuckyType.None;
    /// <summary>
    /// The board that is currently lit, so find_holepoint replays a board's sound only when the lit
    /// board changes.
    /// </summary>
    GameObject m_target_object = null;

	#endregion

	/// <summary>
	/// Latched once IsGameOver is seen in UpdatePlay, and it stops new normal shots. OnResumeGame
	/// clears it.
	/// </summary>
	bool m_isTimeOver = false; 

	private void Awake()
	{	
		m_maincamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		m_camera_follower = m_maincamera.GetComponent<GolfSmoothFollowCamera> ();

		Debug.Log("DragHelper Start : " + SoccerDragHelper.LastDragTime);
	}

	// Use this for initialization
	void Start ()
	{
		Application.targetFrameRate = 60;
		
        GolfGameSystem.Instance.Init(this);
		SetGameSystemBase(GolfGameSystem.Instance);
		InitGame();
        InitEquipment();

		m_current_ball = m_normalBall;
		StartCoroutine(m_current_ball.initialize(false));

		foreach(var one in m_balloons)
		{
			one.gameObject.SetActive(false);
		}

        {
            // Index 0 of each pair is the normal course and index 1 the sport-item course, and
            // only one of each pair is switched on. Land collider slot 2 is pointed at the active
            // green so that get_instersect_land tests it.
            bool isSport = GolfGameSystem.Instance.IsSportItemMode;
            m_baseland[0].SetActive(!isSport);
            m_baseland[1].SetActive(isSport);
            m_collider_holecup[0].SetActive(!isSport);
            m_collider_holecup[1].SetActive(isSport);
            m_collider_green[0].SetActive(!isSport);
            m_collider_green[1].SetActive(isSport);
            m_collider_land[2] = isSport ? m_collider_green[1] : m_collider_green[0];
            float origin_size = isSport ? 1.3f : 1f;
            float difficulty = GameSportManager.Instance.GetDifficulty(
                CommonDefine.Game.Golf,
                GameData.Instance.CurrentSportLeague);
            // A difficulty strictly between 0 and 1 shrinks the boards by the amount it falls
            // short of 1. For example, the sport size 1.3 with difficulty 0.8 gives 1.3 - 0.2 =
            // 1.1. Values of 0 or less, or 1 or more, leave the size unchanged.
            if (difficulty > 0 &&
                difficulty < 1)
            {
                origin_size -= 1 - difficulty;
            }
            
            // The baseline size: set_reduce shrinks from it and restores it at max fever.
            m_holeboard_origin_scale = origin_size;

            // scaling
            scaling_holeboard(origin_size);
            
            m_luckyBall1.gameObject.SetActive(false);
            m_luckyBall2.gameObject.SetActive(false);
            m_currLuckType = LuckySystem.LuckyType.None;
		}
	}

	void OnDestroy()
	{
		GolfGameSystem.Instance.feverSystem.SetFeverGageHold(false);
	}

    void InitEquipment()
    {
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        string localFileName = null;
        if (equipment == null)
        {
            localFileName = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Golf);
        }
        else
        {
            localFileName = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
        }

        // If the bundle does not load, the scene's placeholder club is shown and used, so
        // m_golfclub is assigned on both paths.
        AssetBundle bundle
            = AssetBundle.LoadFromFile(localFileName);
        if (bundle != null)
        {
            m_golfclub = (GameObject)Instantiate(bundle.LoadAsset("golfclub"));
            m_golfclub.transform.parent = GameObject.Find("GolfClub").transform;
            m_golfclub.transform.localPosition = new Vector3(-1.435f, 0.1f, -1.234f);
            m_golfclub.transform.localRotation = Quaternion.Euler(295.825f, 269.038f, 249.102f);
            m_golfclub.transform.localScale = new Vector3(1.16f, 1.16f, 1.16f);
            // Unload(false) releases the bundle but keeps the club instance that was already made
            // from it.
            bundle.Unload(false);
        }
        else
        {
            m_golfclub_temp.SetActive(true);
            m_golfclub = m_golfclub_temp;
        }
    }

	public void stop_wave(int idx)
	{
		// A missing clip array or an index past its end is ignored without playing anything.
		if(m_audioclips == null)
			return;
		if(idx >= m_audioclips.Length)
			return;
		AudioManager.Instance.StopAudioClip(m_audioclips[idx]);
	}

	public void play_wave(int idx)
	{
		if(m_audioclips == null)
			return;
		if(idx >= m_audioclips.Length)
			return;
		AudioManager.Instance.PlayAudioClip(m_audioclips[idx]);
	}

	/// <summary>
	/// Casts a ray down from 1000 units above pos against each board in array order. It enables
	/// each collider only for its own test and disables it again afterward. The first board hit is
	/// lit and plays clip 5 plus its index, but only if it differs from the board lit before. If no
	/// board is hit, every light goes off and the target is cleared.
	/// </summary>
	public void find_holepoint(Vector3 pos)
	{
		pos.y += 1000;
		for(int i = 0; i < m_holeTarget.Length; ++i)
		{
			var one = m_holeTarget[i];
			one.GetComponent<Collider>().enabled = true;
			RaycastHit hitInfo;
			if(one.GetComponent<Collider>().Raycast(new Ray(pos, -Vector3.up), out hitInfo, 10000f))
			{
				if(m_target_object != one)
				{
					m_target_object = one;
					int length = m_holeTarget.Length;
					for(int j = 0; j < length; ++j)
					{
						m_holeTarget_light[j].SetActive(j == i);
						if(j == i)
							play_wave(5+i);	
					}
				}
				one.GetComponent<Collider>().enabled = false;
				return;
			}
			one.GetComponent<Collider>().enabled = false;	
		}
		
		m_target_object = null;
		{
			int length = m_holeTarget.Length;
			for(int j = 0; j < length; ++j)
			{
				m_holeTarget_light[j].SetActive(false);
			}
		}		
	}

	/// <summary>
	/// Casts a ray down from 500 units above pos, and the first board hit in array order wins, so
	/// overlapping boards go to the lower index. For example, a hit on board 2 returns 10000 with
	/// cb 2. A miss returns 3000 with cb 4.
	/// </summary>
	public int get_holepoint(Vector3 pos, out int cb)
	{
		int[] kppoint_array = {20000, 15000, 10000, 5000};
		pos.y += 500f;
		int cnt = 0;
		RaycastHit hitInfo;
		foreach(var one in m_holeTarget)
		{
			one.GetComponent<Collider>().enabled = true;

			if(one.GetComponent<Collider>().Raycast(new Ray(pos, -Vector3.up), out hitInfo, 10000f))
			{
				cb = cnt;
				return kppoint_array[cnt];
			}
			++cnt;
		}
		
		cb = 4;
		return 3000;
	}

	void scaling_holeboard(float sc)
	{
		foreach (var one in m_holeTarget)
		{
			one.transform.localScale = new Vector3(sc, sc, sc);		
		}
		// The lights keep a y scale of 1, so only their footprint follows the board size.
		foreach(var one in m_holeTarget_light)
		{
			one.transform.localScale = new Vector3(sc, 1, sc);
		}
	}

	/// <summary>
	/// At max fever this restores the full baseline size. Otherwise it shrinks the boards another
	/// 10 percent down to a floor of half size: with a baseline of 1, three calls give a scale of
	/// 0.7 and five or more give 0.5. It also releases the balloons for 20 seconds once three
	/// normal shots have been counted.
	/// </summary>
	public void set_reduce()
	{
		if (GolfGameSystem.Instance.IsMaxFever)
		{
			scaling_holeboard(m_holeboard_origin_scale);
		}
		else
		{
			m_holeboard_scaling += 0.1f;
			if(m_holeboard_scaling > 0.5f)
				m_holeboard_scaling = 0.5f;
			scaling_holeboard(m_holeboard_origin_scale * (1 - m_holeboard_scaling));
			if(m_nomalshot_count >= 3)
			{
				m_nomalshot_count = 0;
				foreach(var one in m_balloons)
				{
					one.Play(20f);
				}
			}
		}
		
	}

	/// <summary>
	/// Casts a ray along +z starting 500 units behind pos, and the first fever target hit in array
	/// order scores 10000, 7000, 5000 or 3000. A miss scores 1000.
	/// </summary>
	public int get_fevertarget_point(Vector3 pos)
	{
		int[] kppoint_array = {10000, 7000, 5000, 3000};
		pos.z -= 500;
		int cnt = 0;
		RaycastHit hitInfo;
		foreach(var one in m_fevertarget)
		{
			one.GetComponent<Collider>().enabled = true;
			
			if(one.GetComponent<Collider>().Raycast(new Ray(pos, Vector3.forward), out hitInfo, 10000f))
			{
				return kppoint_array[cnt];
			}
			++cnt;
		}
		
		return 1000;
	}

	/// <summary>
	/// Prepares the next shot. It clears the swing state and m_flyball so that a new touch can
	/// swing, turns off the board lights and puts the club back in its rest pose.
	/// </summary>
	public GolfBall ready_golfball(bool isSlider = false)
	{
		// golfclub 초기화
		m_swing_count = 0;
		m_timer_swing = 0;
        m_target_object = null;
		m_flyball = 0;
		{
			int length = m_holeTarget_light.Length;
			for(int j = 0; j < length; ++j)
			{
				m_holeTarget_light[j].SetActive(false);
			}
		}
		m_golfclub.transform.localPosition = new Vector3(-1.435f, 0.1f, -1.234f);
		m_golfclub.transform.localRotation = Quaternion.Euler(295.825f, 269.038f, 249.102f);

		if (isSlider)
		{
			// The slider appears only when the caller asks for it and max fever is not active.
			m_slider_shot.SetActive (GolfGameSystem.Instance.IsMaxFever ? false : true);
		}

        // 럭키 미션 발생
        bool isMakeLucky = GolfGameSystem.Instance.IsMakeLucky();
        m_currLuckType = LuckySystem.LuckyType.None;
        // A lucky roll of TypeA or TypeB makes the matching lucky ball the only active ball. Any
        // other rolled type leaves the current ball in place but is still recorded for scoring.
        if (isMakeLucky)
        {
            LuckySystem.LuckyType luckyType = GolfGameSystem.Instance.MakeLuckyType();
            if (luckyType == LuckySystem.LuckyType.TypeA)
            {
                m_normalBall.gameObject.SetActive(false);
                m_luckyBall1.gameObject.SetActive(true);
                m_luckyBall2.gameObject.SetActive(false);
                m_current_ball = m_luckyBall1;
            }
            else if (luckyType == LuckySystem.LuckyType.TypeB)
            {
                m_normalBall.gameObject.SetActive(false);
                m_luckyBall1.gameObject.SetActive(false);
                m_luckyBall2.gameObject.SetActive(true);
                m_current_ball = m_luckyBall2;
            }

            m_currLuckType = luckyType;
        }
        else
        {
            m_normalBall.gameObject.SetActive(true);
            m_luckyBall1.gameObject.SetActive(false);
            m_luckyBall2.gameObject.SetActive(false);
            m_current_ball = m_normalBall;
        }
        StartCoroutine(m_current_ball.initialize(false));
		return m_current_ball;
	}

	/// <summary>
	/// Returns the point where a downward ray from pos first hits a land collider, in array order.
	/// It returns Vector3.zero when no collider is hit.
	/// </summary>
	public Vector3 get_instersect_land(Vector3 pos)
	{
		RaycastHit hitInfo;
		foreach(var one in m_collider_land)
		{
			if(one.GetComponent<Collider>().Raycast(new Ray(pos, -Vector3.up), out hitInfo, 10000f))
			{
				return hitInfo.point;
			}
		}
		return Vector3.zero;
	}

	public void play_score(int point, bool isBonus = true)
	{
        // The bonus is applied only to the number shown. For example, 10000 with a total bonus of
        // 1.2 plus a lucky bonus of 0.3 shows 15000, truncated to an int. Points of 0 or less show
        // nothing.
        if (point > 0)
        {
            m_txtscore.gameObject.SetActive(true);
            float bonus = GolfGameSystem.Instance.TotalScoreBonus;
            if (m_currLuckType != LuckySystem.LuckyType.None)
                bonus += GolfGameSystem.Instance.GetLuckyScoreBonus(m_currLuckType);
            point = (int)(point * bonus);
            m_txtscore.Play(point, 0, m_currLuckType);
        }
	}
    public void add_golfscore(int point, bool isFever)
    {
        // add score
        GolfGameSystem.Instance.AddScore(point, isFever, m_currLuckType);
        play_score(point);
    }
	
	public void take_coin(GameObject coin)
	{
        // Only while the coins are playing: the coin whose GameObject matches gets Hit, and the
        // search stops at the first match.
        if (ingameItemCoins.is_play())
		{
			foreach (IngameItemCoin e in ingameItemCoins.get_coins())
            {
				if(coin == e.gameObject)
				{
					e.Hit ();
					break;
				}
			}
        }
	}

	// Update is called once per frame
	void Update ()
	{
		if (CurrentGameState == GameState.Ready)
		{
			UpdateReady();
		}
		
		if (CurrentGameState == GameState.Play)
		{
			UpdatePlay();
		}
	}
	void UpdateReady()
	{
		if(UIPopupPanelManager.IsProcessed)
		{

		}
	}

	void shoot_golfball()
	{
		// The board colliders are disabled so they stay off while the ball flies. find_holepoint
		// and get_holepoint switch them back on for their raycasts.
		foreach (var one in m_holeTarget)
		{
			one.GetComponent<Collider>().enabled = false;		
		}
		m_slider_shot.SetActive(false);

        GolfGameSystem.Instance.UpdateLuckyCount();

		// At max fever the ball fires at a fixed power of 0.5 even if another ball is already
		// flying. Otherwise it fires only when no ball is in flight and time is not over, using
		// the slider's power.
		if (GolfGameSystem.Instance.IsMaxFever)
		{
			m_current_ball.shoot_ball(false, 0.5f);
			m_flyball = m_current_ball.m_idnr;			
		}
		else if(m_flyball == 0 && !m_isTimeOver)
		{
			m_current_ball.shoot_ball(true, m_slider_shot_value);
			m_flyball = m_current_ball.m_idnr;
		}
	}

	bool isAllSleep()
	{
		if(m_flyball > 0)
			return false;
		return true;
	}

	/// <summary>
	/// The first call only shows a hidden club. After that, t = 1 - m_timer_swing runs from 0 to 1
	/// as the timer falls. Phase 0 moves the club through the backswing poses, and reaching 0
	/// shoots the ball and starts phase 1. The end of phase 1 leaves the timer at 0 and the count
	/// at 2, so update_rungame stops calling this method.
	/// </summary>
	void swing_club()
	{
		if (!m_golfclub.activeSelf) {
			m_golfclub.SetActive(true);
		} else {
			if(m_swing_count == 0)
			{
				m_golfclub.transform.localPosition = Vector3.Lerp(new Vector3(-0.647f, -1.96f, 0.565f), 
				                                                  new Vector3(-2.088f, 0.259f, -0.22f), 1 - m_timer_swing);
				m_golfclub.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(46.62f, 744.13f, -120.01f), 
				                                                      Quaternion.Euler(-49.39f, -87f, 246f), 1 - m_timer_swing);
			}
			else if(m_swing_count == 1)
			{
				m_golfclub.transform.localPosition = Vector3.Lerp(new Vector3(-2.088f, 0.259f, -0.22f), 
				                                                  new Vector3(-0.871f, -0.29f, -1.687f), 1 - m_timer_swing);
				m_golfclub.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(-49.39f, -87f, 246f), 
				                                                       Quaternion.Euler(-20.53f, 528.69f, -39.41f), 1 - m_timer_swing);
			}
			// At 60 fps the timer falls about 0.167 per frame, so each phase takes about six
			// frames.
			m_timer_swing -= Time.deltaTime * 10f;
			if(m_timer_swing <= 0)
			{
				if(m_swing_count == 0)
				{
					m_timer_swing = 1f;
					m_swing_count = 1;
					shoot_golfball();
				}
				else
				{
					m_timer_swing = 0;
					m_swing_count = 2;
				}
			}			
		}
	}

	bool set_swing_timer(float tb)
	{
		// A touch whose ray from the UI camera hits the GUI layer is ignored, so pressing a button
		// does not swing the club. It returns true only when a swing starts.
		if(Physics.Raycast(m_uicamera.ScreenPointToRay(InputHelper.TouchPos) , 10000f, 1 << LayerMask.NameToLayer("GUI")))
		{
			return false;
		}
		m_timer_swing = 1f;
		return true;
	}

	void update_rungame()
	{
		if (m_timer_swing > 0.0f)
		{
			swing_club();
		}
		if (!GolfGameSystem.Instance.IsMaxFever && m_slider_shot.activeSelf)
		{
			// The slider moves between 0 and 1 at 2 per second, taking half a second each way. Its
			// rotation goes from +40 degrees at 0 to -40 degrees at 1 about z.
			if(m_shot_gagecount % 2 == 0)
			{
				m_slider_shot_value += Time.deltaTime * 2;
				if(m_slider_shot_value >= 1f)
				{
					m_slider_shot_value = 1f;
					++m_shot_gagecount;
				}
			}
			else
			{
				m_slider_shot_value -= Time.deltaTime * 2;
				if(m_slider_shot_value <= 0f)
				{
					m_slider_shot_value = 0f;
					++m_shot_gagecount;
				}
			}
			m_slider_shot.transform.localRotation = Quaternion.Slerp(_slider_quaternion2, _slider_quaternion1, m_slider_shot_value);
		}

		if(GolfGameSystem.Instance.IsMaxFever == true)
		{
			// On the first frame of max fever with no ball in flight, it hides the slider, puts
			// the camera back in the fixed fever pose if it is not there, readies a ball and
			// releases the fever gauge hold. While a ball is still flying, the gauge is held and
			// setup waits for the next frame.
			if (!m_fevertime)
			{
				if(m_flyball == 0)
				{
					m_fevertime = true;
					m_slider_shot.SetActive(false);
					if (m_maincamera.transform.position.x > 10000f
					    || m_maincamera.transform.position.y != 90)
					{
						m_maincamera.transform.position = new Vector3(1076.3f, 90f, -990.13f);
						m_maincamera.transform.rotation = Quaternion.Euler(14.9f, 0, 0);
						m_maincamera.fieldOfView = 55f;
					}
					ready_golfball();

					// 휄버리셋
					// 피버 게이지를 다시 줄게한다.
					GolfGameSystem.Instance.feverSystem.SetFeverGageHold(false);
				}
				else
				{
					GolfGameSystem.Instance.feverSystem.SetFeverGageHold(true);
				}
			}
			
			if (InputHelper.IsPressed)
			{
				if (m_flyball == 0 && m_timer_swing == 0.0f && m_swing_count == 0)
				{
					set_swing_timer(1f);
				}
			}
		}
		else
		{
			// When max fever has ended and the last ball has landed, it does the same camera reset
			// and readies a ball with the slider shown again.
			if (m_fevertime && m_flyball == 0)
			{
				m_fevertime = false;
				if (m_maincamera.transform.position.x > 10000f
				    || m_maincamera.transform.position.y != 90)
				{
					m_maincamera.transform.position = new Vector3(1076.3f, 90f, -990.13f);
					m_maincamera.transform.rotation = Quaternion.Euler(14.9f, 0, 0);
					m_maincamera.fieldOfView = 55f;
				}
				ready_golfball(true);
				m_slider_shot.SetActive(true);
			}

			if (InputHelper.IsPressed)
			{
				if (m_flyball == 0 && m_timer_swing == 0.0f && m_swing_count == 0)
				{
					// Only swings that actually start, not touches on GUI, count toward the
					// balloon release.
					if (set_swing_timer(1f))
						m_nomalshot_count++;
				}
			}
		}
	}

	void UpdatePlay()
	{
		update_rungame();

        if (!m_isTimeOver && IsGameOver)
        {
            m_isTimeOver = true;
        }

        // A ball in flight keeps IsEndPlay false, so the game ends only after that ball lands even
        // when time is up.
        if (IsEndPlay())
        {
            EndGame();
        }

        // A pending item is applied and the next one is scheduled. The item box appears when the
        // item time comes.
        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.NextItem(CurrentTime);
            itemManager.ItemDone();
        }

        if (itemManager.IsItemTime(CurrentTime))
        {
            golfItemBox.Play(CurrentTime);
            itemManager.NextItem(CurrentTime);
        }
        
        ingameItemCoins.UpdateTime(CurrentTime);
        golfItemBox.UpdateTime(CurrentTime);
	}

	void OnGUI()
	{
	}

	public bool IsEndPlay()
	{
		bool isBallAllSleep = isAllSleep();

		if (isBallAllSleep == false)
			return false;

		return IsGameOver;
	}

	void DoItem(CommonDefine.ItemType itemType)
	{
        if (itemType == CommonDefine.ItemType.Coin)
        {
            PlayCoin();
        }
		GolfGameSystem.Instance.DoItem(itemType);

		if (golfUI != null)
		{
			golfUI.PlayItem(itemType);
		}
	}

	/// <summary>
	/// Polls every half second until no ball is in flight and the ball reports that its scoring has
	/// finished, then resets the ball and moves to Finish.
	/// </summary>
	IEnumerator check_finalfever_end () 
    {
		while (isAllSleep () == false || m_current_ball.get_istakepointend () == false) 
        {
			yield return new WaitForSeconds (0.5f);
		}
		StartCoroutine(m_current_ball.initialize(true));
		ChangeState(GameState.Finish);
		yield return null;
	}

	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
	}
	
	protected override void OnPlayGame()
	{
		itemManager.NextItem(0f);
	}

	protected override void OnPauseGame()
	{
	}
	
	protected override void OnResumeGame()
	{
        // Clears the time-over latch so shots are allowed again after a resume.
        m_isTimeOver = false;
	}
	protected override void OnEndGame()
	{
	}

	protected override bool OnEndFinalFever()
	{
		StartCoroutine (check_finalfever_end ());
		return false;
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

    public override void PlayCoin()
    {
        ingameItemCoins.Play(CurrentTime + 10f);
    }
}
