// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value shown by the foreground's fill and the thumb's place; the slider takes it from presses and drags.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public static UIProgressBar current;

	public Transform thumb;
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v)
				return;
			mValue = v;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	public float alpha
	{
		get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
		set
		{
			if (foregroundWidget != null)
				foregroundWidget.alpha = value;
			if (backgroundWidget != null)
				backgroundWidget.alpha = value;
		}
	}

	bool isInverted
	{
		get { return fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom; }
	}

	bool isHorizontal
	{
		get { return fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft; }
	}

	protected virtual void Start()
	{
		ForceUpdate();
	}

	// Fills a Filled foreground sprite to the value and puts the thumb at the value along the bar.
	public void ForceUpdate()
	{
		float v = value;
		// A foreground that is not a Filled sprite is left unchanged here. NGUI's progress bar
		// instead crops such a foreground to the value by setting its draw region.
		UIBasicSprite fill = foregroundWidget as UIBasicSprite;
		if (fill != null && fill.type == UIBasicSprite.Type.Filled)
		{
			fill.fillDirection = isHorizontal ? UIBasicSprite.FillDirection.Horizontal : UIBasicSprite.FillDirection.Vertical;
			fill.invert = isInverted;
			fill.fillAmount = v;
		}
		UIWidget w = backgroundWidget != null ? backgroundWidget : foregroundWidget;
		if (thumb != null && w != null)
		{
			Vector3[] c = w.localCorners;
			Vector3 from = isHorizontal ? (c[0] + c[1]) * 0.5f : (c[0] + c[3]) * 0.5f;
			Vector3 to = isHorizontal ? (c[2] + c[3]) * 0.5f : (c[1] + c[2]) * 0.5f;
			float f = isInverted ? 1f - v : v;
			thumb.position = w.transform.TransformPoint(from + (to - from) * f);
		}
	}

	// The value at a screen point, along the background (or foreground) widget.
	public float ScreenToValue(Vector2 screenPos)
	{
		UIWidget w = backgroundWidget != null ? backgroundWidget : foregroundWidget;
		if (w == null)
			return value;
		Vector3 p = w.transform.InverseTransformPoint(UICamera.ScreenToWorld(screenPos, NGUITools.FindInParents<UIRoot>(gameObject)));
		Vector3[] c = w.localCorners;
		float f = isHorizontal ? Mathf.InverseLerp(c[0].x, c[2].x, p.x) : Mathf.InverseLerp(c[0].y, c[2].y, p.y);
		return isInverted ? 1f - f : f;
	}
}

public class UISlider : UIProgressBar
{
	protected void OnPress(bool pressed)
	{
		if (pressed && enabled)
			value = ScreenToValue(UICamera.currentTouch.pos);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (enabled)
			value = ScreenToValue(UICamera.currentTouch.pos);
	}
}
