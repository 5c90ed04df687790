/*
 * Lets a peg give up the objects attached to it as children and return itself to the spawn
 * manager, or make its attached children drop. Both paths skip any child named "childPeg".
 * Children are fetched as EiObject components, so every other child is expected to carry one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PegObject : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    public void ReleasePeg() {
        // spawn時に子供にいた場合
        if (transform.childCount > 1) {
            List<GameObject> childEiList = new List<GameObject> ();
            for (int i = 0; i < transform.childCount; ++i) {
                if (transform.GetChild(i).gameObject.name == "childPeg") {
                    continue;
                }
                childEiList.Add(transform.GetChild(i).gameObject);
            }
            foreach (GameObject ei in childEiList) {
                ei.transform.parent = null;
                // Each child is unparented before it is collected, with the first argument set to
                // true in this many-child branch.
                ei.GetComponent<EiObject>().CollectEi(true, Vector3.zero);
            }
        } else if (transform.childCount != 0){
            // With exactly one child, it is collected only when it is not the "childPeg" marker.
            if (transform.GetChild(0).gameObject.name != "childPeg") {
                transform.GetChild(0).GetComponent<EiObject>().CollectEi(false, Vector3.zero);
                transform.GetChild(0).parent = null;
            }
        }
        // Runs on every path, including when the peg has no children.
        GameManager.Instance.GetEiSpawnManager().ReleasePeg(gameObject);
    }

    // ドロップしようとしてその中で確実に1回ドロップできたらtrue
    public bool DropChildEi() {
        if (transform.childCount == 0) {
            return false;
        }
        bool isDrop = false;
        // 下のレイヤーから追加してるから下のタネからドロップする
        for (int i = 0; i < transform.childCount; ++i) {
            if (transform.GetChild(i).gameObject.name == "childPeg") {
                continue;
            }
            // フェードアウト中は除外
            if (transform.GetChild(i).GetComponent<EiObject>().IsFadeOut() == true) {
                continue;
            }
            // レアエイは除外
            if(transform.GetChild(i).GetComponent<EiObject>().bRareEi == true) {
                continue;
            }
            transform.GetChild(i).GetComponent<EiObject>().Drop();
            // Every eligible child is dropped, not just the first one, and the result is true once
            // any child has dropped.
            isDrop = true;
        }
        return isDrop;
    }

    void OnTriggerEnter(Collider col) {

    }
}
