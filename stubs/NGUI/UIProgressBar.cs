// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value whose changes run the onChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// The bar whose onChange delegates are running.
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			Notify();
		}
	}

	// The transparency of the bar's widgets.
	public float alpha = 1f;

	// Runs onChange (while the bar is active) with current set to this bar.
	void Notify()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIProgressBar before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}

public class UISlider : UIProgressBar
{
}
