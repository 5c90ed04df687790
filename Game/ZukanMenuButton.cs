/*
 * Menu entry for one collection type. On enable it shows collected over total, and lights newIcon
 * if any item of the type is new. Clicking passes the type to CollectPanel.OnSelectMenu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZukanMenuButton : MonoBehaviour 
{
	public CollectPanel parentPanel;
	public DataManager.COLLECT_TYPE _index;
	public GameObject newIcon;


	void OnEnable()
	{
		transform.FindChild("count").GetComponent<UILabel>().text = string.Format("{0}/{1}", DataManager.Instance.GetCollectTypeCount(_index), DataManager.Instance.GetColletTypeEiList(_index).Count);

        // The icon starts hidden, and the first new item found turns it on.
        newIcon.SetActive(false);

        List<EiObject.EI_INDEX> list = DataManager.Instance.GetColletTypeEiList(_index);
        foreach (EiObject.EI_INDEX ei in list)
        {
            if (DataManager.Instance.IsNewCollectEi(ei))
            {
                newIcon.SetActive(true);
                break;
            }

        }


	}

	void OnClick()
	{
		parentPanel.OnSelectMenu(_index);
	}
}
