/*
 * Enables or disables a left or right page button for a paged drag panel. Pages are grid children
 * named "page N", and UICenterOnChild tracks the centred child. A click scrolls the panel by one
 * cell width and recentres. CheckButtonActivate then enables the button unless it would move past
 * the first or last page. It runs on Start, on enable, on every click and every 0.2 s from Update,
 * because dragging can also change the page.
 */
using UnityEngine;

public class PageMoveButtonForDragPanel : MonoBehaviour {

    /// <summary>
    /// Names have the form "page " plus the index, so Substring(5) in CheckButtonActivate leaves
    /// just the number; for example, "page 3" gives 3.
    /// </summary>
    const string pageNameFormat = "page {0}";

    public enum DIRECTION
    {
        LEFT,
        RIGHT
    }

    public UIDraggablePanel _panel;

    public UIGrid _grid;

    public DIRECTION _direction;

    UICenterOnChild _center;

    float _checkTime = 0.0f;

	// Use this for initialization
	void Start () {
        _center = _grid.gameObject.GetComponent<UICenterOnChild>();
        _center.Recenter();

        CheckButtonActivate();
	}

    void OnClick()
    {
        if (_direction == DIRECTION.LEFT)
        {
            // LEFT moves the content right by one cell, bringing the previous page into view.
            // RIGHT moves it left, toward the next page.
            _panel.MoveRelative(Vector3.right * _grid.cellWidth);
        }
        else
        {
            _panel.MoveRelative(Vector3.left * _grid.cellWidth);
        }
        _center.Recenter();
        CheckButtonActivate();
    }
	
	// Update is called once per frame
	void Update () {
        _checkTime += Time.deltaTime;
	    // Polls every 0.2 s, so buttons follow pages changed by dragging and not only by clicks.
	    if( _checkTime > 0.2f )
        {
            _checkTime = 0.0f;
            CheckButtonActivate();
        }
	}

    void OnEnable()
    {
        CheckButtonActivate();
    }

    void CheckButtonActivate()
    {
        // ChangePanel or Start may not have run yet, so the centring component is looked up on
        // demand.
        if (_center == null)
        {
            _center = _grid.gameObject.GetComponent<UICenterOnChild>();
            _center.Recenter();
        }

        int pageCount = _center.transform.childCount;
        // With no centred child yet, it only requests a recentre and returns. The buttons keep
        // their state until the next poll.
        if (_center.centeredObject == null)
        {
            _center.Recenter();
            return;
        }
            
        // First page enables only RIGHT (neither when it is the only page), last page only LEFT;
        // child 0 is hidden together with the disabled button.
        if (int.Parse(_center.centeredObject.name.Substring(5)) ==  0 )
        {
            if (_direction == DIRECTION.RIGHT && pageCount > 1)
            {
                this.GetComponent<UIButton>().isEnabled = true;
                this.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                this.GetComponent<UIButton>().isEnabled = false;
                this.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else if (int.Parse(_center.centeredObject.name.Substring(5)) == pageCount - 1)
        {
            if (_direction == DIRECTION.RIGHT)
            {
                this.GetComponent<UIButton>().isEnabled = false;
                this.transform.GetChild(0).gameObject.SetActive(false);
                
            }
            else
            {
                this.GetComponent<UIButton>().isEnabled = true;
                this.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            this.GetComponent<UIButton>().isEnabled = true;
            this.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Switches which panel and grid the button controls. It does not recheck the buttons itself;
    /// the next Update poll does that.
    /// </summary>
    public void ChangePanel(UIDraggablePanel panel ,UIGrid grid )
    {
        _panel = panel;
        _grid = grid;
        _center = _grid.GetComponent<UICenterOnChild>();
    }
}
