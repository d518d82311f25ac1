// Stands in for the Simple Waypoint System's hoMove: moves its transform along a PathManager's waypoints at a speed (units a second) over the engine's frames.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public PathManager pathContainer;
	public bool moveToPath = false;
	public float speed = 5f;

	int m_currentPoint = -1;
	bool m_paused = false;

	// Starts the given path: from the current position to its first waypoint when moveToPath is set, otherwise from the first waypoint.
	public void SetPath(PathManager newPath)
	{
		pathContainer = newPath;
		m_paused = false;
		m_currentPoint = -1;
		if (pathContainer == null || pathContainer.waypoints == null || pathContainer.waypoints.Length == 0)
			return;

		if (moveToPath)
		{
			m_currentPoint = 0;
		}
		else
		{
			transform.position = pathContainer.waypoints[0].position;
			m_currentPoint = pathContainer.waypoints.Length > 1 ? 1 : -1;
		}
	}

	public void Pause()
	{
		m_paused = true;
	}

	public void Resume()
	{
		m_paused = false;
	}

	void Update()
	{
		if (m_paused || m_currentPoint < 0 || pathContainer == null)
			return;

		float distance = speed * Time.deltaTime;
		Transform[] points = pathContainer.waypoints;
		while (m_currentPoint < points.Length)
		{
			Vector3 target = points[m_currentPoint].position;
			float remaining = Vector3.Distance(transform.position, target);
			if (remaining > distance)
			{
				transform.position = Vector3.MoveTowards(transform.position, target, distance);
				return;
			}
			transform.position = target;
			distance -= remaining;
			m_currentPoint++;
		}
		// End of the path.
		m_currentPoint = -1;
	}
}
