using UnityEngine;
using System.Collections.Generic;

public class ContinueManager : MonoBehaviour {

	// 인게임 이어하기 아이디 상수
	const string MYFILE_NAME = "continue_manager.ei";
	
	// 이어하기 정보의 공통 객체에 tag로 인게임 관련 정보임을 표시한다.
	public string MakeFileTag(string _tag)
	{		
		// All keys share one save file and differ only by the tag, e.g.
		// "continue_manager.ei?tag=ingame_stage".
		return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
	}
	
	static ContinueManager _instance;
	public static ContinueManager Instance
	{
		get {
			// Lazily finds an existing manager in the scene, creating a new GameObject only if
			// none exists.
			if(_instance == null)
			{
				_instance = (ContinueManager)FindObjectOfType(typeof(ContinueManager));
				if(_instance == null)
				{
					_instance = new GameObject("ContinueManager", typeof(ContinueManager)).GetComponent<ContinueManager>();
				}
			}
			return _instance;
		}
	}
	
	// 이어하기가 가능한 상황인지 판단하기 위한 변수
	private bool bContinue;
	
	// 인게임 시작시점에 날씨정보 획득
	private WeatherManager.WEATHER weatherIndex;
	
	// 인게임 시작시점에 새마인드 배치 위치값 획득
	private List<EiObjectParam> eiInfomationList;

	//현재경과시간
	private int addWarfTime;
	
	//Scene Load 에만 사용하는 값.
	private float drySpeedGaugeValue;
	
