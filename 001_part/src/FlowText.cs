using UnityEngine;

/// <summary>
/// A debug label: SpawnAt shows it at a point under a parent, then it rises and hides itself.
/// </summary>
public class FlowText : MonoBehaviour {

    public float flowSpeed = 20.0f;
    public float showTime = 2.0f;

    UILabel _label;
    float curTime;

    /// <summary>
    /// The label is fetched on first use, since the text may be set while the object is inactive.
    /// </summary>
    UILabel Label
    {
        get
        {
            if (_label == null)
            {
                _label = GetComponent<UILabel>();
            }
            return _label;
        }
    }

    public string Text
    {
        get { return Label.text; }
        set { Label.text = value; }
    }

    public Color TextColor
    {
        get { return Label.color; }
        set { Label.color = value; }
    }

    /// <summary>
    /// Takes the owner's layer so the owner's UI camera draws it; the position is local to the
    /// parent when bLocalPosition is set, else a world position. The label keeps its own scale.
    /// </summary>
    public void SpawnAt(GameObject owner, Vector3 position, Transform parent, bool bLocalPosition)
    {
        Vector3 scale = transform.localScale;
        transform.parent = parent;
        transform.localScale = scale;
        gameObject.layer = owner.layer;
        if (bLocalPosition)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
        curTime = 0.0f;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Rises flowSpeed units a second and hides itself after showTime seconds.
    /// </summary>
    void Update()
    {
        curTime += Time.deltaTime;
        transform.localPosition += Vector3.up * flowSpeed * Time.deltaTime;
        if (curTime > showTime)
        {
            gameObject.SetActive(false);
        }
    }
}
