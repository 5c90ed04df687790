/*
 * Plays a frame-by-frame animation from spriteList, then reveals labelSet. Each Show method sets
 * the title and count text, resets the frame index and timer, shows the first frame and activates
 * the panel. Update advances one frame per interval and clears bAnimaiton when done; IsPlaying
 * reports that flag.
 */
using UnityEngine;

public class YamiTicketAnimationPanel : MonoBehaviour
{
    public UITexture uiTexture;

    float curTime;
    float targetTime;
    public Texture[] spriteList; 
    int textureIndex;
    public string buyText;
    public string textFormat = "{0} count Get";
    public UILabel countLabel;
    public UILabel titleLabel;
    public GameObject labelSet;
    public float animaitonChangeTime = 0.7f;
    public bool bAnimaiton = true;
    public string dailyTitle;
    public string dailyDesc;

    public string updateBonusTitle;
    public string updateBonusDesc;

    void Start()
    {
    }

    void Update()
    {
        if (bAnimaiton)
        {
            curTime += Time.deltaTime;
            // The frame interval starts at animaitonChangeTime.
            if (curTime > targetTime)
            {
                curTime = 0;
                // Stops once textureIndex equals spriteList.Length, one interval after the last
                // frame appeared, and then shows the labels.
                if(spriteList.Length - 1 == textureIndex - 1)
                {
                    bAnimaiton = false;
                    labelSet.SetActive(true);
                    return;
                }

                // The first tick reassigns frame 0, which the Show methods already set.
                uiTexture.mainTexture = spriteList[textureIndex++];

                // Once the fifth frame has been shown, the interval halves. With the default 0.7
                // seconds, frames from index 5 on change every 0.35 seconds.
                if (textureIndex > 4)
                {

                    targetTime = animaitonChangeTime * 0.5f;
                }
            }
        }

    }

    void OnEnable()
    {
    }

    public void ShowAnimation(int ticketCount)
    {
        // textFormat receives ticketCount as {0}.
        countLabel.text = string.Format(textFormat, ticketCount);
        titleLabel.text = buyText;
        bAnimaiton = true;
        textureIndex = 0;
        curTime = 0;
        targetTime = animaitonChangeTime;
        labelSet.SetActive(false);
        uiTexture.mainTexture = spriteList[0];
        gameObject.SetActive(true);
    }

    public void ShowDailyAnimation()
    {
        countLabel.text = dailyDesc;
        titleLabel.text = dailyTitle;
        bAnimaiton = true;
        textureIndex = 0;
        curTime = 0;
        targetTime = animaitonChangeTime;
        labelSet.SetActive(false);
        uiTexture.mainTexture = spriteList[0];
        gameObject.SetActive(true);
    }

    public void ShowUpdateBonusAnimation(int ticketCount)
    {
        countLabel.text = updateBonusDesc;
        titleLabel.text = updateBonusTitle;
        bAnimaiton = true;
        textureIndex = 0;
        curTime = 0;
        targetTime = animaitonChangeTime;
        labelSet.SetActive(false);
        uiTexture.mainTexture = spriteList[0];
        gameObject.SetActive(true);
    }

    public bool IsPlaying()
    {
        return bAnimaiton;
    }
}
