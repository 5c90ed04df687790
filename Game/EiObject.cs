/*
 * Drives one character hanging from a peg through a hinge: it sways with the device tilt, ages
 * visually as elapsed time approaches its change time, stretches when pulled down by touch, and is
 * collected into a box, dropped, or faded out and handed back to the spawn manager. Each frame,
 * Update runs DryTimeCheck, FadeAnimation and AgeingProcess first. After that, box movement takes
 * precedence over the drop animation, and the drop animation takes precedence over touch, tilt and
 * mouth updates. timeElapseRate is shared by ageing, pull limits and mouth swaps, and
 * cur_scale_rate holds the current stretch. SetManager and ConnectPeg or InheritEi are expected to
 * have run first, because eiManager and parentPeg are dereferenced without checks.
 */
using UnityEngine;
using SmoothMoves;

public class EiObject : MonoBehaviour
{

	
	public GameObject eiObject;

	private const int MAX_LEVEL = 4;
	/// <summary>
	/// AddMusikuiAttachTime compares its running sum of the passed times against this limit.
	/// </summary>
	private const float MUSIKUI_CHANGE_TIME = 5.0f;
	/// <summary>
	/// Range for the randomized fallInBoxTargetTime. The 0.2 is also reused as the pull level that
	/// triggers the pull sound and as the screen-height fraction below which a dropped object is
	/// released.
	/// </summary>
	private const float MIN_FALLINBOX_TIME = 0.2f;
	private const float MAX_FALLINBOX_TIME = 0.5f;
	private const float FALLINBOX_SPEED = 2000.0f;
	/// <summary>
	/// Range in seconds for the calm period before the mouth texture is restored in EmotionUpdate.
	/// </summary>
	private const float MIN_EMOTION_TIME = 0.5f;
	private const float MAX_EMOTION_TIME = 1.5f;
	/// <summary>
	/// Range for the hinge spring strength, which is randomized once in Awake.
	/// </summary>
	private const float MIN_SPRING_RANGE = 30.0f;
	private const float MAX_SPRING_RANGE = 100.0f;
	/// <summary>
	/// Tilt change per second, in degrees of absolute angle, above which EmotionUpdate opens the
	/// mouth.
	/// </summary>
	private const float EMOTION_CHANGE_GRADIENT = 100.0f;
	/// <summary>
	/// Upper bound of the stretch for an unchanged object, before the ageing reduction is applied.
	/// </summary>
	private const float MAX_PULL_EI_RATE = 0.75f;
	/// <summary>
	/// Rate per second at which cur_scale_rate moves toward its target.
	/// </summary>
	private const float PULL_EI_SPEED = 4.0f;
	/// <summary>
	/// Multiplier applied to dropDirection when moving the object each frame during a drop.
	/// </summary>
	private const int DROP_SPEED = 500;
	/// <summary>
	/// Alpha change per second, so a full fade in or out takes 0.5 seconds.
	/// </summary>
	private const float FADE_SPEED = 2.0f;

	private BoneAnimation myBone;
	private EiSpawnManager eiManager;
	/// <summary>
	/// Set by OnCollision when the finger box touches this object and cleared in InputUpdate when
	/// every touch ends.
	/// </summary>
	private bool bClicked = false;
	/// <summary>
	/// Screen position where the touch began; the pull is measured as the downward drag from this
	/// point.
	/// </summary>
	private Vector3 clickPoint;
	/// <summary>
	/// Both scales are captured in Awake and serve as the base for stretching and ageing.
	/// </summary>
	private Vector3 original_local_scale;
	private Vector3 original_child_ei_scale;
	private HingeJoint myHingeJoint;
	/// <summary>
	/// JointSpring is a struct, so GradientUpdate edits this copy and assigns it back to the hinge
	/// every frame.
	/// </summary>
	private JointSpring mySpringValue;
	private Camera mainCamera;
	private float targetEmotionTime = 2.0f;
	/// <summary>
	/// Current stretch amount. Width shrinks by half of it and height grows by it, so 0.6 gives 0.7
	/// times the width and 1.6 times the height.
	/// </summary>
	private float cur_scale_rate = 1.0f;
	

	public string eiAtlas = "EiAtlas";
	public int coinPoint = 5;	///< 集めるとゲーム内Coinが何点加算されるか
	public int expPoint = 3;	///< 集めるとExpが何点加算されるか


	// =============================================
	//! @brief 変身後のイエイエ変化情報.
	// =============================================
	public EiChangeInfomation[] eiChangeInfo;
	public string mouseOpenName;
	public string mouseCloseName;
	public string mouseAngryName;

	private System.DateTime instanceTime;
	private bool bFadeout = false;
	private bool bFadein = false;
	/// <summary>
	/// Mesh alpha during fades, kept between 0 and 1 by FadeAnimation.
	/// </summary>
	private float curAlpha = 0.0f;

	public bool bEiChanged = false;		//変身後のイエイエかどうか


	/// <summary>
	/// Velocity direction accumulated during DropAnimation. It is reset in CollectEi.
	/// </summary>
	private Vector3 dropDirection = Vector3.zero;
	private float dropAcceleration = 1.0f;

	private float effectTargetTime = 1.5f;

	private float fallInBoxTargetTime = 1.0f;
	private float fallInStopTargetTime = 0.5f;

