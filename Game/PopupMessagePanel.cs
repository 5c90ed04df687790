/*
 * A reusable message popup. PopupMessage resets the buttons and labels and then enables them
 * according to the popup type. NONE closes itself after 3.5 s through Update, and NONE_CLICK
 * closes when the panel itself is clicked. OK and YES_NO wait for PopupButton, which calls
 * OnButtonClick and passes the answer to the stored callback. The SYSTEM_POPUP overload fills in
 * one of the configured texts as an OK popup. The coin and ticket helpers ask yes/no and open a
 * shop panel on yes. The panel registers itself with GameManager in Awake.
 */
using UnityEngine;

public class PopupMessagePanel : MonoBehaviour {

    public enum POPUP_MESSAGE
    {
        NONE,
        OK,
        YES_NO,
        NONE_CLICK
    }

    // system
    public enum SYSTEM_POPUP
    {
        SYSTEM_BUYFAIL,
        SYSTEM_BUYSUCCESS,
        SYSTEM_BUYCANCLE,
        SYSTEM_TIMEOUT,
        SYSTEM_UPLOAD_SUCCESS,
        SYSTEM_UPLOAD_FAIL
    }

    public delegate void ButtonClick( bool bYes );

    /// <summary>
    /// Only read while bAutoClose is true. The sole path that sets bAutoClose also sets this to
    /// 3.5.
    /// </summary>
    private float targetTime = 3.0f;

    // Texts
    public string buyFailMessage;
    public string buySuccessMessage;
    public string buyCancleMessage;
    public string timeoutMessage;
    public string systemTitle;
    public string uploadSuccessMessage;
    public string uploadFailMessage;

    public ButtonClick callbackFunc;

    public UILabel _messageLabel;
    public UILabel _autoMessageLabel;
	public UILabel _titleLabel;

	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;

    float curTime = 0.0f;

    bool bAutoClose = false;

    POPUP_MESSAGE popupType;

    //Message Text..

    //Coin Connect
    public PopupMessageText coinBuyText;

    // Ticket Connect
    public PopupMessageText ticketBuyText;

    void Awake()
    {
        GameManager.Instance.SetPopupMessagePanel(this);
    }

    void Update()
    {
        if ( bAutoClose == false )
        {
            return;
        }
        curTime += Time.deltaTime;

        if (curTime > targetTime)
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(this.gameObject);
        }
    }

    public void PopupMessage( POPUP_MESSAGE type , string title , string message , ButtonClick _func = null )
    {
        // All buttons and both labels are turned off first, so nothing is left over from an
        // earlier popup of another type.
        okButton.SetActive(false);
        yesButton.SetActive(false);
        noButton.SetActive(false);
        popupType = type;

        _autoMessageLabel.gameObject.SetActive(false);
        _messageLabel.gameObject.SetActive(false);

        // Both labels get the message text. The type decides which one is shown: the auto label
        // for NONE and NONE_CLICK, the plain label for OK and YES_NO.
        _messageLabel.text = message;
        _autoMessageLabel.text = message;
        _titleLabel.text = title;
        curTime = 0.0f;
        bAutoClose = false;
        // Each call moves the panel back to the same local position, (0, 30, -450).
        this.transform.localPosition = new Vector3(0, 30, -450);
        switch (type)
        {
            case POPUP_MESSAGE.NONE:
                // auto close.
                bAutoClose = true;
                targetTime = 3.5f;
                _autoMessageLabel.gameObject.SetActive(true);
                break;
            case POPUP_MESSAGE.OK:
                okButton.SetActive(true);
                _messageLabel.gameObject.SetActive(true);
                break;
            case POPUP_MESSAGE.YES_NO:
                yesButton.SetActive(true);
                noButton.SetActive(true);
                _messageLabel.gameObject.SetActive(true);
                break;
            case POPUP_MESSAGE.NONE_CLICK:
                _autoMessageLabel.gameObject.SetActive(true);
                break;
        }

        // callback
        callbackFunc = _func;
        this.gameObject.SetActive(true);
    }

    //popup Manager ..
    public void PopupMessage( SYSTEM_POPUP type , ButtonClick _func = null )
	{
        // System popups always use the OK button, the plain message label and systemTitle, and
        // close only through it.
        yesButton.SetActive(false);
        noButton.SetActive(false);
        bAutoClose = false;
        popupType = POPUP_MESSAGE.OK;
        _autoMessageLabel.gameObject.SetActive(false);
        _messageLabel.gameObject.SetActive(true);

        switch (type)
        {
            case SYSTEM_POPUP.SYSTEM_BUYFAIL:
                _messageLabel.text = buyFailMessage;
                break;
            case SYSTEM_POPUP.SYSTEM_BUYCANCLE:
                _messageLabel.text = buyCancleMessage;
                break;
            case SYSTEM_POPUP.SYSTEM_BUYSUCCESS:
                _messageLabel.text = buySuccessMessage;
                break;
            case SYSTEM_POPUP.SYSTEM_TIMEOUT:
                _messageLabel.text = timeoutMessage;
                break;
            case SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS:
                _messageLabel.text = uploadSuccessMessage;
                break;
            case SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL:
                _messageLabel.text = uploadFailMessage;
                break;
        }
        _titleLabel.text = systemTitle;
        curTime = 0.0f;
        this.transform.localPosition = new Vector3(0, 30, -450);
        okButton.SetActive(true);
        callbackFunc = _func;
        this.gameObject.SetActive(true); 
    }

    // popup only..
    public void PopupMessageForConnectBuyCoin()
    {
        PopupMessage(POPUP_MESSAGE.YES_NO, coinBuyText.title, coinBuyText.desc, OnCoinConnect);
    }

    public void PopupMessageForConnectBuyTicket()
    {
        PopupMessage(POPUP_MESSAGE.YES_NO, ticketBuyText.title, ticketBuyText.desc, OnTicketConnect);
    }

    void OnTicketConnect(bool bYes )
    {
        if( bYes )
        {
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_SHOP);
        }
        this.gameObject.SetActive(false);
    }

    // ボタンCallバック
    public void OnCoinConnect(bool bYes)
    {
        if (bYes)
        {
            // Coin Purchase Page..
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.COIN);
        }
        this.gameObject.SetActive(false);
    }

    public void OnButtonClick(bool bYes)
    {
        // With no callback, a button click does nothing. The callback itself has to close the
        // panel, as OnCoinConnect and OnTicketConnect do.
        if (callbackFunc == null)
        {
            return;
        }
        callbackFunc(bYes);
    }

    // ポップアップの処理
    void OnClick()
    {
        // Clicking the panel body closes only NONE_CLICK popups. It goes through UiPanelManager,
        // as the auto close does.
        if ( popupType == POPUP_MESSAGE.NONE_CLICK )
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(this.gameObject);
        }
    }
}
