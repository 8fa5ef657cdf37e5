// Stand-in for NGUI's UIAnchor: places the object at a side of its container widget or panel (or of the screen) plus offsets, once or every frame.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	static readonly Vector2[] sSides =
	{
		new Vector2(0f, 0f), new Vector2(0f, 0.5f), new Vector2(0f, 1f), new Vector2(0.5f, 1f), new Vector2(1f, 1f),
		new Vector2(1f, 0.5f), new Vector2(1f, 0f), new Vector2(0.5f, 0f), new Vector2(0.5f, 0.5f),
	};

	// relativeOffset is a share of the container's (or screen's) size; pixelOffset is in its units (screen pixels for the screen).
	void Update()
	{
		Vector2 f = sSides[(int)side] + relativeOffset;
		UIRect rect = container != null ? container.GetComponent<UIRect>() : null;
		Vector3 world;
		if (rect != null)
		{
			Vector3[] c = rect.localCorners;
			Vector3 p = new Vector3(Mathf.Lerp(c[0].x, c[2].x, f.x) + pixelOffset.x, Mathf.Lerp(c[0].y, c[2].y, f.y) + pixelOffset.y, 0f);
			world = rect.transform.TransformPoint(p);
		}
		else
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			if (root == null)
				return;
			world = UICamera.ScreenToWorld(new Vector2(Screen.width * f.x + pixelOffset.x, Screen.height * f.y + pixelOffset.y), root);
		}
		Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
		local.z = transform.localPosition.z;
		if (transform.localPosition != local)
			transform.localPosition = local;
		if (runOnlyOnce && Application.isPlaying)
			enabled = false;
	}
}
