/*
 * Destroys its own game object as soon as it starts.
 */
using UnityEngine;

public class CheckIphone5 : MonoBehaviour 
{
	void Start () 
	{
		Destroy(this.gameObject);
	}
}
