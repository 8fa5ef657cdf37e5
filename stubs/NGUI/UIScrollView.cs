// Stand-in for NGUI's UIScrollView (with the project's one-argument drag events, GetmMomentum and GetmScroll), UIDragScrollView, SpringPanel and UICenterOnChild.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragNotification(object scrollView);

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	/// <summary>
	/// This stub never reads disableDragIfFits, so content that already fits can still be dragged.
	/// NGUI's scroll view refuses the drag in that case.
	/// </summary>
	public bool disableDragIfFits = false;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public float dampenStrength = 9f;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public Vector2 relativePositionOnReset = Vector2.zero;
	[System.NonSerialized] public UICenterOnChild centerOnChild;
	[System.NonSerialized] public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;

	[System.NonSerialized] protected Vector3 mMomentum = Vector3.zero;
	[System.NonSerialized] protected float mScroll = 0f;
	[System.NonSerialized] protected bool mPressed = false;
	[System.NonSerialized] protected bool mDragStarted = false;
	[System.NonSerialized] protected bool mMoving = false;
	[System.NonSerialized] Bounds mBounds;
	[System.NonSerialized] int mBoundsFrame = -1;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public Vector3 GetmMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	public float GetmScroll
	{
		get { return mScroll; }
		set { mScroll = value; }
	}

	public Vector3 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	public bool isDragging
	{
		get { return mPressed && mDragStarted; }
	}

	// The widgets' bounds in the scroll view's local space (recomputed each frame or after InvalidateBounds).
	public Bounds bounds
	{
		get
		{
			if (mBoundsFrame != Time.frameCount)
			{
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
				mBoundsFrame = Time.frameCount;
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	public void InvalidateBounds()
	{
		mBoundsFrame = -1;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
			sp.enabled = false;
	}

	// Moves the content; the panel's clip offset moves back so the clipped area stays where it is on screen.
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		mMoving = true;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}

	// Brings the content back inside the clip region: by a spring, or at once when instant or without a spring effect.
	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null)
			return false;
		Bounds b = bounds;
		Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal || !canMoveHorizontally)
			constraint.x = 0f;
		if (!vertical || !canMoveVertically)
			constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f)
			return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			SpringPanel.Begin(p.gameObject, transform.localPosition + constraint, 13f);
		else
		{
			MoveRelative(constraint);
			mMomentum = Vector3.zero;
			mScroll = 0f;
		}
		return true;
	}

	// Scrolls so that (x, y) (0..1, from the top-left) of the content is at the clip region.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null)
			return;
		DisableSpring();
		Bounds b = bounds;
		Vector4 cr = p.finalClipRegion;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float cx = Mathf.Lerp(b.min.x + hx, Mathf.Max(b.min.x + hx, b.max.x - hx), x);
		float cy = Mathf.Lerp(b.max.y - hy, Mathf.Min(b.max.y - hy, b.min.y + hy), y);
		Vector3 move = new Vector3(canMoveHorizontally ? cr.x - cx : 0f, canMoveVertically ? cr.y - cy : 0f, 0f);
		if (move != Vector3.zero)
			MoveRelative(move);
	}

	public void ResetPosition()
	{
		InvalidateBounds();
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
	}

	public void UpdatePosition()
	{
		InvalidateBounds();
	}

	/// <summary>
	/// This does nothing here, and SetDragAmount ignores its updateScrollbars argument. This stub
	/// has no scroll bar fields at all, while NGUI's scroll view moves its attached scroll bars to
	/// match the content.
	/// </summary>
	public void UpdateScrollbars()
	{
	}

	// A press on the content (through UIDragScrollView) starts or ends a drag.
	public void Press(bool pressed)
	{
		if (!enabled)
			return;
		if (pressed)
		{
			mMomentum = Vector3.zero;
			mScroll = 0f;
			DisableSpring();
			mPressed = true;
			mDragStarted = false;
			return;
		}
		if (!mPressed)
			return;
		mPressed = false;
		if (centerOnChild != null)
			centerOnChild.Recenter();
		else if (restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None)
			RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
		if (mDragStarted && onDragFinished != null)
			onDragFinished(this);
	}

	// Moves the content by this frame's pointer movement (UICamera.currentTouch) along the allowed axes.
	public void Drag()
	{
		if (!enabled || !mPressed)
			return;
		UICamera.MouseOrTouch t = UICamera.currentTouch;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		Transform space = transform.parent;
		Vector3 a = UICamera.ScreenToWorld(t.pos - t.delta, root);
		Vector3 b = UICamera.ScreenToWorld(t.pos, root);
		Vector3 offset = space != null ? space.InverseTransformPoint(b) - space.InverseTransformPoint(a) : b - a;
		if (movement == Movement.Horizontal)
			offset.y = 0f;
		else if (movement == Movement.Vertical)
			offset.x = 0f;
		else if (movement == Movement.Custom)
			offset = new Vector3(offset.x * customMovement.x, offset.y * customMovement.y, 0f);
		offset.z = 0f;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null)
				onDragStarted(this);
		}
		if (dragEffect != DragEffect.None)
			mMomentum = Vector3.Lerp(mMomentum, offset * (momentumAmount * 0.1f), 0.5f);
		MoveRelative(offset);
		if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring && panel.clipping != UIDrawCall.Clipping.None)
			RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}

	public void Scroll(float delta)
	{
		if (enabled && scrollWheelFactor != 0f)
		{
			DisableSpring();
			mScroll += delta * scrollWheelFactor;
		}
	}

	// After release the content coasts on its momentum (calling onMomentumMove) and then, once no spring runs, onStoppedMoving.
	void LateUpdate()
	{
		if (mPressed)
			return;
		float dt = Time.deltaTime;
		if (mScroll != 0f)
		{
			Vector3 axis = canMoveVertically ? new Vector3(0f, -1f, 0f) : new Vector3(1f, 0f, 0f);
			mMomentum += axis * (mScroll * 50f);
			mScroll = 0f;
		}
		if (mMomentum.magnitude > 0.0001f)
		{
			float k = Mathf.Exp(-dampenStrength * dt);
			Vector3 step = mMomentum * (1f - k);
			mMomentum *= k;
			if (mMomentum.magnitude <= 0.0001f)
				mMomentum = Vector3.zero;
			MoveRelative(step);
			if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring && centerOnChild == null)
				RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			if (onMomentumMove != null)
				onMomentumMove(this);
			return;
		}
		mMomentum = Vector3.zero;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null && sp.enabled)
			return;
		if (mMoving)
		{
			mMoving = false;
			if (onStoppedMoving != null)
				onStoppedMoving(this);
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	protected void OnPress(bool pressed)
	{
		if (scrollView != null && enabled)
			scrollView.Press(pressed);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled)
			scrollView.Drag();
	}

	protected void OnScroll(float delta)
	{
		if (scrollView != null && enabled)
			scrollView.Scroll(delta);
	}
}

