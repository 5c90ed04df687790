/*
 * Copies dryIndex into itemIndex, then runs BaseItem's own start logic.
 */
using UnityEngine;

public class DryItem : BaseItem
{
	public enum DRY_ITEM
	{
		SMALL_FAN,
		MEDIUM_FAN,
		LARGE_FAN,
	}

	public DRY_ITEM dryIndex;

	protected override void OnStart()
	{
		itemIndex = (int)dryIndex;
		base.OnStart();
	}
}
