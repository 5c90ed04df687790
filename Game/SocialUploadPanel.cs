using UnityEngine;

/// <summary>
/// The share panel; uiTexture is the texture its SocialUploadButton posts.
/// </summary>
public class SocialUploadPanel : MonoBehaviour {

    public UITexture uiTexture;

    public void SetTexture(Texture _texture)
    {
        uiTexture.mainTexture = _texture;
    }
}
