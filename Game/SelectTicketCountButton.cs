using UnityEngine;

/// <summary>
/// Toggles the count drop-down and holds the count last picked through TicketCountItem, which
/// also becomes the popup list's selection that YamiStartButton starts with.
/// </summary>
public class SelectTicketCountButton : MonoBehaviour {

    public GameObject dragPanel;
    public TicketPopupBox ticketPopup;
    private int selectCount;
    
	// Use this for initialization
	void Start () {
      
	}

	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (dragPanel.activeSelf)
        {
            dragPanel.SetActive(false);
        }
        else
        {
            dragPanel.SetActive(true);
        }
    }

    public void SetCount(int count)
    {
        selectCount = count;
        ticketPopup.GetComponent<UIPopupList>().selection = string.Format(ticketPopup.countFormat, count);
    }

    public int GetCount()
    {
        return selectCount;
    }

}
