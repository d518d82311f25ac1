// Stands in for the Simple Waypoint System's PathManager: a path of waypoint transforms, registered with WaypointManager by its object's name.
using UnityEngine;

public class PathManager : MonoBehaviour
{
	public Transform[] waypoints;

	void Awake()
	{
		WaypointManager.AddPath(this);
	}

	void OnDestroy()
	{
		PathManager registered;
		if (WaypointManager.Paths.TryGetValue(name, out registered) && registered == this)
			WaypointManager.Paths.Remove(name);
	}
}
