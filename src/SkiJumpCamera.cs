/*
 * Moves the camera in LateUpdate according to the player's state. On the first frame of a state it
 * resets m_Timer and saves the current pose, then blends position, pitch and field of view over
 * timed phases. Most states compose the final position from three parts: a base point (m_Position,
 * usually the player), an offset (m_Distance) and a vertical shake (m_ShakePositin). READY and
 * LANDING write the position directly, and LANDING parents the camera to the player. m_Player must
 * be assigned before Awake runs.
 */
using UnityEngine;

public class SkiJumpCamera : MonoBehaviourObject
{
 	// カメラ.

	private float													m_SpringCameraTimer = 0f;				// スプリング用タイマー.

	private const float												START_X_ROTATION = 38f;					// スタートX回転.		
	private const float												RNUWAY_FIRST_X_ROTATION = 30f;			// リナンウェイX回転（１段階）.	
	private const float												RNUWAY_SECOND_X_ROTATION = 37.4f;		// リナンウェイX回転（２段階）.	
	private const float												RNUWAY_THIRD_X_ROTATION = 7.4f;			// リナンウェイX回転（３段階）.
	private const float												PLANING_FIRST_X_ROTATION = 13.8f;		// プラニング１段階.

	/// <summary>
	/// Offset added to the base point. It carries over between frames, so when a phase stops
	/// updating it, the last value stays in place.
	/// </summary>
	private Vector3													m_Distance;								// 追加移動距離.
	private Vector3													m_Position;								// 座標.
	private Vector3													m_ShakePositin;							// プレイヤーシェイク座標.
	/// <summary>
	/// Saved pose for blending. In READY it is a world position; in LANDING it is an offset from
	/// the player.
	/// </summary>
	private Vector3													m_SavePosition;							// 現在の座標.
	
	private readonly Vector3										START_POSITION = new Vector3( 0f, 1.50641f, -1.28556f );								// スタート座標.	
		
	private readonly Vector3										RNUWAY_FIRST_POSITION = new Vector3( 0f, 1.30641f, -1.08556f );							// リナンウェイ1段階終了座標.
	private readonly Vector3										RNUWAY_SECOND_POSITION = new Vector3( 0f, 0.90357f, -0.46373f );						// リナンウェイ2段階終了座標.	
	private readonly Vector3										RNUWAY_THIRD_POSITION = new Vector3( 0f, 0.455977f, -0.816959f );						// リナンウェイ3段階終了座標.

	private readonly Vector3										PLANING_FIRST_POSITION = new Vector3( 0f, -0.1f, -1.5923675f );							// プラニング座標.		
	private readonly Vector3										PLANING_SECOND_POSITION = new Vector3( 0f, 1.682903f, -1.723603f );						// プラニングFirs To Second.

	private readonly Vector3										DOWN_HILL_POSITION = new Vector3( 0f, 0f, 0f);  			// ディセント（ダウンヒル）座標. 

	private readonly Vector3										AIR_RIDEING_POSITION = new Vector3( 0f, 0.9424552f, -1.61759f ); 						// ディセント（エアーライディング）座標.
	private readonly Vector3										RASH_FIRST_POSITION = new Vector3( 0f, 0.2f, -2.01759f );								// ディセント（ラッシュ）座標.
	private readonly Vector3										RASH_SECOND_POSITION = new Vector3( 0f, 0.2f, -1.141787f );								// ディセント（ラッシュ）座標.

	private Quaternion												m_SaveRotation;							// 現在の回転.

	private readonly Vector3										LANDING_POSITION = new Vector3(-0.7169315f, 0.4761429f, 0.4171791f);					// 結果座標.

	/// <summary>
	/// The player's state in the previous frame. Comparing it with m_Player.State is how each case
	/// detects its first frame.
	/// </summary>
	private SkiJumpDefine.EPlayerState 								m_BeforeState =	SkiJumpDefine.EPlayerState.NONE;		// 以前のプレイヤー状態.
	private SkiJumpDefine.EDescentState								m_DescentState = SkiJumpDefine.EDescentState.NONE;	// ディセント状態.
	private SkiJumpDefine.EDescentState								m_BeforeDescentState = SkiJumpDefine.EDescentState.NONE; // 前ディセント状態.

	
	private enum EShakMode
	{
		ALL,	// 全部.
		WIDTH,	// 横.
		HEIGHT,	// 縦.
	};

	public SkiJumpPlayer											m_Player = null;							


