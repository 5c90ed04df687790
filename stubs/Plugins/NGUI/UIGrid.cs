// Stand-in of the NGUI UI toolkit: UIGrid, lays its children out in cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition puts the active children, in name order (ordinal), one cell apart: horizontal
/// x = i * cellWidth, y = 0; vertical x = 0, y = -i * cellHeight. Each child keeps its z.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t != null && t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * i, 0f, z)
				: new Vector3(0f, -cellHeight * i, z);
		}
	}
}
