/*
 * Runs one shot of a golf ball from launch to scoring. shoot_ball either pushes the rigidbody
 * toward the hole cup or, during max fever, starts a scripted Bezier flight into the cup. Update
 * steers a normal ball with device tilt through add_force, zooms the follow camera after the first
 * bounce and ends the shot once the ball nearly stops. The collision and trigger handlers set drag
 * from the surface named in the hit object's name and decide when a shot ends. set_sleep and
 * set_sleep_feverball score through GolfMainGame, then restart initialize to reset the ball;
 * m_sleepbegin keeps each shot from being scored twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GolfBall : MonoBehaviourObject
{
    #region basedata
    public GameObject m_shadow;
    public int m_idnr;
    
    public GameObject m_txtHoleinOne;
    public GameObject m_txtNicehhot;
    public GameObject m_txtFairshot;
    
    private Camera m_camera;
    
    public ParticleSystem m_fever_taileffect;
    public ParticleSystem m_fever_chargeeffect;
    public ParticleSystem m_fevergoaleffect;
    public ParticleSystem m_shooteffect;
    #endregion
    
    
    //---------------------------------
    
    private GolfMainGame m_runs;
    
    //---------------------------------
    private bool m_begin_zoomin;
    private bool m_isFeverBall = false;
    
	/// <summary>
	/// Camera pose captured in Awake and restored by initialize before every new shot.
	/// </summary>
	private Vector3 m_cpos = new Vector3(0, 0, 0);
	private Quaternion m_crot = new Quaternion(0,0,0,0);
	
    /// <summary>
    /// When positive it counts down in Update and, on reaching zero, ends the shot through
    /// set_sleep_feverball without awarding points.
    /// </summary>
    private float m_timer_life = 0;
    
    /// <summary>
    /// Seconds the ball has been moving since shoot_ball; add_force ignores tilt during the first
    /// 0.2 s.
    /// </summary>
    private float m_starttime;
    private bool m_sleepbegin;
	
	/// <summary>
	/// True from scoring until the next shoot_ball call, which clears it.
	/// </summary>
	private bool m_istakepointend;

    /// <summary>
    /// Name of the object last reported by OnCollisionStay, so drag is reset when the surface
    /// changes and grows while the ball stays on the same one.
    /// </summary>
    string m_staycollision = string.Empty;

	#region force add
	/// <summary>
	/// Sum of all accepted tilt (with y moved to z), read on the first collision to push the ball
	/// back.
	/// </summary>
	private Vector3 m_vector_drag;
	/// <summary>
	/// Tilt at the moment of the shot; Update subtracts it so only tilt changes after the shot
	/// count.
	/// </summary>
	private Vector3 m_firstacceleration;
	/// <summary>
	/// Running tilt sum used to cap steering before the first bounce; it is reset to zero at the
	/// first collision.
	/// </summary>
	private Vector3 m_addforce;
    private List<Vector3> m_force = new List<Vector3>();
    /// <summary>
    /// Counts low-speed boosts; once it reaches 1, speeds under 5 no longer accept tilt.
    /// </summary>
    private int m_lastforce;
	private float m_timer_addforce = 0;
    private float m_velocity_firstbounce; // 처음 충돌시 공의 벨로시티
	#endregion
	
	#region fever
	/// <summary>
	/// Runs from 1 down to 0 during a fever flight; the curve is sampled at 1 minus this value.
	/// </summary>
	private float m_timer_fever_bezier;
	private Bezier3 m_bezier_feverball;
	/// <summary>
	/// Grows while a fever ball waits to be shot, lifting and enlarging it, and multiplies the
	/// score in set_sleep.
	/// </summary>
	private float m_value_feverscale;
	private bool m_ready_ball;
	#endregion
	private float m_origin_scale;
	
	private float m_ball_origin_y;
	
	private float m_feverpoint_baeyul;
    /// <summary>
    /// Set to 1 when the ball enters HoleCupException, then drained in Update while the ball slides
    /// into the cup.
    /// </summary>
    private float m_timer_holeexception = 0;
    private Vector3 m_holeexception_position;
    private Vector3 m_holeexception_lastposition;
    #region optimize
    Vector2 m_distance_1 = Vector2.zero;
    Vector2 m_distance_2 = Vector2.zero;
    #endregion
    //---------------------------------
    void Awake()
    {
        // Needs a camera tagged MainCamera and a GolfMainGame in the scene, or the fields used by
        // every other method stay unset.
        m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        m_runs = FindObjectOfType(typeof(GolfMainGame)) as GolfMainGame;
        m_istakepointend = true;

        m_cpos = m_camera.transform.position;
        m_crot = m_camera.transform.rotation;
        m_ball_origin_y = _position.y;

        m_origin_scale = transform.localScale.x;

        #region hole exception
        m_holeexception_position = Vector3.zero;
    	m_holeexception_lastposition = Vector3.zero;
        #endregion
    }

    void Start()
    {
    	// Starts asleep so the physics does not move the ball before the first shot.
    	GetComponent<Rigidbody>().Sleep();
	}
	//---------------------------------
	private void add_force(Vector3 acc)
    {
        // Tilt is ignored for the first 0.2 s after a shot, for fever balls and once scoring has
        // begun.
        if(m_starttime < 0.2f || m_isFeverBall || m_sleepbegin) return;
        if(!GetComponent<Rigidbody>().IsSleeping())
        {
            Vector3 tempacc = acc;
			// Tilt only acts above 10 units/s, or below 5 units/s while no low-speed boost has
			// been used yet, so between 5 and 10 the ball rolls freely.
			if(GetComponent<Rigidbody>().velocity.magnitude > 10f || (GetComponent<Rigidbody>().velocity.magnitude < 5f && m_lastforce < 1))
			{
				// Tilt y becomes world z, so tilting forward or back pushes the ball along the
				// course and never lifts it.
				tempacc.z = tempacc.y;
				tempacc.y = 0;

				m_vector_drag += tempacc;

				// Scale factor for the force, held in 10 to 70 whatever the speed.
				float power = Mathf.Clamp(GetComponent<Rigidbody>().velocity.magnitude,10f,70f);
				// Before the first bounce, each axis stops taking tilt once the running sum passes
				// its limit in that direction. Example: m_addforce.z is 31 and tempacc.z is 0.5,
				// so z is zeroed while x can still steer.
				if(m_begin_zoomin == false)
				{
					m_addforce += tempacc;
					if(m_addforce.z < -10 && tempacc.z < 0)
				    {
				        tempacc.z = 0;
				    }
				    else if(m_addforce.z > 30f && tempacc.z > 0 )
				    {
				        tempacc.z = 0;
				    }

				    if(m_addforce.x < -30 && tempacc.x < 0)
				    {
				        tempacc.x = 0;
				    }
				    else if(m_addforce.x > 30 && tempacc.x > 0)
				    {
				        tempacc.x = 0;
				    }
				}
				else
				{
				    m_addforce += tempacc;

				    // Returning here skips the reset at the end, so m_timer_addforce keeps
				    // building until 0.01 s have passed since the last applied step.
				    if(m_timer_addforce < 0.01f) return;

				    
				    var stayY = GetComponent<Rigidbody>().velocity.y;
				    // Above 30 units/s the speed may only fall: faster than the stored
				    // first-bounce speed it is scaled back to it, otherwise the stored value drops
				    // to the current speed. Power is then multiplied by 2.5, so a clamped 70
				    // becomes 175.
				    if(GetComponent<Rigidbody>().velocity.magnitude > 30f)
				    {
				        if(GetComponent<Rigidbody>().velocity.magnitude > m_velocity_firstbounce)
			            {
			                var velo = GetComponent<Rigidbody>().velocity;
                            velo.Normalize();
			                GetComponent<Rigidbody>().velocity = velo * m_velocity_firstbounce;
			            }
			            else m_velocity_firstbounce = GetComponent<Rigidbody>().velocity.magnitude;
				        power *= 2.5f;
				    }
				    // Restores the vertical speed read before capping, so the cap only slows
				    // horizontal motion.
				    var velocity = GetComponent<Rigidbody>().velocity;
				    velocity.y = stayY;
				    GetComponent<Rigidbody>().velocity = velocity;
				    
				    // After the bounce, backward tilt is three times as strong, so the player can
				    // brake the roll.
				    if(tempacc.z < 0f) tempacc.z *= 3.5f;
				}
				// A nearly stopped ball gets one strong push of power 1500; the counter keeps it
				// to once per shot.
				if(GetComponent<Rigidbody>().velocity.magnitude < 5f)
				{
					m_lastforce ++;
					power = 1500f;
				}
				if(tempacc.magnitude > 0f) 
				{
					// Force is tilt step × current tilt magnitude × power × 2. Example: tempacc
					// (0.3,0,0), tilt magnitude 1, power 10 gives (6,0,0).
					m_force.Add(tempacc * InputHelper.tilt.magnitude * power * 2.0f);
					if(m_force.Count > 0)
					{
						GetComponent<Rigidbody>().AddForce(m_force[0]);
						m_force.RemoveAt(0);
					}
				}
            }
        }
        m_timer_addforce = 0;
    }

    public bool isFevelBall(){return m_isFeverBall;}

    public bool get_istakepointend(){
        return m_istakepointend;
    }
    /// <summary>
    /// Resets camera, rigidbody and per-shot state, waits 0.025 s, puts the body to sleep, and
    /// waits again. With isSleep false the ball becomes a ready ball and reads the fever state for
    /// its charge.
    /// </summary>
    public IEnumerator initialize(bool isSleep)
    {

        m_runs.m_camera_follower.target = null;
    	m_runs.m_camera_follower.distance = 145f;
    	m_runs.m_camera_follower.height = 35f;
    	m_camera.transform.position = m_cpos;
    	m_camera.transform.rotation = m_crot;

        // Baseline physics for a new shot; OnCollisionEnter and OnCollisionStay later raise mass
        // and drag.
        GetComponent<Rigidbody>().mass = 1.99f;
        GetComponent<Rigidbody>().drag = 0f;
        GetComponent<Rigidbody>().angularDrag = 0.2f;
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);

        if(isSleep)
        {
            _position = new Vector3(1079.54f,33.66f,-892.16f);
        }
        else
        {
            _position = new Vector3(1079.54f,33.66f,-892.16f);
            // Only this path marks the ball ready, which lets Update charge a fever ball and keeps
            // movement handling off until the shot.
            m_ready_ball = true;
        }
        m_timer_holeexception = 0;
        
        m_sleepbegin = false;
        m_timer_life = 0;
        m_isFeverBall = false;
        m_begin_zoomin = false;
        m_staycollision = string.Empty;
        
        m_vector_drag = Vector3.zero;
        m_addforce = Vector3.zero;
        m_lastforce = 0;
        m_timer_addforce = 0;

        m_timer_fever_bezier = 0;
        m_bezier_feverball = null;
        m_value_feverscale = 0f;
        
        if(!isSleep)
        {
            m_isFeverBall = GolfGameSystem.Instance.IsMaxFever;
            m_fever_chargeeffect.gameObject.SetActive(m_isFeverBall);
            if(m_isFeverBall) m_fever_chargeeffect.Play();
            if (m_isFeverBall)
            {
                if (GolfGameSystem.Instance.CurrentGameState == GameBase.GameState.Play)
                m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_FEVERCHARGE);
            }
        }
        transform.localScale = new Vector3(m_origin_scale,m_origin_scale,m_origin_scale);

        // Sleeping after a short delay keeps the ball at rest once the velocity reset and position
        // move above have been applied.
        yield return new WaitForSeconds(0.025f);
        GetComponent<Rigidbody>().Sleep();
        yield return new WaitForSeconds(0.025f);

    }
    /// <summary>
    /// Ends a fever shot: hides the trail, optionally adds the fever target points for the current
    /// position, resets the ball and asks the game for the next one.
    /// </summary>
    public void set_sleep_feverball(bool isPoint = true)
	{
	    m_sleepbegin = true;
        TrailRenderer tr = GetComponent<TrailRenderer>();
		if(tr != null)
		{
			tr.enabled = false;
		}
		if(isPoint)
		{
			int bonus = m_runs.get_fevertarget_point(_position);
			m_runs.add_golfscore(bonus,false);
		}
		StartCoroutine(initialize(true));
		m_runs.ready_golfball(true);
	}
    /// <summary>
    /// Scores a landing once per shot, as guarded by m_sleepbegin. Type 0 is a normal stop scored
    /// by ring, 1 is a hole in one and 2 a flag hit; any fever charge forces type 1.
    /// </summary>
    public IEnumerator set_sleep(bool once, int isHoleinoneType)
    {
        
        if(!m_sleepbegin)
        {        
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().Sleep();
            
            if(m_value_feverscale > 0f)
            {
                isHoleinoneType = 1;
            }
            if(isHoleinoneType == 1)
            {
                m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_HOLEINONE);
                m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_GOAL);
                m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_PERFECT);
                if(m_value_feverscale > 0f) m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_GETPERFECTFEVER);

                m_runs.m_goaleffect.Play();

                m_txtHoleinOne.SetActive(true);
                m_txtHoleinOne.GetComponent<Animation>().Stop();
                m_txtHoleinOne.GetComponent<Animation>().Play();
            }
            
            m_sleepbegin = true;
            TrailRenderer tr = GetComponent<TrailRenderer>();
            if(tr != null)
            {
                tr.enabled = false;
            }
            int cb = 0;
            // Returns the points for the landing spot and writes the ring type into cb.
            int point = m_runs.get_holepoint(_position, out cb);
            // Hole in one and flag hits both replace the ring points with a fixed 50000.
            if(isHoleinoneType == 1) point = 50000;
            else if(isHoleinoneType == 2) point = 50000;
            // Only normal stops show the nice-shot or fair-shot text, chosen by whether the ring
            // is a center ring.
            if((isHoleinoneType < 1) )
            {
                if(cb == (int)GolfMainGame.HOLETYPE.HOLELOC_CENTERIN || cb == (int)GolfMainGame.HOLETYPE.HOLELOC_CENTER)
                {
                	m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_NICEHIT1);
                    m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_NICEHIT2);
                    m_txtNicehhot.SetActive(true);
                    m_txtNicehhot.GetComponent<Animation>().Stop();
                    m_txtNicehhot.GetComponent<Animation>().Play();
                }
                else
                {
                    m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_NICEHIT3);
                    m_txtFairshot.SetActive(true);
                    m_txtFairshot.GetComponent<Animation>().Stop();
                    m_txtFairshot.GetComponent<Animation>().Play();
                }
            }
            if(m_value_feverscale > 0f)
            {
	            // Charge bonus: points × (1 + 0.3 × scale), floored to hundreds, then ×
	            // (m_feverpoint_baeyul + 2.7) if max fever has ended, then × 0.4. Example: 50000
	            // with scale 2 gives 80000, and 32000 while max fever lasts.
	            point = (int)((float)point * (1.0f + (float)m_value_feverscale * 0.3f));
	            point = point / 100 * 100;        
                m_value_feverscale = 0f;

                if(!GolfGameSystem.Instance.IsMaxFever)
                {
		            point = (int)((float)point * ((float)m_feverpoint_baeyul + 2.7f));
		        }
		        point = (int)((float)point * (0.4f));        
            }

            m_runs.add_golfscore(point,!m_isFeverBall);
            
            // Sends a zero score only to pass the fever flag and lucky type to the game system.
            GolfGameSystem.Instance.AddScore(0, !m_isFeverBall, LuckySystem.LuckyType.None);

            // Unless once is true, the result stays visible for 0.1 s in max fever or 1 s
            // otherwise before the ball resets.
            if(!once)yield return new WaitForSeconds(GolfGameSystem.Instance.IsMaxFever ? 0.1f : 1f);
            
            StartCoroutine(initialize(true));
            
            m_runs.ready_golfball(true);
            m_runs.set_reduce();
            m_shadow.SetActive(false);
            
            if(m_fever_chargeeffect.gameObject.activeSelf)
               m_runs.stop_wave((int)GolfMainGame.ESOUNDEFFECT.SE_FEVERCHARGE);
            
            m_fever_taileffect.gameObject.SetActive(false);
            m_fever_chargeeffect.gameObject.SetActive(m_isFeverBall);
            
            // Set last, after the reset has been started and the next ball requested.
            m_istakepointend = true;
        }

    	yield return null;
    }
    
	/// <summary>
	/// Returns false and changes nothing outside the Play state.
	/// </summary>
	public bool shoot_ball(bool isFollower, float sliderValue = 0.5f)
	{
        if (GolfGameSystem.Instance.CurrentGameState != GameBase.GameState.Play) return false;

	    m_ready_ball = false;
	    m_istakepointend = false;
    	// A normal shot aims from the camera toward the hole cup.
    	Vector3 dir = m_runs.m_holecup.transform.position - m_camera.transform.position;
    	dir.Normalize();
    	m_isFeverBall = GolfGameSystem.Instance.IsMaxFever;
        m_firstacceleration = InputHelper.tilt;
		m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_CLICK);
        m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_HIT);
        m_shooteffect.Stop();
        m_shooteffect.Play();

		if(!m_isFeverBall)
	    {
	    	dir.Normalize();
	    	// The slider shifts the aim sideways from −0.15 at 0 to +0.15 at 1; the default 0.5
	    	// adds nothing.
	    	dir.x += Mathf.Lerp(-0.15f, 0.15f, sliderValue);
			// The loft is replaced by a random 0.65 to 0.80, so the force is not applied along a
			// unit vector.
			dir.y = 0.65f + Random.Range(0f,0.15f);
	    	
	    	GetComponent<Rigidbody>().WakeUp();
		    GetComponent<Rigidbody>().AddForce(dir*21500f);
			m_value_feverscale = 0;
		    
		}
        else
        {
            // A fever shot skips physics: Update moves the ball along a curve from its current
            // position through a fixed control point to the hole cup.
            m_timer_fever_bezier = 1;
            m_bezier_feverball = new Bezier3();
            m_bezier_feverball.Set(new Vector3(_position.x,_position.y,_position.z)
                                  ,new Vector3(1064.17f, 296.53f, -455.16f)
                                  ,m_runs.m_holecup.transform.position);
			if(m_fever_chargeeffect.gameObject.activeSelf)
               m_runs.stop_wave((int)GolfMainGame.ESOUNDEFFECT.SE_FEVERCHARGE);

			m_fever_taileffect.gameObject.SetActive(true);
            m_fever_chargeeffect.gameObject.SetActive(false);
	    }
    	m_runs.m_camera_follower.set_target_smooth(_position);
        m_runs.m_camera_follower.target = transform;
    	TrailRenderer tr = GetComponent<TrailRenderer>();
        if(tr != null)
        {
            tr.enabled = true;
        }
        // Resets the 0.2 s tilt delay and the force queue for the new shot.
        m_starttime = 0;
        m_force.Clear();
        m_shadow.SetActive(true);
        return true;

	}
	//---------------------------------
	void Update()
	{
        // Does nothing at all once play has ended.
        if (m_runs.IsEndPlay())
            return;

	    // The timer drops by 10 per second, so the ball slides from its landing spot to 1.5 units
	    // below the cup in about 0.1 s and is then scored as a hole in one.
	    if(m_timer_holeexception > 0)
        {
            m_timer_holeexception -= Time.deltaTime * 10f;
            if(m_timer_holeexception <= 0)
            {
                m_timer_holeexception = 0;
                StartCoroutine(set_sleep(false, 1));
            }
            else
            {
                _position = Vector3.Lerp(m_holeexception_position, m_holeexception_lastposition, 1f - m_timer_holeexception);
            }
        }
        // A sleeping normal ball, or any ball at x of 10000 or more, skips the rest; a fever ball
        // continues because its motion and charging are driven from here.
        if(_position.x >= 10000 || (!m_isFeverBall && GetComponent<Rigidbody>().GetComponent<Rigidbody>().IsSleeping())) {
        	
        return;
        }
        if(m_timer_life>0)
        {
            m_timer_life -= Time.deltaTime;
            if(m_timer_life <= 0)
            {
                m_timer_life = 0;
                set_sleep_feverball(false);
            }
        }
        // Keeps the last bonus read during max fever; set_sleep applies it only after max fever
        // has ended.
        if(GolfGameSystem.Instance.IsMaxFever) m_feverpoint_baeyul = GolfGameSystem.Instance.FeverScoreBonus;
        
        // Movement handling runs only while the ball moves and is not waiting as a ready ball.
        if(GetComponent<Rigidbody>().velocity.magnitude > 0 && !m_ready_ball)
        {
            m_starttime += Time.deltaTime;
            if(!m_isFeverBall)
            {           	
				// After the first bounce the camera closes from 145 to 60 at 8 per second (about
				// 10.6 s) and rises from 35 to 45 at 3 per second (about 3.3 s).
				if(m_begin_zoomin)
	            {
	                m_runs.m_camera_follower.distance -= Time.deltaTime * 8f;
			        if(m_runs.m_camera_follower.distance < 60f) 
			        {
			            m_runs.m_camera_follower.distance = 60f;
			        }
			        m_runs.m_camera_follower.height += Time.deltaTime * 3f;
			        if(m_runs.m_camera_follower.height > 45f)
			        {
			            m_runs.m_camera_follower.height = 45f;
			        }
	            }
				m_timer_addforce += Time.deltaTime;
				Vector3 acc = InputHelper.tilt - m_firstacceleration;            
				// Dead zone: tilt steers only when it differs from the shot-time baseline by more
				// than 0.2 on x or 0.1 on y.
				if( Mathf.Abs(acc.x) > 0.2f || Mathf.Abs(acc.y) > 0.1f)
				{
					add_force(acc);
				}
			}
			// Below 1 unit/s the shot ends as a normal stop.
			if(GetComponent<Rigidbody>().velocity.magnitude < 1f && !m_sleepbegin)
			{
				StartCoroutine(set_sleep(false, 0));
			}
		}
		
		if(m_timer_fever_bezier > 0)
		{
			// The timer falls by 0.8 per second, so a fever flight takes about 1.25 s before it
			// ends as a hole in one.
			m_timer_fever_bezier -= Time.smoothDeltaTime*0.8f;
			if(m_timer_fever_bezier <= 0)
			{
				m_timer_fever_bezier = 0;
				m_fevergoaleffect.Play();
				StartCoroutine(set_sleep(false, 1));
			}
			else
			{
				_position = m_bezier_feverball.GetVec3(1f-m_timer_fever_bezier);
			}
		}
		else if(GolfGameSystem.Instance.CurrentGameState == GameBase.GameState.Play)
		{
			// While a fever ball waits, the charge grows 0.8 per second and both the ball and its
			// charge effect rise by half of it. Example: after 2.5 s the charge is 2, the ball
			// sits 1 unit higher and its scale is m_origin_scale + 2.
			if(m_isFeverBall && m_ready_ball)
			{ 
				m_value_feverscale += Time.deltaTime*0.8f;
				Vector3 tt = transform.position;
				tt.y = m_ball_origin_y + m_value_feverscale*0.5f;
				transform.position = tt;
				Vector3 t2 = m_fever_chargeeffect.transform.position;
				t2.y = 33.66f + m_value_feverscale*0.5f;
				m_fever_chargeeffect.transform.position = t2;
			}
        	// For a normal ball the charge is 0, so this keeps the original scale.
        	Vector3 gt = transform.localScale;
			gt.x = gt.y = gt.z = m_origin_scale + m_value_feverscale;
			transform.localScale = gt;
		}
	}
	
	void LateUpdate()
	{
        if (m_shadow != null && !GetComponent<Rigidbody>().IsSleeping())
        {
            // Projects the shadow straight onto the ground below the ball, 2.7 units lower, while
            // the body is awake.
            Vector3 position = m_runs.get_instersect_land(_position);
            Vector3 tempPos = m_shadow.transform.position;
            tempPos.x = position.x;
            tempPos.y = position.y - 2.7f;
            tempPos.z = position.z;
            m_shadow.transform.position = tempPos;
        }
		// Only after the first bounce and before scoring does the game track the nearest hole
		// point.
		if(m_begin_zoomin && !m_sleepbegin) m_runs.find_holepoint(_position);
	}
	/// <summary>
	/// Distance in the horizontal XZ plane, ignoring height. Example: (0,5,0) and (3,9,4) give 5.
	/// </summary>
	float get_distance_golfball(Vector3 p1, Vector3 p2)
	{
        #region 최적화
        m_distance_1.x = p1.x;
    	m_distance_1.y = p1.z;
    	m_distance_2.x = p2.x;
    	m_distance_2.y = p2.z;

    	return Vector2.Distance(m_distance_1, m_distance_2);
    	#endregion
        	
	}
	//---------------------------------
    void OnGUI()
    {
    }
	
    //---------------------------------
    void OnTriggerEnter(Collider other)
    {
        // Item boxes and coins handle their own triggers, so the ball ignores them here.
        if (other.name == "ItemBox" || other.name.Contains("coin")) return;

        if(!GetComponent<Rigidbody>().IsSleeping())
        {
            //--------------------
            if (other.name == "LandException")
            {

            }
            else if(m_isFeverBall)
            {
                // A fever ball ends, with points, when it enters the fever board.
                if (other.name == "FeverBoardBox")
                {
                    set_sleep_feverball(true);
                }
            }
            else
            {
                // 틀린곳에 떨어지면
                if (other.name == "HoleCupException" && !m_sleepbegin)
                {
                    GetComponent<Rigidbody>().Sleep();
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    m_holeexception_position = _position;
                    m_holeexception_lastposition = m_runs.m_holecup.transform.position;
                    m_holeexception_lastposition.y += -1.5f;
                    m_timer_holeexception = 1f;
                }                                
            }
        }
    }
	void OnCollisionEnter(Collision collision)
	{
        // Item boxes and coins never affect the ball's physics or scoring.
        if (collision.gameObject.name == "ItemBox" || collision.gameObject.name.Contains("coin")) return;

		if(!GetComponent<Rigidbody>().IsSleeping())
		{
			// The collision sound plays only for impacts above 100 units/s.
			if(GetComponent<Rigidbody>().velocity.magnitude > 100f) m_runs.play_wave((int)GolfMainGame.ESOUNDEFFECT.SE_COLLISION);
			// On the first collision the ball gets heavier, its speed is recorded as the cap used
			// by add_force, and its z velocity is cut by 30%.
			if(!m_begin_zoomin)
	        {
	            Vector3 vacc = m_vector_drag;
	            vacc.Normalize();
	            GetComponent<Rigidbody>().mass = 2.3f;
	            m_velocity_firstbounce = GetComponent<Rigidbody>().velocity.magnitude;
	            var velo = GetComponent<Rigidbody>().velocity;
	            velo.z *= 0.7f;
	            GetComponent<Rigidbody>().velocity = velo;
	            float dot = Vector3.Dot(Vector3.forward, vacc);
	            // If the summed tilt points backward with more than half its direction along −z,
	            // the ball is pushed that way with at most 40 × 600. Example: m_vector_drag
	            // (0,0,−50) gives a force of (0,0,−24000).
	            if(dot < 0)
	            {
	                float lensrc = m_vector_drag.magnitude;
	                if(lensrc > 40f) lensrc = 40f;
	                if (Mathf.Abs(dot) > 0.5f)
		            {
			            GetComponent<Rigidbody>().AddForce(vacc*lensrc*600f);
		            }
	            }
	        }

	        // Every contact raises drag to at least 2, so the ball slows after landing.
	        if(GetComponent<Rigidbody>().drag < 2.0f)
        	{
        		GetComponent<Rigidbody>().drag = 2.0f;
        		GetComponent<Rigidbody>().angularDrag = 2.0f;
        	}
	        
            // Hitting LandException ends the shot with no points.
            if(collision.gameObject.name == "LandException")
            {
                set_sleep_feverball(false);
            }
            else if(m_isFeverBall)
        	{
        		if(collision.gameObject.name == "FeverBoardBox")
        		{
        			set_sleep_feverball(true);
        		}
        	}
	        else
	        {
	        	if(m_begin_zoomin == false)
			    {
			        m_begin_zoomin = true;
			        // Clears the steering sum so the caps start again from zero after the bounce.
			        m_addforce = Vector3.zero;
			    }
	            string name = collision.gameObject.name;
	            if(name.Contains("_bunker"))
	            {
	                // A bunker slows the ball sharply on impact; OnCollisionStay keeps raising
	                // drag while it stays there.
	                GetComponent<Rigidbody>().drag = 5f;
	                GetComponent<Rigidbody>().angularDrag = 10f;
	            }
	        }
		}
	}
    void OnCollisionStay(Collision collision)
    {
		// Normal balls get twice the surface drag of fever balls.
		float bonus = m_isFeverBall ? 1f : 2f;
    	
    	string name = collision.gameObject.name;
        if (name.Contains("_fairway") || name.Contains("_rough"))
        {
            float rc = 1.6f * bonus;
        	float ac = 4f * bonus;
        	// Entering a new surface sets its base drag; each further step on the same surface
        	// adds more. Example for a normal ball on the fairway: 3.2, then 3.32, 3.44 and so on.
        	if(m_staycollision != name)
        	{
	            GetComponent<Rigidbody>().drag = rc;
	            GetComponent<Rigidbody>().angularDrag = ac;
            }
            else
            {
                GetComponent<Rigidbody>().drag += 0.06f * bonus;
                GetComponent<Rigidbody>().angularDrag += 0.11f * bonus;
            }
        }
        else if (name.Contains("_bunker"))
        {
            GetComponent<Rigidbody>().drag += 0.25f * bonus;
            GetComponent<Rigidbody>().angularDrag += 0.4f * bonus;
        }
        else if (name.Contains("_green"))
        {
            float rc = 0.42f * bonus;
        	float ac = 0.8f * bonus;
        	if(m_staycollision != name)
        	{
	            GetComponent<Rigidbody>().drag = rc;
	            GetComponent<Rigidbody>().angularDrag = ac;
	        }
	        else
            {
                GetComponent<Rigidbody>().drag += 0.03f * bonus;
                GetComponent<Rigidbody>().angularDrag += 0.06f * bonus;
            }
        }
        else if(name.Contains("_holecup"))
        {
            // Touching the hole cup while still moving counts as a hole in one (type 1).
            if(GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
        	{
        		StartCoroutine(set_sleep(false, 1));
        	}
        }
        else if(name.Contains("flag"))
        {
            // A normal ball touching the flag while moving scores as type 2.
            if(GetComponent<Rigidbody>().velocity.magnitude > 0.1f && !m_isFeverBall)
        	{
        		StartCoroutine(set_sleep(false, 2));
        	}
        }
        // Stored after the checks above, so the next step compares against this step's surface.
        m_staycollision = name;
    }
    
}
