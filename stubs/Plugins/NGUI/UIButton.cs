// Stand-in of the NGUI UI toolkit: the buttons (UIButton, UIImageButton, UIButtonSound, UIButtonMessage).
using UnityEngine;

/// <summary>
/// A button. isEnabled false means it takes no click (the start checks it); setting it also
/// enables or disables a Collider on the object, as NGUI's button does.
/// </summary>
public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

/// <summary>A button drawn with sprites; isEnabled as UIButton.</summary>
public class UIImageButton : UIButton
{
}

/// <summary>Plays a sound on click in NGUI; the sound is not rebuilt, only enabled matters.</summary>
public class UIButtonSound : MonoBehaviour
{
}

/// <summary>
/// On click sends functionName to target (this object when target is null), with this object as
/// the argument, as NGUI does.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}
