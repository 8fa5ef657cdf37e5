// Stand-in for NGUI's UITable (and the project's UITableSimple): lays children out in columns and rows sized by each child's widget bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public enum Direction
	{
		Down,
		Up,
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

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	public Vector2 padding = Vector2.zero;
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
		return UIGrid.ChildList(transform, hideInactive, cmp);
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

	// Each column is as wide as its widest child and each row as tall as its tallest, plus padding on every side;
	// a child's widgets start at its cell's top-left (bottom-left going Up). Then the pivot point moves to the origin.
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] b = new Bounds[list.Count];
		float[] colW = new float[cols];
		float[] rowH = new float[Mathf.Max(1, rows)];
		for (int i = 0; i < list.Count; ++i)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			Vector3 s = Vector3.Scale(b[i].size, list[i].localScale);
			colW[i % cols] = Mathf.Max(colW[i % cols], s.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], s.y);
		}
		float sign = direction == Direction.Down ? -1f : 1f;
		float totalW = 0f;
		float totalH = 0f;
		foreach (float w in colW)
			totalW += w + padding.x * 2f;
		foreach (float h in rowH)
			totalH += h + padding.y * 2f;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx = Mathf.Lerp(0f, totalW, po.x);
		float fy = direction == Direction.Down ? Mathf.Lerp(-totalH, 0f, po.y) : Mathf.Lerp(0f, totalH, po.y);
		for (int i = 0; i < list.Count; ++i)
		{
			int c = i % cols;
			int r = i / cols;
			float x = padding.x;
			for (int k = 0; k < c; ++k)
				x += colW[k] + padding.x * 2f;
			float y = padding.y;
			for (int k = 0; k < r; ++k)
				y += rowH[k] + padding.y * 2f;
			Vector3 ls = list[i].localScale;
			float edge = direction == Direction.Down ? b[i].max.y : b[i].min.y;
			list[i].localPosition = new Vector3(x - b[i].min.x * ls.x - fx, sign * y - edge * ls.y - fy, list[i].localPosition.z);
		}
		if (onReposition != null)
			onReposition();
	}
}

// The project's lighter UITable; the first commit shows only its name (in the Lua binder list), so it lays out as UITable does.
public class UITableSimple : UITable
{
}
