using UnityEngine;

public class YamiNextButton : MonoBehaviour
{
    public UraModeChangeHelper uraHelper;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // Shows the second dark-mode text box.
        uraHelper.UraNext();
    }
}
