/*
 * Shows one item's texture at the texture's own pixel size, with its count as the label text.
 */
using UnityEngine;

public class StartDryPanelItem : MonoBehaviour {

    public UILabel countLabel;
    public UITexture uiTexture;

    public void SetItem(CookItem.COOKITEM index, int count)
    {
        uiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetItemTexture(index);
        uiTexture.MakePixelPerfect();
        countLabel.text = count.ToString();
    }

}
