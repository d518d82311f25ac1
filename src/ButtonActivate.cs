/*
 * Activate switches the object off and Deactivate switches it on; IsActivate reports whether the
 * object itself is active.
 */
using UnityEngine;

public class ButtonActivate : MonoBehaviourObject
{	
	public void Activate()
	{
		SetActive(false);
	}
	
	public void Deactivate()
	{
		SetActive(true);
	}
	
	public bool IsActivate
	{	
		get	{ return _gameObject.activeSelf; }
	}
}
