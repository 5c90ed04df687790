using UnityEngine;

/// <summary>
/// The carousel's text box; countLabel is needed only where items come in counts (the cook shop).
/// </summary>
public class ItemDescChanger : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel costLabel;
    public UILabel countLabel;

    public void ChangeItemLabel(string name, string desc, int cost)
    {
        nameLabel.text = name;
        descLabel.text = desc;
        costLabel.text = string.Format("{0:N0}", cost);
    }

    public void ChangeItemLabel(string name, string desc, int cost, int count)
    {
        ChangeItemLabel(name, desc, cost);
        countLabel.text = string.Format("x{0}", count);
    }
}
