/*
 * Frees unused assets and forces a garbage collection before loading the title scene.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {
	
	void Start () {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Application.LoadLevel("titleScene");
	}
}
