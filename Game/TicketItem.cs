/*
 * Maps the inspector-chosen ticket pack onto itemIndex before the base start logic runs.
 */
using UnityEngine;

public class TicketItem : BaseItem {

    public enum TICKET_INDEX
    {
        TICKET_3 = 0,
        TICKET_10 = 1,
        TICKET_18 = 2
    }

    public TICKET_INDEX ticketIndex;

    protected override void OnStart()
    {
        itemIndex = (int)ticketIndex;
        base.OnStart();
    }


}
