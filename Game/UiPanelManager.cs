/*
 * Creates, tracks and destroys popup UI panels. PopupPanel loads the prefab for a UI_PANEL value
 * through LoadPrefab, instantiates it under uiRoot, sets its depth by type and records it in
 * panelList. It also keeps references to the latest wait, level-up and result panels. Panels close
 * through NotifyAndDestroy, which clears those references and the list entry before destroying the
 * object. The IsPopup queries combine the active state of staticPanelList with the number of
 * created panels, and Awake registers the instance with GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiPanelManager : MonoBehaviour
{
    public enum UI_PANEL 
    {
        HELP,
        ORENOMINATO,
        COIN,
        LEVELUP,
        MISSION,
        POPUP_MESSAGE,
        YAMI_ANIMATION,
        YAMI_SHOP,
        COLLECTION,
        WAIT,
        RESULT,
        SCREENSHOTPANEL,
        CAMERA_DESC,
		GET_EI,
        START_DRYPANEL,
    }

    /// <summary>
    /// Parent of every created panel; it must be assigned before PopupPanel is called.
    /// </summary>
    public GameObject uiRoot = null;
    /// <summary>
    /// Panels already in the scene; they count as open while active but are never created or
    /// destroyed here.
    /// </summary>
    public GameObject[] staticPanelList;

    List<GameObject> panelList;
    GameObject waitPanel;
    GameObject levelPanel;
    GameObject resultPanel;
    void Awake()
    {
        GameManager.Instance.SetUiPanelManager(this);
        panelList = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public GameObject PopupPanel(UI_PANEL type)
    {
        // Unused assets are released and a garbage collection is forced before each panel loads,
        // as NotifyAndDestroy also does after each close.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        GameObject g = LoadPrefab(type);
        GameObject popup = Instantiate(g) as GameObject;

        // Assigning transform.parent keeps the world transform, so local position and scale are
        // set explicitly afterwards.
        popup.transform.parent = uiRoot.transform;

        // The z value orders panels in depth. Message and wait panels at -400 sit in front of
        // HELP, ORENOMINATO, COIN and YAMI_ANIMATION at -300, which sit in front of the default
        // -150. START_DRYPANEL is raised 50 units at -100, and GET_EI stays at the root origin.
        switch (type)
        {
            case UI_PANEL.POPUP_MESSAGE:
            case UI_PANEL.WAIT:
                popup.transform.localPosition = new Vector3(0.0f, 0.0f, -400.0f);
                break;

            case UI_PANEL.HELP:
            case UI_PANEL.ORENOMINATO:
            case UI_PANEL.COIN:
            case UI_PANEL.YAMI_ANIMATION:
                {
                    popup.transform.localPosition = new Vector3(0.0f, 0.0f, -300.0f);
                    break;
                }
			case UI_PANEL.START_DRYPANEL:
				{
                    popup.transform.localPosition = new Vector3(0.0f, 50.0f, -100.0f);
					break;
				}
            case UI_PANEL.GET_EI:
        {
            popup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            break;
        }
            default:
        {
            popup.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
            break;
        }
    }
    popup.transform.localScale = Vector3.one;

        if (type == UI_PANEL.ORENOMINATO)
        {
            // An ORENOMINATO panel opened here always has bTitle cleared.
            popup.GetComponent<OrenoMinatoPanel>().bTitle = false;
        }

        // panelList holds every panel opened here until NotifyAndDestroy or AllPanelClose removes
        // it, and the IsPopup queries count it.
        panelList.Add(popup);

        // Only the most recent wait, level-up and result panels are remembered; opening another of
        // the same type replaces the reference.
        if (type == UI_PANEL.WAIT)
        {
            waitPanel = popup;
        }

        if (type == UI_PANEL.LEVELUP)
        {
            levelPanel = popup;
        }

        if (type == UI_PANEL.RESULT)
        {
            resultPanel = popup;
        }

        return popup;
    }

    public GameObject LoadPrefab(UI_PANEL type)
    {
        float scale = (float)Screen.width / (float)Screen.height;
        scale = (float)System.Decimal.Round((System.Decimal)scale, 2);

        bool bIpad = false;

        if (scale == 0.56f)
        {
            bIpad = true;
        }

        GameObject g = null;

        // Each UI_PANEL member maps to a prefab under Resources/Panel. A member added to the enum
        // without a case here makes this return null.
        switch (type)
        {
            case UI_PANEL.HELP: g = Resources.Load("Panel/HelpPanel") as GameObject; break;
            case UI_PANEL.ORENOMINATO: g = Resources.Load("Panel/OrenoMinatoPanel") as GameObject; break;
            case UI_PANEL.COIN: g = Resources.Load("Panel/CoinPanel") as GameObject; break;
            case UI_PANEL.LEVELUP: g = Resources.Load("Panel/LevelUpPanel") as GameObject; break;
            case UI_PANEL.MISSION: g = Resources.Load("Panel/MissionPanel") as GameObject; break;
            case UI_PANEL.POPUP_MESSAGE: g = Resources.Load("Panel/PopupMessagePanel") as GameObject; break;
            case UI_PANEL.YAMI_ANIMATION: g = Resources.Load("Panel/YamiTicketAnimationPanel") as GameObject; break;
            case UI_PANEL.YAMI_SHOP: g = Resources.Load("Panel/YamiTicketPanel") as GameObject; break;
            case UI_PANEL.COLLECTION: g = Resources.Load("Panel/CollectPanel") as GameObject; break;
            case UI_PANEL.WAIT: g = Resources.Load("Panel/WaitPanel") as GameObject; break;
            case UI_PANEL.RESULT: g = Resources.Load("Panel/ResultPanel") as GameObject; break;
            case UI_PANEL.SCREENSHOTPANEL: g = Resources.Load("Panel/ScreenShotPanel_default") as GameObject; break;
            case UI_PANEL.CAMERA_DESC: g = Resources.Load("Panel/CameraDescPanel") as GameObject; break;
			case UI_PANEL.GET_EI: g = Resources.Load("Panel/GetEiPanel") as GameObject; break;
                case UI_PANEL.START_DRYPANEL: g = Resources.Load("Panel/StartDryPanel") as GameObject; break;
            default:
                break;
        }

        return g;
    }

    /// <summary>
    /// True while the last level-up panel opened has not been passed to NotifyAndDestroy.
    /// </summary>
    public bool IsPopupLevelPanel()
    {
        if (levelPanel != null)
        {
            return true;
        }

        return false;
    }

    public bool IsPopupResultPanel()
    {
        if (resultPanel != null)
        {
            return true;
        }

        return false;
    }

    public GameObject GetLevelPanel()
    {
        return levelPanel;
    }

    /// <summary>
    /// Clears any matching tracked reference, so IsPopupLevelPanel and IsPopupResultPanel turn
    /// false. It then drops the list entry, destroys the object and releases assets. An object not
    /// in panelList is still destroyed.
    /// </summary>
    public void NotifyAndDestroy(GameObject ob)
    {
        if (ob == levelPanel)
        {
            levelPanel = null;
        }

        if (ob == resultPanel)
        {
            resultPanel = null;
        }

        panelList.Remove(ob);
        Destroy(ob);
        Debug.Log("destroy ok");
        Debug.Log(panelList.Count);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// The wait reference is cleared even when there was nothing to destroy.
    /// </summary>
    public void CloseWaitPanel()
    {
        if (waitPanel != null)
        {
            NotifyAndDestroy(waitPanel);
        }

        waitPanel = null;
    }

    /// <summary>
    /// Destroys every created panel directly, without the asset release or the reference clearing
    /// that NotifyAndDestroy performs.
    /// </summary>
    public void AllPanelClose()
    {
        foreach (GameObject ob in panelList)
        {
            Destroy(ob);
        }

        panelList.Clear();
    }

    /// <summary>
    /// True if any static panel is active or at least one created panel is open.
    /// </summary>
    public bool IsPopupPanel()
    {
        foreach (GameObject ob in staticPanelList)
        {
            if (ob.activeSelf)
            {
                return true;
            }
        }

        if (panelList.Count > 0)
        {

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as IsPopupPanel, except that one created panel is allowed, so the count test is true
    /// only from the second.
    /// </summary>
    public bool IsPopupPanelForResultPanel()
    {
        foreach (GameObject ob in staticPanelList)
        {
            if (ob.activeSelf)
            {
                return true;
            }
        }

        if (panelList.Count > 1)
        {

            return true;
        }

        return false;
    }

    /// <summary>
    /// Allows two created panels when GameManager.IsDryStart is true and three otherwise; one more
    /// than that, or any active static panel, returns true. For example, three created panels
    /// return true after a dry start and false otherwise.
    /// </summary>
    public bool IsPopupPanelForOrenoPanel()
    {
        foreach (GameObject ob in staticPanelList)
        {
            if (ob.activeSelf)
            {
                return true;
            }
        }

        if(GameManager.Instance.IsDryStart())
        {
            if (panelList.Count > 2)
            {
                return true;
            }
        }
        else
        {
            if (panelList.Count > 3)
            {
                return true;
            }
        }

        Debug.Log("oreno return false");

        return false;
    }
}