	/// <summary>
	/// Values run from 0 upward in declaration order, so inserting a member shifts every later
	/// value. MAX_COUNT equals the number of members declared before it.
	/// </summary>
	public enum EI_INDEX
	{
		BASEEI = 0,
		HIMONOEI,
		MIRA,
		TOJIKOMORI,
		KUNSEI,
		ZOMBI,
		MADARAMINI,
		SHIOREMADARA,
		AKAMADARA,
		DIAMONDPOLKA,
		SHINJITSU,
		COLORFULDOTTO,
		PANDA,
		MIMI,
		GAWAKIMIMI,
		KUROMIMI,
		MAGICIAN,
		BUNNY,
		BUTTAPANA,
		MUSIKUI,
		KOKUSARI,
		HAJIMETENOEI,			///< 始めてのイエイエ
		HAJIMETENOHIMONO,		///< 始めてのイエイエ 干物
		HIMONOMODOKI,			///< ひもの
		MIRINBOSHI,				///< ミリン干し
		KONOKO,					///< コノコ
		SABITANOKO,				///< サビタノコ
		HASAMI,					///< ハサミ
		HANIWA,					///< ハニワ
		KONOKI,					///< コノキ
		JASON,					///< ジェイソン
		SIBIRE,					///< シビレ
		SIBIREGAWAKI,			///< シビレ干物
		SHUNOSUKE,				///< シュノスケ
		SUNATOKEI,				///< 砂時計
		METAPO,					///< メタポ
		GURUGURUMAKI,			///< ぐるぐる蒔き
		KANDEN,					///< 環電
		TSUNO,					///< ツノ
		TSUNOBOSI,				///< 角干し
		PEROPERO,				///< ペロぺロ
		ONI,					///< 鬼
		EICHANG,				///< エイちゃん
		KABUTOMUSI,				///< カブトムシ
		HUKURO,					///< フクロウ
		MERON,					///< メロン
		FLYFAN,					///< フライファン
		JAPAN,					///< ジャパン
		GPAN,					///< Gパン
		PITAPAN,				///< ピタパン
		KUSUDAMA,				///< クサダマ
		KABUKI,					///< カブキ
		KABU,					///< カブ
		YAMINOKABUTO,			///< ヤミノカブト
		WESTKABUTO,				///< ウエストカブト
		KABUTOGANI,				///< カブトガニ
		TADANO_ADD,				///< ただのイエイエ（なかまにするボタン）
		MADARA_ADD,				///< マダタ（なかまにするボタン）
		MIMI_ADD,				///< みみ（なかまにするボタン）
		KONOKO_ADD,				///< コノコ（なかまにするボタン）
		SIBIRE_ADD,				///< シビレ（なかまにするボタン）
		TSUNO_ADD,				///< ツノ（なかまにするボタン）
		KASUBE,					///< カスベ
		KASUBEHIMONO,			///< カスベ干物
		KASUBEI,				///< カスベイ
		HASSURUKASUBE,			///< ハッスルカスベ
		HUJIYAMA,				///< フジヤマ
		HYOUSIKI,				///< 氷式
		SPADE,					///< スペード
		STROBERRY,				///< ストロベリー
		SKELETON,				///< スケルトン
		TOBI,					///< トビ
		TOBINOHIMONO,			///< トビノヒモノ
		KAWAITATOBI,			///< かわいトビ
		USEI,					///< 右井
		ENGLAND,				///< イングランド
		MUBI,					///< ムビ
		DECO,					///< デコ
		OHINASAMA,				///< お雛さま
		MAHOTOBI,				///< マホトビ
		SAKATA,					//イエ暦 サカタ
		HIMONOSAKATA,
		DRYSAKATA,
		EINOKIGURUMI,
		SAKA,				///< サカ
		SIZA,				///< ジーザ
		KUSHAKU,	///< 釧路
		EIJERU,	
		KINGMIRA,	
		AMI,	
		URASHIMANOKAME,	
		CHONCHINGANKOU,	
		SHUMOKU,	
		MEGAMOUSE,		///< メガネ猛獣ネズミ
		KINGVSKUJIRA,	///< キングVSクジラ
		NINGEN,	
		IWASI,			///< イワシ
		DARUMA,			///< ダルマ
		DARUMAHIMONO,	///< ダルマ干物体
		GANSOUDARUMA,	///< 岩漿ダルマ
		KAGAMIMOCHI,	///< カガミモチ
		HYOUTAN,		///< 瓢箪
		RINGETSU,		///< 輪月
		KANDATA,		///< 看板体
		EIGGU,			///< エイググ
		MATORYOSI,		///< マトリョシ
		DONGARI,		///< ドンガリ
		DONGARIHIMONO,	///< ドンガリ干物
		MONODONGARI,	///< モノトンガリ
		KAITO,			///< カイト
		HUDE,			///< フデ
		KOBURA,			///< コブラ
		OSHAKASAMA,		///< お釈迦様
		CRAPE,			///< クレープ
		KARAKASAOBAKE,	///< からかさオバケ
		MANTA,			///< マンタ
		MANTAHIMONO,	///< マンタ干物
		HOSIMANTAREI,	///< 星マンタ令
		KAERU,			///< カエル
		MOMOIRODEVIL,	///< モモイロデビル
		ENMANTADAIOU,	///< 炎マンタ大王
		KURIMUKEIKI,	
		MANTOHAKUSHAKU,
		MADAMUSUKI,
		SHOKUNIN_RED,
		SHOKUNIN_ORANGE,
		SHOKUNIN_YELLOW,
		SHOKUNIN_GREEN,
		SHOKUNIN_BLUE,
		SHOKUNIN_BLUEVIOLET,
		SHOKUNIN_PURPLE,
		SHOKUNIN_RAINBOW,
		HATO,
		HANGA,
		YAKIEIHIRE,	
		RYOSINOMAMORI,	
		KINNOEI,	
		HIMONOTSUMEAWASE,	
		EIRIAN,	
		EINOMURE,	
		YAMINOTICKET_STAGE4,
		SOUTSOUTSUI,
		SINWABIYORI,
		JIGOKUGATANI,
		IKAREINOYUKEMURI,
		MAX_COUNT
	};
	/// <summary>
	/// Passed to the statistics manager in CollectEi to count collections per kind.
	/// </summary>
	public EI_INDEX index;
	public string eiName;
	public string eiDesc;

