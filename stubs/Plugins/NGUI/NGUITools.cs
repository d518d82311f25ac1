// Stand-in for NGUI's NGUITools (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

public static class NGUITools
{
	/// A random whole number from min to max, both included.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// The first T on the object or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
