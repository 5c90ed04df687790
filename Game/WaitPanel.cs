/*
 * Animated wait indicator that doubles as a timeout. It updates the dots every half second. Once
 * maxWaitTime seconds have passed since it appeared, it closes itself through the panel manager
 * and opens a timeout message.
 */
using UnityEngine;

public class WaitPanel : MonoBehaviour
{
    public UILabel _label;

    float curTime;
    int dotCount;
    string waitText = "Wait..";
    public float maxWaitTime = 15;
    private float curWaitTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        curTime += Time.deltaTime;
        curWaitTime += Time.deltaTime;

        if (curTime > 0.5f)
        {
            curTime = 0;

            string str = waitText;

            // The dot count cycles 1, 2, 3, 4, 0, so the label goes from the base text plus one
            // dot up to four dots and back to the bare text.
            dotCount++;

            if (dotCount > 4)
            {
                dotCount = 0;
            }

            for (int i = 0; i < dotCount; i++)
            {
                str += ".";
            }

            _label.text = string.Format(str);
        }

        if (curWaitTime > maxWaitTime)
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(gameObject);
            GameObject popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_TIMEOUT, null);
        }
    }
}
