/*
 * Shows one object group per grade, switched on as mission points cross each grade's threshold. It
 * also announces newly earned grades with a popup and a pointing arrow. OnEnable hides every group
 * and clamps the saved click level to the grade the points earn. It then shows the groups up to
 * that level and calls CheckMinatoGrade. CheckMinatoGrade updates the points-to-next label and,
 * outside the title, announces the first unseen grade. Update then announces each remaining grade,
 * one every 2.5 s. currentGrade, targetGrade, bNextLevelShow and curTime are the state shared
 * between CheckMinatoGrade and Update.
 */
using UnityEngine;

/// <summary>
/// One grade's set of scene objects, switched on or off as a whole. Element 0 of minatoObjectList
/// is the anchor that the new-grade arrow is placed against, so any grade that gets announced needs
/// at least one entry.
/// </summary>
[System.Serializable]
public class OrenoMinatoObject
{
    public GameObject[] minatoObjectList;

    public void ShowObject()
    {
        foreach (GameObject gob in minatoObjectList)
        {
            gob.SetActive(true);
        }
    }

    public void DisableObject()
    {
        foreach (GameObject gob in minatoObjectList)
        {
            gob.SetActive(false);
        }
    }
}

/// <summary>
/// Threshold and popup text for one grade. requirePoint is multiplied by 10 before it is compared
/// with mission points, so a value of 12 means 120 points.
/// </summary>
[System.Serializable]
public class OrenoMinatoGradeInfomation {

	public int requirePoint;

	public string text;
}

/// <summary>
/// Mission panel.
/// </summary>
public class OrenoMinatoPanel : MonoBehaviour {

	/// <summary>
	/// Indexed by grade, in parallel with minatoGradeTable. The popup code reads both arrays with
	/// the same grade number.
	/// </summary>
	public OrenoMinatoObject[] objectList;

	public OrenoMinatoGradeInfomation[] minatoGradeTable;

    public UILabel nextRequirePointLabel;

    public string titleFormat;

    public GameObject leftNewArrow;
    public GameObject rightNewArrow;

    /// <summary>
    /// When true, the panel shows no grade popups or arrows, leaves the banner alone and ignores
    /// clicks on the point bar.
    /// </summary>
    public bool bTitle = true;

    public GameObject pointBar;

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start () {}

    /// <summary>
    /// Last grade already announced. It is set in CheckMinatoGrade and advanced in Update.
    /// </summary>
    int currentGrade = -1;
    /// <summary>
    /// Grade earned by the current points. CheckMinatoGradeForFirst and CheckMinatoGrade both
    /// overwrite it.
    /// </summary>
    int targetGrade = -1;
    /// <summary>
    /// Set by CheckMinatoGrade when more than one grade is waiting to be announced. It keeps Update
    /// working until currentGrade reaches targetGrade.
    /// </summary>
    bool bNextLevelShow = false;
    float curTime = 0.0f;

    void Update()
    {
        if (bNextLevelShow == false)
        {
            return;
        }
        curTime += Time.deltaTime;
        if (curTime > 2.5f)
        {

            // A further grade is announced only when the earned grade is still ahead and the panel
            // is not on the title. UiPanelManager must also report no open popup for this panel,
            // so popups never stack.
            if (targetGrade > currentGrade && !bTitle && !GameManager.Instance.GetUiPanelManager().IsPopupPanelForOrenoPanel())
            {
                Debug.Log("popup grade");
                // Advances before indexing, so the popup, the arrow and SetMinato all use the
                // grade being announced.
                currentGrade += 1;
                GameObject popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
                popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE_CLICK, titleFormat, minatoGradeTable[currentGrade].text, null);
                GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_MINATO_LEVEL_UP);

                Camera orenoCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);

				// The first object's screen x decides the arrow side. An object past half the
				// screen width gets the right arrow, otherwise the left one.
				Vector3 minatoScreenPos = orenoCamera.WorldToScreenPoint( objectList[currentGrade].minatoObjectList[0].gameObject.transform.position );
                
                SetMinato(currentGrade);

