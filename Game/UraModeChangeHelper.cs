/*
 * Flips a window between a light and a dark (bDark) state with a turning animation. ChangePanel
 * toggles bDark, swaps the visible message boxes and plays RotateY forward on this object and on
 * the illustration's character child. Update waits for this object's clip to stop, then swaps the
 * window sprite, character art and label colours. It then plays both clips backwards so the panel
 * turns back showing the new side. Reset, also run from OnEnable, returns everything to the light
 * state for the centred stage.
 */
using UnityEngine;

public class UraModeChangeHelper : MonoBehaviour
{
    public UISprite windowSprite;
    public GameObject illustObject;
    /// <summary>
    /// Set during the forward turn so that Update swaps the content exactly once.
    /// </summary>
    private bool bRotatePanel = false;
    private bool bDark = false;
    private string originalCharacterName;
    private float checkTime = 0.0f;

    public GameObject yamiTextBox_1;
    public GameObject yamiTextBox_2;
    public GameObject basicMessageBox;

    // Update is called once per frame
    void Update()
    {
        if (bRotatePanel && !animation.IsPlaying("RotateY"))
        {
            windowSprite.gameObject.SetActive(false);
            windowSprite.spriteName = bDark ? "ui_yami_message_black" : "ui_yami_message_white";
            windowSprite.gameObject.SetActive(true);
            illustObject.GetComponent<BoatItem>().ChangeCharacterIllust(bDark);
            ChangeTextColor(bDark);

            // Reverse playback starts from the end of the clip, so the turn runs back to its
            // start.
            StartRevertAnimation(animation);
            StartRevertAnimation(illustObject.transform.FindChild("character").animation);
            
            bRotatePanel = false;
        }
    }

    public void ChangePanel()
    {
        StartAnimation(animation);
        StartAnimation(illustObject.transform.FindChild("character").animation);
        bRotatePanel = true;
        bDark = !bDark;

        if (bDark == true)
        {
            yamiTextBox_1.SetActive(true);
            yamiTextBox_2.SetActive(false);
            basicMessageBox.SetActive(false);
        }
        else
        {
            yamiTextBox_1.SetActive(false);
            yamiTextBox_2.SetActive(false);
            basicMessageBox.SetActive(true);
        }
    }

    /// <summary>
    /// Restarts the clip from time 0 at double speed, even if it is already playing.
    /// </summary>
    void StartAnimation(Animation anim)
    {
        anim["RotateY"].speed = 2.0f;
        anim["RotateY"].time = 0;
        anim.Stop();
        anim.Play("RotateY");
    }

    void StartRevertAnimation(Animation anim)
    {
        // A negative speed with the time set to the clip length plays the clip backwards to its
        // start.
        anim["RotateY"].speed = -2.0f;
        anim["RotateY"].time = anim["RotateY"].length;
        anim.Play("RotateY");

    }

    /// <summary>
    /// Dark uses white labels; light uses a grey of RGB 62, 58, 57.
    /// </summary>
    void ChangeTextColor(bool _bDark)
    {
        if (bDark)
        {
            foreach (UILabel l in TextLabelArray)
            {
                l.color = Color.white;
            }
        }
        else
        {
            foreach (UILabel l in TextLabelArray)
            {
                l.color = new Color(62f/255f, 58f/255f, 57f/255f , 1.0f);
            }
        }
    }

    /// <summary>
    /// STAGE_0, and stages whose levelLock is above the player's current level, get the default
    /// message box; any other stage gets the white yami box. The character, text colour and message
    /// boxes are always reset to light.
    /// </summary>
    public void Reset(BoatItem.BOAT_ITEM stage)
    {
        if (stage == BoatItem.BOAT_ITEM.STAGE_0)
        {
            windowSprite.spriteName = "ui_messagebox_default";
        }
        else if (illustObject.GetComponent<BoatItem>().levelLock > GameManager.Instance.GetExpManager().GetLevel())
        {
            windowSprite.spriteName = "ui_messagebox_default";
        }
        else
        {
            windowSprite.spriteName = "ui_yami_message_white";
        }
        illustObject.GetComponent<BoatItem>().Reset();
        bDark = false;

        ChangeTextColor(bDark);

        yamiTextBox_1.SetActive(false);
        yamiTextBox_2.SetActive(false);
        basicMessageBox.SetActive(true);
    }
    public UICenterOnChild _centerGrid;
    /// <summary>
    /// Resets to the BoatItem at the centre of the grid, or to STAGE_0 when nothing is centred.
    /// </summary>
    void OnEnable()
    {
        if (_centerGrid.centeredObject)
            Reset (_centerGrid.centeredObject.GetComponent<BoatItem>().boatIndex);
        else
        {
            Reset (BoatItem.BOAT_ITEM.STAGE_0);
        }
    }

    public UILabel[] TextLabelArray;

    /// <summary>
    /// Moves from the first yami text box to the second.
    /// </summary>
    public void UraNext()
    {
        yamiTextBox_1.SetActive(false);
        yamiTextBox_2.SetActive(true);
        
    }
}
