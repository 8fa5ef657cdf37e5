// Stand-in for NGUI's UIPlayTween: plays the tweens of a group on a target (forward, reverse or toggled) on a trigger or Play(), then calls onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[System.NonSerialized] int mActive = 0;
	[System.NonSerialized] bool mForward = true;

	/// <summary>
	/// Only click, double-click, press and select messages start a play here. NGUI's UIPlayTween
	/// also handles hover, drag-over, drag-out and activate, so those triggers never play anything
	/// in this stub.
	/// </summary>
	protected void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Play(true);
	}

	protected void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
			Play(true);
	}

	protected void OnPress(bool isPressed)
	{
		if (!enabled)
			return;
		if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))
			Play(isPressed || trigger != Trigger.OnPress);
	}

	protected void OnSelect(bool isSelected)
	{
		if (!enabled)
			return;
		if (trigger == Trigger.OnSelect || (trigger == Trigger.OnSelectTrue && isSelected) || (trigger == Trigger.OnSelectFalse && !isSelected))
			Play(isSelected || trigger != Trigger.OnSelect);
	}

	// Plays every tween of tweenGroup on the target (and its children when asked); onFinished runs when the last one ends.
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
				return;
			NGUITools.SetActive(go, true);
		}
		mActive = 0;
		mForward = forward;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		List<UITweener> group = new List<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup == tweenGroup)
				group.Add(tw);
		}
		mActive = group.Count;
		foreach (UITweener tw in group)
		{
			bool fwd = playDirection == Direction.Reverse ? !forward : forward;
			if (playDirection == Direction.Toggle)
				fwd = tw.direction != Direction.Forward || tw.tweenFactor <= 0f;
			if (resetOnPlay || (resetIfDisabled && !tw.enabled))
			{
				tw.Play(fwd);
				tw.ResetToBeginning();
			}
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
			tw.Play(fwd);
		}
		if (group.Count == 0)
			Finish();
	}

	void OnTweenFinished()
	{
		if (--mActive <= 0)
			Finish();
	}

	void Finish()
	{
		mActive = 0;
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = null;
			}
		}
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if ((disableWhenFinished == DisableCondition.DisableAfterForward && mForward) || (disableWhenFinished == DisableCondition.DisableAfterReverse && !mForward))
			NGUITools.SetActive(go, false);
	}
}
