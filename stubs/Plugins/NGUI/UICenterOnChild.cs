// Stand-in of the NGUI UI toolkit: UICenterOnChild, snaps a scroll view to the child nearest its centre.
using UnityEngine;

/// <summary>
/// Put on the grid. The scroll view is the nearest UIDraggablePanel on this object or a parent.
/// Recenter: the active child nearest the view's centre becomes centeredObject and the panel
/// is moved (at once, NGUI springs there) so that child sits at the centre.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null) return;

		Vector3 center = drag.viewCenter;
		float min = float.MaxValue;
		Transform closest = null;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t == null || !t.gameObject.activeSelf) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min)
			{
				min = d;
				closest = t;
			}
		}

		if (closest == null)
		{
			mCenteredObject = null;
			return;
		}
		mCenteredObject = closest.gameObject;

		// The move that brings closest onto the centre, in the panel's parent space.
		Transform dt = drag.transform;
		Vector3 target = dt.position - (closest.position - center);
		Vector3 localTarget = dt.parent != null ? dt.parent.InverseTransformPoint(target) : target;
		Vector3 move = localTarget - dt.localPosition;
		if (drag.scale.x == 0f) move.x = 0f;
		if (drag.scale.y == 0f) move.y = 0f;
		if (drag.scale.z == 0f) move.z = 0f;
		drag.MoveRelative(move);
	}
}
