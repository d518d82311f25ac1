/*
 * Keeps this object at a fixed world-position offset from followObject, and optionally at a fixed
 * local-scale offset, both captured once when Start first runs.
 */
using UnityEngine;

public class FollowObject : MonoBehaviourObject
{
	bool	m_isStart;
	
	public Transform	followObject;
	Vector3				startVertor;
	
	Vector3				startScaleVector;
	
	public bool			isScaleCheck = true;
	
	public void Start()
	{
		if( m_isStart == true ) return;
		
		if( null != followObject )
		{
			startVertor = _position - followObject.position;
			if( true == isScaleCheck )
			{
				startScaleVector = _transform.localScale - followObject.localScale;
			}
		}
		
		m_isStart = true;
	}
	
	void LateUpdate ()
	{
		// The guard in Start makes the offsets get captured only once, whether Start is called by
		// Unity, by other code, or from here.
		if( false == m_isStart ) Start();
		
		if( null != followObject )
		{
			_position = startVertor + followObject.position;
			if( true == isScaleCheck )
			{
				// The scale offset is added, not multiplied: an offset of 1 with a target scale of
				// 3 gives 4.
				_transform.localScale = startScaleVector + followObject.localScale;
			}
		}
	}
}
