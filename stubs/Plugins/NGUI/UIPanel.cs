// Stand-in of the NGUI UI toolkit: UIPanel (draws the widgets under it; nothing to hold here).
using UnityEngine;

/// <summary>The panel that draws the widgets below it. Only its presence matters to the game.</summary>
public class UIPanel : MonoBehaviour
{
}
