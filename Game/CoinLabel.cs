/*
 * Every frame shows the user's coin balance with grouped digits, e.g. 12345 as 12,345 in an
 * English culture.
 */
using UnityEngine;

public class CoinLabel : MonoBehaviour 
{

	UILabel _label;

	void Start ()
	{
		_label = GetComponent<UILabel>();
	}
	
	void Update () 
	{
		if(_label)
		{
			_label.text = string.Format("{0:N0}",DataManager.Instance.GetUserCoin());	
		}
	}
}
