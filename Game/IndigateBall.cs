using UnityEngine;

/// <summary>
/// The carousel's page dots: one dot per item, the current one lit by its sprite.
/// </summary>
public class IndigateBall : MonoBehaviour {

    /// <summary>
    /// Needs at least as many dots as the carousel has items; extra dots are hidden.
    /// </summary>
    public UISprite[] ballList;
    public string onSpriteName;
    public string offSpriteName;

    public void SetIndigate(int count, int index)
    {
        for (int i = 0; i < ballList.Length; i++)
        {
            ballList[i].gameObject.SetActive(i < count);
        }
        ChangeIndex(index);
    }

    public void ChangeIndex(int index)
    {
        for (int i = 0; i < ballList.Length; i++)
        {
            ballList[i].spriteName = (i == index) ? onSpriteName : offSpriteName;
        }
    }
}
