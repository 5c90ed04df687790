/*
 * Shows a name, a description and a ticket count, and keeps the count current by polling
 * DataManager every 0.1 seconds.
 */
using UnityEngine;

public class YamiMessageBox : MonoBehaviour
{
    public string ticketCountFormat;
    public UILabel _nameLabel;
    public UILabel _descLabel;
    public UILabel _countLabel;

    float curTime = 0;

    int curTicketCount = 0;

    void Start()
    {
        // Caching the count at Start means the label is rewritten only when the count later
        // changes.
        curTicketCount = DataManager.Instance.GetTicketCount();
    }

    void Update()
    {
        curTime += Time.deltaTime;

        if (curTime > 0.1f)
        {
            curTime = 0;

            if (curTicketCount != DataManager.Instance.GetTicketCount())
            {
                curTicketCount = DataManager.Instance.GetTicketCount();
                // ticketCountFormat receives the count as {0}.
                _countLabel.text = string.Format(ticketCountFormat, curTicketCount);
            }

        }
    }

    public void SetText(string name, string desc)
    {
        _nameLabel.text = name;
        _descLabel.text = desc;
        _countLabel.text = string.Format(ticketCountFormat, DataManager.Instance.GetTicketCount());
    }
}
