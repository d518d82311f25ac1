// Stands in for the Simple Waypoint System's WaypointManager: the registry of the scene's paths by name.
using System.Collections.Generic;
using UnityEngine;

public class WaypointManager : MonoBehaviour
{
	public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();

	public static void AddPath(PathManager path)
	{
		if (Paths.ContainsKey(path.name))
		{
			Debug.LogWarning("WaypointManager: a path named " + path.name + " is already registered.");
			return;
		}
		Paths.Add(path.name, path);
	}
}
