/*
 * Both a click and ForceDestroyPanel hand the parent panel to the UI panel manager's
 * NotifyAndDestroy.
 */
using UnityEngine;

public class CloseDestroyButton : MonoBehaviour 
{
	public GameObject parent;

	void OnClick()
	{
		GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parent);
	}
	
	public void ForceDestroyPanel()
	{
		GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parent);
	}
}
