// Stand-in for NGUI's UICamera: turns the engine stand-in's mouse and touch state into OnPress/OnClick/OnDrag/OnSelect/OnScroll messages to the widget collider under the pointer.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
		public GameObject current;
		public GameObject dragged;
		public bool dragStarted;
		public float pressTime;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static UICamera current;
	public static GameObject hoveredObject;
	public static Vector2 lastTouchPosition;
	public static List<UICamera> list = new List<UICamera>();
	static GameObject mSelected;
	static bool mWasDown;

	public bool useMouse = true;
	public bool useTouch = true;
	public float mouseDragThreshold = 4f;
	public float touchDragThreshold = 40f;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public static Camera currentCamera
	{
		get { return current != null ? current.cachedCamera : null; }
	}

	public static bool isDragging
	{
		get { return currentTouch.pressed != null && currentTouch.dragStarted; }
	}

	// True while the pointer is over a UI collider or a press that began on one is held.
	public static bool isOverUI
	{
		get { return currentTouch.pressed != null || Raycast(PointerPosition()) != null; }
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
				return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
				Notify(old, "OnSelect", false);
			if (value != null)
				Notify(value, "OnSelect", true);
		}
	}

	// Sends funcName (with obj, when not null) to the object's components, as NGUI's events do.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		if (obj == null)
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static Vector2 PointerPosition()
	{
		if (Input.touchCount > 0)
			return Input.GetTouch(0).position;
		Vector3 m = Input.mousePosition;
		return new Vector2(m.x, m.y);
	}

	// A screen point as a world point on the plane of the UI root (the first root when none is given).
	public static Vector3 ScreenToWorld(Vector2 screenPos, UIRoot root = null)
	{
		if (root == null)
			root = UIRoot.list.Find(r => r != null);
		if (root == null)
			return screenPos;
		float adj = root.pixelSizeAdjustment;
		Vector3 local = new Vector3((screenPos.x - Screen.width * 0.5f) * adj, (screenPos.y - Screen.height * 0.5f) * adj, 0f);
		return root.transform.TransformPoint(local);
	}

	// The top-most (by panel, then widget depth) enabled box collider under a UI root that contains the screen point.
	public static GameObject Raycast(Vector2 screenPos)
	{
		GameObject best = null;
		int bestPanel = int.MinValue;
		int bestDepth = int.MinValue;
		foreach (UIRoot root in UIRoot.list)
		{
			if (root == null)
				continue;
			Vector3 world = ScreenToWorld(screenPos, root);
			// Box colliders are tested by geometry on the root's plane. NGUI's UICamera casts a
			// physics ray from its camera instead, so other collider types and the event mask play
			// no part here.
			foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
			{
				if (!box.enabled)
					continue;
				Vector3 p = box.transform.InverseTransformPoint(world) - box.center;
				Vector3 s = box.size * 0.5f;
				if (Mathf.Abs(p.x) > s.x || Mathf.Abs(p.y) > s.y)
					continue;
				UIPanel panel = NGUITools.FindInParents<UIPanel>(box.gameObject);
				if (panel != null && !panel.IsVisible(world))
					continue;
				UIWidget w = box.GetComponent<UIWidget>();
				int depth = w != null ? w.depth : NGUITools.CalculateNextDepth(box.gameObject) - 1;
				int pd = panel != null ? panel.depth : 0;
				if (pd > bestPanel || (pd == bestPanel && depth >= bestDepth))
				{
					best = box.gameObject;
					bestPanel = pd;
					bestDepth = depth;
				}
			}
		}
		return best;
	}

	void OnEnable()
	{
		list.Add(this);
		if (current == null)
			current = this;
	}

	void OnDisable()
	{
		list.Remove(this);
		if (current == this)
			current = null;
	}

	// The first enabled UICamera reads the pointer: press, drag past the threshold, release (click when not dragged), wheel.
	void Update()
	{
		list.RemoveAll(c => c == null);
		UIRoot.list.RemoveAll(r => r == null);
		if (list.Count == 0 || list[0] != this)
			return;
		current = this;
		bool touch = useTouch && Input.touchCount > 0;
		if (!touch && !useMouse)
			return;
		Vector2 pos = PointerPosition();
		// Only the first touch or the left mouse button is read. NGUI's UICamera tracks each
		// finger and the right and middle buttons separately.
		bool down = touch ? Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled : Input.GetMouseButton(0);
		bool pressedNow = touch ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);
		bool releasedNow = touch ? !down : Input.GetMouseButtonUp(0);
		MouseOrTouch t = currentTouch;
		currentTouchID = touch ? Input.GetTouch(0).fingerId : -1;
		// hoveredObject changes but no OnHover is sent. NGUI's UICamera sends OnHover(false) and
		// OnHover(true) as the pointer moves between objects.
		hoveredObject = Raycast(pos);
		t.current = hoveredObject;
		t.lastPos = t.pos;
		t.pos = pos;
		lastTouchPosition = pos;
		if (pressedNow || (down && !mWasDown))
		{
			t.lastPos = pos;
			t.delta = t.totalDelta = Vector2.zero;
			t.dragStarted = false;
			t.pressed = t.dragged = hoveredObject;
			t.pressTime = Time.unscaledTime;
			selectedObject = hoveredObject;
			Notify(t.pressed, "OnPress", true);
		}
		else if (down && t.pressed != null)
		{
			t.delta = pos - t.lastPos;
			if (t.delta != Vector2.zero)
			{
				t.totalDelta += t.delta;
				if (!t.dragStarted && t.totalDelta.magnitude > (touch ? touchDragThreshold : mouseDragThreshold))
				{
					t.dragStarted = true;
					Notify(t.pressed, "OnDragStart", null);
				}
				if (t.dragStarted)
					Notify(t.pressed, "OnDrag", t.delta);
			}
		}
		// NGUI's UICamera also sends OnDrop to the object under the pointer after a drag, and
		// OnDoubleClick for a quick second click. Neither is sent here.
		if ((releasedNow || (!down && mWasDown)) && t.pressed != null)
		{
			GameObject go = t.pressed;
			Notify(go, "OnPress", false);
			if (t.dragStarted)
				Notify(go, "OnDragEnd", null);
			else if (hoveredObject == go)
				Notify(go, "OnClick", null);
			t.pressed = t.dragged = null;
			t.dragStarted = false;
		}
		mWasDown = down;
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel != 0f && hoveredObject != null)
			Notify(hoveredObject, "OnScroll", wheel);
	}
}
