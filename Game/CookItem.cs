using UnityEngine;

public class CookItem : BaseItem
{
	/// <summary>
	/// Values index the item count arrays (36 long) and, minus one, the item texture names, so NONE
	/// stays 0 and new items go at the end.
	/// </summary>
	public enum COOKITEM
	{
		NONE = 0,
		MIRIN,
		EIYOU_DRINK,
		SALAD_OIL,
		GANSOUZAI,
		SMOKECHIP,
		ANIMAL,
		SAME_BLOOD,
		MAGIC_POWDER,
		COLOR_SYRUP,
		TENGUNO_UCHIWA,
		KAIYOU,
		OGAKUZU,
		INISIENOSUNA,
		ARAJIO,
		WAIHANOKAZE,
		HORROR,
		KAIBEN_DRYER,
		MINUSION,
		KINBACO_OSAKE,
		INDIAN_TEAR,
		GENTLEMAN_TANASIMI,
		TOTSUZEN_VIRUS,
		OTOMENO_KYUBI,
		INORI,
		SIBIRE_NOROI,
		MACHINE,
		SIOSAIMISTO,
		BOKUJU,
		DOKUSHIN,
		OHUKURO,
		ITO,
		RICHKASTARD,
		VODKA,
		ETERU,
		RECIPE,
	}

	public COOKITEM cookIndex;
	/// <summary>
	/// How many of the item one purchase adds.
	/// </summary>
	public int itemCount = 1;

	protected override void OnStart()
	{
		// Must be set before base.OnStart, which may read itemIndex.
		itemIndex = (int)cookIndex;
		base.OnStart();
	}
}
