/*
 * Tracks one pointer drag per frame in a singleton that is created on demand, and reports the
 * results through static properties. Update starts a drag on press, extends it while the press is
 * held and ends it on release. A drag is also split into a new segment when the pointer rests for
 * longer than minUpdateTime or turns more sharply than dragAngle. Positions are kept in a linked
 * list, and the current and final drag vectors are measured from its first point to its last.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragHelper : MonoBehaviour {
	static DragHelper m_instance = null;
	
	/// <summary>
	/// Instance 리턴
	/// </summary>
	static DragHelper Instance
	{
		get
		{
			// Falls back to FindObjectOfType and then to creating a host object, so the static
			// properties work even when the scene has no DragHelper.
			if(m_instance==null)
			{
				m_instance = GameObject.FindObjectOfType(typeof(DragHelper)) as DragHelper;
				if(m_instance == null) 
				{
					GameObject obj = new GameObject("_DragHelper");
					m_instance = obj.AddComponent<DragHelper>();
				}
			}
			return m_instance;
		}
	}

	void Awake()
	{
		// Awake overwrites any earlier instance, so the DragHelper that woke most recently is the
		// one the properties read.
		m_instance = this;
	}

	void Update()
	{
		// These flags are cleared first so that they stay true only for the frame in which a drag
		// starts or ends.
		m_isDragStarted = false;
		m_isDraged = false;
		if( m_isDrag == true )
		{
			if( InputHelper.IsPress == true )
			{
				UpdateDrag();
			}
			else
			{
				StopDrag();
			}
		}
		else
		{
			if( InputHelper.IsPressed == true )
			{
				StartDrag();
			}
		}
	}

	void StartDrag()
	{
		Vector3 vTouchPos = InputHelper.TouchPos;
		m_lDragPositions.Clear();
		AddDragPosition(vTouchPos);
		
		m_dragStartTime = TimeHelper.time;
		m_lastUpdateTime = TimeHelper.time;
		
		m_isDrag = true;
		m_isDragStarted = true;
	}
	
	void StopDrag()
	{
		m_isDrag = false;
		// With only one recorded point the final vector is zero.
		if (m_lDragPositions.Count > 1)
		{
			m_lastDragVector = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
		}
		else
		{
			m_lastDragVector = Vector3.zero;
		}
		// Measured in TimeHelper.time units from the start of the current segment, which a split
		// resets.
		m_lastDragTime = TimeHelper.time - m_dragStartTime;
		m_isDraged = true;

		m_currentDragVector = Vector3.zero;
	}
	
	void UpdateDrag()
	{
		Vector3 vTouchPos = InputHelper.TouchPos;
		
		// Steps shorter than minUpdateDistance (30) are not recorded. If no step has been recorded
		// for longer than minUpdateTime (0.1), the drag ends and restarts at the current position,
		// so a pause begins a fresh segment.
		if( Vector3.Distance( vTouchPos, m_lDragPositions.Last.Value ) < minUpdateDistance )
		{
			if( TimeHelper.DurationTime( m_lastUpdateTime ) > minUpdateTime )
			{
				StopDrag();
				StartDrag();
			}

			return;
		}

		// Two points are needed to know the previous direction; a turn wider than dragAngle, e.g.
		// 90 degrees against 45, ends the segment and starts a new one at the current touch.
		if (m_lDragPositions.Count > 1)
		{
			Vector3 vector1 = m_lDragPositions.Last.Value - 
				m_lDragPositions.Last.Previous.Value;
			Vector3 vector2 = vTouchPos - m_lDragPositions.Last.Value;
			
			float fAngle = Vector3.Angle( vector1, vector2 );
			
			if( dragAngle < fAngle )
			{
				StopDrag();
				StartDrag();
			}
		}

		// After a split the list already holds this position, so the duplicate check skips it and
		// the else branch below zeroes the current vector.
		AddDragPosition(vTouchPos);
		
		m_lastUpdateTime = TimeHelper.time;

		if (m_lDragPositions.Count > 1)
		{
			// The previous frame's vector is kept so that CurrentDragVector02 can report the
			// change since the last recorded step.
			m_beforeDragVector = m_currentDragVector;
			m_currentDragVector = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
			m_currentDragTime = TimeHelper.time - m_dragStartTime;
		}
		else
		{
			m_beforeDragVector = m_currentDragVector;
			m_currentDragVector = Vector3.zero;
			m_currentDragTime = 0f;
		}
	}
	
	void AddDragPosition( Vector3 position )
	{
		// Identical consecutive positions are stored only once.
		if( m_lDragPositions.Count > 0 && m_lDragPositions.Last.Value == position )
		{
			return;
		}
		
		m_lDragPositions.AddLast( position );
	}
	
	static public bool IsDraging {
		get	{ return Instance.m_isDrag; }
	}
	
	static public bool IsDragStarted {
		get	{ return Instance.m_isDragStarted; }
	}
	
	static public bool IsDraged {
		get	{ return Instance.m_isDraged; }
	}
	
	static public Vector3 LastDragVector {
		get	{ return Instance.m_lastDragVector; }
	}
	
	static public Vector3 LastDragVector01 {
		get	{
			Vector3 newDelta = LastDragVector;
			newDelta.x = newDelta.x / Screen.width;
			newDelta.y = newDelta.y / Screen.height;
			return newDelta;
		}
	}
	
	/// <summary>
	/// Unlike LastDragVector01, this reads the live position list, so during a drag it gives the
	/// current segment's vector, normalized to screen size.
	/// </summary>
	static public Vector3 lLastDragVector {
		get	{
			Vector3 newDelta = Instance.m_lDragPositions.Last.Value - Instance.m_lDragPositions.First.Value;
			newDelta.x = newDelta.x / Screen.width;
			newDelta.y = newDelta.y / Screen.height;
			return newDelta;
		}
	}
	
	/// <summary>
	/// Only x is divided by Screen.width; y and z stay in the input's own units.
	/// </summary>
	static public Vector3 CurrentDragVector01 {
		get	{
			Vector3 vector = Instance.m_currentDragVector;
			vector.x = vector.x / Screen.width;
			return vector;
		}
	}
	
	static public Vector3 CurrentDragVector02 {
		get	{
			Vector3 vector = Instance.m_currentDragVector - Instance.m_beforeDragVector ;
			vector.x = vector.x / Screen.width;
			return vector;
		}
	}
	
	static public float LastDragTime {
		get	{ return Instance.m_lastDragTime; }
	}
	
	static public Vector3 CurrentDragVector {
		get	{ return Instance.m_currentDragVector; }
	}
	
	static public float CurrentDragTime {
		get	{ return Instance.m_currentDragTime; }
	}

	/// <summary>
	/// Segment-splitting thresholds: the turn angle in degrees, the minimum step distance, and the
	/// longest time allowed without a recorded step.
	/// </summary>
	float dragAngle = 45f;
	float minUpdateDistance = 30;
	float minUpdateTime = 0.1f;

	bool	m_isDrag;
	float	m_dragStartTime;
	float	m_lastUpdateTime;

	bool	m_isDragStarted;
	bool	m_isDraged;
	
	Vector3	m_lastDragVector;
	float	m_lastDragTime;
	Vector3 m_currentDragVector;
	Vector3 m_beforeDragVector;
	float	m_currentDragTime;

	LinkedList<Vector3>	m_lDragPositions = new LinkedList<Vector3>();
}
