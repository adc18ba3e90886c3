// Stand-in for NGUI's UIInput: a text field that holds its value, takes the focus and submits on Return.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose onSubmit delegates are running.
	public static UIInput current;
	// The input that has the focus.
	public static UIInput selection;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; UpdateLabel(); } }

	// The hint shown while the value is empty.
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	// Selecting an input gives it the focus (through UICamera.selectedObject, which sends OnSelect).
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (selection == this) UICamera.selectedObject = null;
		}
	}

	public void OnSelect(bool isSelected)
	{
		if (isSelected) selection = this;
		else if (selection == this) selection = null;
	}

	protected virtual void OnDisable()
	{
		if (selection == this) isSelected = false;
	}

	protected virtual void Update()
	{
		if (isSelected && Input.GetKeyDown(KeyCode.Return)) Submit();
	}

	// Runs the onSubmit delegates with current set to this input.
	public void Submit()
	{
		if (!enabled || !gameObject.activeInHierarchy || current != null) return;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = null; }
	}

	// For the host: types a whole line into the field and submits it, as Return does.
	public void Submit(string text)
	{
		value = text;
		Submit();
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