	private bool													m_ShakeUpMove = false;					// シェイク移動状態.
	/// <summary>
	/// Seconds spent in the current state. It is reset on each state entry, except that READY
	/// entered from NONE starts at 0.2.
	/// </summary>
	private float													m_Timer = 0f;							// プレイヤー用タイマー.
	private float													m_RnuwayShakeSpeed = 0f;				// リナンウェイのシェイク用スピード.

	private SkiJumpSpringCamera 									m_SpringCamera = new SkiJumpSpringCamera(); 				// スプリングカメラ.

	protected void Awake()
	{
		_position = m_Player.Position + START_POSITION;
		_rotation = Quaternion.AngleAxis( START_X_ROTATION, Vector3.right );

		m_ShakePositin = Vector3.zero;
		m_Timer = 0f;
		m_RnuwayShakeSpeed = 0f;
		m_ShakeUpMove = false;
		m_BeforeState = SkiJumpDefine.EPlayerState.NONE;
	}
	
	protected void Start()
	{

	}
	
	/// <summary>
	/// Runs in LateUpdate so it reads the player position after this frame's movement. While the
	/// game is not playing, the camera stays pinned to the start pose and the state tracking is
	/// left untouched.
	/// </summary>
	protected void LateUpdate()
	{
		// プレイヤー機能が生きてなかったら処理しない.
		if( SkiJumpGameSystem.Instance.IsPlaying == false )
		{
			_position = m_Player.Position + START_POSITION;
			_rotation = Quaternion.AngleAxis( START_X_ROTATION, Vector3.right );
			return;
		}
	
		m_Position = m_Player.Position;

		switch( m_Player.State )
		{
			case SkiJumpDefine.EPlayerState.NONE:
			{
				if( m_BeforeState != m_Player.State )
				{
					m_BeforeState = m_Player.State;
				}
			}break;
			case SkiJumpDefine.EPlayerState.READY:
			{
				if( m_BeforeState != m_Player.State )
				{
					if( m_BeforeState == SkiJumpDefine.EPlayerState.NONE )
					{
						// Coming from NONE, the timer starts at the 0.2 s end, so Bezier3 gets t =
						// 1 and the camera lands on the start pose at once. From any other state
						// it blends over 0.2 s.
						m_Timer = 0.2f;
					}
					else
					{
						m_Timer = 0f;
					}
					m_BeforeState = m_Player.State;
					m_SavePosition = START_POSITION + m_Player.Position;
					m_SaveRotation = _rotation;
					// Undoes the parenting set on LANDING entry, so the world-space blend below is
					// not moved by a parent.
					_transform.parent = null;
				}
				
				m_Timer += Time.deltaTime;
				if( m_Timer > 0.2f )
				{
					m_Timer = 0.2f;
				}

				m_ShakePositin = Vector3.zero;
				_position = SkiJumpDragHelper.Bezier3( m_SavePosition, Vector3.up * 20f, m_Player.Position + START_POSITION, m_Timer / 0.2f );
				// Uses m_Timer/0.1, so the pitch reaches START_X_ROTATION after 0.1 s, half the
				// time of the position blend. Quaternion.Lerp clamps t above 1.
				_rotation = Quaternion.Lerp( m_SaveRotation, Quaternion.AngleAxis( START_X_ROTATION, Vector3.right ), m_Timer / 0.1f );
			} break;
			case SkiJumpDefine.EPlayerState.RNUWAY:
			{
				if( m_BeforeState != m_Player.State )
				{
					m_BeforeState = m_Player.State;
					m_Timer = 0f;
				}

				m_Timer += Time.deltaTime;
				
				RnuwayShakeEffect();

				// Three phases: 0–1 s toward the first pose, 1–2.7 s toward the second, 2.7–3 s
				// toward the third. After 3 s no branch runs, so the offset and pitch keep their
				// last values while the shake continues.
				if( m_Timer < 1f )
				{
					m_Distance = Vector3.Lerp( START_POSITION, RNUWAY_FIRST_POSITION, m_Timer );
					_rotation = Quaternion.AngleAxis( Mathf.Lerp( START_X_ROTATION , RNUWAY_FIRST_X_ROTATION, m_Timer ), Vector3.right );
				}
				else if( m_Timer < 2.7f )
				{
					// v = (t-1)/2, so at t = 2.7 s v is 0.85 and this phase covers 85% of the way
					// to RNUWAY_SECOND_POSITION.
					float v = ( m_Timer - 1.0f ) / ( 3.0f - 1.0f );
					if( v > 1f )
					{
						v = 1f;
					}

					m_Distance = Vector3.Lerp( RNUWAY_FIRST_POSITION, RNUWAY_SECOND_POSITION, v );
					_rotation = Quaternion.AngleAxis( Mathf.Lerp( RNUWAY_FIRST_X_ROTATION, RNUWAY_SECOND_X_ROTATION, v ), Vector3.right );
				}
				else if( m_Timer < 3f )
				{
					float v = ( m_Timer - 2.7f ) / ( 3f - 2.7f );
					if( v > 1f )
					{
						v = 1f;
					}

					m_Distance = Vector3.Lerp( RNUWAY_SECOND_POSITION, RNUWAY_THIRD_POSITION, v );
					_rotation = Quaternion.AngleAxis( Mathf.Lerp( RNUWAY_SECOND_X_ROTATION, RNUWAY_THIRD_X_ROTATION, v ), Vector3.right );
				}
			}break;
			case SkiJumpDefine.EPlayerState.PLANING:
			{
				if( m_BeforeState != m_Player.State )
				{
					m_Timer = 0f;
					m_BeforeState = m_Player.State;
					m_ShakePositin = Vector3.zero;
				}
				
				m_Timer += Time.deltaTime;

				float v = 0f;
				if( m_Timer > 0.05f && m_Timer < 0.5f )
				{
					// v = (t-0.05)/0.6 stays below 0.75 in this window, for example 0.75 at t =
					// 0.5 s. Between 0.5 and 0.65 s neither branch runs, so the offset, FOV and
					// rotation hold while the base point still follows the player.
					v = ( m_Timer - 0.05f ) / 0.6f;
					if( v > 1f )
					{
						v = 1f;
					}

					GetComponent<Camera>().fieldOfView = Mathf.Lerp( 60f, 90f, SkiJumpDragHelper.easeOutCubic( 0f, 1f, v ) );
					m_Distance = Vector3.Lerp( RNUWAY_THIRD_POSITION, PLANING_FIRST_POSITION, SkiJumpDragHelper.easeOutCubic( 0f, 1f, v ) );
					
					if( v < 0.9f )
					{
						_rotation = Quaternion.Lerp( Quaternion.AngleAxis( RNUWAY_THIRD_X_ROTATION, Vector3.right ), Quaternion.LookRotation( m_Player.Position - _position ), SkiJumpDragHelper.easeOutCubic( 0f, 1f, v ) );
					}
					else
					{
						_rotation = Quaternion.LookRotation( m_Player.Position - _position );
					}
				}
				else if( m_Timer > 0.65f )
				{
					// (t-0.65)/1.35·1.5, multiplied by 1.5 again, equals (t-0.65)·1.667. The blend
					// therefore finishes at t = 1.25 s; t = 0.95 gives v = 0.5.
					v =  ( m_Timer - 0.65f ) / 1.35f * 1.5f;
					
					v *= 1.5f;
					if( v > 1f )
					{
						v = 1f;
					}
					
					GetComponent<Camera>().fieldOfView = Mathf.Lerp( 90f, 60f, v );
					// The target offset is the player's fly-path point at (Timer-0.1)/3.5, taken
					// relative to the player. Its x is zeroed next, so sideways motion comes from
					// PlayerFollow.
					m_Distance = Vector3.Lerp( PLANING_FIRST_POSITION, m_Player.FlyPoistion( ( m_Player.Timer - 0.1f ) / 3.5f ) - m_Player._position, SkiJumpDragHelper.easeInOutCubic( 0f, 1f, v ) );
					m_Distance.x = 0f;
					// Ends pitched -13.85° about x on top of a straight look at the player, the
					// same tilt DESCENT applies.
					_rotation = Quaternion.Lerp( Quaternion.LookRotation( m_Player.Position - _position ), Quaternion.LookRotation( m_Player.Position - _position ) * Quaternion.AngleAxis( -13.85f, Vector3.right ), SkiJumpDragHelper.easeInOutCubic( 0f, 1f, v ) );
					PlayerFollow();
				}
				
			}break;
			case SkiJumpDefine.EPlayerState.DESCENT:
			{
				if( m_BeforeState != m_Player.State )
				{
					m_BeforeState = m_Player.State;
					m_Timer = 0f;
					m_BeforeDescentState = SkiJumpDefine.EDescentState.NONE;
					m_DescentState = m_Player.DescentState;
					m_Distance = Vector3.zero;
				}
				
				// The base point becomes the fly-path point instead of the player, and the offset
				// stays at the zero set on entry. The divisor FLY_TIME is 3.5, the same value
				// PLANING uses as a literal.
				m_Position = m_Player.FlyPoistion( ( m_Player.Timer - 0.1f ) / SkiJumpDefine.FLY_TIME );
				_rotation = Quaternion.LookRotation( m_Player.Position - _position ) * Quaternion.AngleAxis( -13.85f, Vector3.right );
			}break;
			case SkiJumpDefine.EPlayerState.LANDING:
			{
				if( m_BeforeState != m_Player.State )
				{
					m_BeforeState = m_Player.State;
					m_Timer = 0f;
					m_SavePosition = _position - m_Player.Position;
					// From here on the camera is a child of the player. _localPosition below is in
					// player space, which is why m_SavePosition was stored as an offset.
					_transform.parent = SkiJumpGameSystem.Instance.m_Player._transform;
				}
				
				m_Timer += Time.deltaTime;
				float v = m_Timer / 1.5f;
				if( v >= 1f )
				{
					v = 1f;
				}
				// Blends over 1.5 s from the saved offset to LANDING_POSITION, with
				// Vector3.left·1.5 as Bezier3's middle argument.
				_localPosition = SkiJumpDragHelper.Bezier3( m_SavePosition, Vector3.left * 1.5f, LANDING_POSITION, v );
				_rotation = Quaternion.Lerp(
											Quaternion.LookRotation( m_Player.Position - _position ) * Quaternion.AngleAxis( -18.85f, Vector3.right ),
											Quaternion.LookRotation( m_Player.Position - _position ),
											v );
				
				float height =  m_Player.GroundHeight( m_Position.z );
				// Raises m_Position.y in whole-unit steps until it is not below the ground height
				// at its z. For example, y = 0.2 with ground 1.5 ends at 2.2.
				while( height > m_Position.y )
				{
					m_Position.y++;
				}
	
				m_ShakePositin = Vector3.zero;
				m_Distance = Vector3.zero;
			}break;
		}

		// READY and LANDING have already set the position. All other states compose base + offset
		// + shake here.
		if( m_Player.State != SkiJumpDefine.EPlayerState.READY &&
		   	m_Player.State != SkiJumpDefine.EPlayerState.LANDING )
		{
			_position = m_Position + m_Distance + m_ShakePositin;
		}
	}
	
