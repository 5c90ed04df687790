/*
 * On submit, logs the label text of whichever UIInput raised the event.
 */
using UnityEngine;

public class SocialInputBox : MonoBehaviour {

	public UIInput input ;
	
	void OnSubmit(){
		Debug.Log ( UIInput.current.label.text  );
	}
	
}
