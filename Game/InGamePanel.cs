/*
 * Registers this component with GameManager through SetIngamePanel on Awake.
 */
using UnityEngine;

public class InGamePanel : MonoBehaviour {

    void Awake()
    {
        GameManager.Instance.SetIngamePanel(this);
    }
}
