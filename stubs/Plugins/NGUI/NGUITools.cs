// Stand-in of the NGUI UI toolkit: NGUITools helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first active, enabled camera whose cullingMask includes 1 &lt;&lt; layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go == null || !go.activeInHierarchy) continue;
			Camera cam = go.GetComponent<Camera>();
			if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	/// <summary>The component T on the object or on its nearest parent that has one.</summary>
	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
