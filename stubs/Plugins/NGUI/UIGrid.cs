// Stand-in for NGUI's UIGrid (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// Lays its active children out in cells, in the order of their names: across in rows of
/// maxPerLine (Horizontal) or down in columns (Vertical); maxPerLine 0 means one line.
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public OnReposition onReposition;

	void Start()
	{
		Reposition();
	}

	/// By name, A to Z.
	public void Reposition()
	{
		Place(Children().OrderBy(t => t.name, System.StringComparer.Ordinal));
	}

	/// By name, Z to A.
	public void ReverseReposition()
	{
		Place(Children().OrderByDescending(t => t.name, System.StringComparer.Ordinal));
	}

	/// By the number each name holds, smallest first; names that are not numbers go last.
	public void IntReposition()
	{
		Place(Children().OrderBy(t => NameNumber(t) == null).ThenBy(t => NameNumber(t)));
	}

	/// By the number each name holds, largest first; names that are not numbers go last.
	public void IntReverseReposition()
	{
		Place(Children().OrderBy(t => NameNumber(t) == null).ThenByDescending(t => NameNumber(t)));
	}

	List<Transform> Children()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf) list.Add(t);
		return list;
	}

	static long? NameNumber(Transform t)
	{
		long n;
		return long.TryParse(t.name, out n) ? n : (long?)null;
	}

	void Place(IEnumerable<Transform> ordered)
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in ordered)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null) onReposition();
	}
}
