using UnityEngine;

/// <summary>
/// Help popup whose pages are children of a grid in a drag panel, named "page N" for the page
/// buttons.
/// </summary>
public class HelpPanel : MonoBehaviour {

    public UIGrid uiGrid;
    public UIDraggablePanel dragPanel;

    /// <summary>
    /// Lays the pages out and scrolls back so the first page is centred.
    /// </summary>
    public void FirstShowPanel()
    {
        uiGrid.Reposition();
        dragPanel.ResetPosition();
        uiGrid.GetComponent<UICenterOnChild>().Recenter();
    }
}
