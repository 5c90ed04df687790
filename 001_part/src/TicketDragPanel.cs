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
        // Shows one entry per owned ticket; more tickets than entries makes itemList[i] throw.
        int count = DataManager.Instance.GetTicketCount();

        foreach (GameObject obj in itemList)
        {
            obj.SetActive(false);
        }

        for (int i = 0; i < count; i++)
        {
            itemList[i].SetActive(true);
        }
    }
}
