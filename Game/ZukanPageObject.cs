/*
 * Fills up to four item slots of a page in order. Each call activates the next slot and passes the
 * item, its collected flag, its count index and its new flag to the slot's CollectItemUI.
 */
using UnityEngine;

public class ZukanPageObject : MonoBehaviour 
{
	private const int MAX_CHILD_ITEM_COUNT = 4;
	public GameObject[] childItemList;

	private int currentIndex = 0;

	void Awake()
	{
		foreach(GameObject ob in childItemList)
		{
			ob.SetActive(false);
		}

	}

	public void AddChildItem(EiObject.EI_INDEX _index, bool bCollect, int itemCountIndex)
	{
		// A fifth call logs an error and is ignored; currentIndex never resets.
		if(currentIndex >= MAX_CHILD_ITEM_COUNT)
		{
			Debug.LogError("error zukan item. child count over");
			return;
		}

		childItemList[currentIndex].SetActive(true);
		childItemList[currentIndex].GetComponent<CollectItemUI>().SetItem(_index, bCollect, itemCountIndex ,DataManager.Instance.IsNewCollectEi(_index));
	
		currentIndex++;

	}
}
