// Stand-in of the NGUI UI toolkit: the input controls (UICheckbox, UIPopupList, UIInput, UISlider).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A checkbox: a click toggles isChecked (starts checked, as NGUI's startsChecked).</summary>
public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set { mChecked = value; }
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

/// <summary>
/// A drop-down list: setting selection also shows it in textLabel. A click stands for opening the
/// list and choosing the entry after the current one (wrapping round).
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;

	[SerializeField] string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			mSelection = value;
			if (textLabel != null) textLabel.text = value;
		}
	}

	void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		int next = (items.IndexOf(mSelection) + 1) % items.Count;
		selection = items[next];
	}
}

/// <summary>A text field: the typed text is its label's text; current is the input being submitted.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
}

/// <summary>A slider or gauge: sliderValue kept in [0, 1].</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
