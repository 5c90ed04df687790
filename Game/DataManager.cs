/*
 * Keeps the player's saved progress in memory and mirrors it to ES2 tags in data.ei. This covers
 * coins, experience, held and lifetime item counts, tickets, level, collection records and two
 * one-time flags. One instance survives scene loads. Awake calls LoadData, which reads each value
 * from the main file and falls back to the data_old.ei copy that Update refreshes through
 * BackupData every sixty-odd seconds. Most methods that change a saved value write its tag to the
 * main file at once, so getters never touch storage. The stage and collection-group queries share
 * one list buffer: a lookup clears and refills it, and the counting methods read what the lookup
 * just put there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataManager : MonoBehaviour {

	/// <summary>
	/// Main save file. Each saved value is a tag inside it, addressed through MakeFileTag.
	/// </summary>
	private const string MYFILE_NAME = "data.ei";
	/// <summary>
	/// Backup file. BackupData writes it, and LoadData reads it when the matching main tag is
	/// missing, or, for total experience, when the backup holds more.
	/// </summary>
	private const string MYFILE_NAME_OLD = "data_old.ei";
	/// <summary>
	/// Seconds of accumulated frame time between two backups in Update.
	/// </summary>
	private const float BACKUP_TARGET_TIME = 60.0f;

	/// <summary>
	/// Lazy singleton accessor. It returns the cached instance, else a DataManager already in the
	/// scene, else a new GameObject carrying one. In the last case Unity runs Awake as the
	/// component is added, so LoadData has finished before the property returns.
	/// </summary>
	public static DataManager Instance
	{
		get
		{
			if( _instance == null )
			{
				// Picks up an instance placed in a scene before any script asked for one, so a
				// second one is not created.
				_instance = FindObjectOfType( typeof(DataManager) ) as DataManager;
				
				if( _instance == null )
				{
					_instance = new GameObject( "DataManager", typeof(DataManager) ).GetComponent<DataManager>();
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Assigned only by the Instance getter; Awake does not set it.
	/// </summary>
	private static DataManager _instance;
	
	/// <summary>
	/// Lifetime coin balance. AddCoin raises it and DecreaseCoin lowers it, clamped at zero.
	/// </summary>
	private int totalUserCoin;
	/// <summary>
	/// Lifetime experience. AddUserExp stops raising it once the ExpManager reports max level, and
	/// LoadData keeps the larger of the main and backup values.
	/// </summary>
	private int totalUserExp;
	/// <summary>
	/// Stays -1 when neither file has a saved click level.
	/// </summary>
	private int minateLatelyClickLevel = -1;

	/// <summary>
	/// Coin and experience gained in the current run. Only Reset sets them back to zero; spending
	/// through DecreaseCoin leaves currentUserCoin alone.
	/// </summary>
	private int currentUserCoin;
	private int currentUserExp;
	/// <summary>
	/// High-water mark of totalUserCoin, so it does not drop when coins are spent.
	/// </summary>
	private int accumulateCoin;
	/// <summary>
	/// Raised by AddTicket and lowered by DecreaseTicket, clamped at zero.
	/// </summary>
	private int ticketCount;

	//드라이하기 시작한 시간
	private DateTime eiInstanceTime;
	//전체 수집한 ei리스트
	private List<int> totalCollectList;
	//이번 게임 수집한 ei 리스트
	private List<int> curCollectList;

	/// <summary>
	/// Shared buffer refilled by GetStageEiList and GetColletTypeEiList. Both return this same
	/// instance, so a list a caller keeps changes on the next lookup.
	/// </summary>
	private List<EiObject.EI_INDEX> stageEiList;
	/// <summary>
	/// Shared buffer refilled and returned by GetStageItemList, under the same rule.
	/// </summary>
	private List<CookItem.COOKITEM> stageItemList;
	/// <summary>
	/// Indices collected for the first time this session. ReadNewCollectEi removes them one by one,
	/// and they are never saved, so the list starts empty on each launch.
	/// </summary>
	private List<EiObject.EI_INDEX> newCollectList;
	/// <summary>
	/// Holds the same first-time indices, but Reset empties it all at once instead of per index.
	/// </summary>
	private List<EiObject.EI_INDEX> newCollectListInGame;

	/// <summary>
	/// Indexed by (int)CookItem.COOKITEM; LoadData leaves it at least 36 slots long.
	/// </summary>
	private Int32[] itemCountArray; //구매한 아이템 상태

	/// <summary>
	/// Only ever raised here. IsItemBuyComplete reads it, so an item used back down to zero still
	/// counts as bought.
	/// </summary>
	private Int32[] accumulateItemCountArray; //누적 구입한 아이템 상태

	private int stageSelectHistory; //마지막으로 선택한 스테이지

	private int userLevel;
	/// <summary>
	/// Set true only by LoadData, when no total_exp tag exists in either file. It is not saved, so
	/// only that first launch reports true.
	/// </summary>
	private bool bFirstStart;

	private bool bUpdateBonus113;
	private bool bUpdateBonus202;

	/// <summary>
	/// Collection groups. GetColletTypeEiList has a case for each of the 19 values, so its default
	/// branch is reached only by casting an out-of-range int.
	/// </summary>
	public enum COLLECT_TYPE
	{
		HAJIMETE_EI = 0,
		BASE_EI,
		MIZUTAMA,
		MIMI,
		FUKURO,

		NOKOGIRI,
		BIRIBIRI,
		SEKAINOTSUNO,
		KUSUTAMA,
		BAD_EI,

		KASUBE,
		TOBI,
		SAKATA,
		AMI,
		DARUMA,

		DONGRARI,
		MANTA,
		SHOKUNIN,
		MINATONO_ILLUSION,
	};

	/// <summary>
	/// Builds an ES2 identifier of the form data.ei?tag=&lt;name&gt;. The tag names passed in are
	/// the keys that LoadData, BackupData and every save call must spell identically.
	/// </summary>
	public string MakeFileTag( string _tag )
	{
		return string.Format( "{0}?tag={1}", MYFILE_NAME, _tag );
	}

	/// <summary>
	/// Same shape for data_old.ei, so a value keeps one tag name in both files and LoadData can try
	/// the main tag, then the backup one.
	/// </summary>
	public string MakeFileTag_Backup( string _tag )
	{
		return string.Format( "{0}?tag={1}", MYFILE_NAME_OLD, _tag );
	}

	/// <summary>
	/// Adds to both the lifetime and the per-run balance and saves both. For example, total 100 and
	/// accumulate 100 plus 50 gives total 150; that beats 100, so accumulate becomes 150 and is
	/// saved as well.
	/// </summary>
	public void AddCoin( int _coin )
	{
		totalUserCoin += _coin;
		currentUserCoin += _coin;
		ES2.Save(totalUserCoin, MakeFileTag("my_coin"));
		ES2.Save(currentUserCoin, MakeFileTag("current_gain_coin"));

		if(totalUserCoin > accumulateCoin)
		{
			accumulateCoin = totalUserCoin;
			ES2.Save(accumulateCoin, MakeFileTag("accumulate_coin"));
		}
	}

	/// <summary>
	/// Lowers only the lifetime balance. For example, 30 coins minus 50 gives -20, which logs an
	/// error and is clamped to 0 before the save.
	/// </summary>
	public void DecreaseCoin( int _coin )
	{
		totalUserCoin -= _coin;
		if(totalUserCoin < 0)
		{
			Debug.LogError("coin is minus");
			totalUserCoin = 0;
		}
		ES2.Save(totalUserCoin, MakeFileTag("my_coin"));
	}

	/// <summary>
	/// Seconds since the last backup. It lives only in memory, so the first backup after launch
	/// comes a full interval later.
	/// </summary>
	float curTime = 0.0f;
	/// <summary>
	/// Unity frame callback. Once the accumulated time passes BACKUP_TARGET_TIME, the timer resets
	/// to zero, dropping any overshoot, and the current values are copied to the backup file.
	/// </summary>
	void Update()
	{
		curTime += Time.deltaTime;
		if(curTime > BACKUP_TARGET_TIME)
		{
			curTime = 0.0f;
			BackupData();
			Debug.Log("datamanager backup Data");
		}
	}

	/// <summary>
	/// Writes the in-memory state, not the main file's contents, to data_old.ei under the tag names
	/// LoadData falls back to. The start time goes out as ticks because LoadData rebuilds it with
	/// new DateTime(long). bFirstStart is not written.
	/// </summary>
	void BackupData()
	{
		ES2.Save(eiInstanceTime.Ticks, MakeFileTag_Backup("start_dry_time"));
		ES2.Save(totalUserExp, MakeFileTag_Backup("total_exp"));
		ES2.Save(totalUserCoin, MakeFileTag_Backup("my_coin"));
		ES2.Save(accumulateCoin, MakeFileTag_Backup("accumulate_coin"));
		
		ES2.Save(currentUserExp, MakeFileTag_Backup("current_gain_exp"));
		ES2.Save( currentUserCoin, MakeFileTag_Backup("current_gain_coin"));
		ES2.Save(totalCollectList, MakeFileTag_Backup("total_collect"));
		ES2.Save(curCollectList, MakeFileTag_Backup("current_collect"));
		ES2.Save( itemCountArray, MakeFileTag_Backup("item_equip_infomation") );
		ES2.Save( accumulateItemCountArray, MakeFileTag_Backup("accumulate_item_count") );
		ES2.Save( ticketCount, MakeFileTag_Backup("yami_ticket_count") );
		ES2.Save( minateLatelyClickLevel, MakeFileTag_Backup("oreno_minato_click_level") );
		ES2.Save(stageSelectHistory, MakeFileTag_Backup("stage_select_history")); //마지막으로 선택한 스테이지
		ES2.Save(userLevel, MakeFileTag_Backup("user_level"));

		ES2.Save(bUpdateBonus202, MakeFileTag_Backup("update_bonus_202"));
		ES2.Save(bCameraUpdateNotify, MakeFileTag_Backup("camera_update_notify_3"));
	}


	public int GetUserCoin()
	{
		return totalUserCoin;
	}

	public int GetAccumulateCoin()
	{
		return accumulateCoin;
	}

	public int GetCurrentUserCoin()
	{
		return currentUserCoin;
	}

	//exp 체크
	public void AddUserExp( int exp )
	{
		//Total Exp
		if (GameManager.Instance.GetExpManager().IsMaxLevel() == false)
		{
			// Lifetime experience freezes at max level, while the per-run figure below keeps
			// counting.
			totalUserExp += exp;
		}
		
		currentUserExp += exp;

		ES2.Save(totalUserExp, MakeFileTag("total_exp"));
		ES2.Save(currentUserExp, MakeFileTag("current_gain_exp"));
		
	}

	public int GetUserExp()
	{
		return totalUserExp;
	}

	public int GetCurrentUserExp()
	{
		return currentUserExp;
	}

	/// <summary>
	/// Saved at once as ticks. Until this runs or LoadData finds a saved value, GetStartDryTime
	/// returns default(DateTime).
	/// </summary>
	public void SetStartDryTime( DateTime _time )
	{
		eiInstanceTime = _time;
		ES2.Save(eiInstanceTime.Ticks, MakeFileTag("start_dry_time"));
		Debug.Log( eiInstanceTime );
	}

	public DateTime GetStartDryTime()
	{
		return eiInstanceTime;
	}

	/// <summary>
	/// Raises the held and lifetime counts of one item by count and saves both whole arrays.
	/// (int)itemIndex must fall inside the arrays, which LoadData sizes to at least 36.
	/// </summary>
	public void AddItemCount( CookItem.COOKITEM itemIndex, int count )
	{
		itemCountArray[ (int)itemIndex ] += count;
		ES2.Save( itemCountArray, MakeFileTag("item_equip_infomation") );
	
		accumulateItemCountArray[ (int)itemIndex ] += count;
		ES2.Save( accumulateItemCountArray, MakeFileTag("accumulate_item_count") );

		GameManager.Instance.DebugText(itemIndex.ToString() + " total buy Count : " + accumulateItemCountArray[ (int)itemIndex ]);
	}

	public int GetItemCount( CookItem.COOKITEM itemIndex )
	{
		return itemCountArray[ (int)itemIndex ];
	}

	public int GetAccumulateItemCount( CookItem.COOKITEM itemIndex )
	{
		return accumulateItemCountArray[ (int)itemIndex ];
	}

	/// <summary>
	/// True only when every item tied to the stage has been bought at least once, judged by
	/// lifetime counts. It refills the shared stageItemList, and a stage with no items returns
	/// false. For example, STAGE_0 with MIRIN bought twice and EIYOU_DRINK never returns false.
	/// </summary>
	public bool IsItemBuyComplete( BoatItem.BOAT_ITEM stage )
	{
		List<CookItem.COOKITEM> itemList = Instance.GetStageItemList( stage );

		if(itemList.Count == 0)	{
			return false;
		}

		for(int i = 0; i < itemList.Count; i++)
		{
			// A zero lifetime count for any listed item ends the check early.
			if(accumulateItemCountArray[(int)itemList[i]] == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks the held count, not the lifetime count, so it turns false once DecreaseItemCount has
	/// used the item up.
	/// </summary>
	public bool IsRemainItem( CookItem.COOKITEM itemIndex )
	{
		if(itemCountArray[ (int)itemIndex ] > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses one of each item listed for GameManager's current stage, then saves the held counts
	/// once. For example, held counts 1 and 0 become 0 and 0. Lifetime counts are untouched.
	/// </summary>
	public void DecreaseItemCount()
	{
		List<CookItem.COOKITEM> itemList = Instance.GetStageItemList( GameManager.Instance.GetStage() );
		for(int i = 0; i < itemList.Count; i++)
		{
			int itemCode = (int)itemList[i];
			// Decrementing first and clamping afterward keeps a slot already at zero at zero
			// instead of letting it go negative.
			itemCountArray[ itemCode ] --;
			if(itemCountArray[ itemCode ] < 0)
			{
				itemCountArray[ itemCode ] = 0;
			}

		}
		ES2.Save( itemCountArray, MakeFileTag("item_equip_infomation") );

	}

	public bool IsFirstGame()
	{
		return bFirstStart;
	}

	/// <summary>
	/// Marks the object to survive scene loads, loads the saved data, then creates the two
	/// session-only new-collection lists, which LoadData never touches.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad( this );
		LoadData();

		newCollectList = new List<EiObject.EI_INDEX>();
		newCollectListInGame = new List<EiObject.EI_INDEX>();
	}

	/// <summary>
	/// For each value, a tag in data.ei wins, then the data_old.ei tag, and otherwise the field
	/// keeps its default. The exceptions are noted where they occur. Only a few branches write back
	/// to storage.
	/// </summary>
	void LoadData()
	{
		stageEiList = new List<EiObject.EI_INDEX>();
		stageItemList = new List<CookItem.COOKITEM>();

		//게임 시작일로부터 시간
		if (ES2.Exists(MakeFileTag("start_dry_time")))
		{
			// Ticks turn back into the same DateTime that SetStartDryTime saved. With neither tag
			// present, eiInstanceTime stays default(DateTime).
			long tick = ES2.Load<long>(MakeFileTag("start_dry_time"));
			eiInstanceTime = new DateTime(tick);

		}else if(ES2.Exists(MakeFileTag_Backup("start_dry_time")))
		{
			long tick = ES2.Load<long>(MakeFileTag_Backup("start_dry_time"));
			eiInstanceTime = new DateTime(tick);
		}

		// total Exp
		if (ES2.Exists(MakeFileTag("total_exp")))
		{
			totalUserExp = ES2.Load<int>(MakeFileTag("total_exp"));

			// With both files holding total experience, the larger wins. For example, main 120 and
			// backup 150 gives 150, and the main tag is not rewritten here.
			if(ES2.Exists(MakeFileTag_Backup("total_exp")))
			{
				int backupExp = ES2.Load<int>(MakeFileTag_Backup("total_exp"));
				if(totalUserExp < backupExp)
				{
					totalUserExp = backupExp;
				}
			}
		}
		else if(ES2.Exists(MakeFileTag_Backup("total_exp")))
		{
			totalUserExp = ES2.Load<int>(MakeFileTag_Backup("total_exp"));
		}
		else
		{
			// Neither file has total experience, which is treated as a first launch. The zero
			// total is saved at once, so the next launch finds the tag and bFirstStart stays
			// false.
			ES2.Save( totalUserExp, MakeFileTag("total_exp"));
			bFirstStart = true;
		}

		//contin
		if (ES2.Exists(MakeFileTag("my_coin")))
		{
			// Coins take the main tag whenever it exists, without the comparison against the
			// backup that experience gets.
			totalUserCoin = ES2.Load<int>(MakeFileTag("my_coin"));
		}else if(ES2.Exists(MakeFileTag_Backup("my_coin")))
		{
			totalUserCoin = ES2.Load<int>(MakeFileTag_Backup("my_coin"));
 		}

		if (ES2.Exists(MakeFileTag("accumulate_coin")))
		{
			accumulateCoin = ES2.Load<int>(MakeFileTag("accumulate_coin"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("accumulate_coin")))
		{
			accumulateCoin = ES2.Load<int>(MakeFileTag_Backup("accumulate_coin"));
		}
		
		// Repairs the high-water mark when the loaded balance exceeds it. For example, total 500
		// with accumulate 300 raises accumulate to 500 and saves it to the main file.
		if(totalUserCoin > accumulateCoin)
		{
			accumulateCoin = totalUserCoin;
			ES2.Save(accumulateCoin, MakeFileTag("accumulate_coin"));
		}

		//current
		
		if (ES2.Exists(MakeFileTag("current_gain_exp")))
		{
			// Per-run gains are restored as well, so an unfinished run's coin and experience
			// survive a restart until Reset runs.
			currentUserExp = ES2.Load<int>(MakeFileTag("current_gain_exp"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("current_gain_exp")))
		{
			currentUserExp = ES2.Load<int>(MakeFileTag_Backup("current_gain_exp"));
		}

		if (ES2.Exists(MakeFileTag("current_gain_coin")))
		{
			currentUserCoin = ES2.Load<int>(MakeFileTag("current_gain_coin"));
		}else if(ES2.Exists(MakeFileTag_Backup("current_gain_coin")))
		{
			currentUserCoin = ES2.Load<int>(MakeFileTag_Backup("current_gain_coin"));
		}


		if(ES2.Exists(MakeFileTag("total_collect")))
		{
			totalCollectList = ES2.LoadList<Int32>(MakeFileTag("total_collect"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("total_collect")))
		{
			totalCollectList = ES2.LoadList<Int32>(MakeFileTag_Backup("total_collect"));
		}
		else
		{
			// With neither tag present an empty list is created, so the collection methods always
			// work on a non-null lifetime list.
			totalCollectList = new List<int>();
		}



		if(ES2.Exists(MakeFileTag("current_collect")))
		{
			curCollectList = ES2.LoadList<Int32>(MakeFileTag("current_collect"));
		}
		else
		{
			if(ES2.Exists(MakeFileTag_Backup("current_collect")))
			{
				curCollectList = ES2.LoadList<Int32>(MakeFileTag_Backup("current_collect"));
			}
			else
			{
				// Same empty-list default for the per-run collection.
				curCollectList = new List<int>();
			}
		}
		

		//아이템 구입
		if(ES2.Exists(MakeFileTag("item_equip_infomation")))
		{
			itemCountArray = ES2.LoadArray<Int32>(MakeFileTag("item_equip_infomation"));
			
			// Arrays of 36 or fewer entries are copied into a fresh 36-slot array, so the tail is
			// zero-filled; an array with more than 36 entries is kept as loaded. For example, 30
			// saved counts become 36 with slots 30 to 35 at zero. This widened copy is not saved
			// here.
			if(itemCountArray.Length <= 36)
			{
				int[] tempArray = new int[36];
				for(int i = 0; i < itemCountArray.Length; i++)
				{
					tempArray[i] = itemCountArray[i];
				}
				itemCountArray = tempArray;

			}
		}
		else if(ES2.Exists(MakeFileTag_Backup("item_equip_infomation")))
		{
			itemCountArray = ES2.LoadArray<Int32>(MakeFileTag_Backup("item_equip_infomation"));
			// Same widening for counts taken from the backup file.
			if(itemCountArray.Length <= 36)
			{
				int[] tempArray = new int[36];
				for(int i = 0; i < itemCountArray.Length; i++)
				{
					tempArray[i] = itemCountArray[i];
				}
				itemCountArray = tempArray;
			}

		}
		else
		{
			// No held counts were ever saved, so 36 zeroed slots are created. The loop only
			// restates a new array's zero default.
			itemCountArray = new Int32[36];
			for(int i = 0; i < itemCountArray.Length; i++)
			{
				itemCountArray[i] = 0;
			}
		}



		//누적 구입한 아이템
		if(ES2.Exists(MakeFileTag("accumulate_item_count")))
		{
			accumulateItemCountArray = ES2.LoadArray<Int32>(MakeFileTag("accumulate_item_count"));
			
			// Same widening as for held counts, but this branch writes the widened array back to
			// the main file at once.
			if(accumulateItemCountArray.Length <= 36)
			{
				int[] tempArray = new int[36];
				for(int i = 0; i < accumulateItemCountArray.Length; i++)
				{
					tempArray[i] = accumulateItemCountArray[i];
				}
				accumulateItemCountArray = tempArray;
				ES2.Save( accumulateItemCountArray, MakeFileTag("accumulate_item_count"));

			}

		}
		else if(ES2.Exists(MakeFileTag_Backup("accumulate_item_count")))
		{
			accumulateItemCountArray = ES2.LoadArray<Int32>(MakeFileTag_Backup("accumulate_item_count"));
			if(accumulateItemCountArray.Length <= 36)
			{
				int[] tempArray = new int[36];
				for(int i = 0; i < accumulateItemCountArray.Length; i++)
				{
					tempArray[i] = accumulateItemCountArray[i];
				}
				accumulateItemCountArray = tempArray;
				// Here the widened backup array is written back to the backup tag, not to the main
				// file.
				ES2.Save( accumulateItemCountArray, MakeFileTag_Backup("accumulate_item_count"));
			}
			
		}
		else
		{
			// No lifetime counts exist in either file. If the main file had held counts, they seed
			// the lifetime ones, so items already owned count as bought; otherwise all start at
			// zero. The result is saved to the main file, so the next load takes the first branch.
			accumulateItemCountArray = new Int32[36];

			//기존 꺼 가져오자.
			if (ES2.Exists(MakeFileTag("item_equip_infomation"))) 
			{
				for(int i = 0; i < itemCountArray.Length; i++)
				{
					accumulateItemCountArray[i] = itemCountArray[i];
				}
			}
			else
			{
				for(int i = 0; i < accumulateItemCountArray.Length; i++)
				{
					accumulateItemCountArray[i] = 0;
				}
			}
			ES2.Save( accumulateItemCountArray, MakeFileTag("accumulate_item_count"));
		}



		//야미 티켓
		if(ES2.Exists(MakeFileTag("yami_ticket_count")))
		{
			ticketCount = ES2.Load<int>(MakeFileTag("yami_ticket_count"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("yami_ticket_count")))
		{
			ticketCount = ES2.Load<int>(MakeFileTag_Backup("yami_ticket_count"));
		}

		//Minato 클릭 레벨
		if(ES2.Exists(MakeFileTag("oreno_minato_click_level")))
		{
			minateLatelyClickLevel = ES2.Load<int>(MakeFileTag("oreno_minato_click_level"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("oreno_minato_click_level")))
		{
			minateLatelyClickLevel = ES2.Load<int>(MakeFileTag_Backup("oreno_minato_click_level"));
		}

		//마지막 선택한 스테이지 기억
		if(ES2.Exists(MakeFileTag("stage_select_history")))
		{
			// Read from the main file only; with no saved tag it stays 0.
			stageSelectHistory = ES2.Load<int>(MakeFileTag("stage_select_history"));
		}

		//레벨
		if(ES2.Exists(MakeFileTag("user_level")))
		{
			userLevel = ES2.Load<int>(MakeFileTag("user_level"));
		}
		else if(ES2.Exists(MakeFileTag_Backup("user_level")))
		{
			userLevel = ES2.Load<int>(MakeFileTag_Backup("user_level"));
		}

		if(ES2.Exists(MakeFileTag("update_bonus_202")))
		{
			// Both one-time flags are read from the main file only. Without a tag they are false
			// until UpdateBonus202Done or CameraUpdateNotifyDone runs.
			bUpdateBonus202 = ES2.Load<bool>(MakeFileTag("update_bonus_202"));
		}
		else
		{
			bUpdateBonus202 = false;
		}

		if(ES2.Exists(MakeFileTag("camera_update_notify_3")))
		{
			bCameraUpdateNotify = ES2.Load<bool>(MakeFileTag("camera_update_notify_3"));
		}
		else
		{
			bCameraUpdateNotify = false;
		}

		Debug.Log("datamanager load ok");

	}

	/// <summary>
	/// Becomes true only through CameraUpdateNotifyDone and is then saved; nothing here sets it
	/// back to false.
	/// </summary>
	bool bCameraUpdateNotify = false;
	public bool IsCameraUpdateNotify()
	{
		return bCameraUpdateNotify;
	}

	public void CameraUpdateNotifyDone()
	{
		bCameraUpdateNotify = true;
		ES2.Save(bCameraUpdateNotify, MakeFileTag("camera_update_notify_3"));
	}


	public void SetStageSelectHistory( int _stage )
	{
		stageSelectHistory = _stage;
		ES2.Save( stageSelectHistory, MakeFileTag("stage_select_history") );
	}

	public int GetStageSelectHistory()
	{
		return stageSelectHistory;
	}

	public bool IsUpdateBonus202()
	{
		return bUpdateBonus202;
	}

	/// <summary>
	/// Sets and saves the flag, so IsUpdateBonus202 returns true now and on later launches that
	/// read the main file.
	/// </summary>
	public void UpdateBonus202Done()
	{
		bUpdateBonus202 = true;
		ES2.Save(bUpdateBonus202, MakeFileTag("update_bonus_202"));
	}

	/// <summary>
	/// Stores the level as given; nothing here ties it to totalUserExp.
	/// </summary>
	public void SetLevel( int _level )
	{
		userLevel = _level;
		ES2.Save( userLevel, MakeFileTag("user_level") );
	}

	public int GetLevel()
	{
		return userLevel;
	}

	/// <summary>
	/// Saves the level as given. Before the first call, GetMinatoClickLevel returns -1.
	/// </summary>
	public void SetMinatoClickLevel( int curLevel )
	{
		minateLatelyClickLevel = curLevel;
		ES2.Save( minateLatelyClickLevel, MakeFileTag("oreno_minato_click_level") );
	}

	public int GetMinatoClickLevel()
	{
		return minateLatelyClickLevel;
	}

	public void AddTicket( int count )
	{
		ticketCount += count;
		ES2.Save( ticketCount, MakeFileTag("yami_ticket_count") );
	}

	public int GetTicketCount()
	{
		return ticketCount;
	}

	/// <summary>
	/// For example, 2 tickets minus 3 gives -1, which logs an error and is clamped to 0 before
	/// saving.
	/// </summary>
	public void DecreaseTicket( int count )
	{
		ticketCount -= count;
		if(ticketCount < 0)
		{
			Debug.LogError("ticket is minus");
			ticketCount = 0;
		}
		ES2.Save( ticketCount, MakeFileTag("yami_ticket_count") );
	}
	
	/// <summary>
	/// Zeroes the held counts in memory only. Nothing is saved, so the next LoadData restores the
	/// stored counts unless another method saves itemCountArray first.
	/// </summary>
	public void TestReset()
	{
		for(int i = 0; i < itemCountArray.Length; i++)
		{
			itemCountArray[i] = 0;
		}
	}

	//==============================================
	// 에이의 도감시스템
	//==============================================
	
	//에이 수집하기
	public bool IsCollectEi( EiObject.EI_INDEX index )
	{
		// Compares by int because totalCollectList stores the enum's underlying value, which is
		// the form saved under total_collect.
		return totalCollectList.Contains( (int)index );
	}
	
	/// <summary>
	/// Every call appends to the per-run list, so a repeated index appears there each time. The
	/// lifetime list, both new-collection lists and the icon change only the first time an index is
	/// seen. SetNewCollectIcon must have run before that first-time branch is reached.
	/// </summary>
	public void NotifyCollectEi( EiObject ei )
	{
		if(totalCollectList.Contains( (int)ei.index ) == false)
		{
			totalCollectList.Add( (int)ei.index );
			
			// Both new lists receive an index only on first sight, so this path never gives them
			// duplicates.
			newCollectList.Add( ei.index );
			newCollectListInGame.Add(ei.index);
			
			//is new 업데이트
			collectNewIcon.SetActive(true);
			//새로운거 수집했으니 콜렉트 리스트에도 추가
			ES2.Save( totalCollectList, MakeFileTag("total_collect") );
		}
		
		//클리어 회수 데이터 늘이자
		curCollectList.Add( (int)ei.index );
		ES2.Save( curCollectList, MakeFileTag("current_collect") );
	}
	
	/// <summary>
	/// These new-collection lists hold enum values, unlike the int-based collect lists.
	/// </summary>
	public bool IsNewCollectEi( EiObject.EI_INDEX index )
	{
		return newCollectList.Contains(index);
	}

	/// <summary>
	/// True while any first-time index is still unread. ReadNewCollectEi uses the same emptiness
	/// test to hide the icon.
	/// </summary>
	public bool IsNewCollectEi()
	{
		return newCollectList.Count > 0;
	}

	public bool IsNewCollectEiIngame( EiObject.EI_INDEX index )
	{
		return newCollectListInGame.Contains(index);
	}
	
	/// <summary>
	/// Removes one occurrence if present, then hides the icon whenever the list is empty, even when
	/// the index was not in it. Like NotifyCollectEi, it needs collectNewIcon to be set.
	/// </summary>
	public void ReadNewCollectEi( EiObject.EI_INDEX _index )
	{
		if(newCollectList.Contains( _index))
		{
			newCollectList.Remove(_index);
		}
		
		if(newCollectList.Count == 0)
		{
			collectNewIcon.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Refills the shared stageEiList for the stage and counts how many of its indices are in the
	/// lifetime list. Stages other than 0, 1 and 2 give an empty list and a count of 0.
	/// </summary>
	public int GetEiCollectCount( int stage )
	{
		int count = 0;
		GetStageEiList(stage);
		foreach(EiObject.EI_INDEX index in stageEiList)
		{
			if(totalCollectList.Contains( (int)index ))
			{
				count++;
			}
		}
		return count;
	}
	
	//새 에이잇다는 아이콘 오브젝트 레퍼런스. 셋업할 때 최초로 일어나는 액션
	GameObject collectNewIcon = null;
	/// <summary>
	/// Must run before NotifyCollectEi or ReadNewCollectEi touches the icon. Only the reference is
	/// kept; nothing is saved.
	/// </summary>
	public void SetNewCollectIcon( GameObject _ob )
	{
		collectNewIcon = _ob;
	}
	
	/// <summary>
	/// For example, stage 0 lists four indices: with all four collected, eiCount is 4 and 4 &lt;= 4
	/// returns true, while three collected returns false. A stage with an empty list returns false
	/// through the zero check.
	/// </summary>
	public bool IsStageCollectClear( int stage )
	{
		int eiCount = 0;
		
		GetStageEiList(stage);
		foreach(EiObject.EI_INDEX index in stageEiList)
		{
			if(totalCollectList.Contains( (int)index ))
			{
				eiCount++;
			}
		}
		
		if(eiCount == 0)
		{
			//하나도 수집못했으면 미클리어 스테이지
			return false;
		}
		
		//수집한 에이가 스테이지에서 등장하는 모든 에이와 같은 수면 해당 스테이지 수집완료
		if(stageEiList.Count <= eiCount)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the shared buffer itself, not a copy, so callers should finish reading it before the
	/// next stage or group lookup.
	/// </summary>
	public List<EiObject.EI_INDEX> GetStageEiList( int stage )
	{
		// Clearing first means an unknown stage returns an empty list instead of the previous
		// lookup's contents.
		stageEiList.Clear();

		switch(stage)
		{
		//첫로그인
		case 0:
			stageEiList.Add( EiObject.EI_INDEX.HAJIMETENOEI );
			stageEiList.Add( EiObject.EI_INDEX.HAJIMETENOHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOMODOKI );
			stageEiList.Add( EiObject.EI_INDEX.MIRINBOSHI );
			break;

		//베이스 드라이
		case 1:
			stageEiList.Add( EiObject.EI_INDEX.BASEEI );
			stageEiList.Add( EiObject.EI_INDEX.TADANO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOEI );
			stageEiList.Add( EiObject.EI_INDEX.TOJIKOMORI );
			stageEiList.Add( EiObject.EI_INDEX.KUNSEI );
			stageEiList.Add( EiObject.EI_INDEX.MIRA );
			stageEiList.Add( EiObject.EI_INDEX.ZOMBI );

			stageEiList.Add( EiObject.EI_INDEX.MADARAMINI );
			stageEiList.Add( EiObject.EI_INDEX.MADARA_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SHIOREMADARA );
			stageEiList.Add( EiObject.EI_INDEX.COLORFULDOTTO );
			stageEiList.Add( EiObject.EI_INDEX.AKAMADARA );
			stageEiList.Add( EiObject.EI_INDEX.PANDA );
			stageEiList.Add( EiObject.EI_INDEX.MIMI );
			stageEiList.Add( EiObject.EI_INDEX.MIMI_ADD );
			stageEiList.Add( EiObject.EI_INDEX.GAWAKIMIMI );
			stageEiList.Add( EiObject.EI_INDEX.KUROMIMI );
			
			stageEiList.Add( EiObject.EI_INDEX.MAGICIAN );
			stageEiList.Add( EiObject.EI_INDEX.BUNNY );
			stageEiList.Add( EiObject.EI_INDEX.BUTTAPANA );

			break;

		//숲
		case 2:
			
			stageEiList.Add( EiObject.EI_INDEX.KONOKO );
			stageEiList.Add( EiObject.EI_INDEX.KONOKO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SABITANOKO );
			stageEiList.Add( EiObject.EI_INDEX.HASAMI );
			stageEiList.Add( EiObject.EI_INDEX.HANIWA );
			stageEiList.Add( EiObject.EI_INDEX.KONOKI );
			stageEiList.Add( EiObject.EI_INDEX.JASON );
			
			stageEiList.Add( EiObject.EI_INDEX.SIBIRE );
			stageEiList.Add( EiObject.EI_INDEX.SIBIRE_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SIBIREGAWAKI );
			stageEiList.Add( EiObject.EI_INDEX.SHUNOSUKE );
			stageEiList.Add( EiObject.EI_INDEX.SUNATOKEI );
			stageEiList.Add( EiObject.EI_INDEX.METAPO );
			stageEiList.Add( EiObject.EI_INDEX.KANDEN );
			
			stageEiList.Add( EiObject.EI_INDEX.TSUNO );
			stageEiList.Add( EiObject.EI_INDEX.TSUNO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.TSUNOBOSI );
			stageEiList.Add( EiObject.EI_INDEX.PEROPERO );
			stageEiList.Add( EiObject.EI_INDEX.ONI );
			stageEiList.Add( EiObject.EI_INDEX.EICHANG );
			stageEiList.Add( EiObject.EI_INDEX.KABUTOMUSI );			
			break;
		}
		
		return stageEiList;
	}
	
	/// <summary>
	/// Maps an index to a number from 1 to 137 through an explicit table rather than the enum's own
	/// value, so reordering EI_INDEX does not shift these numbers. For example, MIRINBOSHI gives 4
	/// and BASEEI gives 5.
	/// </summary>
	public int ConvertEiIndexForCollect( EiObject.EI_INDEX _index )
	{
		switch(_index)
		{
			case EiObject.EI_INDEX.HAJIMETENOEI:
			return 1;
			
			case EiObject.EI_INDEX.HAJIMETENOHIMONO:
			return 2;

			case EiObject.EI_INDEX.HIMONOMODOKI:
			return 3;
			
			case EiObject.EI_INDEX.MIRINBOSHI:
			return 4;
			
			case EiObject.EI_INDEX.BASEEI:
			return 5;
			
			case EiObject.EI_INDEX.TADANO_ADD:
			return 6;
			
			case EiObject.EI_INDEX.HIMONOEI:
			return 7;
			
			case EiObject.EI_INDEX.TOJIKOMORI:
			return 8;
			
			case EiObject.EI_INDEX.KUNSEI:
			return 9;
			
			case EiObject.EI_INDEX.MIRA:
			return 10;
			
			case EiObject.EI_INDEX.ZOMBI:
			return 11;
			
			case EiObject.EI_INDEX.MADARAMINI:
			return 12;
			
			case EiObject.EI_INDEX.MADARA_ADD:
			return 13;
			
			case EiObject.EI_INDEX.SHIOREMADARA:
			return 14;
			
			case EiObject.EI_INDEX.DIAMONDPOLKA:
			return 15;
			
			case EiObject.EI_INDEX.COLORFULDOTTO:
			return 16;
			
			case EiObject.EI_INDEX.AKAMADARA:
			return 17;
			
			case EiObject.EI_INDEX.PANDA:
			return 18;
			
			case EiObject.EI_INDEX.SHINJITSU:
			return 19;
			
			case EiObject.EI_INDEX.MIMI:
			return 20;
			
			case EiObject.EI_INDEX.MIMI_ADD:
			return 21;
			
			case EiObject.EI_INDEX.GAWAKIMIMI:
			return 22;
			
			case EiObject.EI_INDEX.KUROMIMI:
			return 23;
			
			case EiObject.EI_INDEX.MAGICIAN:
			return 24;
			
			case EiObject.EI_INDEX.BUNNY:
			return 25;
			
			case EiObject.EI_INDEX.BUTTAPANA:
			return 26;
			
			case EiObject.EI_INDEX.MERON:
			return 27;
			
			case EiObject.EI_INDEX.FLYFAN:
			return 28;
			
			case EiObject.EI_INDEX.GPAN:
			return 29;
			
			case EiObject.EI_INDEX.PITAPAN:
			return 30;
			
			case EiObject.EI_INDEX.JAPAN:
			return 31;
			
			case EiObject.EI_INDEX.MUSIKUI:
			return 32;
			
			case EiObject.EI_INDEX.KOKUSARI:
			return 33;
			
			case EiObject.EI_INDEX.KONOKO:
			return 34;
			
			case EiObject.EI_INDEX.KONOKO_ADD:
			return 35;
			
			case EiObject.EI_INDEX.SABITANOKO:
			return 36;
			
			case EiObject.EI_INDEX.HASAMI:
			return 37;
			
			case EiObject.EI_INDEX.HANIWA:
			return 38;
			
			case EiObject.EI_INDEX.KONOKI:
			return 39;
			
			case EiObject.EI_INDEX.JASON:
			return 40;
			
			case EiObject.EI_INDEX.SIBIRE:
			return 41;
			
			case EiObject.EI_INDEX.SIBIRE_ADD:
			return 42;
			
			case EiObject.EI_INDEX.SIBIREGAWAKI:
			return 43;
			
			case EiObject.EI_INDEX.SHUNOSUKE:
			return 44;
			
			case EiObject.EI_INDEX.SUNATOKEI:
			return 45;
			
			case EiObject.EI_INDEX.METAPO:
			return 46;
			
			case EiObject.EI_INDEX.GURUGURUMAKI:
			return 47;
			
			case EiObject.EI_INDEX.KANDEN:
			return 48;
			
			case EiObject.EI_INDEX.TSUNO:
			return 49;
			
			case EiObject.EI_INDEX.TSUNO_ADD:
			return 50;
			
			case EiObject.EI_INDEX.TSUNOBOSI:
			return 51;
			
			case EiObject.EI_INDEX.PEROPERO:
			return 52;
			
			case EiObject.EI_INDEX.KABUTOMUSI:
			return 53;
			
			case EiObject.EI_INDEX.ONI:
			return 54;
			
			case EiObject.EI_INDEX.EICHANG:
			return 55;
			
			case EiObject.EI_INDEX.KABUTOGANI:
			return 56;
			
			case EiObject.EI_INDEX.WESTKABUTO:
			return 57;
			
			case EiObject.EI_INDEX.KABU:
			return 58;
			
			case EiObject.EI_INDEX.YAMINOKABUTO:
			return 59;
			
			case EiObject.EI_INDEX.KABUKI:
			return 60;
			
			case EiObject.EI_INDEX.KASUBE:
			return 61;
			
			case EiObject.EI_INDEX.KASUBEHIMONO:
			return 62;
			
			case EiObject.EI_INDEX.KASUBEI:
			return 63;
			
			case EiObject.EI_INDEX.HASSURUKASUBE:
			return 64;
			
			case EiObject.EI_INDEX.HUJIYAMA:
			return 65;
			
			case EiObject.EI_INDEX.HYOUSIKI:
			return 66;
			
			case EiObject.EI_INDEX.SPADE:
			return 67;
			
			case EiObject.EI_INDEX.STROBERRY:
			return 68;
			
			case EiObject.EI_INDEX.SKELETON:
			return 69;
			
			case EiObject.EI_INDEX.TOBI:
			return 70;
			
			case EiObject.EI_INDEX.TOBINOHIMONO:
			return 71;
			
			case EiObject.EI_INDEX.KAWAITATOBI:
			return 72;
			
			case EiObject.EI_INDEX.USEI:
			return 73;
			
			case EiObject.EI_INDEX.ENGLAND:
			return 74;
			
			case EiObject.EI_INDEX.MUBI:
			return 75;
			
			case EiObject.EI_INDEX.DECO:
			return 76;
			
			case EiObject.EI_INDEX.OHINASAMA:
			return 77;
			
			case EiObject.EI_INDEX.MAHOTOBI:
			return 78;
			
			case EiObject.EI_INDEX.SAKATA:
			return 79;
			
			case EiObject.EI_INDEX.HIMONOSAKATA:
			return 80;
			
			case EiObject.EI_INDEX.DRYSAKATA:
			return 81;
			
			case EiObject.EI_INDEX.EINOKIGURUMI:
			return 82;
			
			case EiObject.EI_INDEX.SAKA:
			return 83;
			
			case EiObject.EI_INDEX.SIZA:
			return 84;
			
			case EiObject.EI_INDEX.KUSHAKU:
			return 85;
			
			case EiObject.EI_INDEX.EIJERU:
			return 86;
			
			case EiObject.EI_INDEX.KINGMIRA:
			return 87;
			
			case EiObject.EI_INDEX.URASHIMANOKAME:
			return 88;
			
			case EiObject.EI_INDEX.IWASI:
			return 89;
			
			case EiObject.EI_INDEX.CHONCHINGANKOU:
			return 90;
			
			case EiObject.EI_INDEX.SHUMOKU:
			return 91;
			
			case EiObject.EI_INDEX.MEGAMOUSE:
			return 92;
			
			case EiObject.EI_INDEX.KINGVSKUJIRA:
			return 93;
			
			case EiObject.EI_INDEX.NINGEN:
			return 94;
			
			case EiObject.EI_INDEX.DARUMA:
			return 95;
			
			case EiObject.EI_INDEX.DARUMAHIMONO:
			return 96;
			
			case EiObject.EI_INDEX.GANSOUDARUMA:
			return 97;
			
			case EiObject.EI_INDEX.KAGAMIMOCHI:
			return 98;
			
			case EiObject.EI_INDEX.HYOUTAN:
			return 99;
			
			case EiObject.EI_INDEX.RINGETSU:
			return 100;
			
			case EiObject.EI_INDEX.KANDATA:
			return 101;
			
			case EiObject.EI_INDEX.EIGGU:
			return 102;
			
			case EiObject.EI_INDEX.MATORYOSI:
			return 103;
			
			case EiObject.EI_INDEX.DONGARI:
			return 104;
			
			case EiObject.EI_INDEX.DONGARIHIMONO:
			return 105;
			
			case EiObject.EI_INDEX.MONODONGARI:
			return 106;
			
			case EiObject.EI_INDEX.KAITO:
			return 107;
			
			case EiObject.EI_INDEX.HUDE:
			return 108;
			
			case EiObject.EI_INDEX.KOBURA:
			return 109;
			
			case EiObject.EI_INDEX.OSHAKASAMA:
			return 110;
			
			case EiObject.EI_INDEX.CRAPE:
			return 111;
			
			case EiObject.EI_INDEX.KARAKASAOBAKE:
			return 112;
			
			case EiObject.EI_INDEX.MANTA:
			return 113;
			
			case EiObject.EI_INDEX.MANTAHIMONO:
			return 114;
			
			case EiObject.EI_INDEX.HOSIMANTAREI:
			return 115;
			
			case EiObject.EI_INDEX.KAERU:
			return 116;
			
			case EiObject.EI_INDEX.MOMOIRODEVIL:
			return 117;
			
			case EiObject.EI_INDEX.ENMANTADAIOU:
			return 118;
			
			case EiObject.EI_INDEX.KURIMUKEIKI:
			return 119;
			
			case EiObject.EI_INDEX.MANTOHAKUSHAKU:
			return 120;
			
			case EiObject.EI_INDEX.MADAMUSUKI:
			return 121;
			
			case EiObject.EI_INDEX.SHOKUNIN_RED:
			return 122;
			
			case EiObject.EI_INDEX.SHOKUNIN_ORANGE:
			return 123;
			
			case EiObject.EI_INDEX.SHOKUNIN_YELLOW:
			return 124;
			
			case EiObject.EI_INDEX.SHOKUNIN_GREEN:
			return 125;
			
			case EiObject.EI_INDEX.SHOKUNIN_BLUE:
			return 126;
			
			case EiObject.EI_INDEX.SHOKUNIN_BLUEVIOLET:
			return 127;
			
			case EiObject.EI_INDEX.SHOKUNIN_PURPLE:
			return 128;
			
			case EiObject.EI_INDEX.SHOKUNIN_RAINBOW:
			return 129;
			
			case EiObject.EI_INDEX.HATO:
			return 130;
			
			case EiObject.EI_INDEX.HANGA:
			return 131;
			
			case EiObject.EI_INDEX.YAKIEIHIRE:
			return 132;
			
			case EiObject.EI_INDEX.RYOSINOMAMORI:
			return 133;
			
			case EiObject.EI_INDEX.KINNOEI:
			return 134;
			
			case EiObject.EI_INDEX.HIMONOTSUMEAWASE:
			return 135;
			
			case EiObject.EI_INDEX.EIRIAN:
			return 136;
			
			case EiObject.EI_INDEX.EINOMURE:
			return 137;
			
			// Any index not in the table lands here; 0 is below every listed number.
			default:
			return 0;
		}
	}

	/// <summary>
	/// Fills and returns the shared stageItemList, as GetStageEiList does with its buffer. A stage
	/// value with no case returns it empty, which IsItemBuyComplete treats as incomplete and
	/// DecreaseItemCount as nothing to use.
	/// </summary>
	public List<CookItem.COOKITEM> GetStageItemList( BoatItem.BOAT_ITEM _stage )
	{
		stageItemList.Clear();
		switch(_stage)
		{
		case BoatItem.BOAT_ITEM.STAGE_0:
			stageItemList.Add(CookItem.COOKITEM.MIRIN);
			stageItemList.Add(CookItem.COOKITEM.EIYOU_DRINK);
			break;
			
		case BoatItem.BOAT_ITEM.STAGE_1:
			stageItemList.Add(CookItem.COOKITEM.SALAD_OIL);
			stageItemList.Add(CookItem.COOKITEM.GANSOUZAI);
			stageItemList.Add(CookItem.COOKITEM.SMOKECHIP);
			stageItemList.Add(CookItem.COOKITEM.ANIMAL);
			stageItemList.Add(CookItem.COOKITEM.SAME_BLOOD);
			stageItemList.Add(CookItem.COOKITEM.MAGIC_POWDER);
			stageItemList.Add(CookItem.COOKITEM.COLOR_SYRUP);
			break;
			
		case BoatItem.BOAT_ITEM.STAGE_2:
			stageItemList.Add(CookItem.COOKITEM.TENGUNO_UCHIWA);
			stageItemList.Add(CookItem.COOKITEM.KAIYOU);
			stageItemList.Add(CookItem.COOKITEM.OGAKUZU);
			stageItemList.Add(CookItem.COOKITEM.INISIENOSUNA);

			stageItemList.Add(CookItem.COOKITEM.ARAJIO);
			stageItemList.Add(CookItem.COOKITEM.WAIHANOKAZE);
			stageItemList.Add(CookItem.COOKITEM.HORROR);


			break;

		case BoatItem.BOAT_ITEM.STAGE_3:
			stageItemList.Add(CookItem.COOKITEM.KAIBEN_DRYER);
			stageItemList.Add(CookItem.COOKITEM.MINUSION);
			stageItemList.Add(CookItem.COOKITEM.KINBACO_OSAKE);
			stageItemList.Add(CookItem.COOKITEM.INDIAN_TEAR);
			stageItemList.Add(CookItem.COOKITEM.GENTLEMAN_TANASIMI);
			stageItemList.Add(CookItem.COOKITEM.TOTSUZEN_VIRUS);
			stageItemList.Add(CookItem.COOKITEM.OTOMENO_KYUBI);
			stageItemList.Add(CookItem.COOKITEM.INORI);
			stageItemList.Add(CookItem.COOKITEM.SIBIRE_NOROI);
			break;
			
		case BoatItem.BOAT_ITEM.STAGE_4:
			stageItemList.Add(CookItem.COOKITEM.MACHINE);
			stageItemList.Add(CookItem.COOKITEM.SIOSAIMISTO);
			stageItemList.Add(CookItem.COOKITEM.BOKUJU);
			stageItemList.Add(CookItem.COOKITEM.DOKUSHIN);
			stageItemList.Add(CookItem.COOKITEM.OHUKURO);
			stageItemList.Add(CookItem.COOKITEM.ITO);
			stageItemList.Add(CookItem.COOKITEM.RICHKASTARD);
			stageItemList.Add(CookItem.COOKITEM.VODKA);
			stageItemList.Add(CookItem.COOKITEM.ETERU);

			stageItemList.Add(CookItem.COOKITEM.RECIPE);
			break;
		}
		return stageItemList;
	}
	
	/// <summary>
	/// Counts the collected members of one group through the shared buffer. For example, BAD_EI
	/// lists two indices, and with only MUSIKUI collected the result is 1.
	/// </summary>
	public int GetCollectTypeCount( COLLECT_TYPE _zukanType )
	{
		GetColletTypeEiList(_zukanType);
		int eiCount = 0;
		// stageEiList here is the group just loaded by GetColletTypeEiList.
		foreach(EiObject.EI_INDEX index in stageEiList)
		{
			if(totalCollectList.Contains( (int)index ))
			{
				eiCount++;
			}
		}
		
		return eiCount;
	}
	
	/// <summary>
	/// GetCollectTypeCount is called only to load the group into stageEiList; its result is
	/// discarded, and the count is rebuilt and compared with the group size. A value outside the
	/// enum leaves the list empty, so 0 == 0 returns true.
	/// </summary>
	public bool IsCollectTypeComplete( COLLECT_TYPE _zukanType )
	{
		GetCollectTypeCount(_zukanType);
		
		int eiCount = 0;
		foreach(EiObject.EI_INDEX index in stageEiList)
		{
			if(totalCollectList.Contains( (int)index ))
			{
				eiCount++;
			}
		}
		
		if(stageEiList.Count == eiCount)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Group membership for the collection book, written into the same buffer that GetStageEiList
	/// uses. The two lookups must not be read interleaved.
	/// </summary>
	public List<EiObject.EI_INDEX> GetColletTypeEiList( COLLECT_TYPE _zukanType )
	{
		stageEiList.Clear();
		
		switch(_zukanType)
		{
		case COLLECT_TYPE.HAJIMETE_EI:
			stageEiList.Add( EiObject.EI_INDEX.HAJIMETENOEI );
			stageEiList.Add( EiObject.EI_INDEX.HAJIMETENOHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOMODOKI );
			stageEiList.Add( EiObject.EI_INDEX.MIRINBOSHI );
			break;
			
		case COLLECT_TYPE.BASE_EI:
			stageEiList.Add( EiObject.EI_INDEX.BASEEI );
			stageEiList.Add( EiObject.EI_INDEX.TADANO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOEI );
			stageEiList.Add( EiObject.EI_INDEX.TOJIKOMORI );
			stageEiList.Add( EiObject.EI_INDEX.KUNSEI );
			stageEiList.Add( EiObject.EI_INDEX.MIRA );
			stageEiList.Add( EiObject.EI_INDEX.ZOMBI );
			break;
		
		case COLLECT_TYPE.MIZUTAMA:
			stageEiList.Add( EiObject.EI_INDEX.MADARAMINI );
			stageEiList.Add( EiObject.EI_INDEX.MADARA_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SHIOREMADARA );
			stageEiList.Add( EiObject.EI_INDEX.DIAMONDPOLKA );
			stageEiList.Add( EiObject.EI_INDEX.COLORFULDOTTO );
			stageEiList.Add( EiObject.EI_INDEX.AKAMADARA );
			stageEiList.Add( EiObject.EI_INDEX.PANDA );
			stageEiList.Add( EiObject.EI_INDEX.SHINJITSU );
			break;
			
		case COLLECT_TYPE.MIMI:
			stageEiList.Add( EiObject.EI_INDEX.MIMI );
			stageEiList.Add( EiObject.EI_INDEX.MIMI_ADD );
			stageEiList.Add( EiObject.EI_INDEX.GAWAKIMIMI );
			stageEiList.Add( EiObject.EI_INDEX.KUROMIMI );
			stageEiList.Add( EiObject.EI_INDEX.MAGICIAN );
			stageEiList.Add( EiObject.EI_INDEX.BUNNY );
			stageEiList.Add( EiObject.EI_INDEX.BUTTAPANA );
			break;
			
		case COLLECT_TYPE.FUKURO:
			stageEiList.Add( EiObject.EI_INDEX.MERON );
			stageEiList.Add( EiObject.EI_INDEX.FLYFAN );
			stageEiList.Add( EiObject.EI_INDEX.GPAN );
			stageEiList.Add( EiObject.EI_INDEX.PITAPAN );
			stageEiList.Add( EiObject.EI_INDEX.JAPAN );
			break;
		
		case COLLECT_TYPE.NOKOGIRI:
			stageEiList.Add( EiObject.EI_INDEX.KONOKO );
			stageEiList.Add( EiObject.EI_INDEX.KONOKO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SABITANOKO );
			stageEiList.Add( EiObject.EI_INDEX.HASAMI );
			stageEiList.Add( EiObject.EI_INDEX.HANIWA );
			stageEiList.Add( EiObject.EI_INDEX.KONOKI );
			stageEiList.Add( EiObject.EI_INDEX.JASON );
			break;
		
		case COLLECT_TYPE.BIRIBIRI:
			stageEiList.Add( EiObject.EI_INDEX.SIBIRE );
			stageEiList.Add( EiObject.EI_INDEX.SIBIRE_ADD );
			stageEiList.Add( EiObject.EI_INDEX.SIBIREGAWAKI );
			stageEiList.Add( EiObject.EI_INDEX.SHUNOSUKE );
			stageEiList.Add( EiObject.EI_INDEX.SUNATOKEI );
			stageEiList.Add( EiObject.EI_INDEX.GURUGURUMAKI );		
			stageEiList.Add( EiObject.EI_INDEX.METAPO );	
			stageEiList.Add( EiObject.EI_INDEX.KANDEN );
			break;
			
		case COLLECT_TYPE.SEKAINOTSUNO:
			stageEiList.Add( EiObject.EI_INDEX.TSUNO );
			stageEiList.Add( EiObject.EI_INDEX.TSUNO_ADD );
			stageEiList.Add( EiObject.EI_INDEX.TSUNOBOSI );
			stageEiList.Add( EiObject.EI_INDEX.PEROPERO );
			stageEiList.Add( EiObject.EI_INDEX.KABUTOMUSI );
			stageEiList.Add( EiObject.EI_INDEX.ONI );
			stageEiList.Add( EiObject.EI_INDEX.EICHANG );
			break;
			
		case COLLECT_TYPE.KUSUTAMA:
			stageEiList.Add( EiObject.EI_INDEX.KABUTOGANI );
			stageEiList.Add( EiObject.EI_INDEX.WESTKABUTO );
			stageEiList.Add( EiObject.EI_INDEX.KABU );
			stageEiList.Add( EiObject.EI_INDEX.YAMINOKABUTO );
			stageEiList.Add( EiObject.EI_INDEX.KABUKI );
			break;
			
		case COLLECT_TYPE.BAD_EI:
			stageEiList.Add( EiObject.EI_INDEX.KOKUSARI );
			stageEiList.Add( EiObject.EI_INDEX.MUSIKUI );
			break;
		
		case COLLECT_TYPE.KASUBE:
			stageEiList.Add( EiObject.EI_INDEX.KASUBE );
			stageEiList.Add( EiObject.EI_INDEX.KASUBEHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.KASUBEI );
			stageEiList.Add( EiObject.EI_INDEX.HASSURUKASUBE );
			stageEiList.Add( EiObject.EI_INDEX.HUJIYAMA );
			stageEiList.Add( EiObject.EI_INDEX.HYOUSIKI );
			stageEiList.Add( EiObject.EI_INDEX.SPADE );
			stageEiList.Add( EiObject.EI_INDEX.STROBERRY );
			stageEiList.Add( EiObject.EI_INDEX.SKELETON );
			break;
		
		case COLLECT_TYPE.TOBI:
			stageEiList.Add( EiObject.EI_INDEX.TOBI );
			stageEiList.Add( EiObject.EI_INDEX.TOBINOHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.KAWAITATOBI );
			stageEiList.Add( EiObject.EI_INDEX.USEI );
			stageEiList.Add( EiObject.EI_INDEX.ENGLAND );
			stageEiList.Add( EiObject.EI_INDEX.MUBI );
			stageEiList.Add( EiObject.EI_INDEX.DECO );
			stageEiList.Add( EiObject.EI_INDEX.OHINASAMA );
			stageEiList.Add( EiObject.EI_INDEX.MAHOTOBI );
			break;
		
		case COLLECT_TYPE.SAKATA:
			stageEiList.Add( EiObject.EI_INDEX.SAKATA );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOSAKATA );
			stageEiList.Add( EiObject.EI_INDEX.DRYSAKATA );
			stageEiList.Add( EiObject.EI_INDEX.EINOKIGURUMI );
			stageEiList.Add( EiObject.EI_INDEX.SAKA );
			stageEiList.Add( EiObject.EI_INDEX.SIZA );
			stageEiList.Add( EiObject.EI_INDEX.KUSHAKU );
			stageEiList.Add( EiObject.EI_INDEX.EIJERU );
			stageEiList.Add( EiObject.EI_INDEX.KINGMIRA );
			break;
		
		case COLLECT_TYPE.AMI:
			stageEiList.Add( EiObject.EI_INDEX.URASHIMANOKAME );
			stageEiList.Add( EiObject.EI_INDEX.IWASI );
			stageEiList.Add( EiObject.EI_INDEX.CHONCHINGANKOU );
			stageEiList.Add( EiObject.EI_INDEX.SHUMOKU );
			stageEiList.Add( EiObject.EI_INDEX.MEGAMOUSE );
			stageEiList.Add( EiObject.EI_INDEX.KINGVSKUJIRA );
			stageEiList.Add( EiObject.EI_INDEX.NINGEN );
			break;
			
		case COLLECT_TYPE.DARUMA:
			stageEiList.Add( EiObject.EI_INDEX.DARUMA );
			stageEiList.Add( EiObject.EI_INDEX.DARUMAHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.GANSOUDARUMA );
			stageEiList.Add( EiObject.EI_INDEX.KAGAMIMOCHI );
			stageEiList.Add( EiObject.EI_INDEX.HYOUTAN );
			stageEiList.Add( EiObject.EI_INDEX.RINGETSU );
			stageEiList.Add( EiObject.EI_INDEX.KANDATA );
			stageEiList.Add( EiObject.EI_INDEX.EIGGU );
			stageEiList.Add( EiObject.EI_INDEX.MATORYOSI );
			break;
			
		case COLLECT_TYPE.DONGRARI:
			stageEiList.Add( EiObject.EI_INDEX.DONGARI );
			stageEiList.Add( EiObject.EI_INDEX.DONGARIHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.MONODONGARI );
			stageEiList.Add( EiObject.EI_INDEX.KAITO );
			stageEiList.Add( EiObject.EI_INDEX.HUDE );
			stageEiList.Add( EiObject.EI_INDEX.KOBURA );
			stageEiList.Add( EiObject.EI_INDEX.OSHAKASAMA );
			stageEiList.Add( EiObject.EI_INDEX.CRAPE );
			stageEiList.Add( EiObject.EI_INDEX.KARAKASAOBAKE );
			break;
			
		case COLLECT_TYPE.MANTA:
			stageEiList.Add( EiObject.EI_INDEX.MANTA );
			stageEiList.Add( EiObject.EI_INDEX.MANTAHIMONO );
			stageEiList.Add( EiObject.EI_INDEX.HOSIMANTAREI );
			stageEiList.Add( EiObject.EI_INDEX.KAERU );
			stageEiList.Add( EiObject.EI_INDEX.MOMOIRODEVIL );
			stageEiList.Add( EiObject.EI_INDEX.ENMANTADAIOU );
			stageEiList.Add( EiObject.EI_INDEX.KURIMUKEIKI );
			stageEiList.Add( EiObject.EI_INDEX.MANTOHAKUSHAKU );
			stageEiList.Add( EiObject.EI_INDEX.MADAMUSUKI );
			break;
			
		case COLLECT_TYPE.SHOKUNIN:
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_RED );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_ORANGE );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_YELLOW );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_GREEN );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_BLUE );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_BLUEVIOLET );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_PURPLE );
			stageEiList.Add( EiObject.EI_INDEX.SHOKUNIN_RAINBOW );
			break;
			
		case COLLECT_TYPE.MINATONO_ILLUSION:
			stageEiList.Add( EiObject.EI_INDEX.HATO );
			stageEiList.Add( EiObject.EI_INDEX.HANGA );
			stageEiList.Add( EiObject.EI_INDEX.YAKIEIHIRE );
			stageEiList.Add( EiObject.EI_INDEX.RYOSINOMAMORI );
			stageEiList.Add( EiObject.EI_INDEX.KINNOEI );
			stageEiList.Add( EiObject.EI_INDEX.HIMONOTSUMEAWASE );
			stageEiList.Add( EiObject.EI_INDEX.EIRIAN );
			stageEiList.Add( EiObject.EI_INDEX.EINOMURE );
			break;
			
		default:
			break;
		}
		
		return stageEiList;
	}
	
	/// <summary>
	/// Returns the live per-run list, not a copy, so changes made by a caller reach the next save
	/// of current_collect.
	/// </summary>
	public List<int> GetCollectEiList()
	{
		return curCollectList;
	}

	/// <summary>
	/// Also the live list; adding to it directly skips the first-time bookkeeping in
	/// NotifyCollectEi.
	/// </summary>
	public List<int> GetTotalCollectEiList()
	{
	   return totalCollectList;
	}

	/// <summary>
	/// Ends a run. It empties the per-run collection, zeroes per-run coin and experience while
	/// saving each, and clears the in-run new list. Lifetime totals, item counts, and
	/// newCollectList with its icon are left as they are.
	/// </summary>
	public void Reset()
	{
		curCollectList.Clear();
		ES2.Save(curCollectList, MakeFileTag("current_collect"));
		
		
		currentUserCoin = 0;
		ES2.Save(currentUserCoin, MakeFileTag("current_gain_coin"));
		currentUserExp = 0;
		ES2.Save(currentUserExp, MakeFileTag("current_gain_exp"));

		newCollectListInGame.Clear();
	}
}
