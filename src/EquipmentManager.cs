/*
 * Tracks owned equipment per game, which piece is equipped per game, the equipment snapshot for
 * the current play session, and two consumable counts. Owned items live in per-game dictionaries
 * that GetGameEquipments creates on demand. The equipped choice is stored only as an ID, with -1
 * meaning nothing equipped, and is resolved against the owned set when read. PlayGame,
 * PlayTestGame and PlayGuestGame each overwrite the session snapshot that GetCurrentGameEquipment
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentManager
{
	private int															m_iPreventLevDownCount;
	private int															m_iAssistLevUpCount;

	private Equipment													m_currentGameEquipment;
	private static EquipmentManager										m_instance;
	private	Dictionary<CommonDefine.Game,Dictionary<int,Equipment>>				m_dictEquipment					= new Dictionary<CommonDefine.Game, Dictionary<int, Equipment>>();
	/// <summary>
	/// Equipped ID per game; either -1 or a missing key means nothing is equipped.
	/// </summary>
	private Dictionary<CommonDefine.Game,int>								m_dictCurrentEquipment			= new Dictionary<CommonDefine.Game, int>();

	public EquipmentManager()
	{
	}

	public static EquipmentManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new EquipmentManager();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Empties owned equipment only. Equipped IDs, the session snapshot and both counts survive.
	/// </summary>
	public void Clear()
	{
		m_dictEquipment.Clear();
	}

	public Equipment GetEquipment( CommonDefine.Game game, int id )
	{
		if( game == CommonDefine.Game.None )
		{
			return null;
		}
		if( !GetGameEquipments( game ).ContainsKey( id ) )
		{
			return null;
		}

		return m_dictEquipment[ game ][ id ];
	}

	public void AddEquipment( CommonDefine.Game game, int id, int level, int durability )
	{
		if( game == CommonDefine.Game.None )
		{
			return;
		}
		if( GetGameEquipments( game ).ContainsKey( id ) )
		{
			return;
		}

		// GetGameEquipments above has already created the inner dictionary, so this lookup finds
		// it. A repeated ID is ignored, which keeps the first Equipment.
		m_dictEquipment[ game ].Add( id, new Equipment( id, level, durability ) );
	}

	public Equipment[] GetEquipment( CommonDefine.Game game )
	{
		if( game == CommonDefine.Game.None )
		{
			return new Equipment[0];
		}
		List<Equipment>					vEquip		= new List<Equipment>();

		foreach( Equipment equip in GetGameEquipments( game ).Values )
		{
			vEquip.Add( equip );
		}

		return vEquip.ToArray();
	}

	public Equipment GetCurrentEquipment( CommonDefine.Game game )
	{
		if( game == CommonDefine.Game.None )
		{
			return null;
		}
		if( !m_dictCurrentEquipment.ContainsKey( game ) )
		{
			return null;
		}

		Equipment							equip		= GetEquipment( game, m_dictCurrentEquipment[ game ] );
		if( equip == null )
		{
			return null;
		}

		// Worn-out equipment is unequipped as a side effect: the stored ID becomes -1 and null is
		// returned, so later calls see nothing equipped.
		if( equip.Durability <= 0 )
		{
			ChangeCurrentEquipment( game, -1 );

			return null;
		}

		return equip;
	}

	public void ChangeCurrentEquipment( CommonDefine.Game game, int id )
	{
		if( !m_dictCurrentEquipment.ContainsKey( game ) )
		{
			m_dictCurrentEquipment.Add( game, id );
		}
		else
		{
			m_dictCurrentEquipment[ game ] = id;
		}
	}

	/// <summary>
	/// Unlike IsCurrentEquipment, this records -1 for a game not seen before and then returns it.
	/// </summary>
	public int GetCurrentEquipmentID( CommonDefine.Game game )
	{
		if( !m_dictCurrentEquipment.ContainsKey( game ) )
		{
			m_dictCurrentEquipment.Add( game, -1 );
		}

		return m_dictCurrentEquipment[ game ];
	}

	public bool IsCurrentEquipment( CommonDefine.Game game )
	{
		if( !m_dictCurrentEquipment.ContainsKey( game ) )
		{
			return false;
		}

		return !( -1 == m_dictCurrentEquipment[ game ] );
	}

	public void PlayGame( CommonDefine.Game game )
	{
		if( game == CommonDefine.Game.None )
		{
			return;
		}
		if( !m_dictCurrentEquipment.ContainsKey( game ) )
		{
			return;
		}

		// Snapshots the owned Equipment that matches the equipped ID. The result is null when that
		// ID is -1 or not owned, and durability is not checked here.
		m_currentGameEquipment			= GetEquipment( game, m_dictCurrentEquipment[ game ] );
	}

	public void PlayTestGame( int equipID, int level )
	{
		m_currentGameEquipment			= new Equipment( equipID, level );
	}

	public void PlayGuestGame()
	{
		m_currentGameEquipment			= null;
	}

	public Equipment GetCurrentGameEquipment()
	{
		return m_currentGameEquipment;
	}

	private Dictionary<int, Equipment> GetGameEquipments( CommonDefine.Game game )
	{
		if( !m_dictEquipment.ContainsKey( game ) )
		{
			m_dictEquipment.Add( game, new Dictionary<int, Equipment>() );
		}

		return m_dictEquipment[ game ];
	}

	public void AddPreventLevDownCount( int count )
	{
		m_iPreventLevDownCount		+= count;
	}

	public void AddAssistLevUpCount( int count )
	{
		m_iAssistLevUpCount			+= count;
	}

	public void SetPreventLevDownCount( int count )
	{
		m_iPreventLevDownCount		= count;
	}

	public void SetAssistLevUpCount( int count )
	{
		m_iAssistLevUpCount			= count;
	}

	public int PreventLevDownCount
	{
		get
		{
			return m_iPreventLevDownCount;
		}
	}

	public int AssistLevUpCount
	{
		get
		{
			return m_iAssistLevUpCount;
		}
	}
}
