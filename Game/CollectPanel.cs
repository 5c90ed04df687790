/*
 * Collection book panel. It registers with GameManager in Awake, opens on a menu of collection
 * types and, when one is chosen, rebuilds the grid as pages of four ZukanPageObject items from
 * DataManager's list for that type. The page arrows show only with more than one page, and the
 * scroll reset waits for the next FixedUpdate after a rebuild. The back button returns from the
 * grid to the menu, or closes the panel through the UI panel manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectPanel : MonoBehaviour 
{
	const int MAX_COLLECT_COUNT_IN_PAGE = 4;
	public UIGrid _uiGrid;
	public GameObject itemPrefab;
	public GameObject itemPrefab_iphone5;
	public GameObject eiCollectPanel;
	public GameObject menuSelectPanel;
	public GameObject leftButton;
	public GameObject rightButton;
	public ZukanDetailPanel detailPanel;
	
	bool bNextFrameResetPositon;
	DataManager.COLLECT_TYPE currentCollectType;

	void Awake()
	{
		GameManager.Instance.SetCollectPanel(this);
	}
	
	void Update () 
	{
	}
	
	void FixedUpdate()
	{
		// Destroy is deferred to the end of the frame, so the grid is laid out again here once the
		// old pages are gone, then the scroll is reset and moved 23 units right.
		if(bNextFrameResetPositon)
		{
			_uiGrid.Reposition();
			eiCollectPanel.GetComponent<UIDraggablePanel>().ResetPosition();
			eiCollectPanel.GetComponent<UIDraggablePanel>().MoveRelative(Vector3.right * 23);
			bNextFrameResetPositon = false;
		}
	}

	void Start () 
	{
		transform.localPosition = new Vector3(0, 0, -100);
		leftButton.SetActive(false);
		rightButton.SetActive(false);
	}

	void OnEnable () 
	{
		// Every enable starts back at the type menu, not at the last grid shown.
		Reset();
	}
	
	void Reset()
	{
		eiCollectPanel.SetActive(false);
		menuSelectPanel.SetActive(true);
	}
	
	void InitCollectPanel(DataManager.COLLECT_TYPE type)
	{
		currentCollectType = type;
		// Destroy is deferred, so childCount doesn't shrink while this loop removes the old pages.
		for(int i=0;i<_uiGrid.transform.childCount;i++)
		{
			Destroy(_uiGrid.transform.GetChild(i).gameObject);
		}
		_uiGrid.Reposition();

		leftButton.SetActive(false);
		rightButton.SetActive(false);
		List<EiObject.EI_INDEX> list = DataManager.Instance.GetColletTypeEiList(type);

		int pageCount = 0;
		GameObject currentPage = null;

		int collectedIndex = 0;

		GameObject pagePrefab = itemPrefab;

		for (int i = 0; i < list.Count; ++i )//콜렉션 수만큼
		{	 
			//4개마다 페이지 추가
			if(i % MAX_COLLECT_COUNT_IN_PAGE == 0)
			{			
				// With 10 entries pages start at i = 0, 4 and 8, giving three pages, the last
				// holding two.
				currentPage = (GameObject)Instantiate(pagePrefab);
				currentPage.name = string.Format("page {0}", pageCount++);
				currentPage.transform.parent = _uiGrid.transform;
				currentPage.transform.localScale = Vector3.one;
				currentPage.transform.localPosition = Vector3.zero;
			}

			// collectedIndex counts the collected entries before this one. Uncollected entries don't
			// advance it.
			currentPage.GetComponent<ZukanPageObject>().AddChildItem(list[i], DataManager.Instance.IsCollectEi(list[i]), collectedIndex);	
			// Collected, missing, collected pass 0, 1, 1, so each collected entry gets its
			// position among the collected ones.
			if (DataManager.Instance.IsCollectEi(list[i]))
			{
				collectedIndex++;
			}
		}
		
		eiCollectPanel.SetActive(true);
		_uiGrid.Reposition();
		if(pageCount > 1)
		{
			leftButton.SetActive(true);
			rightButton.SetActive(true);
		}else
		{		
			leftButton.SetActive(false);
			rightButton.SetActive(false);
		}
		
		bNextFrameResetPositon = true;
	}

	public void OnSelectMenu(DataManager.COLLECT_TYPE _type)
	{
		menuSelectPanel.SetActive(false);
		InitCollectPanel(_type);
	}
	
	public void PopupDetailPanel(int _itemIndex)
	{
		detailPanel.ShowPanel(currentCollectType, _itemIndex);
	}
	
	public void OnBackButtonClick()
	{
		if(eiCollectPanel.activeSelf)
		{
			eiCollectPanel.SetActive(false);
			menuSelectPanel.SetActive(true);	
			leftButton.SetActive(false);
			rightButton.SetActive(false);
			detailPanel.gameObject.SetActive(false);
		}else
		{
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(gameObject);
		}
	}
}