	/// <summary>
	/// Rare objects skip ageing visuals, breathing, the bad change and the musikui swap. Before
	/// they change, they also cannot be pulled.
	/// </summary>
	public bool bRareEi = false;
	private GameObject parentPeg;
	private bool bDropAnimation = false;
	private bool bRestoreEmotion = false;
	private float curEmotionTime = 0.0f;
	private float eulerAnglesZ = 0.0f;
	/// <summary>
	/// Fraction from 0 to 1 of myChangeTimeSecond that has elapsed. It is forced to 1 for changed
	/// and rare objects.
	/// </summary>
	private float timeElapseRate = 0.0f;
	private int myChangeTimeSecond = 0;
	/// <summary>
	/// Breath animation speed captured in Start; AgeingProcess scales it down toward 0 as the
	/// object ages.
	/// </summary>
	private float originalBreathFps = 0.0f;
	/// <summary>
	/// Keeps the pull sound to one play per hold; it is cleared on release.
	/// </summary>
	private bool bPulldownSoundOnShot = false;

	private GameObject testEffect;
	private float effectCurTime;

	/// <summary>
	/// Spawns a copy of the given prefab at this object's position with no rotation; the new object
	/// is not kept.
	/// </summary>
	public void TestEffect( GameObject testeffect )
	{
		GameObject.Instantiate( testeffect , this.transform.position , Quaternion.identity );
	}

	private bool bFallInBox = false;
	private bool bFallInRouteOk = false;
	private float fallInBoxCurtime = 0.0f;
	private float fallInBoxStartDistance = 0.0f;
	private float fallInStopCurTime = 0.0f;
	private bool bFingerAttach = false;
	private bool bLookAtFallinBox = false;
	/// <summary>
	/// Smallest distance ratio seen so far during the box route, clamped to 0.45..1, so the object
	/// only ever shrinks on the way in.
	/// </summary>
	private float curDistanceElapseRate = 1.0f;

	/// <summary>
	/// If the hinge or bone animation is missing, this logs and returns, leaving the spring, the
	/// scales, the trigger delegate and the timers unset. The collision delegate registered here is
	/// the only entry point that starts a pull.
	/// </summary>
	void Awake()
	{
		myHingeJoint = GetComponent<HingeJoint>();
		myBone = eiObject.GetComponent<BoneAnimation>();
		mainCamera = GameManager.Instance.GetMainCamera();
		
		
		if( myHingeJoint == null || myBone == null )
		{
			Debug.LogError( "EiObject Setting Error." );
			return;
		}
		// Only the strength is set here; the target position is written every frame by
		// GradientUpdate.
		mySpringValue.spring = Random.Range( MIN_SPRING_RANGE , MAX_SPRING_RANGE );
		original_local_scale = transform.localScale;
		original_child_ei_scale = eiObject.transform.localScale;

		myBone.RegisterColliderTriggerDelegate(new ColliderTriggerDelegate( OnCollision ) );
		instanceTime = System.DateTime.UtcNow;

		// Tags the child bone so other objects can recognise it by tag.
		eiObject.transform.FindChild( "Root" ).FindChild( "Bone" ).tag = "ei_object";

		// Seeds the previous angle used by EmotionUpdate, so the first frame does not read as a
		// large swing.
		eulerAnglesZ = transform.localEulerAngles.z;

		targetEmotionTime = Random.Range( MIN_EMOTION_TIME , MAX_EMOTION_TIME );
		fallInBoxTargetTime = Random.Range( MIN_FALLINBOX_TIME , MAX_FALLINBOX_TIME );
	}


	/// <summary>
	/// Once set, DryTimeCheck stops running and AddMusikuiAttachTime ignores further calls.
	/// </summary>
	private bool bBadEi = false;
	/// <summary>
	/// Elapsed-time threshold, in GetElapseSecond units, after which DryTimeCheck replaces this
	/// object with a bad one.
	/// </summary>
	private float changeBadEiTime = 0.0f;
	private float musikuiAttachTime = 0.0f;
	private Vector3 fallinboxScale = Vector3.one;
	public SoundManager.SE_SOUND_TYPE cryingType = SoundManager.SE_SOUND_TYPE.SE_EI_CRYING;
	private int inGameIndex = 0;

	public int GetIngameIndex()
	{
		return inGameIndex;
	}

	public void SetIngameIndex( int index )
	{
		inGameIndex = index;
	}

	public float GetChangeBadTime()
	{
		return changeBadEiTime;
	}

	public int GetChangeTimeSecond()
	{
		return myChangeTimeSecond;
	}

	/// <summary>
	/// Copies the parent's timers, peg and in-game index, so a replacement continues the same
	/// timeline at the same place and pose. It marks itself changed and freezes breathing at full
	/// age. It needs Awake to have run, because it uses the hinge and the bone.
	/// </summary>
	public void InheritEi( EiObject parentEi , bool bBad )
	{
		//出現時間の取得
		instanceTime = parentEi.GetInstanceTime();
		bEiChanged = true;
		
		myBone[ "breath" ].fps = 0;
		timeElapseRate = 1.0f;

		bBadEi = bBad;
		parentPeg = parentEi.GetParentPeg();
		inGameIndex = parentEi.GetIngameIndex();

		myChangeTimeSecond = parentEi.GetChangeTimeSecond();
		changeBadEiTime = parentEi.GetChangeBadTime();
		
		// Hangs the new object from the parent's peg so it swings from the same point.
		myHingeJoint.connectedBody = parentPeg.GetComponent<Rigidbody>();
		
		transform.parent = parentEi.transform.parent;
		transform.localScale = parentEi.transform.localScale;
		transform.localPosition = parentEi.transform.localPosition;
		transform.localRotation = parentEi.transform.localRotation;
		
	}

	void Start()
	{
		// Captured here before AgeingProcess starts scaling the speed.
		originalBreathFps = myBone[ "breath" ].fps;
		myBone.RestoreTextures();
		myBone.Stop("breath");

		effectTargetTime = Random.Range(4.0f, 8.0f); 

		
		// Starts the ageing overlay fully transparent; AgeingProcess raises its alpha as
		// timeElapseRate grows.
		Color addBoneColor = Color.white;
		addBoneColor.a = 0.0f;
		myBone.SetBoneColor( "ageing" , addBoneColor , 1.0f );

		//レアイエイエは年齢変身する.
		if( bRareEi )
		{
			myBone[ "breath" ].fps = 0;
			timeElapseRate = 1.0f;
		}

	}

