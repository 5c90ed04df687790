/*
 * Registers this component with GameManager through SetDriveLabel on Awake.
 */
using UnityEngine;

public class DriveLabel : MonoBehaviour {

    void Awake()
    {
        GameManager.Instance.SetDriveLabel(this);
    }
}
