using UnityEngine;

/// <summary>
/// One entry in the count list; clicking passes its fixed count to the button.
/// </summary>
public class TicketCountItem : MonoBehaviour {

    public int count;
    public SelectTicketCountButton ticketButton;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        ticketButton.SetCount(count);
    }

}
