// Stand-in for NGUI's UIPanel and UIDrawCall: panels keep depth, alpha and clipping, and group their widgets into draw calls with render queues.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public UIPanel panel;
	public int renderQueue;
	public int depthStart;
	public int depthEnd;
	public Object baseMaterial;
	public List<UIWidget> widgets = new List<UIWidget>();
}

public class UIPanel : UIRect
{
	public static List<UIPanel> list = new List<UIPanel>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	public int startingRenderQueue = 3000;

	[System.NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	// The clip rectangle (centre x, y, width, height) in local space after scrolling; the whole screen when not clipping.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 s = NGUITools.UISize(gameObject);
				return new Vector4(0f, 0f, s.x, s.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f;
			float y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public Vector2 GetViewSize()
	{
		Vector4 cr = finalClipRegion;
		return new Vector2(cr.z, cr.w);
	}

	public bool IsVisible(Vector3 worldPos)
	{
		if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip)
			return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		Vector4 cr = finalClipRegion;
		return Mathf.Abs(p.x - cr.x) <= cr.z * 0.5f && Mathf.Abs(p.y - cr.y) <= cr.w * 0.5f;
	}

	public bool IsVisible(UIWidget w)
	{
		// This stub tests only the widget's centre point. NGUI's panel tests the widget's corner
		// rectangle against the clip region, so a widget that is partly inside can give a
		// different answer.
		Vector3[] c = w.worldCorners;
		return IsVisible((c[0] + c[2]) * 0.5f);
	}

	// How far the content [min, max] (local space) must move to sit inside the clip region.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 half = new Vector2(cr.z * 0.5f, cr.w * 0.5f);
		if (mClipping == UIDrawCall.Clipping.SoftClip)
			half -= mClipSoftness;
		Vector2 c = new Vector2(cr.x, cr.y);
		return NGUIMath.ConstrainRect(min, max, c - half, c + half);
	}

	public static UIPanel Find(Transform trans)
	{
		return NGUITools.FindInParents<UIPanel>(trans);
	}

	public void Refresh()
	{
		UpdateAll();
	}

	/// <summary>
	/// This does nothing in this stub. NGUI's panel marks its draw calls dirty here so they are
	/// rebuilt.
	/// </summary>
	public void SetDirty()
	{
	}

	void OnEnable()
	{
		if (!list.Contains(this))
			list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
		drawCalls.Clear();
	}

	void LateUpdate()
	{
		StaticUpdate();
	}

	// Sorts the panels by depth and gives each run of widgets that draw with the same material a draw call;
	// render queues count up from 3000 across the panels.
	public static void UpdateAll()
	{
		list.RemoveAll(p => p == null);
		list.Sort((a, b) => a.mDepth != b.mDepth ? a.mDepth.CompareTo(b.mDepth) : a.mSortingOrder.CompareTo(b.mSortingOrder));
		int rq = 3000;
		foreach (UIPanel p in list)
		{
			p.startingRenderQueue = rq;
			p.drawCalls.Clear();
			List<UIWidget> ws = new List<UIWidget>();
			foreach (UIWidget w in p.GetComponentsInChildren<UIWidget>())
			{
				if (w.enabled && w.panel == p)
					ws.Add(w);
			}
			ws.Sort((a, b) => a.depth.CompareTo(b.depth));
			UIDrawCall dc = null;
			foreach (UIWidget w in ws)
			{
				if (dc == null || dc.baseMaterial != w.drawKey)
				{
					dc = new UIDrawCall { panel = p, renderQueue = rq++, depthStart = w.depth, baseMaterial = w.drawKey };
					p.drawCalls.Add(dc);
				}
				dc.depthEnd = w.depth;
				dc.widgets.Add(w);
			}
		}
	}
}
