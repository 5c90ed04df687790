using UnityEngine;

public class AutoButtonActivate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps this object active only while drying runs, and toggles it only on change.
		if(GameManager.Instance.IsDryStart() && !this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}else if(!GameManager.Instance.IsDryStart() && this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}
}
