// Stand-in for NGUI's UIInput: a text field whose value shows in its label (or the default text when empty); typed text comes from Input.inputString while selected.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText;

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit)
				value = value.Substring(0, characterLimit);
			if (mValue == value)
				return;
			mValue = value;
			UpdateLabel();
			Notify(onChange);
		}
	}

	// What the label shows while the value is empty (the label's own text at start).
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
				UICamera.selectedObject = gameObject;
			else if (selection == this)
				UICamera.selectedObject = null;
		}
	}

	void Start()
	{
		if (mDefaultText == null)
			mDefaultText = label != null ? label.text : "";
		UpdateLabel();
	}

	protected void OnSelect(bool isSelected)
	{
		if (isSelected)
			selection = this;
		else if (selection == this)
			selection = null;
	}

	void OnDisable()
	{
		if (selection == this)
			isSelected = false;
	}

	void Update()
	{
		if (selection != this)
			return;
		string typed = Input.inputString;
		if (string.IsNullOrEmpty(typed))
			return;
		string v = mValue;
		foreach (char c in typed)
		{
			if (c == '\b')
				v = v.Length > 0 ? v.Substring(0, v.Length - 1) : v;
			else if (c == '\n' || c == '\r')
			{
				value = v;
				Submit();
				return;
			}
			else if (c >= ' ')
				v += c;
		}
		value = v;
	}

	public void UpdateLabel()
	{
		if (label == null)
			return;
		if (string.IsNullOrEmpty(mValue))
			label.text = mDefaultText ?? "";
		else
			label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
	}

	void Notify(List<EventDelegate> list)
	{
		if (current != null)
			return;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}

	public void Submit()
	{
		Notify(onSubmit);
	}

	public void RemoveFocus()
	{
		isSelected = false;
	}

	// The project's hook for the device keyboard's Enter key: submit the text and close the keyboard.
	public void KeyBoardEnter()
	{
		Submit();
		RemoveFocus();
	}
}
