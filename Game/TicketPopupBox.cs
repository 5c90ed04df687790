/*
 * Keeps a popup list of selectable ticket counts and a total label in step with the stored ticket
 * count, polling it about every 0.05 seconds and rebuilding only when it changes.
 */
using UnityEngine;

public class TicketPopupBox : MonoBehaviour {
    UIPopupList _popupList;
    public UILabel ticketCountLabel;
    float curTime = 0.0f;

    int curTicketCount;
    public string countFormat = "{0} count";

	// Use this for initialization
	void Start () {
        curTicketCount = DataManager.Instance.GetTicketCount();
	}
	
	// Update is called once per frame
	void Update () {
        curTime += Time.deltaTime;
        if (curTime > 0.05f)
        {
            curTime = 0;
            if (DataManager.Instance.GetTicketCount() != curTicketCount)
            {
                curTicketCount = DataManager.Instance.GetTicketCount();
                SetTicketCount();
            }
        }
	}

    void OnEnable()
    {
        curTicketCount = DataManager.Instance.GetTicketCount();
        SetTicketCount();
    }

    public void SetTicketCount()
    {
        _popupList = GetComponent<UIPopupList>();
        _popupList.items.Clear();

        ticketCountLabel.text = string.Format(countFormat
                                              , DataManager.Instance.GetTicketCount());

        // With no tickets the list holds a single zero entry, which is also shown and selected.
        if (DataManager.Instance.GetTicketCount() == 0)
        {
            _popupList.items.Add(string.Format(countFormat, 0));
            _popupList.textLabel.text = string.Format(countFormat, 0);
            _popupList.selection = string.Format(countFormat, 0);
            return;
        }


        int maxTicketCount = DataManager.Instance.GetTicketCount();
        // Entries are capped at twelve; with countFormat "{0} count" and 15 tickets the list runs
        // 1 count to 12 count, while the label reads 15 count and 1 count is selected.
        if (maxTicketCount > 12)
            maxTicketCount = 12;
        Debug.Log("ok");

        _popupList.selection = string.Format(countFormat, 1);

        for (int i = 0; i < maxTicketCount; i++)
        {
            string strItem = string.Format(countFormat, i+1);
            _popupList.items.Add(strItem);
        }
    }

}