	public System.DateTime GetInstanceTime()
	{
		return instanceTime;
	}

	public void ConnectPeg( GameObject _peg )
	{
		parentPeg = _peg;
		myHingeJoint.connectedBody = _peg.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Restores saved timers. A changed object also gets frozen breathing and full age, as in
	/// InheritEi.
	/// </summary>
	public void SetContinueData(int _changeTime, float _badEiTime ,bool bChanged )
	{	
		myChangeTimeSecond = _changeTime;
		changeBadEiTime = _badEiTime;
		bEiChanged = bChanged;
		
		//変身済みイエイエ
		if (bEiChanged == true )
		{

			myBone[ "breath" ].fps = 0;
			timeElapseRate = 1.0f;
		}
	}
	
	/// <summary>
	/// Bad, boxed, fading or rare objects are ignored. Otherwise the time is accumulated, and once
	/// it passes 5 the manager swaps in a musikui object, this one fades out, and bBadEi blocks
	/// repeat swaps.
	/// </summary>
	public void AddMusikuiAttachTime( float _time )
	{
		if( bBadEi || bFallInBox || bFadeout ||bRareEi )
		{
			return;
		}
		
		musikuiAttachTime += _time;
		if( musikuiAttachTime > MUSIKUI_CHANGE_TIME )
		{
			eiManager.ChangeMusikuiObject( gameObject );
			FadeOut();
			bBadEi = true;
			Debug.Log( "musikui" );
		}
	
	}

	public void SetBadEi()
	{
		bBadEi = true;
	}

	public void SetManager( EiSpawnManager _manager )
	{
		eiManager = _manager;
	}

	/// <summary>
	/// The change time is a random value between half and all of the dry time, truncated to int.
	/// For example, a dry time of 3600 gives a value from 1800 to 3600. The bad threshold comes
	/// from integer Random.Range, whose upper bound is exclusive. It draws from the smallest range
	/// in rain or thunder, a wider one under cloud, and the widest otherwise.
	/// </summary>
	public void DeterminChangeTime()
	{
		float _dryTime = GameManager.Instance.GetTimeManager().GetDryTime();
		myChangeTimeSecond = ( int )Random.Range( _dryTime*0.5f , _dryTime );

		if( (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_RAIN) ||
		    (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_THUNDER ) )
		{
			changeBadEiTime = Random.Range(1800, 86400 );
		}
		else if( GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_CLOUD )
		{
			changeBadEiTime = Random.Range(3600, 172800);
		}
		else
		{
			changeBadEiTime = Random.Range(28800, 259200 );
		}
	}

	public bool IsChangedEi()
	{
		return bEiChanged;
	}
	public bool IsFallInBox()
	{
		return bFallInBox;
	}

	/// <summary>
	/// Timing, fading and ageing run every frame whatever the state, so a held or dropping object
	/// still ages and fades.
	/// </summary>
	void Update()
	{
		
		DryTimeCheck();
		FadeAnimation();
		AgeingProcess();

		if( bFallInBox )
		{
			FallInBoxUpdate();
		}
		else if( bLookAtFallinBox )
		{
			LookAtFallInBox();
		}

		
		// While the object heads to the box or previews it, its own drop, input, tilt and mouth
		// handling are suspended.
		if( bFallInBox || bLookAtFallinBox)
		{
			return;
		}
		if( bDropAnimation )
		{
			DropAnimation();
		}
		else
		{
			InputUpdate();
			GradientUpdate();
			EmotionUpdate();
			// Breathing is crossfaded back in only once the rebound animation has finished. Rare
			// objects never breathe.
			if( !myBone.IsPlaying( "rebound" ) && !bRareEi )
			{
				myBone.CrossFade( "breath" );
			}
			
			
		}
	}

	/// <summary>
	/// Every effectTargetTime seconds, this moves testEffect to a random spot around the object: x
	/// within ±100, y from 200 below up to level, and 10 closer on z. It then plays flash with a
	/// random tint. Integer Random.Range(0, 5) yields 0..4, and both 0 and 3 give white, so white
	/// is picked twice as often.
	/// </summary>
	private void TestEffectUpdate()
	{
		effectCurTime += Time.deltaTime;

		if( effectCurTime > effectTargetTime )
		{
			effectCurTime = 0.0f;
			effectTargetTime = Random.Range(1.0f, 3.0f );
			//位置変更
			float offsetX = Random.Range( -100.0f , 100.0f );
			float down = Random.Range( -100.0f , 100.0f ) - 100.0f;
		
			Vector3 setPos = this.transform.position;
			setPos.x += offsetX;
			setPos.y += down;
			setPos.z -= 10.0f;
		
			testEffect.transform.position = setPos;
			testEffect.GetComponent<SmoothMoves.BoneAnimation>().Play( "flash" );

			int rand = Random.Range( 0, 5);

			switch (rand) 
			{
			default:
			case 0:
				testEffect.GetComponent<SmoothMoves.BoneAnimation>().SetMeshColor( Color.white );
				break;
			case 1:
				testEffect.GetComponent<SmoothMoves.BoneAnimation>().SetMeshColor( Color.green );
				break;
			case 2:
				testEffect.GetComponent<SmoothMoves.BoneAnimation>().SetMeshColor( Color.red );
				break;
			case 3:
				testEffect.GetComponent<SmoothMoves.BoneAnimation>().SetMeshColor( Color.white );
				break;
			case 4:
				testEffect.GetComponent<SmoothMoves.BoneAnimation>().SetMeshColor( Color.yellow );
				break;
			}
		}
	}

	public bool IsFadeOut()
	{
		return bFadeout;
	}

	/// <summary>
	/// At rate 0 the child keeps its captured scale and full breathing speed. As the rate nears 1,
	/// breathing slows to 0 and the child becomes narrower and taller by the same constant times
	/// the rate. For example, at rate 0.5 breathing runs at half speed.
	/// </summary>
	private void AgeingProcess()
	{
		if( bEiChanged || bRareEi )
		{
			return;
		}

		myBone[ "breath" ].fps = originalBreathFps*(1.0f - timeElapseRate );
		float scaleUpValue = 0.100000024f*timeElapseRate;
		float scaleDownValue = 0.100000024f*timeElapseRate;
		
		// During a fade-out, FadeAnimation owns the overlay alpha, so the ageing colour is not
		// written here.
		if( !bFadeout )
		{
			Color addBoneColor = Color.white;
			addBoneColor.a = timeElapseRate;
			myBone.SetBoneColor( "ageing" , addBoneColor , 1.0f );
		}
		eiObject.transform.localScale = new Vector3( original_child_ei_scale.x - scaleDownValue ,
		                                            original_child_ei_scale.y + scaleUpValue ,
		                                            original_child_ei_scale.z);
		

	}

	/// <summary>
	/// Skipped while the object is held or once it is more than half aged. The mouth opens when the
	/// absolute tilt changes faster than EMOTION_CHANGE_GRADIENT degrees per second. At 60 fps that
	/// is about 1.67 degrees per frame. After targetEmotionTime seconds of calm, the textures are
	/// restored and a new wait is drawn.
	/// </summary>
	private void EmotionUpdate()
	{
		if( bClicked )
		{
			return;
		}
		if( timeElapseRate > 0.5f )
		{
			return;
		}
		float angles_z = transform.localEulerAngles.z;
		// Maps the Unity angle range 0..360 to -180..180, so 350 becomes -10 and swings either
		// side of rest compare evenly.
		if( angles_z > 180 )
		{
			angles_z -= 360;
		}
		// eulerAnglesZ briefly holds the frame's change in absolute tilt; it is reset to the
		// current angle below for the next frame.
		eulerAnglesZ = Mathf.Abs( eulerAnglesZ ) - Mathf.Abs( angles_z );
		
		if( Mathf.Abs( eulerAnglesZ ) > EMOTION_CHANGE_GRADIENT*Time.deltaTime )
		{
			myBone.SwapBoneTexture( "mouth" , eiAtlas, mouseCloseName , eiAtlas , mouseOpenName );
			bRestoreEmotion = false;
			curEmotionTime = 0.0f;
		}
		else
		{
			bRestoreEmotion = true;
		}
		
		eulerAnglesZ = angles_z;
		
		if( bRestoreEmotion )
		{
			curEmotionTime += Time.deltaTime;
			if( curEmotionTime > targetEmotionTime )
			{
				targetEmotionTime = Random.Range( MIN_EMOTION_TIME, MAX_EMOTION_TIME );
				bRestoreEmotion = false;
				curEmotionTime = 0.0f;
				myBone.RestoreTextures();
			}
		}
	}

	/// <summary>
	/// FadeIn and FadeOut each refuse to start while the other is active, so only one of these
	/// branches runs at a time. When a fade-out reaches 0, the object is handed back to the manager
	/// through ReleaseEi.
	/// </summary>
	private void FadeAnimation()
	{
		if( bFadein )
		{
			Color white = Color.white;
			curAlpha += Time.deltaTime * FADE_SPEED;
			if( curAlpha > 1.0f )
			{
				curAlpha = 1.0f;
				bFadein = false;
			}
			
			white.a = curAlpha;
			myBone.SetMeshColor( white );
			
		}
		
		if( bFadeout )
		{
			Color white = Color.white;
			curAlpha -= Time.deltaTime * FADE_SPEED;
			if( curAlpha < 0.0f )
			{
				curAlpha = 0.0f;
				bFadeout = false;
				eiManager.ReleaseEi( gameObject );
			}
			
			white.a = curAlpha;
			myBone.SetMeshColor( white );
			myBone.SetBoneColor( "ageing" , white , 1.0f );
		}
	}

	/// <summary>
	/// Slerp rate used by LookAtFallInBox: 10 for previews and auto collection, and 6.5 after a
	/// finger release.
	/// </summary>
	private float fallinBoxRotateSpeed = 5.0f;
	private Vector3 oldPosition;

	/// <summary>
	/// With a finger attached, the object follows the touch and starts the tween to the box on
	/// release. Otherwise it faces the box and, after fallInStopTargetTime, shrinks as it nears the
	/// entrance. The iTween path moves it, and it is released within 200 units of the box point.
	/// </summary>
	private void FallInBoxUpdate()
	{
		if( !bFallInBox )
		{
			return;
		}

		//フィンガーアタッチ.
		if( bFingerAttach )
		{
			//タッチしている時はついていく.
			if( 0 < Input.touchCount )
			{
				Vector3 dragValue = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
				dragValue.z = 0.0f;
				// Keeps the object 350 world units above the touch point.
				dragValue.y += 350;
				this.transform.position = dragValue;

				//回転は起こさない.
				transform.localRotation = Quaternion.identity;
			}
			else
			{
				//はなれていたらゲートに向かって引き込まれていく.
				SetFallInBox();
				bFingerAttach = false;
			}
			return;
		}


		LookAtFallInBox();

		fallInStopCurTime += Time.deltaTime;
		// The stop time is 0.4–0.65 seconds for auto collection and 0 after a finger release.
		if( fallInStopCurTime > fallInStopTargetTime )
		{
			fallInBoxCurtime += Time.deltaTime;
				Vector3 fallinboxPos = eiManager.eiBoxPoint.transform.position;
				fallinboxPos.z = transform.position.z;
				
				float dif = ( fallinboxPos - transform.position ).magnitude;
				float curEntraceDistance = ( eiManager.eiBoxEntrancePoint.transform.position - transform.position ).magnitude;
				
				// Captures the scale once at the start of the route, so the shrink is applied to a
				// fixed base rather than compounding.
				if( !bFallInRouteOk )
				{
					bFallInRouteOk = true;
					fallinboxScale = transform.localScale;
				}
				
				fallInBoxTargetTime = Random.Range( MIN_FALLINBOX_TIME , MAX_FALLINBOX_TIME );
				
				
				Vector3 dir = eiManager.eiBoxPoint.transform.position - transform.position;
				
				
				if( curEntraceDistance > 0.0f )
				{
					// Ratio of the current distance to the entrance over the distance measured in
					// CollectEi. For example, 200 now against 400 at the start gives 0.5, so the
					// stretched scale is halved.
					float upRate = curEntraceDistance/fallInBoxStartDistance;
					if( curDistanceElapseRate > upRate )
					{
						curDistanceElapseRate = upRate;
					}
					if( curDistanceElapseRate > 1.0f )
					{
						curDistanceElapseRate = 1.0f;
					}
					if( curDistanceElapseRate < 0.45f )
					{
						curDistanceElapseRate = 0.45f;
					}
					
					Vector3 endScale = original_local_scale;
					endScale.x = fallinboxScale.x - fallinboxScale.x*( cur_scale_rate*0.5f );
					endScale.y = fallinboxScale.y * ( 1 + cur_scale_rate );
					transform.localScale = endScale*curDistanceElapseRate;
				}
				
				
				// The box z was set to this object's z above, so only the on-screen distance
				// counts.
				if( dif < 200.0f )
				{
					GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_GAIN_EI );
					eiManager.ReleaseEi( gameObject );
				}
		}
		oldPosition = transform.position;
	}

