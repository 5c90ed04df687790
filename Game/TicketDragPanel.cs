using UnityEngine;

public class TicketDragPanel : MonoBehaviour {

    public GameObject[] itemList;
    
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Shows one entry per owned ticket, up to the number of entries.
        int count = DataManager.Instance.GetTicketCount();

        foreach (GameObject obj in itemList)
        {
            obj.SetActive(false);
        }

        for (int i = 0; i < count && i < itemList.Length; i++)
        {
            itemList[i].SetActive(true);
        }
    }
}
