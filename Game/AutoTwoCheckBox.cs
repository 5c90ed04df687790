/*
 * Clicking this object always sets the linked target checkbox to unchecked.
 */
using UnityEngine;

public class AutoTwoCheckBox : MonoBehaviour 
{
	UICheckbox mybox;
	public UICheckbox targetBox;
	
	void Start () 
	{
		mybox = GetComponent<UICheckbox>();
	}
	
	void OnClick()
	{
		targetBox.isChecked = false; 
	}
}
