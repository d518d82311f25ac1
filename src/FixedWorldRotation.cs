using UnityEngine;

/// <summary>
/// Keeps the world rotation this object had on Awake regardless of parent rotation.
/// </summary>
public class FixedWorldRotation : MonoBehaviour
{
	private Transform	m_transform;
	private Quaternion	m_fixedWorldRotation;
	
	// Use this for initialization
	void Awake ()
	{
		m_transform = transform;
		m_fixedWorldRotation = m_transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_transform.rotation = m_fixedWorldRotation;
	}
}
