using UnityEngine;

/// <summary>
/// One result row: the creature's picture and name, how many were caught and a new mark.
/// </summary>
public class EiResultItem : MonoBehaviour {

    public UITexture eiTexture;
    public UILabel nameLabel;
    public UILabel countLabel;
    public GameObject newIcon;
    public string countFormat = "x{0}";

    public void SetItem(EiObject.EI_INDEX _index, int count, bool newCollect)
    {
        eiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(_index);
        eiTexture.MakePixelPerfect();
        nameLabel.text = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(_index).GetComponent<EiObject>().eiName;
        countLabel.text = string.Format(countFormat, count);
        newIcon.SetActive(newCollect);
    }
}