	/// <summary>
	/// cur_scale_rate steps by 4 times deltaTime toward 0.75, so it hovers around that value rather
	/// than settling on it. Zeroing x and y of the look rotation keeps only the twist about z, so
	/// the object turns within the screen plane toward the box.
	/// </summary>
	private void LookAtFallInBox()
	{
		float toP = MAX_PULL_EI_RATE;
		
		if( toP > cur_scale_rate )
		{
			cur_scale_rate += Time.deltaTime * PULL_EI_SPEED;
		}
		else
		{
			cur_scale_rate -= Time.deltaTime * PULL_EI_SPEED;
		}
		
		
		Vector3 scale = original_local_scale;
		scale.x = original_local_scale.x - original_local_scale.x*( cur_scale_rate*0.5f );
		scale.y = original_local_scale.y * ( 1 + cur_scale_rate );
		transform.localScale = scale;
		Quaternion q = Quaternion.LookRotation( eiManager.eiBoxPoint.transform.position - transform.position , Vector3.forward );
		q.x = 0.0f;
		q.y = 0.0f;
		
		transform.rotation = Quaternion.Slerp( transform.rotation , q , Time.deltaTime * fallinBoxRotateSpeed );

	}

	/// <summary>
	/// A preview is ignored while dropping. While it is enabled, the rigidbody is kinematic so
	/// physics stops swinging the object. The angry mouth is shown only if the object is less than
	/// half aged.
	/// </summary>
	public void VirtualFallInBox( bool bEnable )
	{
		if( bDropAnimation )
		{
			bLookAtFallinBox = false;
			return;
		}

		bLookAtFallinBox = bEnable;
		fallinBoxRotateSpeed = 10.0f;

		GetComponent<Rigidbody>().isKinematic = bEnable;

		if( bEnable && timeElapseRate < 0.5f )
		{
			myBone.SwapBoneTexture( "mouth" , eiAtlas , mouseCloseName , eiAtlas , mouseAngryName );
		}
		else
		{
			bRestoreEmotion = true;
		}
	}

