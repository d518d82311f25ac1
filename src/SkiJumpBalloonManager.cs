/*
 * Keeps a pool of balloons taken from a container's children. SettingBalloon hands the balloons
 * out in turn to callers that place them along a line. LineCollision pops each active balloon
 * whose line position is below the given line and plays one shared burst at the player. Awake must
 * run first, with m_BalloonContainer assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkiJumpBalloonManager : MonoBehaviour
{
	// 風船生成.

	private int														m_BalloonCount = 0;						// 設置した風船数.
	private int														m_CollisionBAlloonCount = 0;			// 衝突した風船数.
	/// <summary>
	/// Filled once in Awake in the container's child order. Children without a SkiJumpBalloon
	/// component are left out.
	/// </summary>
	private List<SkiJumpBalloon>									m_BalloonList = new List<SkiJumpBalloon>();

	public Transform												m_BalloonContainer = null;				// 風船親GameObject.
	public ParticleSystem											m_BalloonParticle = null;				// 風船割れパーティクル.

	protected void Awake()
	{
		for( int i = 0 ; i < m_BalloonContainer.childCount ; ++i )
		{
			SkiJumpBalloon Balloon = m_BalloonContainer.GetChild( i ).GetComponent<SkiJumpBalloon>();
			if( Balloon != null )
			{
				m_BalloonList.Add( Balloon );
				Balloon.gameObject.SetActive( false );
			}
		}
		m_BalloonCount = 0;
	}
	
	protected void Start()
	{

	}
	
	protected void Update()
	{
	}

	/// <summary>
	/// 風船設定.
	/// </summary>
	public bool SettingBalloon( Vector3 _Position, float _LinePosition )
	{
		// With an empty pool, m_BalloonList[0] would be out of range, so the call reports failure
		// instead.
		if( m_BalloonList.Count > 0 )
		{
			// m_BalloonCount is the next slot. If Setting refuses, the slot is not advanced, so
			// the same balloon is tried again on the next call.
			SkiJumpBalloon Balloon = m_BalloonList[ m_BalloonCount ];
			if( Balloon.Setting( _Position, _LinePosition ) == true )
			{
				m_BalloonCount++;
				// Wraps to 0, so with three balloons the slots go 0, 1, 2, 0.
				if( m_BalloonCount >= m_BalloonList.Count )
				{
					m_BalloonCount = 0;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ラインとの衝突.
	/// </summary>
	public void LineCollision( float _LinePosition )
	{
		foreach( SkiJumpBalloon Balloon in m_BalloonList )
		{
			// A balloon counts as hit once its line position is strictly below the passed value.
			// Inactive ones are skipped, so each balloon pops only once.
			if( Balloon._activeSelf == true && Balloon.LinePosition < _LinePosition )
			{
				m_BalloonParticle.transform.position = SkiJumpGameSystem.Instance.m_Player._position;
				Balloon.CollisionEvent();
				Balloon._gameObject.SetActive( false );
				// Stop before Play restarts the burst, so a second pop in the same call replays it
				// from the start.
				m_BalloonParticle.Stop();
				m_BalloonParticle.Play();
			}
		}
	}

	/// <summary>
	/// 全て消す.
	/// </summary>
	public void AllRemove()
	{
		// Only hides balloons. m_BalloonCount is left as is, so the next placement continues from
		// the slot where it stopped.
		for( int i = 0 ; i < m_BalloonList.Count ; ++i )
		{
			if( m_BalloonList[ i ]._activeSelf == true )
			{
				m_BalloonList[ i ].SetActive( false );
			}
		}
		m_CollisionBAlloonCount = 0;
	}
}
