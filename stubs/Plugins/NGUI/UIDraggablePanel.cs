// Stand-in of the NGUI UI toolkit: UIDraggablePanel, the scroll view whose transform is its moving content.
using UnityEngine;

/// <summary>
/// As in NGUI the panel's own transform is the content that moves, while its clip area stays put:
/// MoveRelative shifts localPosition and the clip offset the other way, so localPosition plus the
/// clip offset (in the parent's space) is the fixed view centre. ResetPosition puts the content
/// back where it started (clip offset zero). scale masks the axes the panel may move along
/// (Recenter uses it; default (1, 1, 0); a horizontal carousel has (1, 0, 0)).
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 1f, 0f);

	[SerializeField] Vector3 mClipOffset = Vector3.zero;

	/// <summary>Moves the content by relative (parent space).</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		mClipOffset -= relative;
	}

	/// <summary>Moves the content back to where it was before any move.</summary>
	public void ResetPosition()
	{
		transform.localPosition += mClipOffset;
		mClipOffset = Vector3.zero;
	}

	/// <summary>World position of the view's centre (the content's start position).</summary>
	public Vector3 viewCenter
	{
		get
		{
			Vector3 local = transform.localPosition + mClipOffset;
			return transform.parent != null ? transform.parent.TransformPoint(local) : local;
		}
	}
}
