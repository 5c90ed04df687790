/*
 * Registers this component with GameManager through SetBuffIconManager on Awake.
 */
using UnityEngine;

public class BuffIconManager : MonoBehaviour {

    void Awake()
    {
        GameManager.Instance.SetBuffIconManager(this);
    }
}
