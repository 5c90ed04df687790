/*
 * Registers its newIcon object with DataManager when it starts.
 */
using UnityEngine;

public class CollectButton : MonoBehaviour 
{
	public GameObject newIcon;

	void Start() 
	{
		DataManager.Instance.SetNewCollectIcon (newIcon);
	}
}
