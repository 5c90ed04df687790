/*
 * Holds cook item lists for each stage and registers itself with GameManager in Awake.
 */
using UnityEngine;

public class ItemStageManager : MonoBehaviour {

    public CookItem.COOKITEM[] stage0;
    public CookItem.COOKITEM[] stage1;
    public CookItem.COOKITEM[] stage2;


    private void Awake() {
        GameManager.Instance.SetItemStageManager(this);
    }

}
