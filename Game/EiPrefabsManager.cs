/*
 * Registers with GameManager on Awake and returns the prefab whose array slot is an EI_INDEX
 * value's integer.
 */
using UnityEngine;

public class EiPrefabsManager : MonoBehaviour {

    public GameObject[] eiPrefabs; 

	// Use this for initialization
    void Awake() {
        GameManager.Instance.SetEiPrefabsManager(this);
	}

    public GameObject GetEiPrefabs(EiObject.EI_INDEX _index) {
        return eiPrefabs[(int)_index];
    }
}
