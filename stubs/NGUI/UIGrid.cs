// Stand-in for NGUI's UIGrid: lays its (active) children out in cells of a fixed size, rows or columns, sorted and placed by the pivot.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// Neither animateSmoothly nor keepWithinPanel is read in this stub, so children jump straight
	/// to their cells. NGUI's UIGrid springs children into place when animateSmoothly is set, and
	/// keeps them inside the panel when keepWithinPanel is set.
	/// </summary>
	public bool animateSmoothly = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	[System.NonSerialized] public OnReposition onReposition;
	[System.NonSerialized] public System.Comparison<Transform> onCustomSort;

	[System.NonSerialized] protected bool mReposition = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	// The children that take part, in layout order.
	public List<Transform> GetChildList()
	{
		System.Comparison<Transform> cmp = null;
		switch (sorting)
		{
			case Sorting.Alphabetic: cmp = (a, b) => string.CompareOrdinal(a.name, b.name); break;
			case Sorting.Horizontal: cmp = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x); break;
			case Sorting.Vertical: cmp = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y); break;
			case Sorting.Custom: cmp = onCustomSort; break;
		}
		return ChildList(transform, hideInactive, cmp);
	}

	// The (active) children of parent, stably sorted by cmp when there is one (UIGrid and UITable).
	internal static List<Transform> ChildList(Transform parent, bool hideInactive, System.Comparison<Transform> cmp)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
				continue;
			int at = list.Count;
			while (cmp != null && at > 0 && cmp(list[at - 1], t) > 0)
				--at;
			list.Insert(at, t);
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform trans)
	{
		return GetChildList().IndexOf(trans);
	}

	public void AddChild(Transform trans)
	{
		if (trans != null)
		{
			trans.SetParent(transform, false);
			Reposition();
		}
	}

	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform)
			return false;
		t.SetParent(null);
		Reposition();
		return true;
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition)
			Reposition();
	}

	// Puts child n at column n % maxPerLine, row n / maxPerLine (swapped for Vertical), then shifts the block so its pivot
	// point is at the grid's origin.
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		if (arrangement == Arrangement.CellSnap)
		{
			foreach (Transform t in list)
			{
				Vector3 p = t.localPosition;
				if (cellWidth > 0f)
					p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0f)
					p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
				t.localPosition = p;
			}
		}
		else
		{
			Vector2 min = Vector2.zero;
			Vector2 max = Vector2.zero;
			Vector3[] pos = new Vector3[list.Count];
			for (int i = 0; i < list.Count; ++i)
			{
				int a = maxPerLine > 0 ? i % maxPerLine : i;
				int b = maxPerLine > 0 ? i / maxPerLine : 0;
				float x = arrangement == Arrangement.Horizontal ? a * cellWidth : b * cellWidth;
				float y = arrangement == Arrangement.Horizontal ? -b * cellHeight : -a * cellHeight;
				pos[i] = new Vector3(x, y, list[i].localPosition.z);
				min = Vector2.Min(min, pos[i]);
				max = Vector2.Max(max, pos[i]);
			}
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float fx = Mathf.Lerp(min.x, max.x, po.x);
			float fy = Mathf.Lerp(min.y, max.y, po.y);
			for (int i = 0; i < list.Count; ++i)
				list[i].localPosition = new Vector3(pos[i].x - fx, pos[i].y - fy, pos[i].z);
		}
		if (onReposition != null)
			onReposition();
	}
}
