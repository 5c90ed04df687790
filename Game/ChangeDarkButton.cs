/*
 * Opens the dark-mode panel for the boat centered in the grid, skipping when nothing is centered,
 * the boat is STAGE_0 or the player's level is below its levelLock, then shows the boat's yami
 * name and description.
 */
using UnityEngine;

public class ChangeDarkButton : MonoBehaviour 
{
	public UraModeChangeHelper _helper;
	public UICenterOnChild _centerGrid;	
	public YamiMessageBox _messageBox;
	
	void Start () 
	{
	}
	
	void OnClick()	
	{
		if (_centerGrid.centeredObject == null)
		{
			return;
		}
		if (_centerGrid.centeredObject.GetComponent<BoatItem>().boatIndex == BoatItem.BOAT_ITEM.STAGE_0)
		{
			return;
		}

		BoatItem item = _centerGrid.centeredObject.GetComponent<BoatItem>();
		if(item.levelLock > GameManager.Instance.GetExpManager().GetLevel())
		{
			return;
		}
		_helper.ChangePanel();
		_messageBox.SetText(item.yamiName, item.yamiDesc);
	}

	void OnEnable()
	{
	}
}