	// リナンウェイのシェイク移動.
	private void RnuwayShakeEffect()
	{
		// The shake speed ramps linearly from 0 to RNUWAY_SHAKE_MAX_SPEED over the first 3 s of
		// RNUWAY, e.g. 0.4 at 1.5 s. Mathf.Lerp clamps it after that.
		m_RnuwayShakeSpeed = Mathf.Lerp( 0f, SkiJumpDefine.RNUWAY_SHAKE_MAX_SPEED, m_Timer / 3f );		// なだらかにスピードアップ.
		// Bounces y between ±RNUWAY_SHAKE_SCOPE. Each step is speed·deltaTime, so y can pass a
		// bound by up to one step before it turns.
		if( m_ShakeUpMove == true )
		{
			m_ShakePositin.y += Time.deltaTime * m_RnuwayShakeSpeed;
			if( m_ShakePositin.y > SkiJumpDefine.RNUWAY_SHAKE_SCOPE )
			{
				m_ShakeUpMove = false;
			}
		}
		else
		{
			m_ShakePositin.y -= Time.deltaTime * m_RnuwayShakeSpeed;
			if( m_ShakePositin.y < -SkiJumpDefine.RNUWAY_SHAKE_SCOPE )
			{
				m_ShakeUpMove = true;
			}
		}
	}

