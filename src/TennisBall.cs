/*
 * Drives one tennis ball along chains of three-point Bezier3 segments built from a point queue.
 * The opponent serves it toward the player, an upward drag returns it, and the opponent's swing
 * sends it back. m_receivetype is 0 while the ball heads to the player and 1 after the player
 * returns it. m_timer_curvepath drains from 1 to 0 along each segment, and 0 marks the ball idle.
 * TennisMainGame is found once and receives sound, score, receive and leave notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TennisBall : MonoBehaviourObject
{
	public GameObject m_receivedummy;
	public GameObject m_landcolider;
    public GameObject m_colider_playerplane;
    public GameObject[] m_colider_score;
	public GameObject m_charenemy;
	public int m_idnr;
	public Camera m_uicamera;
	public Vector3 m_pathcenter;
	public ParticleSystem m_shooteffect;

    private TennisMainGame m_runs;
	
	/// <summary>
	/// Holds start, raised midpoint and end for the first segment, then midpoint and end pairs for
	/// later ones; each new segment starts from the current position and dequeues two points.
	/// </summary>
	private Queue<Vector3> m_queuepath = new Queue<Vector3>();
	private Vector3 m_origin_pos;
	
	private Bezier3 m_curvepath;
	/// <summary>
	/// Segment progress: 1 at a segment's start and 0 at its end; 0 also makes Update skip the
	/// ball.
	/// </summary>
	private ObscuredFloat m_timer_curvepath;
	private ObscuredFloat m_movespeed;
	private ObscuredInt m_receivetype;
	private bool m_playing;
	
	private TrailRenderer m_trailrender;
	private ObscuredFloat m_origin_scale;
	/// <summary>
	/// Fever multiplier: reset to 1 on serve, grows 0.6 per second while a returned ball flies at
	/// max fever, and scales both ball size and score.
	/// </summary>
	private ObscuredFloat m_fever_baeul;
	
	private GameObject m_luckyball;
	private Material m_matOrigin;
	
	void Awake()
	{
		m_runs				= (Object.FindObjectOfType(typeof(TennisMainGame)) as TennisMainGame);
		m_trailrender		= GetComponent<TrailRenderer>();
		m_trailrender.enabled = false;
		// Only the x scale is kept; scale_tennisball_fever applies it to all three axes.
		m_origin_scale		= transform.localScale.x;
		m_receivetype		= 0;
		m_fever_baeul		= 1.0f;
		m_matOrigin 		= GetComponent<Renderer>().material;
	}

    private void Start()
    {
		m_origin_pos = _position;
		// Raises the angular velocity cap so the large torques applied on serve and return can
		// spin the ball past the default limit.
		_rigidbody.SetMaxAngularVelocity(500.0f);
    }
	
	void Update()
	{
		if( TennisGameSystem.Instance.CurrentGameState != GameBase.GameState.Play)
			return;
		
		// 공을 받는 상태가 아니다.
		if( m_timer_curvepath == 0.0f)
			return;
		
		// While a lucky-ball object is set it follows this ball's transform; set_luckyBall hides
		// this renderer meanwhile.
		if( null != m_luckyball)
		{
			m_luckyball.transform.position = transform.position;
			m_luckyball.transform.rotation = transform.rotation;
		}
		
		// 공에 렌더 효과 (피버 / 노피버)
		if( TennisGameSystem.Instance.IsMaxFever)
		{
			// sharedMaterial is compared before assigning, so the swap only happens on the frame
			// fever starts or ends.
			if( GetComponent<Renderer>().sharedMaterial != m_runs.m_matFeverball)
				GetComponent<Renderer>().sharedMaterial = m_runs.m_matFeverball;
			
			if( m_runs.m_feverballeffect.isStopped)
				m_runs.m_feverballeffect.Play();
			
			m_runs.m_feverballeffect.transform.position = _position;
		}
		else
		{
			if( GetComponent<Renderer>().sharedMaterial != m_matOrigin)
				GetComponent<Renderer>().sharedMaterial = m_matOrigin;

			if( m_runs.m_feverballeffect.isPlaying)
				m_runs.m_feverballeffect.Stop();
		}
		
		// 현재위치에서 공을 받을위치까지 도탄곡선으로 이동
		move_toball();
	}
	
	public void set_luckyBall(GameObject ball)
	{
		m_luckyball = ball;
		GetComponent<Renderer>().enabled = ( null == ball) ? true : false;
	}
	
	public Queue<Vector3> get_queuepath()
	{
		return m_queuepath;
	}
	
	public bool isPlaying()
	{
		return m_playing;	
	}
	
	public int get_receivetype()
	{
		return m_receivetype;
	}
	
	public float get_movespeed()
	{
		return m_movespeed;	
	}
	
	// 공이 나가는 시점
	public void begin_serveball()
	{
		m_playing = true;
		// Timer speed factor; at difficulty 1 a segment takes 1/1.4 ≈ 0.71 s normally and 1/1.8 ≈
		// 0.56 s at max fever.
		m_movespeed = ( TennisGameSystem.Instance.IsMaxFever == true) ? 1.8f : 1.4f;
		
		// 적의 위치로 세팅
		Vector3 pos = _position;
		// The serve starts one unit to the enemy's negative-x side, at its height and depth.
		pos.x = m_charenemy.transform.position.x - 1.0f;
		pos.y = m_charenemy.transform.position.y;
		pos.z = m_charenemy.transform.position.z;
		_position = pos;
		
		m_fever_baeul = 1.0f; 
		
		// 공의 이동경로 세팅
		enqueue_playerpath();
	}
	
	// 접수된 이동경로를 중점으로 전환
	private Vector3 push_centerqueue(Vector3 start, Vector3 end, float height = 0.5f)
	{
		// Midpoint lifted by height above the higher endpoint, with 2.3 as a floor; e.g. ends at y
		// 0.4 with height 0.5 give 0.9, raised to 2.3. Returned so callers can keep it as
		// m_pathcenter.
		Vector3 pos = start + ((end - start) * 0.5f);
		pos.y = Mathf.Max( start.y, end.y) + height;
		
		if( pos.y < 2.3f)
			pos.y = 2.3f;
				
		m_queuepath.Enqueue(pos);
		return pos;
	}
	
	// 충돌한 골인지점 반환 (-1: 충돌못함)
	private int get_collider_score()
	{		
		for( int i = 0; i < m_colider_score.Length; ++i)
		{
			GameObject obj = m_colider_score[i];
			RaycastHit hit;
			// Casts straight down from 100 units above the ball against each active goal collider
			// and returns the first index found under the ball.
			if( true == obj.activeSelf &&
				true == obj.GetComponent<Collider>().Raycast(new Ray(_position + (Vector3.up * 100f), -Vector3.up), out hit, 3000.0f))
				return i;
		}
		
		return -1;
	}
	
	// 테니스공의 점수 적용
	public void add_tennisscore()
	{
		// Without fever a goal adds 10000 to the base 15000 and awards 10000 fever; at max fever
		// the base is 30000, a goal awards 15000 fever, and the multiplier applies.
		int score = (int)15000;
		int fever = (int)0;
		
		if( TennisGameSystem.Instance.IsMaxFever == false)
		{
			// 골을 했다
			int chkscore = get_collider_score();
			if( -1 < chkscore)
			{
				score += (int)10000;
				fever = (int)10000;
				
				// 골넣은 연출
				m_runs.play_goaleffect(this, chkscore);
			}
		}
		else if( TennisGameSystem.Instance.IsMaxFever == true)
		{
			// 필드 골 성공
			int goal = (int)get_collider_score();
			if( -1 < goal)
			{
				m_runs.play_goaleffect(this, goal);
				fever = (int)15000;
			}
			score = (int)30000;
		}
		
		// 최대 피버 연출일 경우 가산
		if( TennisGameSystem.Instance.IsMaxFever == true)
		{
			score = (int)((float)score * (float)m_fever_baeul);
		}
		
		// Integer division rounds down to a multiple of 200; e.g. 30000 × 1.37 = 41100 becomes
		// 41000.
		score = (int)((int)score / 200 * 200);
		
		// 최종적으로 점수 전달
		m_runs.add_tennisscore(score, fever, true);
	}
	
	// 공을 튕긴 연출
	private void play_shooteffect()
	{
		m_shooteffect.transform.position = _position;
		// Stop before Play restarts the particle effect even if the previous shot's effect is
		// still running.
		m_shooteffect.Stop();
		m_shooteffect.Play();
	}

    private void scale_tennisball_fever()
    {
        float scale = m_origin_scale;
        if(TennisGameSystem.Instance.IsMaxFever)
        {
            scale *= m_fever_baeul;
        }
        transform.localScale = new Vector3(scale, scale, scale);
    }
	
	// 공이 도달되는 타이밍
	private void move_toball()
	{
		// 난이도에 따른 이동속도 조정
		float difscale = ((TennisGameSystem.Instance.IsMaxFever == true && 1 == m_receivetype) ? 1.8f : 1.0f) * m_runs.get_difficult();
		
		// 이동 타이머 처리
		float pretimer = m_timer_curvepath;
		// Drains by deltaTime × m_movespeed × difficulty, times 1.8 more for a returned ball at
		// max fever; e.g. speed 1.4, difficulty 1 and 60 fps remove about 0.023 per frame.
		m_timer_curvepath -= (Time.deltaTime * m_movespeed) * difscale;
		m_timer_curvepath = Mathf.Clamp01(m_timer_curvepath);
		
		// Curve parameter is 1 − timer, so the ball goes from the segment's first point to its
		// last as the timer drains.
		_position = m_curvepath.GetVec3(1.0f - m_timer_curvepath);
		
		if( m_timer_curvepath <= 0.0f)
		{
			if( 0 < m_queuepath.Count)
			{
				// The next segment starts from the current position, with the next two queued
				// points as control and end.
				m_timer_curvepath = 1.0f;
				
				// 웨이브 사운드 재생
				m_runs.play_wave(1);				
				
				// 이동경로 갱신
				m_curvepath.Set( _position, m_queuepath.Dequeue(), m_queuepath.Dequeue());

                // 캐릭이 못 쳐서 튕긴 상황일 때 혹은 나가는 중의 상황(이때 잡으면 합당한 점수부여), 해당 공에 상태 확인
				if( !is_outzone() && 1 == m_receivetype)
					add_tennisscore();
			}
			else
			{
				// With the queue empty the ball parks at its start position with the timer at 0,
				// which idles it.
				m_timer_curvepath = 0.0f;
				_position = m_origin_pos;
			}
		}
		
		// 길을 받고 필드로 나가려 하는 상황에서 입력도탄 곡선으로 이동
		if( 0 == m_receivetype)
		{
			// For an incoming ball, reaching the end of the path makes is_outzone remove and reset
			// it.
			if( m_timer_curvepath <= 0.0f && is_outzone())
			{
				return;
			}
			
			// Touches on GUI-layer colliders under the UI camera do not count as returns.
			if (Physics.Raycast(m_uicamera.ScreenPointToRay(InputHelper.TouchPos), 10000f, 1 << LayerMask.NameToLayer("GUI"))) return;
			
			// 드래그
			if (DragHelper.IsDraging)
			{
				if( 0.0f < DragHelper.CurrentDragVector.magnitude)
				{				
					// Only an upward drag is taken, and only once the queue is empty, i.e. on the
					// last segment, past the receive dummy.
					if(0.0f < DragHelper.CurrentDragVector.y && 0 == m_queuepath.Count)
					{
						// 공이 잔디에 있을 경우에만 입력 처리
						RaycastHit hit;
						Ray ray = new Ray(_position + (Vector3.up * 10.0f), -Vector3.up);
						// Input counts only while a downward ray from above the ball hits the
						// player-side plane collider.
						if(m_colider_playerplane.GetComponent<Collider>().Raycast(ray, out hit, 3000.0f))
						{
							// Drag length is clamped to 30..100, so only the 50 threshold matters:
							// under 50 gives 10-unit steps, otherwise 13.
							float dist = Mathf.Clamp( DragHelper.CurrentDragVector.magnitude, 30.0f, 100.0f);
							float val = 0.0f;
							if (dist < 50.0f)
								val = 10.0f;
							else
							{
								val = 13.0f;
							}
							TennisMainGame._receiveBallPower = DragHelper.CurrentDragVector.magnitude;
							m_trailrender.enabled = TennisGameSystem.Instance.IsMaxFever;
							// 첫 베지어경로 세팅
							Vector3 twzero = DragHelper.CurrentDragVector;
							
							// y축은 z축으로 대체
							twzero.z = twzero.y;
							// The screen drag is laid onto the ground: screen y becomes world z,
							// and world y is zeroed before normalizing.
							twzero.y = 0.0f;
							twzero.Normalize();
                            
							// Sideways parts beyond ±0.36 become ±0.28 and forward is at least
							// 0.65, without renormalizing; e.g. (0.6, 0, 0.8) becomes (0.28, 0,
							// 0.8).
							if( twzero.x < -0.36f) twzero.x = -0.28f;
							if( twzero.x > 0.36f) twzero.x = 0.28f;
							if( twzero.z < 0.65f) twzero.z = 0.65f;
                            Vector3 firstpos = _position + (twzero * val);
                            firstpos.y = 0.4f;

                            // The first bounce lands at y 0.4 with z kept within 1.5..7.
                            firstpos.z = Mathf.Clamp(firstpos.z , 1.5f, 7.0f);
                            
                            // Rebuilt as start, midpoint, bounce, midpoint and far point; the
                            // first three are dequeued below for the first segment.
                            m_queuepath.Clear();
							m_queuepath.Enqueue(_position);
							push_centerqueue(_position, firstpos, 2.5f);
							m_queuepath.Enqueue(firstpos);
							
							// 두번째 베지어경로 세팅 (상대 위치로 바로 가도록)
							Vector3 twone = firstpos + (twzero * val);
							twone.y = 3.0f;
							// m_pathcenter is the second segment's midpoint, which TennisEnemy
							// uses as its run destination.
							m_pathcenter = push_centerqueue(firstpos, twone, 0.5f);
							m_queuepath.Enqueue(twone);
							
							// 이동타이머 초기화
							m_receivetype = 1;
							m_timer_curvepath = 1.0f;
							m_curvepath.Set( m_queuepath.Dequeue(), m_queuepath.Dequeue(), m_queuepath.Dequeue());
							
							// 공을 되받아 치는 연출 재생							
							play_shooteffect();
							
							// 매니저에게 공 되받아침을 알림	
							m_runs.receive_tennisball(this);
							
							// 회전
							GetComponent<Rigidbody>().AddTorque(twzero * 2000.0f);
							
							// 피버중이면 웨이브 사운드 재생
							if( TennisGameSystem.Instance.IsMaxFever == true)
							{
								m_runs.play_wave(5);
							}
						}
					}
				}
			}
		}
		// 공을 받은 상태
		else if( 1 == m_receivetype)
		{
			if( TennisGameSystem.Instance.IsMaxFever == true)
			{
                // Example: after 1.5 s of flight at max fever the multiplier is 1.9, enlarging the
                // ball and later its score.
                m_fever_baeul += Time.deltaTime * 0.6f;

                scale_tennisball_fever();
			}
			else 
			{
                m_fever_baeul = 1.0f;
			}
			
			if( 0 == m_queuepath.Count)
			{
				// 경로 다 소모하면 원위치 대기 상태로 갱신
				if( m_timer_curvepath <= 0.0f && is_outzone())
				{
					return;
				}
			}
			else
			{			
				// 공의 진행방향으로 적을 유도
				if( 0.9f < pretimer && m_timer_curvepath <= 0.9f)
				{
					// Runs on the one frame the timer crosses 0.9 while points remain queued: it
					// resets speed and asks the enemy, by SendMessage that tolerates no receiver,
					// to chase this ball.
					m_movespeed = ( TennisGameSystem.Instance.IsMaxFever == true) ? 1.8f : 1.4f;
					m_charenemy.SendMessage("set_targetball", this,  SendMessageOptions.DontRequireReceiver);
				}
			}			
		}
	}
	
	// 공의 길 생산 + 플레이어 리턴
	public void enqueue_playerpath()
	{
		// 기본 경로
		m_queuepath.Clear();
		
		// Direction to the receive dummy; the path runs to the dummy and carries on 8 units
		// further at the ball's current height.
		Vector3 dir = m_receivedummy.transform.position - _position;
		dir.Normalize();
		
		// Back to the incoming state: full timer and receive type 0.
		m_timer_curvepath = 1.0f;
		m_receivetype = 0;
		m_queuepath.Enqueue(_position);
		push_centerqueue( _position, m_receivedummy.transform.position, 0.5f);
		m_queuepath.Enqueue(m_receivedummy.transform.position);
		
		Vector3 dst = m_receivedummy.transform.position + (dir * 8.0f);
		dst.y = _position.y;
		
		push_centerqueue( m_receivedummy.transform.position, dst, 0.5f);
		m_queuepath.Enqueue(dst);
		
		m_curvepath = null;
		// A fresh curve object is made for each serve or opponent return; move_toball and
		// OnDrawGizmos use it whenever the timer is above 0.
		m_curvepath = new Bezier3();
		m_curvepath.Set( m_queuepath.Dequeue(), m_queuepath.Dequeue(), m_queuepath.Dequeue());
		
		// 스케일
		scale_tennisball_fever();
		
		// 트레일 제거
		m_trailrender.enabled = false;
		
		// 테니스볼 공통 사운드 재생
		m_runs.play_wave(2);
		// Integer Random.Range excludes the maximum, so voice index 0 to 8 is chosen.
		m_runs.play_voice(Random.Range(0, 9));
		
		// 회전
		GetComponent<Rigidbody>().AddTorque(dir * 2000.0f);
	}
	
	// 공이 진행 방향으로 나가는지 확인하여 원 위치로 복귀해야 하는 지 확인
	private bool is_outzone()
	{
		RaycastHit hit;
		// Out when the segment has ended or no land collider lies under the ball. The ball is then
		// parked at x 10000, made idle and reported through leaved_ball.
		if( 0.0f >= m_timer_curvepath 
			|| false == m_landcolider.GetComponent<Collider>().Raycast(new Ray(_position + (Vector3.up * 10.0f), -Vector3.up), out hit, 3000.0f))
		{
			Vector3 vec = m_origin_pos;
			vec.x = 10000.0f;
			_position = vec;
			m_receivetype = 0;
			m_timer_curvepath = 0.0f;
			m_playing = false;

            m_runs.leaved_ball(this);
			
			return true;	
		}
		
		return false;
	}
	
	void OnDrawGizmos()
	{
		// The curve is drawn only while a segment is in progress.
		if( 0.0f < m_timer_curvepath)
			m_curvepath.OnDrawGizmos();
	}

	void OnGUI()
	{
	}
	
    void OnCollisionEnter(Collision coll)
    {
    }
	
	// 간이 충돌체 진입시 실패체크
    void OnTriggerEnter(Collider other)
    {
        // A collider named LandMissCollider counts as a miss; in item mode the ball still scores
        // and item mode ends instead.
        if (0 == other.name.CompareTo("LandMissCollider"))
        {
            if (m_runs.get_itemmode())
            {
                add_tennisscore();
                m_runs.set_itemmode(false);
            }
            else
            {
                m_runs.m_txtMiss.gameObject.SetActive(true);

                m_runs.m_txtMiss.Stop();
                m_runs.m_txtMiss.Play();

                m_runs.play_wave(4);
            }
        }
        else if (other.name.Contains("coin"))
        {
            // Colliders whose name contains coin only play sound 6 here.
            m_runs.play_wave(6);
        }
    }
}
