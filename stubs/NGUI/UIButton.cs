// Stand-in for NGUI's UIButtonColor and UIButton: state colours and sprites on the tween target, enabling through the collider, onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	[System.NonSerialized] protected State mState = State.Normal;
	[System.NonSerialized] protected bool mInitDone = false;
	[System.NonSerialized] protected Color mDefaultColor = Color.white;
	[System.NonSerialized] protected UIWidget mWidget;

	// The colour of the Normal state; the widget's own colour until set.
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set
		{
			Init();
			mDefaultColor = value;
			UpdateColor(true);
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected void Init()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
			mDefaultColor = mWidget.color;
		OnInit();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void Awake()
	{
		Init();
	}

	protected virtual void OnEnable()
	{
		Init();
		SetState(isEnabled ? State.Normal : State.Disabled, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled)
			SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
			SetState(isPressed ? State.Pressed : (UICamera.hoveredObject == gameObject ? State.Hover : State.Normal), false);
	}

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		UpdateColor(instant);
	}

	public void UpdateColor(bool instant)
	{
		// The colour is set at once, whatever instant and duration say. NGUI's UIButtonColor
		// starts a TweenColor on the tween target over duration unless instant is true.
		if (mWidget == null)
			return;
		switch (mState)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public bool dragHighlight = false;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;
	[System.NonSerialized] UISprite mSprite;

	// Enabled while the component and its collider (if any) are.
	public override bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			// A button with no collider counts as enabled here. NGUI's UIButton returns false in
			// that case, and it also accepts an enabled Collider2D.
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			if (isEnabled == value)
				return;
			Collider c = GetComponent<Collider>();
			if (c != null)
				c.enabled = value;
			else
				enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set
		{
			Init();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal)
				mSprite.spriteName = value;
		}
	}

	protected override void OnInit()
	{
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite))
			mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite == null)
			return;
		string name = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : null;
		if (string.IsNullOrEmpty(name))
			name = mNormalSprite;
		if (!string.IsNullOrEmpty(name))
			mSprite.spriteName = name;
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}
