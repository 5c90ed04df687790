/*
 * Base for shop items: Start writes the required level into the lockLabel child, shown one higher
 * than levelLock (levelLock 2 reads "Require Level : 3"), and each enable hides that label once
 * the player's level reaches levelLock.
 */
using UnityEngine;

public class BaseItem : MonoBehaviour
{
	protected int itemIndex;
	public int coinCost;
	public int levelLock;
	GameObject lockLabel;
	public string desc;
	public string name;
	
	void Awake()
	{
		// Looked up in Awake because OnEnable runs before Start and already needs the label.
		lockLabel = transform.FindChild("lockLabel").gameObject;
	}
	
	void Start () 
	{
		lockLabel.GetComponent<UILabel>().text = string.Format("Require Level : {0}", levelLock+1);		
		OnStart();
	}
	
	/// <summary>
	/// Subclasses fill itemIndex here, after the label text is set.
	/// </summary>
	protected virtual void OnStart()
	{
		
	}
	
	void Update () 
	{
	
	}
	
	void OnEnable()
	{
		if(GameManager.Instance.GetExpManager().GetLevel() >= levelLock)
		{
			lockLabel.SetActive(false);
		}else
		{
			lockLabel.SetActive(true);
		}
	}
	
	public int GetItemIndex()
	{
		return itemIndex;
	}
}
