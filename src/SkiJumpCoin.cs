/*
 * Animates one pooled coin. Setting activates it at a position with its line value. Once Collision
 * is set, the coin spins and hops above the player: it rises past COIN_JUMP_MAX, falls below zero,
 * then hides itself and calls AddCoin.
 */
using UnityEngine;

public class SkiJumpCoin : MonoBehaviourObject
{
	// コイン.

	private Vector3													m_SavePosition;							// 元の座標保存用.
	
	private float													m_LinePosition;							// ライン座標.
	private float													m_JumpPosition;							// ジャンプ座標.
	private float													m_MoveSpeed;							// 移動速度.

	private bool													m_Collision = false;					// 衝突処理
	private bool													m_Drop = false;							// 落下処理.
	
	public bool Collision
	{
		get
		{
			return m_Collision;
		}
		set
		{
			m_Collision = value;
		}
	}
	
	public float LinePosition
	{
		get
		{
			return m_LinePosition;
		}
	}
	
	protected void Awake()
	{
	}
	
	protected void Start()
	{

	}
	
	protected void Update()
	{
		if( m_Collision == true )
		{
			_transform.Rotate( Vector3.forward, 25f );
			
			// Follows the player every frame, with m_JumpPosition as the height above it.
			_position = SkiJumpGameSystem.Instance.m_Player._position + ( Vector3.up * m_JumpPosition ); 
			if( m_Drop == false )
			{
				m_JumpPosition += Time.deltaTime * m_MoveSpeed;
				// Speed drops by a fixed 0.1 per frame. At 60 fps the first frame rises 2.5/60 ≈
				// 0.042.
				m_MoveSpeed -= 0.1f;
				if( SkiJumpDefine.COIN_JUMP_MAX < m_JumpPosition )
				{
					m_Drop = true;
					m_MoveSpeed = 0f;
				}
			}
			else
			{
				m_JumpPosition += Time.deltaTime * m_MoveSpeed;
				m_MoveSpeed -= 0.2f;
				if( m_JumpPosition < 0f )
				{
					gameObject.SetActive( false );
					SkiJumpGameSystem.Instance.AddCoin( );
				}
			}
		}
	}

	public bool Setting( Vector3 _Position, float _LinePosition )
	{
		// A coin that is already active is refused. The caller treats this as a failed placement.
		if( _activeSelf == true )
		{
			return false;
		}
		gameObject.SetActive( true );
		m_LinePosition = _LinePosition;
		_position = _Position;

		m_JumpPosition = 0f;
		m_MoveSpeed = SkiJumpDefine.COIN_JUMP_SPEED;
		m_Drop = false;
		m_Collision = false;

		return true;
	}
}