// Moves a panel (and its scroll view's clip offset) toward a target position, easing out, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
			after = target;
		UIScrollView sv = GetComponent<UIScrollView>();
		Vector3 offset = after - before;
		if (sv != null)
			sv.MoveRelative(offset);
		else
		{
			transform.localPosition = after;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null)
				p.clipOffset -= new Vector2(offset.x, offset.y);
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				try
				{
					onFinished();
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

// Springs its scroll view so the child of this object nearest the panel's centre sits at the centre, when a drag ends.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	[System.NonSerialized] public SpringPanel.OnFinished onFinished;
	[System.NonSerialized] public OnCenterCallback onCenter;
	[System.NonSerialized] GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	UIScrollView scrollView
	{
		get { return NGUITools.FindInParents<UIScrollView>(gameObject); }
	}

	void OnEnable()
	{
		UIScrollView sv = scrollView;
		if (sv != null)
			sv.centerOnChild = this;
	}

	void OnDisable()
	{
		UIScrollView sv = scrollView;
		if (sv != null && sv.centerOnChild == this)
			sv.centerOnChild = null;
	}

	void Start()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null || sv.panel == null)
			return;
		// This stub picks the child nearest the clip centre as it is now. NGUI's UICenterOnChild
		// shifts that picking point by the scroll view's current momentum, so after a flick the
		// real class can settle on a child further along.
		Transform panelT = sv.panel.transform;
		Vector4 cr = sv.panel.finalClipRegion;
		Vector3 center = new Vector3(cr.x, cr.y, 0f);
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy)
				continue;
			float d = (panelT.InverseTransformPoint(t.position) - center).sqrMagnitude;
			if (d < bestDist)
			{
				bestDist = d;
				best = t;
			}
		}
		if (best != null)
			CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv == null || sv.panel == null || target == null)
			return;
		Transform panelT = sv.panel.transform;
		Vector4 cr = sv.panel.finalClipRegion;
		Vector3 offset = panelT.InverseTransformPoint(target.position) - new Vector3(cr.x, cr.y, 0f);
		if (!sv.canMoveHorizontally)
			offset.x = 0f;
		if (!sv.canMoveVertically)
			offset.y = 0f;
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		SpringPanel.Begin(sv.panel.gameObject, panelT.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null)
			onCenter(mCenteredObject);
	}
}
