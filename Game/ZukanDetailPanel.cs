using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Detail of one collected creature in the collection book.
/// </summary>
public class ZukanDetailPanel : MonoBehaviour 
{
	public UITexture eiTexture;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel numberLabel;
	public string numberFormat = "No.{0}";

	/// <summary>
	/// _collectIndex counts only the collected entries of the type, as CollectPanel's xPosition
	/// does: 1 is the second collected one. An index past the collected entries shows nothing.
	/// </summary>
	public void ShowPanel(DataManager.COLLECT_TYPE _type, int _collectIndex)
	{
		List<EiObject.EI_INDEX> list = DataManager.Instance.GetColletTypeEiList(_type);

		int collectCount = 0;
		foreach (EiObject.EI_INDEX index in list)
		{
			if (!DataManager.Instance.IsCollectEi(index))
			{
				continue;
			}
			if (collectCount == _collectIndex)
			{
				SetEi(index);
				gameObject.SetActive(true);
				return;
			}
			collectCount++;
		}
	}

	void SetEi(EiObject.EI_INDEX _index)
	{
		eiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(_index);
		eiTexture.MakePixelPerfect();

		EiObject ei = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(_index).GetComponent<EiObject>();
		nameLabel.text = ei.eiName;
		descLabel.text = ei.eiDesc;
		numberLabel.text = string.Format(numberFormat, DataManager.Instance.ConvertEiIndexForCollect(_index));
	}
}
