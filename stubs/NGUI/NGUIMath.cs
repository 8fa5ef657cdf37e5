// Stand-in for NGUI's NGUIMath and NGUITools: pivots, widget bounds, spring steps and hierarchy helpers.
using UnityEngine;

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		int i = (int)pv;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}

	public static float Lerp(float from, float to, float factor)
	{
		return from * (1f - factor) + to * factor;
	}

	public static int ClampIndex(int val, int max)
	{
		return val < 0 ? 0 : (val < max ? val : max - 1);
	}

	public static int RepeatIndex(int val, int max)
	{
		if (max < 1)
			return 0;
		val %= max;
		return val < 0 ? val + max : val;
	}

	// The share of the remaining distance a spring of this strength covers in deltaTime.
	public static float SpringLerp(float strength, float deltaTime)
	{
		return 1f - Mathf.Exp(-strength * deltaTime);
	}

	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return from + (to - from) * SpringLerp(strength, deltaTime);
	}

	// A screen point in relativeTo's local space (through the UI root above it).
	public static Vector3 ScreenToPixels(Vector2 pos, Transform relativeTo)
	{
		return relativeTo.InverseTransformPoint(UICamera.ScreenToWorld(pos, NGUITools.FindInParents<UIRoot>(relativeTo)));
	}

	public static Vector3 ScreenToParentPixels(Vector2 pos, Transform relativeTo)
	{
		return relativeTo.parent != null ? ScreenToPixels(pos, relativeTo.parent) : (Vector3)pos;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	// Bounds of the enabled widgets under content, in relativeTo's local space (world space when relativeTo is null).
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null)
			return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled)
				continue;
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(corner) : corner;
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
				any = true;
			}
		}
		return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(null, trans);
	}

	// The offset that moves the rect [minRect, maxRect] into the area: content larger than the area leaves no gap at
	// either edge; smaller content keeps its left and top edges on the area's.
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		if (maxRect.x - minRect.x > maxArea.x - minArea.x)
			offset.x = minRect.x > minArea.x ? minArea.x - minRect.x : (maxRect.x < maxArea.x ? maxArea.x - maxRect.x : 0f);
		else
			offset.x = minArea.x - minRect.x;
		if (maxRect.y - minRect.y > maxArea.y - minArea.y)
			offset.y = maxRect.y < maxArea.y ? maxArea.y - maxRect.y : (minRect.y > minArea.y ? minArea.y - minRect.y : 0f);
		else
			offset.y = maxArea.y - maxRect.y;
		return offset;
	}
}

public static class NGUITools
{
	public static Vector2 screenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	public static GameObject AddChild(GameObject parent)
	{
		return AddChild(parent, null);
	}

	// A new empty child, or a copy of prefab, placed at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		SetActive(go, state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; ++i)
			SetLayer(go.transform.GetChild(i).gameObject, layer);
	}

	public static GameObject GetRoot(GameObject go)
	{
		return go != null ? go.transform.root.gameObject : null;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		if (obj is GameObject go)
			go.transform.SetParent(null);
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
			Object.DestroyImmediate(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
			Destroy(t.GetChild(0).gameObject);
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	// Sizes the object's box collider to its widget.
	public static void UpdateWidgetCollider(GameObject go)
	{
		BoxCollider box = go != null ? go.GetComponent<BoxCollider>() : null;
		UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
		if (box == null || w == null)
			return;
		Vector3[] c = w.localCorners;
		box.center = (c[0] + c[2]) * 0.5f;
		box.size = new Vector3(w.width, w.height, 0f);
	}

	// Screen size in the UI units of the UIRoot above go (or of the first root).
	internal static Vector2 UISize(GameObject go)
	{
		UIRoot root = go != null ? FindInParents<UIRoot>(go) : null;
		if (root == null)
			root = UIRoot.list.Find(r => r != null);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adj, Screen.height * adj);
	}
}
