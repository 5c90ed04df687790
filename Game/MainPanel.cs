/*
 * Registers this component with GameManager through SetMainPanel on Awake.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour {

    void Awake()
    {
        GameManager.Instance.SetMainPanel(this);
    }
}
