/*
 * Sets the global Time.fixedDeltaTime to changeTime while this object exists, and restores the
 * earlier value when it is destroyed.
 */
using UnityEngine;

public class FixedUpdateDeltaTimeChangeObject : MonoBehaviour
{
	public float changeTime;
	
	float		m_fAwakeFixedUpdateDeltaTime;
	
	void Awake()
	{
		m_fAwakeFixedUpdateDeltaTime = Time.fixedDeltaTime;
		
		Time.fixedDeltaTime = changeTime;
	}
	
	void OnDestroy()
	{
		Time.fixedDeltaTime = m_fAwakeFixedUpdateDeltaTime;
	}
}
