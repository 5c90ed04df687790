using UnityEngine;

/// <summary>
/// A debug label: SpawnAt shows it at a point under a parent, then it rises and hides itself.
/// </summary>
public class FlowText : MonoBehaviour {

    float flowSpeed = 20.0f;
    float showTime = 2.0f;

    UILabel label;
    float curTime;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    public string Text
    {
        get { return label.text; }
        set { label.text = value; }
    }

    public Color TextColor
    {
        get { return label.color; }
        set { label.color = value; }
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
