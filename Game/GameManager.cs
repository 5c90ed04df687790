/*
 * Acts as a singleton that persists across scenes: other components register with it through Set
 * methods and look each other up through Get methods, and it runs the start and end of a drying
 * round. Instance finds an existing GameManager or creates one. Update waits until five core
 * managers are registered, then resumes a saved game once; it also re-checks internet time every
 * 300 seconds and shows a result panel that another popup had held back. StartFishing and
 * DryFinish pair up: the first sets bDryStart and starts the timers, the second clears them,
 * resets the managers and builds the result panel. The ad banner and icon methods share the ad
 * slot indices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Cached singleton; the Unity object check in Instance also treats a destroyed instance as
	/// missing.
	/// </summary>
	private static GameManager _instance;
    private EiSpawnManager eiSpawnManager;
	private SelectBoatPanel selectBoatPanel;
	private SelectDryItemPanel selectDryItemPanel;
    private SelectCookPanel selectCookItemPanel;
    private UISpawnManager uiSpawnManager;
    private FingerBox fingerBox;
    private DrySpeedGaugeBar drySpeedGaugeBar;
    private ExpManager expManager;
    private WeatherManager weatherManager;
    private EnemySpawnManager enemySpawnManager;
    private Camera mainCamera;

	private CookSprite cookSprite;
	private StartPanel startPanel;
    private InGamePanel ingamePanel;
    private PopupMessagePanel popupPanel;
    private MissionPanel missionPanel;
    private BuffIconManager buffIconManager;
    private DriveLabel driveLabel;

    // Stage 0 is the first, easy stage.
    public enum STAGE { STAGE_EASY = 0 }

    /// <summary>
    /// Stage chosen for the round. SetStage or ContinueGame sets it, and it is passed as an int
    /// when the weather is chosen.
    /// </summary>
    private BoatItem.BOAT_ITEM curStage = BoatItem.BOAT_ITEM.STAGE_1;

    private UIPanelChecker uiPanelChecker;

    private bool bDryStart;

    private DateTime eiInstanceTime;

    private EffectManager effectManager;

    private SoundManager soundManager;

    private TimeManager timeManager;

    /// <summary>
    /// Seconds added up by DryAccelate; cleared by Reset and DryFinish.
    /// </summary>
    private float dryAccelateTime;

    private ResultPanel resultPanel;

    /// <summary>
    /// Rare count requested along with the stage; StartFishing caps it against the ticket count.
    /// </summary>
    private int selectRareCount;

    private EiTextureManager eiTextureManager;

    private EiPrefabsManager eiPrefabsManager;

    private ItemStageManager itemStageManager;

    private CollectPanel collectPanel;

    private LevelupPanel levelupPanel;

    private ShopButton shopButton;

    private UiPanelManager uiPanelManger;

    public static GameManager Instance
    {
        get {

            // Looks up a GameManager in the scene first and creates a new object named GameManager
            // only when none exists.
            if (!_instance) {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (!_instance) {

                    var obj = new GameObject("GameManager", typeof(GameManager));
                    _instance = obj.GetComponent<GameManager>(); 
                }
            }
            return _instance;
        }
    }

    private bool bFirstSetting;

    public GameManager() {
    }


    private wwwTime wwwTimeInstance;

    /// <summary>
    /// Keeps the time source so Update can query it again, and requests the first reading at once.
    /// </summary>
    public void SetWwwTime(wwwTime _wwwtime) {
        wwwTimeInstance = _wwwtime;
        _wwwtime.GetTime(OnWWWTimeCallback);
    }

    private DateTime internetTime;
    private bool bInternetTimeGet;
    private bool bTimeSyncOK;

    public bool IsGetIntertnetTime() {
        return bInternetTimeGet;
    }

    public bool IsVerifycationTimeSync() {
        return bTimeSyncOK;
    }

    /// <summary>
    /// Seconds since the last internet time request; Update resets it after 300.
    /// </summary>
    private float checkInternetTimeCurTime;

    /// <summary>
    /// Set by DryFinish when another popup blocks the result panel; Update shows the panel once
    /// that popup is gone.
    /// </summary>
    private bool bWaitResultPanel;

    /// <summary>
    /// Set while the banner is shown, so ShowFluctBanner runs its body once until HideFluctBanner
    /// clears it.
    /// </summary>
    private bool bFluctShow;

    private MainPanel mainPanel;

    /// <summary>
    /// Compares the device clock with internet time, both as local time. A difference under 10
    /// minutes either way marks the clock as in sync, and anything else marks it out of sync.
    /// </summary>
    private void OnWWWTimeCallback(bool _bsuccess, DateTime dt) {
        bInternetTimeGet = _bsuccess;
        internetTime = dt.ToLocalTime();

        Debug.Log(_bsuccess);
        Debug.Log(dt.ToLocalTime());
        Debug.Log(DateTime.UtcNow.ToLocalTime());

        if (!_bsuccess) {
            bTimeSyncOK = false;
        }

        // Example: a device clock of 12:05 against an internet time of 12:00 is 5 minutes apart
        // and passes; 12:15 is 15 minutes apart and fails.
        TimeSpan span = DateTime.Now - internetTime;
        if (Math.Abs(span.TotalMinutes) < 10) {
            bTimeSyncOK = true;
            Debug.Log("time Sync Ok");
        }
        else {
            bTimeSyncOK = false;
            Debug.Log("maybe cheating Time");
        }
    }

    public void SetUiPanelManager(UiPanelManager _manager) {
        uiPanelManger = _manager;
    }

    public UiPanelManager GetUiPanelManager() {
        return uiPanelManger;
    }

    public void SetEiSpawnManager(EiSpawnManager _manager) {
        eiSpawnManager = _manager;
    }

    public void SetMainCamera(Camera _camera) {
        mainCamera = _camera;
    }

    public Camera GetMainCamera() {
        return mainCamera;
    }

    private BannerObject bannerObject;

    private BoatItem.BOAT_ITEM selectStage;

    public void SetBannerObejct(BannerObject _obj) {
        bannerObject = _obj;

        // Only on Android: adds a custom-size banner whose vertical offset is the screen height
        // minus the banner object's screen y, then shows it.
        if (Application.platform == RuntimePlatform.Android) { 
            GameObject fluctUtility = GameObject.Find("AdfurikunUtility");
            if (fluctUtility != null) {
                //the appID is Banner AdNetwork
                AdfurikunUtility fluctUtilityCore = fluctUtility.GetComponent<AdfurikunUtility>();

                fluctUtilityCore.addCustomSizeAd(fluctUtilityCore.bannerAd[1].androidAppID, 0, (int)(Screen.height - bannerObject.GetScreenPosition().y),
                                       AdfurikunUtility.AdSize.Banner, AdfurikunBannerAd.AndroidTransition.DEFAULT, true);

                Debug.Log("adfuri banner ok");
                // Only the first two ads added can set bannerIndex; later calls keep the index
                // already stored.
                if (adfuriCount <= 1) { 
                    bannerIndex = adfuriCount;
                }

                fluctUtilityCore.showCustomSizeAd(bannerIndex);
                adfuriCount++;
                // Lets ShowFluctBanner show the custom banner; before this is set, ShowFluctBanner
                // only hides banner 1.
                bInitBanner = true;
            }
        }
        // Shows the banner right away in every game except the first.
        if (!DataManager.Instance.IsFirstGame()) { 
            Instance.ShowFluctBanner(); 
        }
    }

    public BannerObject GetBannerObject() {
        return bannerObject;
    }

    public DateTime GetInternetTime() {
        return internetTime;
    }

    public BoatItem.BOAT_ITEM GetStage() {
        return curStage;
    }

    public bool IsDryStart() {
        return bDryStart;
    }

    public EiSpawnManager GetEiSpawnManager() {
        return eiSpawnManager;
    }

    public void SetUISpawnManager(UISpawnManager _manager) {
        uiSpawnManager = _manager;
    }

    public void SetMainPanel(MainPanel _panel) {
        mainPanel = _panel;
    }

    public void SetCollectPanel(CollectPanel _panel) {
        collectPanel = _panel;
    }

    public CollectPanel GetCollectPanel() {
        return collectPanel;
    }

    public void SetBuffIconManager(BuffIconManager _manager) {
        buffIconManager = _manager;
    }

    public void SetShopButton(ShopButton _button) {
        shopButton = _button;  
    }

    public void SetEiPrefabsManager(EiPrefabsManager _manager) {
        eiPrefabsManager = _manager;
    }

    public EiPrefabsManager GetEiPrefabsManager() {
        return eiPrefabsManager;
    }

    public BuffIconManager GetBuffIconManager() {
        return buffIconManager;
    }

    public void SetEiTextureManager(EiTextureManager _manager) {
        eiTextureManager = _manager;
    }

    public void SetItemStageManager(ItemStageManager _manager) {
        itemStageManager = _manager;
    }

    public ItemStageManager GetItemStageManager() {
        return itemStageManager;
    }

    public EiTextureManager GetEiTextureManager() {
        return eiTextureManager;
    }

    public UISpawnManager GetUISpawnManager() {
        return uiSpawnManager;
    }

    public void SetEffectManager(EffectManager _manager) {
        effectManager = _manager;
    }

    public void SetEnemySpawnManager(EnemySpawnManager _manager) {
        enemySpawnManager = _manager;
    }

    public EnemySpawnManager GetEnemySpawnManager() {
        return enemySpawnManager;
    }

    public EffectManager GetEffectManager() {
        return effectManager;
    }

    public void SetDrySpeedGaugeBar(DrySpeedGaugeBar _bar) {
        drySpeedGaugeBar = _bar;
        // Restores the gauge from saved continue data as soon as the bar registers.
        drySpeedGaugeBar.SetSliderValue(ContinueManager.Instance.GetContinueDryGaugeBarValue());
    }

    public void SetMissionPanel(MissionPanel _panel) {
        missionPanel = _panel;
    }

    public MissionPanel GetMissionPanel() {
        return missionPanel;
    }

    public void SetLevelUpPanel(LevelupPanel _panel) {
        levelupPanel = _panel;
    }

    public LevelupPanel GetLevelUpPanel() {
        return levelupPanel;
    }

    public DrySpeedGaugeBar GetDrySpeedGaugeBar() {
        return drySpeedGaugeBar;
    }

    public void SetSelectBoatPanel(SelectBoatPanel _panel) {
        selectBoatPanel = _panel;
    }

    public void SetCookSprite(CookSprite _cook) {
        cookSprite = _cook;
    }

    public CookSprite GetCookSprite() {
        return cookSprite;
    }

	public void SetStartPanel(StartPanel _panel){
		startPanel = _panel;
	}

    public void SetIngamePanel (InGamePanel _panel){
        ingamePanel = _panel;
    }

    public void SetResultPanel(ResultPanel _panel) {
        resultPanel = _panel;
    }

    public ResultPanel GetResultPanel() {
        return resultPanel;
    }

    public void SetSoundManager(SoundManager _manager) {
        soundManager = _manager;
    }

    public SoundManager GetSoundManager() {
        return soundManager;
    }

    public void SetUIPanelChecker(UIPanelChecker _checker) {
        uiPanelChecker = _checker;
    }

    public UIPanelChecker GetUIPanelChecker() {
        return uiPanelChecker;
    }

    public void SetTimeManager(TimeManager _manager) {
        timeManager = _manager;
    }

    public TimeManager GetTimeManager() {
        return timeManager;
    }

    public void SetExpManager(ExpManager _manager) {
        expManager = _manager;
    }

    public ExpManager GetExpManager() {
        return expManager;
    }

    public void SetWeatherManager(WeatherManager _manager) {
        weatherManager = _manager;
    }

    public WeatherManager GetWeatherManager() {
        return weatherManager;
    }

	public SelectBoatPanel GetSelectBoatPanel(){
		return selectBoatPanel;
	}

		public void SetSelectDryItemPanel(SelectDryItemPanel _panel){
		selectDryItemPanel = _panel;
		}

    public SelectDryItemPanel GetSelectDryItemPanel() {
        return selectDryItemPanel;
    }
		

    public void SetCookItemPanel(SelectCookPanel _panel) {
        selectCookItemPanel = _panel;
    }

    public SelectCookPanel GetCookItemPanel() {
        return selectCookItemPanel;
    }

    public void SetFingerBox(FingerBox _box) {
        fingerBox = _box;
    }

    public void SetPopupMessagePanel(PopupMessagePanel _panel) {
        popupPanel = _panel;
    }

    public PopupMessagePanel GetPopupMessagePanel() {
        return popupPanel;
    }

    public void SetDriveLabel(DriveLabel _label) {
        driveLabel = _label;
    }

    public DriveLabel GetDriveLabel() { 
        return driveLabel; 
    }

    public FingerBox GetFingerBox() {
        return fingerBox;
    }

	// Awake is called when the script instance is being loaded.
	void Awake () {
    }
	
	// Use this for initialization
	void Start () {
		// Keeps the manager alive across scene loads, so registered references and ad state carry
		// over.
		DontDestroyOnLoad(this);

        //appcCloudクロスプロモーションインスタンス生成
        appCCloud = new AppCCloud()
            .SetMK_iOS("YOUR_APPC_MARKETING_KEY") //iOS用「MarketingKey」を設定
            .Start();

        // Keeps Update running while the app is unfocused, so the time check and timers continue.
        Application.runInBackground = true;
        // RefreshGallery calls a static method on this class, so Start must have run before it.
        ZucksAdnetSDKJavaClass = new AndroidJavaClass("com.game.drying.MainActivity");

        // Checks missions at launch, as DryFinish does after each round.
        MissionManager.Instance.CheckMissionComplete();
    }

    bool bInitAdfuriIcon;

    private AndroidJavaClass ZucksAdnetSDKJavaClass;
    /// <summary>
    /// Slot indices follow the order of addCustomSizeAd calls. adfuriCount counts the ads added so
    /// far, so the first ad gets slot 0 and the second slot 1.
    /// </summary>
    int bannerIndex = 0,iconIndex = 0;
    int adfuriCount = 0;

    bool bInitBanner = false;

    public void ShowFluctBanner() {
        if (bFluctShow) { 
            return; 
        }
        bFluctShow = true;

        Debug.Log("adfuri banner");

        GameObject fluctUtility = GameObject.Find("AdfurikunUtility");
        if (fluctUtility != null) {
            AdfurikunUtility fluctUtilityCore = fluctUtility.GetComponent<AdfurikunUtility>();
            fluctUtilityCore.hideBannerAd(1);
            if (bInitBanner) { 
                fluctUtilityCore.showCustomSizeAd(bannerIndex); 
            }
            Debug.Log("adfuri banner ok");
        } 

    }

    public void DebugText(string text) {
        if (uiSpawnManager != null) { 
            uiSpawnManager.FlowTextSpawn(text); 
        }
    }

    public void ShowFluctIcon() {
        Debug.Log("adfuri icon");

        GameObject fluctUtility = GameObject.Find("AdfurikunUtility");
        if (fluctUtility != null) {
            AdfurikunUtility fluctUtilityCore = fluctUtility.GetComponent<AdfurikunUtility>();
            if (!bInitAdfuriIcon) {
                // The icon ad is added only once; its slot index is the number of ads added before
                // it.
                fluctUtilityCore.addCustomSizeAd("YOUR_ADFURIKUN_ICON_APP_ID", 0, Screen.height * 0.625f,
                                       AdfurikunUtility.AdSize.Banner, AdfurikunBannerAd.AndroidTransition.DEFAULT, true);
                iconIndex = adfuriCount;
                adfuriCount++;
                bInitAdfuriIcon = true;
            }
            fluctUtilityCore.showCustomSizeAd(iconIndex);
            Debug.Log("adfuri icon ok");

        }         

    }

    public void HideFluctIcon() {
        GameObject fluctUtility = GameObject.Find("AdfurikunUtility");
        if (fluctUtility != null) {
            AdfurikunUtility fluctUtilityCore = fluctUtility.GetComponent<AdfurikunUtility>();
            fluctUtilityCore.hideCustomSizeAd(iconIndex);
        }

    }

    public void HideFluctBanner() {
        GameObject fluctUtility = GameObject.Find("AdfurikunUtility");
        if (fluctUtility != null) {
            AdfurikunUtility fluctUtilityCore = fluctUtility.GetComponent<AdfurikunUtility>();
            fluctUtilityCore.hideCustomSizeAd(bannerIndex);
        }
        // Allows the next ShowFluctBanner call to show the banner again.
        bFluctShow = false;
    }

	public void RefreshGallery(){
        ZucksAdnetSDKJavaClass.CallStatic("GalleryRefresh");
	}





	public void HideIngameUI(){
        mainPanel.gameObject.SetActive(false);
        ingamePanel.gameObject.SetActive(false);
    }
    private IEnumerator ScreenShotCapture() {

        // Waits until rendering finishes, so ReadPixels copies the completed frame.
        yield return new WaitForEndOfFrame();
        // Captures a square Screen.width pixels on each side. On a 1080x1920 screen it reads
        // 1080x1080 pixels, starting at y = 0.2815 × 1920, about 540.
        Texture2D screenshotTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.ARGB32, false);
        screenshotTexture.ReadPixels(new Rect(0.0f, Screen.height * 0.2815f, Screen.width, Screen.width), 0, 0);
        // Uploads the read pixels so the panel can display the texture.
        screenshotTexture.Apply();
		
        GameObject clone = uiPanelManger.PopupPanel(UiPanelManager.UI_PANEL.SCREENSHOTPANEL);
        ScreenShotPanel panel = clone.GetComponent<ScreenShotPanel>();
        panel.gameObject.SetActive(true);
        panel.SetContent(screenshotTexture);
		GameManager.Instance.GetEiSpawnManager().LookAtFallinBox(false);
    }

    public void CaptureScreenShot() {
        // Runs the capture as a coroutine because it must wait for the end of the frame.
        StartCoroutine("ScreenShotCapture");
    }

    public void ShowIngameUI() {
        mainPanel.gameObject.SetActive(true);
        ingamePanel.gameObject.SetActive(true);
    }

	void Update () {

        // Runs once, and only after all managers checked by IsCompleteLoadManager have registered,
        // so ContinueGame can use them.
        if (!bFirstSetting && IsCompleteLoadManager())
        {
            if (ContinueManager.Instance.IsContinue())
            {
                ContinueGame();
            }

            bFirstSetting = true;
        }

        checkInternetTimeCurTime += Time.deltaTime;
        // Re-requests internet time every 300 seconds (5 minutes), as long as a time source was
        // set.
        if (checkInternetTimeCurTime > 300)
        {
            checkInternetTimeCurTime = 0f;
            
            if(wwwTimeInstance)
            { 
                wwwTimeInstance.GetTime(OnWWWTimeCallback);
            }
        }

        // Finishes the display that DryFinish held back.
        if (bWaitResultPanel && !uiPanelManger.IsPopupPanelForResultPanel())
        {
            bWaitResultPanel = false;
            resultPanel.ShowPanel();
        }
	}

    /// <summary>
    /// Resumes a saved round: restores the stage, hands off to ContinueManager and switches from
    /// the start panel to the in-game panel.
    /// </summary>
    private void ContinueGame()
    {
        curStage = ContinueManager.Instance.GetContinueStage();
        Debug.Log(curStage);

        ContinueManager.Instance.ContinueGame();

        startPanel.gameObject.SetActive(false);
        ingamePanel.gameObject.SetActive(true);

        weatherManager.EnvironmentSoundStart();
        soundManager.StopBGM();
        shopButton.ChangeIcon(false);
        bDryStart = true;
    }

    /// <summary>
    /// Starts a round and does nothing until the Ei spawn manager has registered. Reset clears
    /// bDryStart first, and it is set again after the spawn and gauge setup.
    /// </summary>
    public void StartFishing()
    {
        if (eiSpawnManager == null)
        {
            return;
        }

        Reset();

		DataManager.Instance.SetStartDryTime(DateTime.UtcNow);
		
        weatherManager.DetermineWeater((int)curStage);
        weatherManager.EnvironmentSoundStart();
 
        int ticketCount = DataManager.Instance.GetTicketCount();
        // Uses the selected rare count only when there are enough tickets, otherwise none. With 2
        // tickets and 3 selected it passes 0; with 5 tickets it passes 3.
        if (ticketCount < selectRareCount)
        {
            ticketCount = 0;
        }
        else
        {
            ticketCount = selectRareCount;
        }

        eiSpawnManager.DisposeEiObject(curStage,ticketCount);

        ingamePanel.gameObject.SetActive(true);

        drySpeedGaugeBar.Reset();
        DataManager.Instance.Reset();
        bDryStart = true;
        timeManager.StartDryTimeCheck();

        soundManager.StopBGM();

        StatisticsManager.Instance.AddTotalPlayCount();
        shopButton.ChangeIcon(false);

        // Shows the camera description popup once, then records that it has been shown.
        if (!DataManager.Instance.IsCameraUpdateNotify()) {
            uiPanelManger.PopupPanel(UiPanelManager.UI_PANEL.CAMERA_DESC);
            DataManager.Instance.CameraUpdateNotifyDone();
        }

    }

    /// <summary>
    /// Reports whether eiSpawnManager, weatherManager, eiPrefabsManager, timeManager and expManager
    /// are all registered.
    /// </summary>
    private bool IsCompleteLoadManager() {
        if (eiSpawnManager == null) {
            return false;
        }

        if (weatherManager == null) {
            return false;
        }

        if (eiPrefabsManager == null) {
            return false;
        }

        if (timeManager == null) {
            return false;
        }

        if (expManager == null) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Must be called before StartFishing, which reads both values.
    /// </summary>
    public void SetStage(BoatItem.BOAT_ITEM stage,int rareCount){
        curStage = stage;
	selectRareCount = rareCount;
        Debug.Log(stage);
    }

    private void Reset() {
        dryAccelateTime = 0f;
        bDryStart = false;
    }

    /// <summary>
    /// Adds to the acceleration total; values add up until Reset or DryFinish clears them.
    /// </summary>
    public void DryAccelate(float _second) {
        dryAccelateTime += _second;
    }

    public float GetDryAccelate() {
        return dryAccelateTime;
    }

    /// <summary>
    /// Ends a round: clears the dry state, resets the spawn, time and enemy managers, then builds
    /// the result panel from the collected Ei list and the current exp and coin.
    /// </summary>
    public void DryFinish() {
        bDryStart = false;
        dryAccelateTime = 0f;


        DataManager.Instance.DecreaseItemCount();
        eiSpawnManager.Reset();
        timeManager.Reset();
        enemySpawnManager.Reset();

        weatherManager.EnvironmentSoundStop();
        
        MissionManager.Instance.CheckMissionComplete();
        


        Debug.Log("end");

        Queue<EiObject.EI_INDEX> collect = new Queue<EiObject.EI_INDEX>();

        List<int> pList = DataManager.Instance.GetCollectEiList();
        foreach (int value in pList) {
            collect.Enqueue((EiObject.EI_INDEX)value);
        }

        Debug.Log("wtf");

        // The result panel is created hidden. It is shown now, or left for Update to show when
        // another popup holds the screen.
        GameObject clone = uiPanelManger.PopupPanel(UiPanelManager.UI_PANEL.RESULT);
        resultPanel = clone.GetComponent<ResultPanel>();
        clone.SetActive(false);
        resultPanel.SetResult(pList, DataManager.Instance.GetCurrentUserExp(), DataManager.Instance.GetCurrentUserCoin());


        Debug.Log(clone);

        if (!uiPanelManger.IsPopupPanelForResultPanel()) {
            Debug.Log("show");
            resultPanel.ShowPanel();
        } else {
            Debug.Log("wait");
            bWaitResultPanel = true;
        }

        ContinueManager.Instance.GameEnd();

        // Frees assets no longer referenced once the round's objects are reset.
        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns from play to the start screen and switches the shop button icon back.
    /// </summary>
    public void GoToLobby() {
        shopButton.ChangeIcon(true);
        startPanel.gameObject.SetActive(true);
        ingamePanel.gameObject.SetActive(false);
    }

    public AppCCloud GetAppcCloud()
    {
        return appCCloud;
    }

    private AppCCloud appCCloud;
}