	// カメラによるプレイヤー追尾.
	private void PlayerFollow()
	{
		// Starts from the camera's own x, so sideways the camera only moves in PLAYER_FOLLOW_SPEED
		// steps.
		m_Position.x = _position.x;
		if( Mathf.Abs( _position.x - m_Player._position.x ) > SkiJumpDefine.PLAYER_FOLLOW_SPEED )
		{
			// The gap must last PLAYER_FOLLOW_TIME (2 s) before the camera steps 0.01 per frame
			// toward the player. Once within 0.01, the wait timer resets.
			if( m_SpringCameraTimer < SkiJumpDefine.PLAYER_FOLLOW_TIME )
			{
				m_SpringCameraTimer += Time.deltaTime;
			}
			else
			{
				if( _position.x < m_Player._position.x )
				{
					m_Position.x += SkiJumpDefine.PLAYER_FOLLOW_SPEED;
				}
				else
				{
					m_Position.x -= SkiJumpDefine.PLAYER_FOLLOW_SPEED;
				}
			}
		}
		else
		{
			m_SpringCameraTimer = 0f;
		}
	}

	/// <summary>
	/// Restores Awake's start pose and flags. Fields Awake does not touch, such as
	/// m_SpringCameraTimer and m_Distance, keep their values.
	/// </summary>
	public void Reset()
	{
		Awake();
		Start();
	}
}
