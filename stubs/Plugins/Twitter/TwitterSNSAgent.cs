// Stands in for the NeatPlug Twitter plug-in's TwitterSNSAgent: the object carrying the plug-in's events, and its keep-one-listener helper.
using System;
using UnityEngine;

public class TwitterSNSAgent : MonoBehaviour
{
	public static event Action OnMessagePosted;
	public static event Action<string> OnFailedToPostMessage;

	// Keeps the first object across scene loads and destroys later copies.
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, GameObject[] alsoKeep)
	{
		if (instanceFound)
		{
			Destroy(gameObject);
			return;
		}
		instanceFound = true;
		DontDestroyOnLoad(gameObject);
		if (alsoKeep != null)
		{
			foreach (GameObject go in alsoKeep)
				DontDestroyOnLoad(go);
		}
	}

	internal static void RaiseFailedToPostMessage(string error)
	{
		if (OnFailedToPostMessage != null)
			OnFailedToPostMessage(error);
	}
}