	void Awake()
	{
		eiInfomationList = new List<EiObjectParam>();
		
		// Loading happens in Awake so continue data is ready before other objects ask IsContinue
		// during Start.
		Load();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public bool IsContinue()
	{
		return bContinue;
	}
	
	// Note : 인게임 스테이지 포인트 불러오기
	private BoatItem.BOAT_ITEM curStage;
	public BoatItem.BOAT_ITEM GetContinueStage()
	{
		return curStage;
	}
	
	// 정상적으로 게임이 종료되었을 때 호출되는 이어하기 정보 초기화.
	public void GameEnd()
	{
		bContinue = false;
		// Only the flag is cleared; other keys stay on disk but Load ignores them while the flag
		// is false.
		ES2.Save(bContinue, MakeFileTag("ingame_continue"));
	}
	
	// 처음 인게임 시작시 최초의 이어하기 정보를 저장한다.
	public void SaveAtGameStart()
	{
		// Clears prior entries so a restart does not append to the old list; every item starts
		// shown and unchanged.
		eiInfomationList.Clear();
		
		// 게임매니저로 부터 배치된 에너지체 컨텐츠 리스트 획득하는 로직
		List<GameObject> ei = GameManager.Instance.GetEiSpawnManager().GetEiList();
		foreach(GameObject obj in ei)
		{
			EiObject eiObject = obj.GetComponent<EiObject>();
			
			EiObjectParam eiObjectParam = new EiObjectParam();
			
			eiObjectParam.changeBadEiTime = eiObject.GetChangeBadTime();
			eiObjectParam.myChangeTimeSecond = eiObject.GetChangeTimeSecond();
			eiObjectParam.index = eiObject.index;
			eiObjectParam.bShow = true;
			eiObjectParam.bChanged = false;
			
			eiInfomationList.Add(eiObjectParam);
		}
		
		bContinue = true;
		
		// 이어하기에서 사용하는 전체 날씨 정보와 시스템을 구분하여 별도로 날씨값을 이어하기에서 가져온다.
		weatherIndex = GameManager.Instance.GetWeatherManager().GetWeather();
		
		ES2.Save(bContinue, MakeFileTag("ingame_continue"));
		ES2.Save((int)weatherIndex, MakeFileTag("weather_info"));

		curStage = GameManager.Instance.GetStage();
		ES2.Save((int)curStage, MakeFileTag("ingame_stage"));
		
		EiInfomationSave();
	}
	
	private void ContinueDataUpdate()
	{
		// With nothing recorded at game start there is nothing to update, and elapsed time and
		// gauge are not saved either.
		if((null == eiInfomationList) || (0 == eiInfomationList.Count))
			return;
		
		foreach(EiObjectParam e in eiInfomationList)
			e.bShow = false;
		
		// 게임매니저로 부터 배치된 에너지체 컨텐츠 리스트 획득하는 로직
		// 기존에 있던 리스트를 토대로 삭제 상태를 판단해서 bShow를 강제 업데이트해준다.
		List<GameObject> ei = GameManager.Instance.GetEiSpawnManager().GetEiList();
		
		//전혀 변경되지 않는 순수 인덱스를 토대로 활성화 및 비활성화를 판단한다.
		bool[] showArr = new bool[eiInfomationList.Count];
		int[] indexArr = new int[eiInfomationList.Count];
		bool[] changedArr = new bool[eiInfomationList.Count];
		
		foreach(GameObject obj in ei)
		{
			EiObject eiObject = obj.GetComponent<EiObject>();
			
			//삭제 상태의 에너지체는 저장값에서 아예 배제
			if(eiObject.IsFadeOut())
			{
				// Fading-out items are left as false in showArr, so they are saved as hidden.
				continue;
			}
			
			// GetIngameIndex is used as the array slot, so it must stay below the count saved at
			// game start or this throws; slots left unset save as hidden with index 0.
			showArr[eiObject.GetIngameIndex()] = true;
			indexArr[eiObject.GetIngameIndex()] = (int)eiObject.index;
			changedArr[eiObject.GetIngameIndex()] = eiObject.IsChangedEi();
		}
		
		// Only index, show and changed are rewritten here; change times keep their game-start
		// values, so those arrays must keep the same length and order.
		ES2.Save(indexArr, MakeFileTag("info_index"));
		ES2.Save(showArr, MakeFileTag("info_show"));
		ES2.Save(changedArr, MakeFileTag("info_changed"));

		addWarfTime = GameManager.Instance.GetTimeManager().GetAddWarfTime();
		ES2.Save(addWarfTime, MakeFileTag("ingame_add_time"));

		//현재의 경과시간 및 여름속도를 이어하기값에 업데이트
		if(null != GameManager.Instance.GetDrySpeedGaugeBar())
			drySpeedGaugeValue = GameManager.Instance.GetDrySpeedGaugeBar().GetSliderValue();
		// When the gauge bar is absent the last known value, loaded or earlier saved, is written
		// again.
		ES2.Save(drySpeedGaugeValue, MakeFileTag("dry_speed_value"));
	}
	
	// update 유무와 관계없이 에너지체 생성 타이밍에 초기값을 저장한다.
	private void EiInfomationSave()
	{
		int[] indexArr = new int[eiInfomationList.Count];
		int[] changeTimeArr = new int[eiInfomationList.Count];
		float[] badChangeTimeArr = new float[eiInfomationList.Count];
		bool[] showArr = new bool[eiInfomationList.Count];
		bool[] changedArr = new bool[eiInfomationList.Count];
		
		for(int i=0; i < eiInfomationList.Count; ++i)
		{
			indexArr[i] = (int)eiInfomationList[i].index;
			changeTimeArr[i] = eiInfomationList[i].myChangeTimeSecond;
			badChangeTimeArr[i] = eiInfomationList[i].changeBadEiTime;
			showArr[i] = eiInfomationList[i].bShow;
			changedArr[i] = eiInfomationList[i].bChanged;
		}
		
		ES2.Save(indexArr, MakeFileTag("info_index"));
		ES2.Save(changeTimeArr, MakeFileTag("info_change_time"));
		ES2.Save(badChangeTimeArr, MakeFileTag("info_bad_change_time"));
		ES2.Save(showArr, MakeFileTag("info_show"));
		ES2.Save(changedArr, MakeFileTag("info_changed"));
	}
	
	// Note : 게임 시작시에 이어하기를 통해 받아온 파라미터를 바탕으로 게임 환경을 조성해준다.
	public void ContinueGame()
	{
		Debug.Log("continue load");
		// Rebuilds items from the list loaded in Awake, then restores elapsed time and weather.
		GameManager.Instance.GetEiSpawnManager().DisposeEiObject(eiInfomationList);
		GameManager.Instance.GetTimeManager().SetAddWarfTime(addWarfTime);
		
		GameManager.Instance.GetWeatherManager().SetWeather(weatherIndex);

		// Shows the camera description popup once, then marks it as shown.
		if(!DataManager.Instance.IsCameraUpdateNotify())
		{
			GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.CAMERA_DESC);
			DataManager.Instance.CameraUpdateNotifyDone();
		}
	}
	
