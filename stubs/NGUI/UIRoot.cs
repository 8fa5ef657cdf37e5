// Stand-in for NGUI's UIRoot: the UI's virtual height from its manual size and fit flags, its scale, and Broadcast.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	// The screen's height in UI units.
	public int activeHeight
	{
		get
		{
			if (Screen.width <= 0 || Screen.height <= 0)
				return manualHeight;
			if (scalingStyle == Scaling.Flexible)
				return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
			float aspect = (float)Screen.width / Screen.height;
			float design = (float)manualWidth / manualHeight;
			if (fitWidth && (!fitHeight || aspect < design))
				return Mathf.RoundToInt(manualWidth / aspect);
			return manualHeight;
		}
	}

	// UI units a screen pixel.
	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	// Calls funcName on every active object under every root, as SendMessage does.
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
				root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
				root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The root is scaled so that its activeHeight units span 2 world units, as under NGUI's camera.
	public void UpdateScale()
	{
		float s = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (ls.x != s || ls.y != s || ls.z != s)
			transform.localScale = new Vector3(s, s, s);
	}

	void OnEnable()
	{
		if (!list.Contains(this))
			list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		UpdateScale();
	}

	void Update()
	{
		UpdateScale();
	}
}
