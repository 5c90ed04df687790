/*
 * Each time the panel is enabled, hides every equipment slot and then fills them in order with the
 * current stage's items and counts, skipping three item kinds.
 */
using UnityEngine;
using System.Collections.Generic;


public class StartDryPanel : MonoBehaviour
{

    public GameObject[] itemEquipList;
    int currentIndex = 0;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitItemEquip()
    {
        List<CookItem.COOKITEM> itemList = DataManager.Instance.GetStageItemList(GameManager.Instance.GetStage());

        // Slots are filled consecutively, so a list A, RECIPE, B fills slot 0 with A and slot 1
        // with B; more kept items than slots throws IndexOutOfRangeException.
        foreach (CookItem.COOKITEM index in itemList)
        {
            if (index == CookItem.COOKITEM.SIBIRE_NOROI) continue;
            if (index == CookItem.COOKITEM.ETERU) continue;
            if (index == CookItem.COOKITEM.RECIPE) continue;
            itemEquipList[currentIndex].GetComponent<StartDryPanelItem>().SetItem(index, DataManager.Instance.GetItemCount(index));
            itemEquipList[currentIndex].SetActive(true);
            currentIndex++;
        }
    }

    void Reset()
    {
        foreach (GameObject obj in itemEquipList)
        {
            obj.SetActive(false);
        }
        currentIndex = 0;
        
    }

    void OnEnable()
    {
        Reset();
        InitItemEquip();
    }

}