                // New arrow
                rightNewArrow.SetActive(false);
                leftNewArrow.SetActive(false);
                if (minatoScreenPos.x > Screen.width * 0.5f)
                {
                    rightNewArrow.SetActive(true);

					Vector3 arrowPosition = objectList[currentGrade].minatoObjectList[0].gameObject.transform.localPosition ;
					// Arrow offset in local y: -5 for the second-to-last grade, +55 for the last
					// grade, and +5 for the rest. For example, with a 6-entry table, grade 4 gets
					// -5 and grade 5 gets +55.
					if(currentGrade == minatoGradeTable.Length - 2)
					{
						arrowPosition.y -= 5f ;
					}
					else if(currentGrade == minatoGradeTable.Length - 1)
					{
						arrowPosition.y += 55f ;
					}
					else
					{
						arrowPosition.y += 5f ;
					}
					rightNewArrow.transform.localPosition = arrowPosition;
                }
                else
                {
                    leftNewArrow.SetActive(true);

					Vector3 arrowPosition = objectList[currentGrade].minatoObjectList[0].gameObject.transform.localPosition ;

					if(currentGrade == minatoGradeTable.Length - 2)
					{
						arrowPosition.y -= 5f ;
					}
					else if(currentGrade == minatoGradeTable.Length - 1)
					{
						arrowPosition.y += 55f ;
					}
					else
					{
						arrowPosition.y += 5;
					}
					leftNewArrow.transform.localPosition = arrowPosition;
                }
                // Restarting the timer makes the next grade wait another 2.5 s.
                curTime = 0.0f;
            }
            else if (targetGrade <= currentGrade)
            {
                // Every earned grade has now been shown, so Update returns early again. While a
                // popup is open, neither branch runs and the check repeats each frame.
                bNextLevelShow = false;
            }
        }
    }

    void OnEnable()
    {
        Debug.Log("orenominato enable");
        // The mission point total is read once and used by both the clamp and CheckMinatoGrade.
        int missionPoint = MissionManager.Instance.GetMissionPoint();
        if ( bTitle == false )
        {
            leftNewArrow.SetActive(false);
            rightNewArrow.SetActive(false);
        }
        

        // Hides every group first, because SetMinato only switches objects on.
        Reset();
        int targetLevel = DataManager.Instance.GetMinatoClickLevel();
        // The saved click level may be higher than the grade the points now earn. In that case it
        // is lowered and saved. For example, saved 3 with points that reach only grade 1 saves 1.
        if (targetLevel > this.CheckMinatoGradeForFirst(missionPoint))
        {
            targetLevel = this.CheckMinatoGradeForFirst(missionPoint);
            DataManager.Instance.SetMinatoClickLevel(targetLevel);
            Debug.Log("bug fix");
        }
        // Shows everything already seen. CheckMinatoGrade then announces anything newer on top of
        // it.
        SetMinato(targetLevel);
        CheckMinatoGrade(missionPoint);

        if (bTitle == false)
        {
            // Hides the banner while the panel is open outside the title. OnDisable shows it
            // again.
            GameManager.Instance.HideFluctBanner();
        }
    }

    void OnDisable()
    {
        if (bTitle == false)
        {
            GameManager.Instance.ShowFluctBanner();
        }
    }

    /// <summary>
    /// Finds the highest grade whose scaled threshold the points reach and writes the points still
    /// needed to the label. For example, requirePoint values 0, 5, 12 with 70 points give grade 1
    /// and a label of 120 - 70 = 50. Outside the title it also starts announcing any grade above
    /// the saved click level. It returns the earned grade, or -1 below the first threshold.
    /// </summary>
    int CheckMinatoGrade( int _point )
    {
        targetGrade = -1;
        // Scans from the top grade down, so the first match is the highest grade reached.
        for (int i = minatoGradeTable.Length - 1; i >= 0; --i)
        {
            if (minatoGradeTable[i].requirePoint * 10 <= _point)
            {
                targetGrade = i;
                Debug.Log(targetGrade);
                if (i == minatoGradeTable.Length - 1)
                {
                    nextRequirePointLabel.text = "MAX";
                }
                else
                {
                    nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i + 1].requirePoint * 10 - _point);
                    Debug.Log(minatoGradeTable[i + 1].requirePoint * 10);
                }
                break;
            }
        }

        // The points do not reach even grade 0. The label shows the distance to it; for example,
        // requirePoint 5 with 30 points shows 20.
        if (targetGrade == -1)
        {
            nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[0].requirePoint * 10 - _point);
        }

        // new popup
        if (targetGrade > DataManager.Instance.GetMinatoClickLevel() && !bTitle )
        {
            Debug.Log("popup grade");
            // Announces the grade right after the saved level, but saves the whole target at once.
            // For example, saved 0 with target 3 pops up grade 1 here, and Update then shows 2 and
            // 3.
            currentGrade = DataManager.Instance.GetMinatoClickLevel() + 1;
            SetMinato(currentGrade);
            DataManager.Instance.SetMinatoClickLevel(targetGrade);

            Debug.Log(currentGrade);
            Debug.Log(targetGrade);
            // check last
            if (currentGrade >= targetGrade)
            {
                bNextLevelShow = false;
                Debug.Log("next false");
            }
            else
            {
                bNextLevelShow = true;
            }

            GameObject popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE_CLICK, titleFormat, minatoGradeTable[currentGrade].text, null);
            GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_MINATO_LEVEL_UP);

            Camera orenoCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);

			// Unlike Update, this places the arrow at the anchor's world position plus 5 on y.
			Vector3 minatoScreenPos = orenoCamera.WorldToScreenPoint( objectList[currentGrade].minatoObjectList[0].gameObject.transform.position );

            if (minatoScreenPos.x > Screen.width * 0.5f)
            {
                rightNewArrow.SetActive(true);

				Vector3 minatoSObjectPos = objectList[currentGrade].minatoObjectList[0].gameObject.transform.position;
                minatoSObjectPos.y += 5;
                rightNewArrow.transform.position = minatoSObjectPos;
            }
            else
            {
                leftNewArrow.SetActive(true);
				Vector3 minatoSObjectPos = objectList[currentGrade].minatoObjectList[0].gameObject.transform.position;
                minatoSObjectPos.y += 5;
                leftNewArrow.transform.position = minatoSObjectPos;
            }
            // Restarts the timer so the next grade from Update waits the full 2.5 s.
            curTime = 0.0f;
        }
   
        return targetGrade;
    }

    /// <summary>
    /// Runs the same scan and label update as CheckMinatoGrade, with no popup and no save. It still
    /// overwrites the targetGrade field.
    /// </summary>
    int CheckMinatoGradeForFirst(int _point)
    {
        targetGrade = -1;
        for(int i = minatoGradeTable.Length - 1; i >= 0; --i)
        {
            if ( minatoGradeTable[i].requirePoint * 10 <= _point)
            {
                targetGrade = i;
                Debug.Log(targetGrade);
                if (i == minatoGradeTable.Length - 1)
                {
                    nextRequirePointLabel.text = "MAX";
                }
                else
                {
                    nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i + 1].requirePoint * 10 - _point);
                    Debug.Log(minatoGradeTable[i + 1].requirePoint * 10);
                }
                break;
            }
        }
        return targetGrade;
    }

    /// <summary>
    /// Reports whether the points earn a grade above the saved click level. The local targetGrade
    /// hides the field, so panel state is untouched, but the label is still rewritten.
    /// </summary>
    public bool IsNewObject()
    {
        int targetGrade = -1;
        int _point = MissionManager.Instance.GetMissionPoint();
        for (int i = minatoGradeTable.Length - 1; i >= 0; --i)
        {
            if (minatoGradeTable[i].requirePoint * 10 <= _point)
            {
                targetGrade = i;
                Debug.Log(targetGrade);
                if (i == minatoGradeTable.Length - 1)
                {
                    nextRequirePointLabel.text = "MAX";
                }
                else
                {
                    nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i + 1].requirePoint * 10 - _point);
                    Debug.Log(minatoGradeTable[i + 1].requirePoint * 10);
                }
                break;
            }
        }

        if (targetGrade > DataManager.Instance.GetMinatoClickLevel())
        {
            return true;
        }
        return false;
    }

	void SetMinato( int grade )
	{
		// A grade equal to the group count is clamped to the last group. Groups 0 through grade
		// are shown together, and a grade of -1 shows none.
		if ( grade == objectList.Length ) grade = objectList.Length - 1 ;
		for (int i = 0; i <= grade; ++i)
		{
			objectList[i].ShowObject();
		}
        Resources.UnloadUnusedAssets();
	}

    void Reset()
    {
        foreach (OrenoMinatoObject oob in objectList)
        {
            oob.DisableObject();
        }
    }
	
    /// <summary>
    /// Toggles the point bar on each click, except on the title.
    /// </summary>
    void OnClick()
    {
        if (bTitle)
        {
            return;
        }
        if (pointBar.activeSelf)
        {
            pointBar.SetActive(false);
        }
        else
        {
            pointBar.SetActive(true);
        }
    }
}
