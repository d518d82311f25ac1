using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The random buff: MakeRandomBuff draws a buff of the buff table (read on first use) for a random
/// sport to offer after a game; the server's answers (login, purchase, game start) set the one held.
/// </summary>
public class RandomBuffManager
{
	/// <summary>
	/// The buff table ships as a tab-separated text resource: id, buff type, rate, cost type, cost.
	/// </summary>
	public const string randombuffinfo_resource = "RandomBuff";

	public enum BuffType
	{
		None = -1,
		Score = 0,
		GameMoney,
		Exp,
	}

	public class RandomBuff
	{
		public BuffType					buffType1;
		public int						buffValue1;
		public CommonDefine.CostType	costType;
		public int						cost;
	}

	#region 멤버 변수

	private static RandomBuffManager		m_instance;
	private Dictionary<int, RandomBuff>		m_dictRandomBuff;

	private CommonDefine.Game	m_buffGame				= CommonDefine.Game.None;
	private int					m_curMakeRandomBuffId	= -1;
	private bool				m_isOffer				= false;
	#endregion

	public static RandomBuffManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new RandomBuffManager();
			}

			return m_instance;
		}
	}

	private void LoadRandomBuffInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( randombuffinfo_resource );

		Dictionary<int, RandomBuff> dict = new Dictionary<int, RandomBuff>();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			int			id			= Convert.ToInt32( node[0] );
			RandomBuff	buff		= new RandomBuff();
			buff.buffType1			= (BuffType)Convert.ToInt32( node[1] );
			buff.buffValue1			= Convert.ToInt32( node[2] );
			buff.costType			= (CommonDefine.CostType)Convert.ToInt32( node[3] );
			buff.cost				= Convert.ToInt32( node[4] );
			dict[id]				= buff;
		}

		m_dictRandomBuff = dict;
	}

	private Dictionary<int, RandomBuff> RandomBuffInfo
	{
		get
		{
			if( m_dictRandomBuff == null )
			{
				LoadRandomBuffInfo();
			}

			return m_dictRandomBuff;
		}
	}

	/// <summary>
	/// The sport of the current buff.
	/// </summary>
	public CommonDefine.Game BuffGame
	{
		get { return m_buffGame; }
	}

	public int CurMakeRandomBuffId
	{
		get { return m_curMakeRandomBuffId; }
	}

	/// <summary>
	/// The current buff; null when there is none.
	/// </summary>
	public RandomBuff CurMakeRandomBuff
	{
		get
		{
			RandomBuff buff;
			return RandomBuffInfo.TryGetValue( m_curMakeRandomBuffId, out buff ) ? buff : null;
		}
	}

	/// <summary>
	/// Draws one buff of the table and one sport at random.
	/// </summary>
	public void MakeRandomBuff()
	{
		List<int> ids = new List<int>( RandomBuffInfo.Keys );
		if( ids.Count == 0 )
			return;

		m_curMakeRandomBuffId	= ids[UnityEngine.Random.Range( 0, ids.Count )];
		m_buffGame				= (CommonDefine.Game)UnityEngine.Random.Range( (int)CommonDefine.Game.BasketBall, (int)CommonDefine.Game.All );
		m_isOffer				= true;
	}

	/// <summary>
	/// True once after a draw: the drawn buff is offered one time.
	/// </summary>
	public bool TakeOffer()
	{
		bool isOffer	= m_isOffer;
		m_isOffer		= false;
		return isOffer;
	}

	/// <summary>
	/// The buff the server says the player holds (at login, or after buying the one drawn).
	/// </summary>
	public void BuyRandomBuff(CommonDefine.Game game, int buffId)
	{
		SetBuff(game, buffId);
	}

	/// <summary>
	/// The game started; the server's buff state after the start replaces the one kept here.
	/// </summary>
	public void PlayGame(CommonDefine.Game game, int buffId)
	{
		SetBuff(game, buffId);
	}

	private void SetBuff(CommonDefine.Game game, int buffId)
	{
		m_buffGame				= game;
		m_curMakeRandomBuffId	= buffId;
	}
}
