/*
 * Shows the end-of-run results as rows added one at a time to a scrolling grid. SetResult must
 * come first: it groups the collected item indices into counts and queues them, and stores exp and
 * coin. ShowPanel resets and reopens the panel and starts AnimationUpdate. That adds one row every
 * 0.8 s: each queued item, then the exp row, then the coin row. It then stops and shows the back
 * button. After the second row it shows a random ad line. Every row past the third scrolls the
 * drag panel up by one cell.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// message and simple Ad.
/// </summary>
public class ResultPanel : MonoBehaviour {

    const float SHOW_ITEM_TIME_GAP = 0.8f;

    struct EiData
    {
        public int index;
        public int count;
    }

    public UIGrid uiGrid;

    public GameObject eiItemPrefab; 
    public GameObject coinItemPrefab;
    public GameObject expItemPrefab;
    public GameObject blankItemPrefab;

    public GameObject backButton;

    public UIDraggablePanel dragPanel;

    float curTime = 0.0f;

    /// <summary>
    /// Filled by SetResult and drained by AnimationUpdate. Reset does not clear it.
    /// </summary>
    Queue<EiData> eiQueue;

    int exp = 0;
    int coin = 0;

    bool bAnimation = false;

    public enum ANIMATION_STEP
    {
        SHOW_EI,
        SHOW_EXP,
        SHOW_COIN,
    }
    ANIMATION_STEP animationStep;

    int eiItemIndex = 0;

    public Vector3 showPosition;

    public UILabel adLabel;
    public string[] adLabelList;

    void Awake()
    {
        eiQueue = new Queue<EiData>();
        GameManager.Instance.SetResultPanel(this);
        animationStep = ANIMATION_STEP.SHOW_EI;
        this.transform.localPosition = showPosition;
    }

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Rows added so far. It drives the ad label and the scrolling.
    /// </summary>
    int lineCount = 0;

	// Update is called once per frame
	void Update () {
        if (bAnimation)
        {
            AnimationUpdate();
        }
	}

    void AnimationUpdate()
    {
        curTime += Time.deltaTime;
        if (curTime < SHOW_ITEM_TIME_GAP)
        {
            // Until the first row is added, the grid and the scroll position are reset on every
            // waiting frame.
            if (lineCount == 0)
            {
                uiGrid.Reposition();
                dragPanel.ResetPosition();
            }
            return;
        }
        GameObject showObject = null;

        switch (animationStep)
        {
            case ANIMATION_STEP.SHOW_EI:
                {
                    // With nothing queued, the exp row comes one more 0.8 s gap later, because the
                    // timer restarts here.
                    if (eiQueue.Count == 0)
                    {
                        animationStep = ANIMATION_STEP.SHOW_EXP;
                        curTime = 0.0f;
                        return;
                    }
                    EiData data = eiQueue.Dequeue();
                    showObject = Instantiate(eiItemPrefab) as GameObject;
                    showObject.GetComponent<EiResultItem>().SetItem((EiObject.EI_INDEX)data.index, data.count, DataManager.Instance.IsNewCollectEiIngame((EiObject.EI_INDEX)data.index));
                    // Removes the UIPanel component that the prefab carries before the instance is
                    // put under the grid.
                    Destroy( showObject.GetComponent<UIPanel>() );
                    showObject.transform.parent = uiGrid.transform;
                    showObject.transform.localScale = Vector3.one;
                    showObject.transform.position = Vector3.zero;
                    // Every row shares one running counter for its name: item rows, the exp row
                    // and the coin row alike.
                    showObject.name = string.Format("eiItem{0}", eiItemIndex++ );
                    // After the last item row, the next tick goes straight to the exp row without
                    // an empty tick.
                    if (eiQueue.Count == 0)
                    {
                        animationStep = ANIMATION_STEP.SHOW_EXP;
                    }
                }
                break;
            case ANIMATION_STEP.SHOW_EXP:
                showObject = Instantiate(expItemPrefab) as GameObject;
                showObject.GetComponent<ResultScoreItem>().SetScore(exp);
                showObject.transform.parent = uiGrid.transform;
                showObject.transform.localScale = Vector3.one;
                showObject.transform.position = Vector3.zero;
                showObject.name = string.Format("eiItem{0}", eiItemIndex++);
                animationStep = ANIMATION_STEP.SHOW_COIN;
                break;
            case ANIMATION_STEP.SHOW_COIN:
                showObject = Instantiate(coinItemPrefab) as GameObject;
                showObject.GetComponent<ResultScoreItem>().SetScore(coin);
                showObject.transform.parent = uiGrid.transform;
                showObject.transform.localScale = Vector3.one;
                showObject.transform.position = Vector3.zero;
                showObject.name = string.Format("eiItem{0}", eiItemIndex++);
                // For the coin row, when more than three rows exist, an extra quarter-cell scroll
                // is added on top of the full-cell scroll below.
                if (lineCount > 3)
                {
                    dragPanel.MoveRelative(Vector3.up * uiGrid.cellHeight * 0.25f);
                }
                // The animation stops here, and the back button becomes the way to leave.
                bAnimation = false;
                backButton.SetActive(true);
                break;
        }

        if (showObject == null)
        {
            Debug.LogError("result animation is error.");
        }

        GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_RESULT_LIST);
        uiGrid.Reposition();
        Vector3 rowPosition = showObject.transform.localPosition;
        // The newly added row is given a local z of -10 after the grid positions it.
        rowPosition.z = -10.0f;
        showObject.transform.localPosition = rowPosition;
        curTime = 0.0f;
        lineCount++;
        // The ad text is chosen once, when the second row appears. With an empty list the label
        // keeps its old text but is still shown.
        if (lineCount == 2)
        {
            int index = Random.Range(0, adLabelList.Length);
            if (adLabelList.Length != 0)
            {
                adLabel.text = adLabelList[index];
            }
            adLabel.gameObject.SetActive(true);
        }
        // Every row after the third scrolls up one cell height, so with 6 rows the panel has moved
        // three cells.
        if (lineCount > 3)
        {
            dragPanel.MoveRelative(Vector3.up * uiGrid.cellHeight);
        }
    }

    /// <summary>
    /// Counts repeated indices. For example, [3, 1, 3] queues index 3 with count 2 and index 1 with
    /// count 1, in the dictionary's enumeration order.
    /// </summary>
    public void SetResult( List<int> _eiList , int _exp , int _coin )
    {
        eiQueue.Clear();

        // make List..
        Dictionary<int, int> makeList = new Dictionary<int, int>();

        foreach (int index in _eiList)
        {
            if (makeList.ContainsKey(index) == false)
            {
                makeList.Add(index, 1);
            }
            else
            {
                makeList[index] = makeList[index] + 1;
            }
        }

        foreach (KeyValuePair<int, int> kvp in makeList)
        {
            EiData data = new EiData();
            data.index = kvp.Key;
            data.count = kvp.Value;
            eiQueue.Enqueue(data);
        }

        exp = _exp;
        coin = _coin;
    }

    /// <summary>
    /// Reset deactivates the panel, so it is reactivated here before the grid and scroll are set up
    /// and the animation is enabled.
    /// </summary>
    public void ShowPanel()
    {
        Reset();
        this.gameObject.transform.localPosition = showPosition;
        this.gameObject.SetActive(true);
        uiGrid.Reposition();
        // enable panel.
        dragPanel.ResetPosition();
        bAnimation = true;
    }

    void OnEnable()
    {
        GameManager.Instance.ShowFluctIcon();
    }

    void OnDisable()
    {
        GameManager.Instance.HideFluctIcon();
    }
    
    /// <summary>
    /// Returns every counter and step to the start and destroys all rows. Destroy is deferred to
    /// the end of the frame, so childCount stays fixed during the loop. It also hides the panel,
    /// the back button and the ad label.
    /// </summary>
    public void Reset()
    {
        curTime = 0.0f;
        lineCount = 0;
        eiItemIndex = 0;
        for( int i = 0 ; i < uiGrid.transform.childCount ; i++ )
        {
            Destroy(uiGrid.transform.GetChild(i).gameObject);
        }
        uiGrid.Reposition();
        this.gameObject.SetActive(false);
        backButton.SetActive(false);
        animationStep = ANIMATION_STEP.SHOW_EI;
        adLabel.gameObject.SetActive(false);

    }
}
