// Stand-in for NGUI's UIToggle: a checkbox or, with a group, a radio button; shows its active sprite and calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
				startsActive = value;
			else if (group == 0 || value || optionCanBeNone)
				Set(value, true);
		}
	}

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in list)
		{
			if (t != null && t.group == group && t.mIsActive)
				return t;
		}
		return null;
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive, true);
	}

	protected void OnClick()
	{
		if (enabled && (group == 0 || !value || optionCanBeNone))
			value = !value;
	}

	// Sets the state; turning a grouped toggle on turns the others of its group off.
	public void Set(bool state, bool notify = true)
	{
		if (!mStarted)
		{
			startsActive = state;
			return;
		}
		if (mIsActive == state)
			return;
		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
			{
				if (t != null && t != this && t.group == group && t.mIsActive)
					t.Set(false, notify);
			}
		}
		mIsActive = state;
		// This stub sets the active sprite's alpha at once, whereas NGUI's UIToggle fades it in or
		// out with a short tween unless instantTween is set.
		if (activeSprite != null)
			activeSprite.alpha = state ? 1f : 0f;
		if (notify && current == null)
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
