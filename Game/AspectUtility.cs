using UnityEngine;

public class AspectUtility {

    /// <summary>
    /// Maps a full-screen pixel position into the main camera's viewport rect; with the full rect
    /// (0, 0, 1, 1) the position is unchanged. For example x 54 on a 1080-wide screen with a rect
    /// from x 0.1 and width 0.8 gives 108 + 43.2 = 151.2.
    /// </summary>
    public static Vector3 convertScreenPosition(Vector3 _position)
    {
        Rect rect = GameManager.Instance.GetMainCamera().rect;
        return new Vector3(Screen.width * rect.x + _position.x * rect.width,
                           Screen.height * rect.y + _position.y * rect.height,
                           _position.z);
    }
}
