/*
 * Registers this component with GameManager through SetCookSprite on Awake.
 */
using UnityEngine;

public class CookSprite : MonoBehaviour {

    void Awake()
    {
        GameManager.Instance.SetCookSprite(this);
    }
}
