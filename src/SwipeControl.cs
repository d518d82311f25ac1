/*
 * Logs collider names on trigger entry and on clicks while they remain.
 */
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
	public SwipeControl()
	{
	}

	void OnTriggerEnter(Collider col)
	{
		Debug.Log(col.name);

	}


	void OnTriggerStay(Collider col)
	{
		if (Input.GetMouseButtonDown(0))
		{
			Debug.Log(col.name);
		}
	}
}
