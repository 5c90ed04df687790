/*
 * Debug text overlay: when bDebug is set, Start clones cacheCount flowTextLabel copies into a
 * pool. Each FlowTextSpawn call then shows its text on the first inactive copy, stacking lines
 * down the screen. Awake registers the manager with GameManager and sets the starting height.
 * Start fills the pool and shows the current and maximum continue-day counts from
 * StatisticsManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpawnManager : MonoBehaviour
{

    public GameObject parentPanel;
    public int cacheCount = 20;
    public bool bDebug;
    public GameObject flowTextLabel;

    List<GameObject> uiList;
    float currentY;
    void Awake()
    {
        GameManager.Instance.SetUISpawnManager(this);

        // Lines start at 80% of the screen height.
        currentY = Screen.height * 0.8f;
    }
	// Use this for initialization
	void Start () {
        if (!bDebug)
        {
            return;
        }

        // uiList is created only in debug mode, and FlowTextSpawn checks bDebug before touching
        // it.
        uiList = new List<GameObject>();

        for (int i = 0; i < cacheCount; i++)
        {

            GameObject clone = Instantiate(flowTextLabel) as GameObject;

            uiList.Add(clone);

            clone.SetActive(false);
        }

        FlowTextSpawn(string.Format("current continueDay Count : {0}", StatisticsManager.Instance.GetContinuePlayDayCount()));
        FlowTextSpawn(string.Format("max continueDay Count : {0}", StatisticsManager.Instance.GetMaxCountinuePlayDayCount()));
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void FlowTextSpawn(string text)
    {
        if (!bDebug)
        {
            return;
        }
        // If every pooled label is still active, the text is dropped.
        foreach(GameObject ui in uiList)
        {
            if (!ui.activeSelf)
            {
                FlowText flow = ui.GetComponent<FlowText>();
                flow.Text = text;

                flow.TextColor = Color.white;

                flow.SpawnAt(this.gameObject, GameManager.Instance.GetMainCamera().ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, currentY, 0)), parentPanel.transform, false);

                // Each line sits 2.5% of the screen height lower. On a 1000-pixel screen, lines go
                // at 800, 775, ... 200. The 25th spawn leaves 175, which is below 20%, so the next
                // line starts again at 800.
                currentY -= Screen.height * 0.025f;

                if (currentY < Screen.height * 0.2f)
                {
                    currentY = Screen.height * 0.8f;
                }
                break;
            }
        }
    } 
}
