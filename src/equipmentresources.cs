/*
 * Caches objects loaded from per-equipment asset bundle files in the persistent data folder.
 * GetAssetObject looks up an asset ID and asset name in a two-level cache. On a miss it opens the
 * bundle file, loads the named asset if present, caches the result and unloads the bundle while
 * keeping the loaded object. The string constants name assets inside a bundle; GetImageTexture
 * uses image_resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class EquipmentResources : MonoBehaviour
{
	public const string image_resource				= "image";
	public const string ball_resource				= "ball";
	public const string fever_resource				= "fever";
	public const string touch_resource				= "touch";
	public const string fevertouch_resource			= "fevertouch";
	public const string fly_resource				= "fly";
	public const string feverfly_resource			= "feverfly";
	public const string touchaudio_resource			= "touchaudio";
	public const string fevertouchaudio_resource	= "fevertouchaudio";
	public const string flyaudio_resource			= "flyaudio";
	public const string feverflyaudio_resource		= "feverflyaudio";
	public const string collisionaudio_resource		= "collisionaudio";
	public const string gun_resource				= "gun";
	public const string dart_resource				= "dart";
	public const string equip_resource				= "equip";
	public const string bat_resource				= "bat";
	public const string strikezone_resource			= "strikezone";
	public const string gloves_resources			= "gloves";
	public const string golfclub_resources			= "golfclub";
	public const string tennis_resources			= "tennisracket";
	public const string arrow_resources				= "arrow";
	public const string hurdle_resource				= "hurdle";
	public const string figure_resource				= "figure";
	public const string bobsleigh_resource			= "bobsleigh";

	private	static EquipmentResources							m_instance;

	private	Dictionary<int,Dictionary<string,UnityEngine.Object>>			m_dictResources				= new Dictionary<int, Dictionary<string, UnityEngine.Object>>();


	public EquipmentResources()
	{
	}

	/// <summary>
	/// Reuses an EquipmentResources already in the scene; otherwise adds one to a new GameObject
	/// named _EquipmentResources.
	/// </summary>
	public static EquipmentResources Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = FindObjectOfType(typeof(EquipmentResources)) as EquipmentResources;
				if( m_instance == null )
				{
					GameObject					obj				= new GameObject("_EquipmentResources");
					m_instance									= obj.AddComponent<EquipmentResources>();
				}
			}
			return m_instance;
		}
	}

	void OnDestroy()
	{
		foreach( Dictionary<string,UnityEngine.Object> dict in m_dictResources.Values )
		{
			dict.Clear();
		}
		m_dictResources.Clear();
	}

	public Texture2D GetImageTexture( int assetID )
	{
		// The explicit cast throws InvalidCastException if the cached asset is not a Texture2D.
		return (Texture2D)GetAssetObject( assetID, image_resource );
	}

	public object GetAssetObject( int assetID, string asset )
	{
		Dictionary<string,UnityEngine.Object>					dictObject			= GetResources( assetID );
		if( dictObject.ContainsKey( asset ) )
		{
			return dictObject[asset];
		}

		AssetBundle									bundle				= AssetBundle.LoadFromFile( GetAssetFullPath( assetID ) );

		// A bundle that fails to open is not cached, so the next call tries the file again.
		if( null == bundle )
		{
			Debug.Log(string.Format("assetBundle is null. ({0})", GetAssetFullPath(assetID)));
			return null;
		}

		UnityEngine.Object									obj					= null;
		if( bundle.Contains( asset ) )
		{
			obj												= bundle.LoadAsset( asset );
		}
		// Null is cached too when the bundle lacks the asset, so later calls return null without
		// reopening the file.
		dictObject.Add( asset, obj );
		// Unload(false) frees the bundle but keeps objects already loaded from it, so the cached
		// object stays usable.
		bundle.Unload(false);
		
		return obj;
	}

	private Dictionary<string,UnityEngine.Object> GetResources( int assetID )
	{
		if( !m_dictResources.ContainsKey( assetID ) )
		{
			m_dictResources.Add( assetID, new Dictionary<string, UnityEngine.Object>() );
		}

		return m_dictResources[assetID];
	}

	public string GetAssetFullPath( int assetID )
	{
		return Path.Combine(Application.persistentDataPath, GetAssetFileName(assetID) );
	}

	public string GetDefaultAssetFullPath( CommonDefine.Game game )
	{
		return Path.Combine(Application.persistentDataPath, GetDefaultAssetFileName(game) );
	}

	/// <summary>
	/// Example: asset ID 12 gives equip12.ab.
	/// </summary>
	public static string GetAssetFileName( int assetID )
	{
		return equip_resource + assetID + ".ab";
	}

	public static string GetDefaultAssetFileName( CommonDefine.Game game )
	{
		// Uses the enum member name, so a member named Golf would give equipGolf.ab.
		return equip_resource + game.ToString() + ".ab";
	}
}
