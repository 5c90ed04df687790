/*
 * A click forwards to logoManager.Skip; nothing else here runs.
 */
using UnityEngine;

public class TitleSkipButton : MonoBehaviour {

    public LogoManager logoManager;
    public GameObject orenoPanel;
    bool bOrenoSkip = false;

	void OnClick()
    {
        logoManager.Skip();
	}
}
