/*
 * Drives a carousel shop panel: the grid's UICenterOnChild decides which child item is centred,
 * and each time that child changes, the description box, the page indicator and the execute button
 * are refreshed from the item's BaseItem data. Start caches the centring helper and shows the
 * first item, Update polls for a new centred child and calls ChangeItem, and OnEnable redraws the
 * cached item when the panel is shown again. Subclasses hook in through OnAwake, OnBaseEnable and
 * OnChangeItem.
 */
using UnityEngine;

public class SelectPanelBase : MonoBehaviour {

	public UIGrid _grid;
    UICenterOnChild _centerUtil;
    GameObject centerItem;
    public UIImageButton _executeButton;
    public ItemDescChanger descBox;
    public IndigateBall indigateBall;

    public string disableButtonImageName = "ui_ei_button_disable";
    public string buyButtonText = "Buy";

	/// <summary>
	/// Returns the centred item's index, or logs an error and returns 0 when nothing is centred.
	/// </summary>
	public int GetSelectItemType ()
	{
        if (centerItem)
        {
            return centerItem.GetComponent<BaseItem>().GetItemIndex();
        }
        else
            Debug.LogError("select item is Null");

        return 0;
    }

    /// <summary>
    /// Reads the cached centred child, so it reflects the item last picked up by Start or
    /// ChangeItem.
    /// </summary>
    public virtual BaseItem GetSelectItem()
    {
        return centerItem.GetComponent<BaseItem>();
    }


    // Use this for initialization
    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {

    }

    protected virtual void OnBaseEnable ()
    {
    }

	void Start () {
        _centerUtil = _grid.GetComponent<UICenterOnChild>();
        // Recentring before reading centeredObject makes the first item known at start.
        _centerUtil.Recenter();
        centerItem = _centerUtil.centeredObject;
        if (centerItem)
        {
            // The page number is parsed from the child's name after its first five characters, so
            // a name with five leading characters then 3 marks page 3 of childCount pages; a
            // non-numeric remainder throws FormatException.
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring(5)));
            ChangeItem();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (_centerUtil == null)
        {
            Debug.Log("cetnerutil");
        }
        // Only a change of centred child triggers a refresh, so labels and button are rebuilt once
        // per new item, not every frame.
        if (centerItem != _centerUtil.centeredObject)
        {
            ChangeItem();
        }
	}

    void ChangeItem()
    {
        if (_centerUtil == null)  return;

        centerItem = _centerUtil.centeredObject;
        // centeredObject can be null right after a drag starts; the next centred child refreshes.
        if (centerItem == null) return;
        BaseItem itemData = centerItem.GetComponent<BaseItem>();
        descBox.ChangeItemLabel(itemData.name, itemData.desc, itemData.coinCost);
        indigateBall.ChangeIndex(int.Parse(centerItem.name.Substring(5)));

        // An item is buyable when the user has enough coins and its level lock does not exceed the
        // player level; only a level lock disables the button, and an unaffordable item keeps it
        // enabled with the buy text.
        if (itemData.coinCost <= DataManager.Instance.GetUserCoin()
            && itemData.levelLock <= GameManager.Instance.GetExpManager().GetLevel())
        {
            _executeButton.isEnabled = true;
            _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;
            if (_executeButton.transform.FindChild("Sprite"))
                _executeButton.transform.FindChild("Sprite").gameObject.SetActive(true);
        }
        else
        {
            _executeButton.transform.FindChild("Sprite").gameObject.SetActive(true);
            _executeButton.isEnabled = true;
            _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;
            if (itemData.levelLock > GameManager.Instance.GetExpManager().GetLevel())
            {
                _executeButton.isEnabled = false;
                _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text =
                    string.Format("Lv{0}", itemData.levelLock+1);
                if (_executeButton.transform.FindChild("Sprite"))
                    _executeButton.transform.FindChild("Sprite").gameObject.SetActive(false);
            }
        }

        // Subclasses get the item after the shared button state is set, so they can override it.
        OnChangeItem(itemData);
        
    }

    protected virtual void OnChangeItem(BaseItem item)
    {
    }

    void OnEnable()
    {
        OnBaseEnable();
        if (centerItem)
        {
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring(5)));
            BaseItem itemData = centerItem.GetComponent<BaseItem>();
            descBox.ChangeItemLabel(itemData.name, itemData.desc, itemData.coinCost);
            // Unlike ChangeItem, this path leaves the lock label alone; an item unlocked while the
            // panel was hidden is enabled again with the buy text.
            if (centerItem.GetComponent<BaseItem>().levelLock > GameManager.Instance.GetExpManager().GetLevel())
            {
                if (_executeButton.transform.FindChild("Sprite"))
                    _executeButton.transform.FindChild("Sprite").gameObject.SetActive(false);
            }
            else
            {
                _executeButton.isEnabled = true;
                _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;
                if (_executeButton.transform.FindChild("Sprite"))
                    _executeButton.transform.FindChild("Sprite").gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.Log("boat null");
        }

    }
}
