using UnityEngine;

/// <summary>
/// The title scene's opening: the logos under logoPanel are shown one after another, then
/// logoPanel is hidden and titlePanel appears and plays its "titleAnimation". The skip button
/// belongs under logoPanel, so it goes with the logos.
/// </summary>
public class LogoManager : MonoBehaviour {

    public GameObject logoPanel;
    public GameObject[] logoList;
    public float logoShowTime = 2.0f;
    public GameObject titlePanel;

    int logoIndex = 0;
    float curTime = 0.0f;
    bool bLogoEnd = false;

	void Start () {
        titlePanel.SetActive(false);
        logoPanel.SetActive(true);
        for (int i = 0; i < logoList.Length; i++)
        {
            logoList[i].SetActive(i == 0);
        }
	}
	
	/// <summary>
	/// Each logo stays logoShowTime seconds; after the last one the title shows.
	/// </summary>
	void Update () {
        if (bLogoEnd)
        {
            return;
        }
        curTime += Time.deltaTime;
        if (curTime < logoShowTime)
        {
            return;
        }
        curTime = 0.0f;
        logoList[logoIndex].SetActive(false);
        logoIndex++;
        if (logoIndex >= logoList.Length)
        {
            EndLogo();
            return;
        }
        logoList[logoIndex].SetActive(true);
	}

    /// <summary>
    /// Ends the logos at once and shows the title.
    /// </summary>
    public void Skip()
    {
        EndLogo();
    }

    void EndLogo()
    {
        bLogoEnd = true;
        logoPanel.SetActive(false);
        titlePanel.SetActive(true);
        titlePanel.animation.Play("titleAnimation");
    }
}
