/*
 * Holds a pool of coins taken from a container's children. SettingCoin places them in order
 * without wrapping. LineCollision starts the pickup hop on each active coin the line has passed.
 * AllRemove hides the coins and rewinds the pool to slot 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkiJumpCoinManager : MonoBehaviour
{
	// コイン生成.
	
	private int														m_CoinCount = 0;				// 設置したコイン数.

	private List<SkiJumpCoin>										m_CoinList = new List<SkiJumpCoin>();

	public Transform												m_CoinContainer = null;			// コイン親GameObject.

	protected void Awake()
	{
		for( int i = 0 ; i < m_CoinContainer.childCount ; ++i )
		{
			GameObject Coin = m_CoinContainer.GetChild( i ).gameObject;
			if( Coin != null )
			{
				// A child without SkiJumpCoin adds a null entry, which the null checks below skip.
				m_CoinList.Add( Coin.GetComponent<SkiJumpCoin>() );
				Coin.SetActive( false );
			}
		}
	}
	
	protected void Start()
	{

	}
	
	protected void Update()
	{
	}
	
	/// <summary>
	/// コイン設定.
	/// </summary>
	public bool SettingCoin( Vector3 _Position, float _LinePosition )
	{
		if( m_CoinCount < m_CoinContainer.childCount )
		{
			SkiJumpCoin Coin = m_CoinList[ m_CoinCount ];
			if( Coin != null && Coin.Setting( _Position, _LinePosition ) == true )
			{
				m_CoinCount++;
				return true;
			}
		}
		// Reached when the pool is used up or the slot's coin refuses. Either way it turns off the
		// game system's ShowCoin flag.
		SkiJumpGameSystem.Instance.ShowCoin = false;
		return false;
	}
	
	/// <summary>
	/// ラインとの衝突.
	/// </summary>
	public void LineCollision( float _LinePosition )
	{
		for( int i = 0 ; i < 3 ; ++i )
		{
			foreach( SkiJumpCoin Note in m_CoinList )
			{
				// Only sets Collision; the hop, hide and coin count happen later in
				// SkiJumpCoin.Update.
				if( Note != null && Note._activeSelf == true && Note.LinePosition < _LinePosition )
				{
					Note.Collision = true;
				}
			}
		}
	}
	
	/// <summary>
	/// 全て消す.
	/// </summary>
	public void AllRemove()
	{
		// Rewinding lets the next round reuse slots starting from 0.
		m_CoinCount = 0;
		for( int i = 0 ; i < 3 ; ++i )
		{
			foreach( SkiJumpCoin Note in m_CoinList )
			{
				if( Note != null && Note._activeSelf == true )
				{
					Note.SetActive( false );
				}
			}
		}
	}
}
