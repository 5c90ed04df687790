using UnityEngine;

/// <summary>
/// Sits on the lobby's mission button beside the PopupPanelButton that opens the mission panel.
/// </summary>
public class MissionButton : MonoBehaviour 
{
	public GameObject newIcon;

	/// <summary>
	/// MissionManager shows the icon while new clears wait to be seen.
	/// </summary>
	void Start() 
	{
		MissionManager.Instance.SetMissionNewIcon(newIcon);
	}

	/// <summary>
	/// Opening the mission panel shows the new clears, so the icon goes; the panel acknowledges
	/// them when it closes.
	/// </summary>
	void OnClick()
	{
		newIcon.SetActive(false);
	}
}
