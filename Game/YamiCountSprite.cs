using UnityEngine;

public class YamiCountSprite : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Green counter when at least one ticket is held, black when none.
    /// </summary>
    void OnEnable()
    {

        if (DataManager.Instance.GetTicketCount() > 0)
        {
            GetComponent<UISprite>().spriteName = "ui_yami_ticket_count_green";
        }
        else
        {
            GetComponent<UISprite>().spriteName = "ui_yami_ticket_count_black";
        }
    }
}
