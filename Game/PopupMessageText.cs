/*
 * A title and description pair set in the Inspector for the yes/no purchase popups.
 */
using UnityEngine;

[System.Serializable]
public class PopupMessageText {

    public string title;
    public string desc;
}
