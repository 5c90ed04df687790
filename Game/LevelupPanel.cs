using UnityEngine;

/// <summary>
/// Level-up popup; a CloseDestroyButton closes it.
/// </summary>
public class LevelupPanel : MonoBehaviour {

    public UILabel levelLabel;

    void Awake()
    {
        GameManager.Instance.SetLevelUpPanel(this);
    }

    /// <summary>
    /// Shown level is one-based, as in ExpManager's label.
    /// </summary>
    public void PopupPanel(int level)
    {
        levelLabel.text = string.Format("{0}", level + 1);
        GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_LEVEL_UP);
    }
}
