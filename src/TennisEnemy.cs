/*
 * Moves and animates the opponent that serves and returns TennisBall objects. A serve plays a
 * forehand and starts a 0.65 s timer: start_serveball fires at 0.5 remaining, and idle resumes at
 * 0. set_targetball, sent by a returned ball, runs the enemy toward the ball's path midpoint.
 * After arriving it swings once the ball comes in range, and the swing handlers hit the ball back
 * and restore idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TennisEnemy : MonoBehaviourObject
{
	public ParticleSystem m_feveraura;
	
	private Animation m_anim;
	private Vector3 m_destination;
	private Vector3 m_velocity;
	private TennisBall m_targetball;
	private bool m_readyfind;
	private bool m_runenable;
	private float m_movespeed;
	private float m_timer_serveball_normal;
	private TennisMainGame m_runs;
	
	// Use this for initialization
	void Awake ()
	{
		m_anim  = GetComponentInChildren<Animation>();
		m_runs  = (Object.FindObjectOfType(typeof(TennisMainGame)) as TennisMainGame);
	}

	void Start ()
	{
		m_destination = Vector3.zero;
		m_velocity = Vector3.zero;
		m_feveraura.gameObject.SetActive(false);
	}
	
	float get_distance( Vector3 a, Vector3 b)
	{
		return Mathf.Sqrt( Mathf.Pow( b.x - a.x, 2.0f) + Mathf.Pow( a.y - b.y, 2.0f));
	}
	
	public float get_timer_serveball_normal()
	{
		return m_timer_serveball_normal;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( 0.0f < m_timer_serveball_normal)
		{
			float pre_timer = m_timer_serveball_normal;
			m_timer_serveball_normal = m_timer_serveball_normal - Time.deltaTime;
			if( m_timer_serveball_normal <= 0.0f)
			{
				m_timer_serveball_normal = 0.0f;
				m_anim.Play("tennis_e_idle");
			}
			// Comparing with the previous value fires start_serveball on exactly one frame, 0.15 s
			// after the serve animation begins.
			if( 0.5f < pre_timer && m_timer_serveball_normal <= 0.5f)
			{
				m_runs.start_serveball(false);
			}
		}
			
		if( true == m_runenable)
		{ 
			Vector3 prev = m_destination - _position;
			// Velocity is normalized, so speed is 10 × m_movespeed units per second: 15 at 1.5, 35
			// at 3.5.
			_position = _position + m_velocity * Time.deltaTime * (10.0f * m_movespeed);
			
			Vector3 cur = m_destination - _position;
			// Arrival is within 0.1 units or an overshoot (distance grew since last frame); either
			// snaps to the destination and allows a swing.
			if( cur.magnitude < 0.1f || prev.magnitude < cur.magnitude)
			{
				_position = m_destination;
				
				m_anim.Stop();
				m_anim.Play("tennis_e_idle");
				
				m_runenable = false;
				m_readyfind = true;
			}
		}

		if( null != m_targetball && true == m_readyfind &&
			false == m_anim.IsPlaying("tennis_e_backhand") &&
			false == m_anim.IsPlaying("tennis_e_forehand"))
		{
			// 공이 준비범위 넘었는지 체크
			float boundary = (TennisGameSystem.Instance.IsMaxFever ||  1.5f < m_runs.get_difficult()) ? 7.0f : 5.0f;
			// Swings once the ball's z passes the enemy's z minus 5, or minus 7 at max fever or
			// difficulty above 1.5; e.g. enemy at z 9 with 5 swings once the ball passes z 4.
			if( m_targetball._position.z > _position.z - boundary)
			{
				// 샷 스윙
				m_readyfind = false;
				m_anim.Stop();
				// Forehand when the ball is on the enemy's positive-x side, backhand otherwise;
				// both clips play 2.5 times faster at max fever.
				m_anim.Play( _position.x < m_targetball._position.x ? "tennis_e_forehand" : "tennis_e_backhand");
				m_anim[ "tennis_e_forehand"].speed = TennisGameSystem.Instance.IsMaxFever ? 2.5f : 1.0f;
				m_anim[ "tennis_e_backhand"].speed = TennisGameSystem.Instance.IsMaxFever ? 2.5f : 1.0f;
			}
		}
	}
	
	public void set_targetball(TennisBall ball)
	{
		// 상대에게 필요한 요소 할당
		m_targetball = ball;
		m_readyfind = false;
		
		Queue<Vector3> qu = ball.get_queuepath();
		// The enemy only starts a run when at least two points are queued.
		if( 1 < qu.Count)
		{
			m_destination.x = ball.m_pathcenter.x;
			m_destination.z = ball.m_pathcenter.z;
			// Destination is the path midpoint, with z capped at 9.3, the enemy's own height, and
			// x moved 1 unit toward the enemy's current x.
			if( 9.3f < m_destination.z) m_destination.z = 9.3f;
			m_destination.y = _position.y;
			m_destination.x += ( m_destination.x < _position.x) ? 1.0f : -1.0f;
			m_velocity = (m_destination - _position);
			// Trips of 6 units or more, or balls faster than 1.5, use speed 3.5; others use 1.5.
			m_movespeed = ( 6.0f <= m_velocity.magnitude || 1.5f < ball.get_movespeed()) ? 3.5f : 1.5f;
			m_velocity.Normalize();
			m_anim.Stop();
			m_anim.Play( _position.x < m_destination.x ? "tennis_e_runright" : "tennis_e_runleft");
			m_runenable = true;
		}
	}
	
	public void set_serveball_start()
	{
		m_timer_serveball_normal = 0.65f;
		
		m_anim.Stop();
		m_anim.Play("tennis_e_forehand");
	}
	
	// 에니메이션 이벤트 처리
	private void StartSwingAttack()
	{
		// 상대의 공에서 충돌시킨다.
		if( null != m_targetball && 1 == m_targetball.get_receivetype())
		{
			// 직전 원점대기 상태면 상대가 근접해오기 전에 공을 쳐내는 것으로 판단하여 부족한 점수 보충
			if( 0 < m_targetball.get_queuepath().Count)
			{
                // While points remain queued, move_toball has not yet scored this return, so it is
                // scored here before the ball is sent back to the player.
                m_targetball.add_tennisscore();
            }
			
			m_targetball.enqueue_playerpath();

		}
	}
	
	private void EndSwingAttack()
	{
		m_readyfind = false;
		m_anim.Stop();
		m_anim.Play("tennis_e_idle");
	}
}
