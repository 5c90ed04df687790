/*
 * Persistent sound hub that holds separate AudioSources for BGM, environment loops and one-shot
 * effects. Effect and environment clips are chosen by casting an enum value to an array index.
 * Once GameManager reports that the dry phase has started, Update runs two timers. One plays a
 * weather sound every 30 seconds for thunder or cloud. The other plays a ship sound at random
 * intervals of 20 to 60 seconds. Update also stops the BGM during that phase.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// PlaySE indexes effectClipList by each member's ordinal, so the order of this enum must match
    /// the order of the clips in that array.
    /// </summary>
    public enum SE_SOUND_TYPE {
        SE_PULLDOWN,
        SE_PULLDOWN_RELEASE,
        SE_GAIN_COIN,
        SE_GAIN_EI,
        SE_DROP_EI,
        SE_FLY_SOUND,
        SE_SHIP_START,
        SE_SEA_WAVE,
        SE_BOAT_PADDLE,
        SE_THUNDER,
        SE_WINDMILL,
        SE_EI_CRYING, // 鳴き声　泣き声
        SE_EI_CRYING_MADARA, // 鳴き声
        SE_EI_CRYING_MIMI, // 鳴き声
        SE_EI_CRYING_NOKOGIRI, // 鳴き声
        SE_EI_CRYING_SIBIRE, // 鳴き声
        SE_EI_CRYING_TSUNE, // 鳴き声
        SE_EI_CRYING_KOKUSARI, // 鳴き声
        SE_EI_CRYING_KOWAI, // 鳴き声
        SE_FLY_TOUCH,
        SE_RESULT_LIST,
        SE_CROW_CRYING, // カラス鳴き声
        SE_LEVEL_UP,
        SE_MINATO_LEVEL_UP,
        SE_NONE,
		SE_HUKURO,
		SE_KUSUDAMA,
		SE_CAMERA,
	}

    public enum BGM_SOUND_TYPE {
        BGM_NORMAL,
    }

    public enum ENVIRONMENT_SOUND_TYPE {
        FINE,
        RAIN,
        CLOUD,
        FINE_2,
    }

    public AudioSource bgmSource;
    public AudioSource environmentSource;
    public AudioSource effectSource;

    public AudioClip[] bgmClipList;
    public AudioClip[] effectClipList;
    public AudioClip[] environmentClipList;

    /// <summary>
    /// Time since the last weather sound, measured against targetTime.
    /// </summary>
    private float curTime = 0f;

    private float shipCallCurTime = 0f;

    private float targetTime = 30f;
    /// <summary>
    /// Replaced with a random value in Awake, so this starting value is never used for timing.
    /// </summary>
    private float shipCallTargetTime = 20f;

    // Use this for initialization

    void Awake() {
        DontDestroyOnLoad(this);
        // Registers with GameManager so other code can reach this instance through it.
        GameManager.Instance.SetSoundManager(this);
        shipCallTargetTime = Random.Range(20f, 60f);

    }

    // Update is called once per frame
    void Update() {
        // Neither timer advances before the dry phase starts.
        if (GameManager.Instance.IsDryStart() == false) {
            return;
        }
        curTime += Time.deltaTime;
        if (curTime > targetTime) {
            // Reset to zero rather than reduced by targetTime, so any overshoot past 30 seconds is
            // discarded.
            curTime = 0f;
            // Only thunder and cloud weather have an ambient sound. Every other weather plays
            // nothing.
            switch (GameManager.Instance.GetWeatherManager().GetWeather()) {
                case WeatherManager.WEATHER.WEATHER_THUNDER: {
                        PlaySE(SE_SOUND_TYPE.SE_THUNDER);
                        break;
                    }
                case WeatherManager.WEATHER.WEATHER_CLOUD: {
                        PlaySE(SE_SOUND_TYPE.SE_CROW_CRYING);
                        break;
                    }
                default: {
                        break;
                    }
            }
        }
        shipCallCurTime += Time.deltaTime;
        if (shipCallCurTime > shipCallTargetTime) {
            shipCallCurTime = 0f;
            // A new random interval is drawn after each ship sound, so the calls do not repeat at
            // a steady rhythm.
            shipCallTargetTime = Random.Range(20f, 60f);
            PlaySE(SE_SOUND_TYPE.SE_SHIP_START);
        }
        
        // Stops the BGM on any frame in the dry phase, so a PlayBGM call made during that phase is
        // cut off on the next Update.
        if (GameManager.Instance.IsDryStart() && bgmSource.isPlaying == true) {
            bgmSource.Stop();
        }
    }

    public void PlaySE(SE_SOUND_TYPE _type) {
        if (_type == SE_SOUND_TYPE.SE_NONE) {
            return;
        }
        // SE_NONE returns above, before the cast is used as an array index.
        effectSource.PlayOneShot(effectClipList[(int)_type]);
    }

    public void PlayBGM(BGM_SOUND_TYPE _type) {
        // _type is not used. The source plays whatever clip is assigned to it, and a clip that is
        // already playing is not restarted.
        if (bgmSource.isPlaying == false) {
            bgmSource.Play();
        }
    }

    public void PlayEnvironment(ENVIRONMENT_SOUND_TYPE _type) {
        // Selects the clip by the enum ordinal and restarts playback even if the same clip was
        // already playing.
        environmentSource.clip = environmentClipList[(int)_type];
        environmentSource.Play();
    }

    public void StopEnvironment() {
        environmentSource.Stop();
    }

    public void StopBGM() {
        bgmSource.Stop();
    }
}
