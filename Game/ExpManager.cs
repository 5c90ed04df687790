/*
 * Tracks the player's 0-based level and the experience within it, reading expTable as cumulative
 * totals that must be exceeded to pass each level. Start works the level out from the stored
 * total; AddExp stores new experience and moves up at most one level per call, showing the
 * level-up panel. Both refresh the labels, showing the level plus one, and keep the level saved in
 * DataManager in step.
 */
using UnityEngine;

public class ExpManager : MonoBehaviour {

    /// <summary>
    /// curLevel equals how many entries the stored total strictly exceeds, up to expTable.Length at
    /// max level.
    /// </summary>
    public int[] expTable;

    private int curExp;
    private int curLevel;

    public UILabel _levelLabel;
    public UILabel _expLabel;

    void Awake()
    {
        GameManager.Instance.SetExpManager(this);
    }

    // Use this for initialization
    void Start()
    {
        // Example: expTable [100, 300] and 150 experience: 100 < 150 gives level 1, 300 is not
        // exceeded, so curExp is 150 - 100 = 50 and the labels read 2 and 50/200. Exactly 100
        // stays at level 0 because the comparison is strict.
        for (int i = 0; i < expTable.Length; i++)
        {
            if (expTable[i] < DataManager.Instance.GetUserExp())
            {
                curLevel = i + 1;
            }
            else
            {
                if (i == 0)
                {
                    curExp = DataManager.Instance.GetUserExp();
                }
                else
                {
                    curExp = DataManager.Instance.GetUserExp() - expTable[curLevel-1];
                }

                break;
            }
        }

        _levelLabel.text = string.Format("{0}", curLevel + 1);

        // Past every threshold the loop never breaks, so curExp stays unset and the label shows
        // MAX.
        if(curLevel >= expTable.Length)
        {
            _expLabel.text =  string.Format("MAX");
            if(curLevel != DataManager.Instance.GetLevel())
            {
                DataManager.Instance.SetLevel(curLevel);
            }
            return;
        }
        else
        {
            if (curLevel == 0)
            {
                _expLabel.text = string.Format("{0}/{1}", curExp, expTable[curLevel]);
            }
            else
            {
                _expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel] - expTable[curLevel - 1]);
            }
        }

        if(curLevel != DataManager.Instance.GetLevel())
        {
            DataManager.Instance.SetLevel(curLevel);
        }
    }

    public void AddExp(int _exp)
    {
        DataManager.Instance.AddUserExp(_exp);

        // At max level the experience is still stored but the labels are not refreshed.
        if (expTable.Length <= curLevel)
        {
            return;
        }

        // Only the next threshold is checked, so a gain crossing two thresholds raises the level
        // by one; the following call checks the next one.
        if (expTable[curLevel] < DataManager.Instance.GetUserExp())
        {
            // curExp is measured from the threshold just passed, where the new level starts.
            curExp = DataManager.Instance.GetUserExp() - expTable[curLevel];
            curLevel++;

            // Reuses the level panel when it is already up instead of popping up another.
            if (GameManager.Instance.GetUiPanelManager().IsPopupLevelPanel())
            {
                GameObject levelPanel = GameManager.Instance.GetUiPanelManager().GetLevelPanel();
                levelPanel.GetComponent<LevelupPanel>().PopupPanel(curLevel);
            }
            else
            {
                GameObject levelPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.LEVELUP);
                levelPanel.GetComponent<LevelupPanel>().PopupPanel(curLevel);

            }

            DataManager.Instance.SetLevel(curLevel);
        }
        else if(curLevel == 0)
        {
            curExp = DataManager.Instance.GetUserExp();
        }
        else
        {
            curExp = DataManager.Instance.GetUserExp() - expTable[curLevel - 1];
        }

        _levelLabel.text = string.Format("{0}", curLevel + 1);

        if (curLevel >= expTable.Length)
        {
            _expLabel.text = string.Format("MAX");
        }
        else
        {
            if (curLevel == 0)
            {
                _expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel]);
            }
            else
            {
                _expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel] - expTable[curLevel - 1]);
            }
        }
    }

    public int GetLevel()
    {
        return curLevel;
    }

    public bool IsMaxLevel()
    {
        if (expTable.Length <= curLevel)
        {
            return true;
        }

        return false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
