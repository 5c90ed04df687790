/*
 * Runs the start screen's rewards once the UI panel manager exists: a 39-ticket update bonus,
 * given at most once per component life and recorded in saved data, and a one-ticket daily bonus
 * checked again on every enable. Both skip a first game, which instead opens the help panel at
 * start.
 */
using UnityEngine;

public class StartPanel : MonoBehaviour {

    bool bCheckDailyBonus = false;
    bool bCheckUpdateBonus = false;

	// Use this for initialization
	void Awake () {
        GameManager.Instance.SetStartPanel(this);
	}

    void Start()
    {
        if (DataManager.Instance.IsFirstGame())
        {
            GameObject helpPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.HELP);
            helpPanel.GetComponent<HelpPanel>().FirstShowPanel();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!bCheckUpdateBonus && GameManager.Instance.GetUiPanelManager() != null)
        {
            if (!DataManager.Instance.IsUpdateBonus202()
                && !DataManager.Instance.IsFirstGame())
            {
                DataManager.Instance.AddTicket(39);
                GameObject yamiTicketAnimationPanel = 
                    GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_ANIMATION);
                yamiTicketAnimationPanel.GetComponent<YamiTicketAnimationPanel>().ShowUpdateBonusAnimation(39);
                DataManager.Instance.UpdateBonus202Done();
                StatisticsManager.Instance.DailyPlayFlagOff();

                // Clearing the daily flag and marking the daily check done keeps the daily ticket
                // from being added in the same pass as the update bonus.
                bCheckDailyBonus = true;
            }
            bCheckUpdateBonus = true;
        }
        if (!bCheckDailyBonus && GameManager.Instance.GetUiPanelManager() != null)
        {
            if (StatisticsManager.Instance.IsDailyPlay()
                && !DataManager.Instance.IsFirstGame())
            {
                DataManager.Instance.AddTicket(1);
                GameObject yamiTicketAnimationPanel =
                    GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_ANIMATION);
                yamiTicketAnimationPanel.GetComponent<YamiTicketAnimationPanel>().ShowDailyAnimation();
                StatisticsManager.Instance.DailyPlayFlagOff();
            }
            // Marked done whether or not a ticket was given, so the check runs once per enable.
            bCheckDailyBonus = true;
        }

	}

    void OnEnable()
    {
        if (GameManager.Instance.GetSoundManager())
        {
            GameManager.Instance.GetSoundManager().PlayBGM(SoundManager.BGM_SOUND_TYPE.BGM_NORMAL);
        }

        // Re-arms only the daily check; the update-bonus check stays done.
        bCheckDailyBonus = false;
    }
}