	/// <summary>
	/// A fade-out in progress is logged but does not stop the drop. Destroying the hinge detaches
	/// the object from its peg, and its first direction points from the peg to the object.
	/// </summary>
	public void Drop()
	{
		if( bFadeout )
		{
			Debug.LogError( "error fadeout object Drop." );
		}

		bDropAnimation = true;
		bLookAtFallinBox = false;

		transform.localScale = original_local_scale;
		Destroy( myHingeJoint );
		dropDirection = transform.position - parentPeg.transform.position;
		dropDirection.Normalize();
		dropAcceleration = 2.0f;

		GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_DROP_EI );
	}

	public GameObject GetParentPegObject()
	{
		return parentPeg;
	}

	/// <summary>
	/// Gravity is rotated by device tilt. With accelerometer x of 0.5, the angle is -45 degrees, or
	/// about -0.785 rad, which turns down into about (0.707, -0.707), so the object drifts toward
	/// +x. The clamp limits the turn to ±1 rad. Velocity accumulates, so the fall speeds up.
	/// </summary>
	private void DropAnimation()
	{
		Vector3 nextDirection = Vector3.down;

		float accelerationEulerAnglesZ = -Input.acceleration.x*90.0f;
		float rotateRadian = Mathf.Deg2Rad * accelerationEulerAnglesZ;
		if( rotateRadian > 1 )
		{
			rotateRadian = 1;
		}
		else if( rotateRadian < -1 )
		{
			rotateRadian = -1;
		}
		float originalX = nextDirection.x;
		nextDirection.x = Mathf.Cos( rotateRadian ) * originalX + Mathf.Sin( rotateRadian ) * nextDirection.y;
		nextDirection.y = -Mathf.Sin( rotateRadian ) * originalX + Mathf.Cos( rotateRadian ) * nextDirection.y;
		
		nextDirection.z = 0.0f;
		nextDirection.Normalize();

		dropDirection += nextDirection*dropAcceleration * Time.deltaTime;
		transform.position = ( transform.position + dropDirection*Time.deltaTime*DROP_SPEED );
		
		Vector3 cameraTargetPos = mainCamera.WorldToScreenPoint( transform.position );
		// Released once its screen y drops below 0.2 of the screen height.
		if( cameraTargetPos.y < Screen.height*MIN_FALLINBOX_TIME )
		{
			eiManager.ReleaseEi( gameObject );
		}
		
	}

	
	/// <summary>
	/// Skipped during fades, drops, box movement and after the object turns bad. For example, an
	/// elapsed time of 900 against a change time of 1800 gives a rate of 0.5.
	/// </summary>
	private void DryTimeCheck()
	{
		if( bFadein || bFadeout || bDropAnimation || bFallInBox || bBadEi )
		{
			return;
		}
		timeElapseRate = ( float )GameManager.Instance.GetTimeManager().GetElapseSecond()/myChangeTimeSecond;
		if( timeElapseRate > 1.0f )
		{
			timeElapseRate = 1.0f;
		}
		
		double curElapseSecond = GameManager.Instance.GetTimeManager().GetElapseSecond();
		
		// The bad change takes precedence over the normal change and never applies to rare objects
		// or on the easy stage. Starting the fade-out makes every later call return early, so
		// neither change is requested twice.
		if( !bRareEi && changeBadEiTime < curElapseSecond && (int)GameManager.Instance.GetStage() != (int)GameManager.STAGE.STAGE_EASY )
		{
			Debug.Log( changeBadEiTime );
			Debug.Log( curElapseSecond );
			eiManager.ChangeBadEiObject( this.gameObject );
			FadeOut();
		}
		else if( myChangeTimeSecond < curElapseSecond && eiChangeInfo.Length > 0 )
		{
			// Fades out only if the manager accepted the change, and needs at least one
			// eiChangeInfo entry.
			if( !bEiChanged && eiManager.ChangeEiObject( this.gameObject ) )
			{
				FadeOut();
			}
		}
	}

	/// <summary>
	/// Runs CheckKokusari each time the application regains focus.
	/// </summary>
	void OnApplicationFocus( bool focusStatus )
	{
		if( focusStatus )
		{
			CheckKokusari();
		}
	}

	private void CheckKokusari()
	{
		
	}


	/// <summary>
	/// Repeat calls while fading or already boxed are ignored. Auto collection follows an iTween
	/// path through the box entrance to the box after a short delay. Manual collection attaches the
	/// object to the finger instead. In both cases the hinge is removed, physics becomes kinematic,
	/// and coins, experience and statistics are granted immediately, not on arrival.
	/// </summary>
	public void CollectEi( bool bAutoCollect , Vector3 inputPoint )
	{
		if( bFadeout || bFallInBox  )
		{
			return;
		}
		bFallInBox = true;
		bFallInRouteOk = false;
		fallInStopCurTime = 0.0f;
		

		Vector3 fallinboxPos = eiManager.eiBoxPoint.transform.position;
		fallinboxPos.z = transform.position.z;
		float dif = ( fallinboxPos - transform.position ).magnitude;


		if( bAutoCollect )
		{
			fallInStopTargetTime = Random.Range( 0.4f , 0.65f);
			Vector3[] pathArray = new Vector3[2];
			pathArray[ 0 ] = eiManager.eiBoxEntrancePoint.transform.position;
			pathArray[ 1 ] = eiManager.eiBoxPoint.transform.position;
			// Path points are flattened to z 0, so the tween moves the object in the screen plane.
			pathArray[ 0 ].z = 0;
			pathArray[ 1 ].z = 0;
			
			fallinBoxRotateSpeed = 10.0f;

			iTween.MoveTo( gameObject , iTween.Hash( "path", pathArray , 
			                                        "easeType" , "easeOutQuint" ,
			                                        "loopType" , "none" ,
			                                        "delay" , fallInStopTargetTime,
			                                        "time" , Random.Range( fallInStopTargetTime + 0.5f  , fallInStopTargetTime + 1.0f ) ) );
		}
		else
		{
			bFingerAttach = true;
			transform.localScale = original_local_scale;
			cur_scale_rate = 0.0f;
		}
		
		fallInBoxCurtime = 0.0f;
		GetComponent<Rigidbody>().isKinematic = true;
		
		// Denominator for the shrink ratio in FallInBoxUpdate, measured once here.
		fallInBoxStartDistance = ( eiManager.eiBoxEntrancePoint.transform.position - transform.position ).magnitude;
		
		dropDirection = Vector3.zero;
		dropAcceleration = 3.0f;
		Destroy( myHingeJoint );
		
		DataManager.Instance.AddCoin( coinPoint );
		GameManager.Instance.GetExpManager().AddExp( expPoint );
		
		StatisticsManager.Instance.AddTotalCoinCount( coinPoint );
		StatisticsManager.Instance.AddEiCount( index );
		StatisticsManager.Instance.CheckMaxCoinGatherCount();
		DataManager.Instance.NotifyCollectEi( this );

		// Only manual collection plays the coin sound here; both paths play the gain sound on
		// arrival.
		if( !bAutoCollect )
		{
			GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_GAIN_COIN );
		}
	}


	/// <summary>
	/// Called when the finger lets go. fallInStopTargetTime is 0, so the shrink in FallInBoxUpdate
	/// starts on the next frame while a 0.5–1 second eased tween moves the object into the box.
	/// </summary>
	private void SetFallInBox()
	{
		fallInStopCurTime = 0.0f;
		
		
		Vector3 fallinboxPos = eiManager.eiBoxPoint.transform.position;
		fallinboxPos.z = transform.position.z;
		float dif = ( fallinboxPos - transform.position ).magnitude;
		
		fallInStopTargetTime = 0.0f;
		Vector3[] pathArray = new Vector3[2];
		pathArray[ 0 ] = eiManager.eiBoxEntrancePoint.transform.position;
		pathArray[ 1 ] = eiManager.eiBoxPoint.transform.position;
		pathArray[ 0 ].z = 0;
		pathArray[ 1 ].z = 0;

		fallinBoxRotateSpeed = 6.5f;
		iTween.MoveTo( gameObject , iTween.Hash( "path", pathArray , 
		                                        "easeType" , "easeInOutQuad" ,
		                                        "loopType" , "none" ,
		                                        "delay" , fallInStopTargetTime,
		                                        "time" , Random.Range( 0.5f  , 1.0f ) ) );
	}

	public void FadeOut()
	{
		if( bFadein )
		{
			return;
		}
		bFadeout = true;
		curAlpha = 1.0f;
	}
	
	public void FadeIn()
	{
		if( bFadeout )
		{
			return;
		}
		bFadein = true;
		curAlpha = 0.0f;
	}

	public GameObject GetParentPeg()
	{
		return parentPeg;
	}

	/// <summary>
	/// Accelerometer x of 1 sets a spring target of 60 degrees, so the object leans with the
	/// device.
	/// </summary>
	private void GradientUpdate()
	{
		float amount = Input.acceleration.x*60.0f;
		mySpringValue.targetPosition = amount;
	
		myHingeJoint.anchor = Vector3.zero;
		myHingeJoint.spring = mySpringValue;
	}

	/// <summary>
	/// While not held, the scale snaps back to normal. An open popup freezes the pull. On release,
	/// a pull above 0.5 plays the release sound and the rebound animation. A smaller pull plays the
	/// crying sound, unless the object is changed and still uses the default crying type.
	/// </summary>
	private void InputUpdate()
	{
		if( !bClicked )
		{
			transform.localScale = original_local_scale;
			cur_scale_rate = 0.0f;
			return;
		}

		if( GameManager.Instance.GetUiPanelManager().IsPopupPanel() )
		{
			return;
		}
		
		if( Input.touchCount == 0 )
		{
			if( bClicked )
			{
				bClicked = false;
				bPulldownSoundOnShot = false;
				myBone.RestoreTextures();
				if( cur_scale_rate > 0.5f )
				{
					GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_PULLDOWN_RELEASE );
					myBone.Play( "rebound" );
				}
				else
				{
					if( !( bEiChanged && cryingType == SoundManager.SE_SOUND_TYPE.SE_EI_CRYING ) )
					{
						GameManager.Instance.GetSoundManager().PlaySE( cryingType );
					}
				}
			}
			
			transform.localScale = original_local_scale;
			cur_scale_rate = 0.0f;
		}
		else
		{
			Vector3 currentTouchPoint = Input.GetTouch( 0 ).position;
			
			if( bFadein || bFadeout )
			{
				return;
			}
			
			// Positive when the finger has moved down the screen from the touch start; an upward
			// drag leaves the stretch unchanged.
			float offset = clickPoint.y - currentTouchPoint.y;
			if( offset > 0 && !IsOriginalRareEi())
			{
				// A drag of one tenth of the screen height gives a pull of 1. The pull sound plays
				// once the pull reaches 0.2, and the flag stops it from repeating until release.
				float toP = offset/( Screen.height*0.1f );
				
				if( !bPulldownSoundOnShot && toP >= MIN_FALLINBOX_TIME )
				{
					bPulldownSoundOnShot = true;
					GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_PULLDOWN );
				}

				//変身後のイエイエ
				if( bEiChanged )
				{
					// toP is capped at 0.6, so collection depends on cur_scale_rate stepping past
					// it. For example, from 0.58 a 60 fps step adds about 0.067, reaching about
					// 0.647.
					if( toP > 0.6f )
					{
						toP = 0.6f;
					}
					if( cur_scale_rate > 0.6f )
					{
						CollectEi( false , GameManager.Instance.GetMainCamera().ScreenToWorldPoint(currentTouchPoint) );
						myBone.Play("rebound");
					}
				}
				else
				{
					// Older objects stretch less: at a rate of 0.5 the cap is 0.375, and a fully
					// aged object cannot stretch at all.
					if( toP > MAX_PULL_EI_RATE*(1.0f - timeElapseRate ) )
					{
						toP = MAX_PULL_EI_RATE*(1.0f - timeElapseRate );
					}
				}



				if( toP > cur_scale_rate )
				{
					cur_scale_rate += Time.deltaTime * PULL_EI_SPEED;
				}
				else
				{
					cur_scale_rate -= Time.deltaTime * PULL_EI_SPEED;
				}
				
				// Stepping down can undershoot below 0, so the rate is clamped at 0 to keep the
				// width from exceeding the original.
				if( cur_scale_rate < 0 )
				{
					cur_scale_rate = 0.0f;
				}
				
				Vector3 scale = original_local_scale;
				scale.x = original_local_scale.x - original_local_scale.x*( cur_scale_rate*0.5f );
				scale.y = original_local_scale.y * ( 1 + cur_scale_rate );
				transform.localScale = scale;
			}
			
			
			if( mainCamera == null )
			{
				return;
			}
			Debug.DrawLine( mainCamera.ScreenToWorldPoint( currentTouchPoint ) , transform.position );
			Quaternion cq = Quaternion.identity;
			currentTouchPoint.z = 0.0f;
			Vector3 positionPoint = mainCamera.WorldToScreenPoint( transform.position );
			positionPoint.z = 0.0f;
			cq.SetFromToRotation( currentTouchPoint , positionPoint );
			
			// Turns the object about z to point at the touch in world space.
			Quaternion q = Quaternion.LookRotation( mainCamera.ScreenToWorldPoint(currentTouchPoint) - transform.position , Vector3.forward );
			q.x = 0.0f;
			q.y = 0.0f;

			transform.rotation = q;
		}
	}

	private bool IsOriginalRareEi()
	{
		if( bRareEi && !bEiChanged )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reacts only to colliders tagged Player whose FingerBox is not in drag mode, and only when no
	/// popup is open. The touch start is recorded on first contact only, so the pull is measured
	/// from where the touch began. DragEiMode is then called on that FingerBox, and this method
	/// returns early whenever its IsDrageMode reports true.
	/// </summary>
	private void OnCollision(ColliderTriggerEvent triggerEvent )
	{
		if( triggerEvent.otherCollider.tag != "Player" )
		{
			return;
		}
		
		if( triggerEvent.otherCollider.gameObject.GetComponent<FingerBox>().IsDrageMode() )
		{
			return;
		}

		if( GameManager.Instance.GetUiPanelManager().IsPopupPanel() )
		{
			return;
		}

		if( !bClicked )
		{
			if( Input.touchCount > 0 )
			{
				clickPoint = Input.GetTouch( 0).position; 
			}
		}
		bClicked = true;
		if( timeElapseRate < 0.5f )
		{
			myBone.SwapBoneTexture( "mouth" , eiAtlas, mouseCloseName , eiAtlas , mouseAngryName );
		}

		triggerEvent.otherCollider.gameObject.GetComponent<FingerBox>().DragEiMode();
	
	}
}
