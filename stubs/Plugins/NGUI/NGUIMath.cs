// Stand-in for NGUI's NGUIMath (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

public static class NGUIMath
{
	/// Keeps an index within 0 to max - 1.
	public static int ClampIndex(int val, int max)
	{
		return (val < 0) ? 0 : (val < max ? val : max - 1);
	}
}