	public float GetContinueDryGaugeBarValue()
	{
		return drySpeedGaugeValue;
	}
	
	// 이어하기 정보 불러오기
	private void Load()
	{
		// With no saved flag, all continue fields keep their defaults and IsContinue returns
		// false.
		if(ES2.Exists(MakeFileTag("ingame_continue")))
			bContinue = ES2.Load<bool>(MakeFileTag("ingame_continue"));
		else
			return;
		
		if(bContinue)
		{
			weatherIndex = (WeatherManager.WEATHER)ES2.Load<int>(MakeFileTag("weather_info"));
			int[] indexArr = ES2.LoadArray<int>(MakeFileTag("info_index"));
			int[] changeTimeArr = ES2.LoadArray<int>(MakeFileTag("info_change_time"));
			float[] badChangeTimeArr = ES2.LoadArray<float>(MakeFileTag("info_bad_change_time"));
			bool[] showArr = ES2.LoadArray<bool>(MakeFileTag("info_show"));
			bool[] changedArr = ES2.LoadArray<bool>(MakeFileTag("info_changed"));
			
			// The saved arrays are read by the same position, so they must all have the length of
			// info_index or indexing throws.
			for(int i=0; i < indexArr.Length; ++i)
			{
				EiObjectParam eiInfomation = new EiObjectParam();
				
				eiInfomation.index = (EiObject.EI_INDEX)indexArr[i];
				eiInfomation.myChangeTimeSecond = changeTimeArr[i];
				eiInfomation.changeBadEiTime = badChangeTimeArr[i];
				eiInfomation.bShow = showArr[i];
				eiInfomation.bChanged = changedArr[i];
				
				eiInfomationList.Add(eiInfomation);
			}
			
			// Elapsed time, stage and gauge are optional keys; older or partial saves keep
			// defaults for them.
			if(ES2.Exists(MakeFileTag("ingame_add_time")))
				addWarfTime = ES2.Load<int>(MakeFileTag("ingame_add_time"));
			
			if(ES2.Exists(MakeFileTag("ingame_stage")))
				curStage = (BoatItem.BOAT_ITEM)ES2.Load<int>(MakeFileTag("ingame_stage"));
			
			if(ES2.Exists(MakeFileTag("dry_speed_value")))
			{
				drySpeedGaugeValue = ES2.Load<float>(MakeFileTag("dry_speed_value"));
				Debug.Log(string.Format("dryspeed {0}", drySpeedGaugeValue));
			}
		}
	}
	
	// ESC키를 눌렀을 경우 인게임 이어하기를 업데이트
	void OnApplicationQuit() {
		ContinueDataUpdate();
	}
	// 모바일 단말기의 홈버튼 혹은 조기종료 버튼을 눌렀을 경우 인게임 이어하기를 업데이트
	void OnApplicationPause() {
		Debug.Log("application pause");
		ContinueDataUpdate();
	}
}


// 이어하기를 위한 저장값
public class EiObjectParam
{
	public EiObject.EI_INDEX index;
	public int myChangeTimeSecond;
	public float changeBadEiTime;
	public bool bShow;
	public bool bChanged;
}
