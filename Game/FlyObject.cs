/*
 * Drives a flying enemy that wanders along random tween paths, settles near a random Ei object and
 * adds attachment time to it, and falls away after enough touches. Start, Update and TouchFly each
 * build a four-point path whose last point sits 50 units below a chosen Ei object. iTween calls
 * OnMoveEnd when a path ends, which switches Update into the attached state. After
 * eiAttachTargetTime seconds attached, Update picks a new path, and a touch clears the attachment.
 * Init must supply the spawn manager before death, because OnReleaseFly hands the object back to
 * it.
 */
using UnityEngine;

public class FlyObject : MonoBehaviour {

    /// <summary>
    /// Touches needed to kill. Start copies it into curHealth, so with 3 the third touch starts the
    /// fall.
    /// </summary>
    public int maxHealth = 3;
    private int curHealth;

    public float eiAttachTargetTime = 5f;

    private Vector3 oldPosition;

    private EnemySpawnManager manager;

    /// <summary>
    /// Seconds spent attached. OnMoveEnd resets it to zero, and Update compares it against
    /// eiAttachTargetTime.
    /// </summary>
    private float eiAttachCurTime;
    private bool bAttachEi;
    private GameObject attachEiObject;

    private bool bDieAnimation;

    private SmoothMoves.BoneAnimation myBone;

    private void Start() {
        myBone = GetComponent<SmoothMoves.BoneAnimation>();

        // Holds three random screen points, then the target point. y comes from the middle 60% of
        // the screen, so with height 1000 it falls in 200..800 before conversion to world space.
        Vector3[] positions = new Vector3[4];

        Camera camera = GameManager.Instance.GetMainCamera();

        for (int i = 0;i < 4;i++) {
            Vector3 enemyPosition = new Vector3();

            if (i == 3) {
                attachEiObject = GameManager.Instance.GetEiSpawnManager().GetRandomEiObject();
                enemyPosition = attachEiObject.transform.position;
                enemyPosition.y -= 50f;

            }
            else {

                enemyPosition.x = UnityEngine.Random.Range(0, Screen.width);
                enemyPosition.y = UnityEngine.Random.Range(Screen.height * 0.2f, Screen.height - (Screen.height * 0.2f));
                enemyPosition = camera.ScreenToWorldPoint(enemyPosition);

            }

            // Every waypoint, including the one taken from the Ei object, gets the same depth of
            // -1.
            enemyPosition.z = -1;
            positions[i] = enemyPosition;
        }

        // Stops any running tween so the new path replaces it instead of competing with it.
        iTween.Stop(gameObject);

        iTween.MoveTo(gameObject,iTween.Hash("path",positions,"easeType","linear",
                                             "loopType","none","delay",0f,"time",6f,
                                             "oncomplete","OnMoveEnd"));

        // Seeds oldPosition so the first Update measures movement from here rather than from the
        // origin.
        oldPosition = transform.position;

        GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_FLY_SOUND);
        curHealth = maxHealth;


    }

    /// <summary>
    /// Called by iTween at the end of a path; from here Update starts counting attachment time.
    /// </summary>
    private void OnMoveEnd() {
        bAttachEi = true;
        eiAttachCurTime = 0f;

        GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_FLY_SOUND);
    }

    public void Init(EnemySpawnManager _manager) {
        manager = _manager;
    }


    private void Update() {

        // Once dying, the fall tween owns the movement and rotation is no longer updated.
        if (bDieAnimation) { 
            return;
        }

        if (bAttachEi) {
            eiAttachCurTime += Time.deltaTime;

            if (attachEiObject != null) {
                attachEiObject.GetComponent<EiObject>().AddMusikuiAttachTime(Time.deltaTime);
            }

            // Leaves only when the target time is exceeded and an Ei object is still attached;
            // with the default 5, this happens just after 5 seconds attached.
            if (eiAttachTargetTime < eiAttachCurTime &&
                attachEiObject != null) {
                bAttachEi = false;
                Vector3[] positions = new Vector3[4];

                Camera camera = GameManager.Instance.GetMainCamera();

                for (int i = 0; i < 4; i++) {
                    Vector3 enemyPosition = new Vector3();

                    if (i == 3) {

                        attachEiObject = GameManager.Instance.GetEiSpawnManager().GetRandomEiObject();

                        enemyPosition = attachEiObject.transform.position;

                        enemyPosition.y -= 50f;

                    } else {

                        enemyPosition.x = UnityEngine.Random.Range(0, Screen.width);
                        enemyPosition.y = UnityEngine.Random.Range(Screen.height * 0.2f, Screen.height - (Screen.height * 0.2f));
                        enemyPosition = camera.ScreenToWorldPoint(enemyPosition);
                    }
                                       
                    enemyPosition.z = -1;
                    positions[i] = enemyPosition;
                }

                iTween.Stop(gameObject);
                iTween.MoveTo(gameObject, iTween.Hash("path", positions, "easeType", "linear",
                                                      "delay", 0f, "time", 5f,
                                                      "oncomplete", "OnMoveEnd"));

            }
        }


        // Faces the direction moved since the last frame. When the object has not moved, the
        // normalized vector is zero and lookAt equals the position, so the default-constructed
        // quaternion is used instead.
        Vector3 moveDirection = transform.position - oldPosition;
        moveDirection.Normalize();
        Vector3 lookAt = transform.position + moveDirection;

        Quaternion rotation = new Quaternion();

        if (transform.position != lookAt) {

            rotation =
                Quaternion.LookRotation(transform.position - lookAt,
                                        Vector3.forward);
        }

        // Zeroing x and y keeps only the z and w parts, so the sprite turns about the view axis.
        // Slerp at 8 times deltaTime eases toward that rotation over several frames.
        rotation.x = 0f;
        rotation.y = 0f;
        transform.rotation =
            Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 8f);

        oldPosition = transform.position;
        
    }

    public void TouchFly() {

        // Ignores touches during the fall, so health is decremented and death is handled only
        // once.
        if (curHealth <= 0) {
            return;
        }
        GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_FLY_TOUCH);

        curHealth--;

        GameManager.Instance.DebugText(string.Format("Musi Hp:{0}",curHealth));

        Camera camera = GameManager.Instance.GetMainCamera();

        // Any touch detaches the fly; a new Ei target is chosen only on the survival path.
        bAttachEi = false;
        attachEiObject = null;
        if (curHealth <= 0) {

            myBone.Stop();

            bDieAnimation = true;
            iTween.Stop(gameObject);

            Vector3 position = transform.position;
            // Falls straight down to the world y of the screen's bottom edge, then OnReleaseFly
            // runs.
            position.y = camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;

            iTween.MoveTo(gameObject, iTween.Hash("position", position, "easeType", "easeInQuint", "delay", 0f, "time", 1f, "oncomplete", "OnReleaseFly"));
        } else {

            Vector3[] positions = new Vector3[4];

            for (int i = 0; i < 4; i++) {
                Vector3 enemyPosition = new Vector3();

                if (i == 3) {
                    attachEiObject = GameManager.Instance.GetEiSpawnManager().GetRandomEiObject();

                    enemyPosition = attachEiObject.transform.position;
                    enemyPosition.y -= 50f;
                } else {

                    enemyPosition.x = UnityEngine.Random.Range(0, Screen.width);
                    enemyPosition.y = UnityEngine.Random.Range(Screen.height * 0.2f, Screen.height - (Screen.height * 0.2f));
                    enemyPosition = camera.ScreenToWorldPoint(enemyPosition);
                }

                enemyPosition.z = -1;
                positions[i] = enemyPosition;
            }

            iTween.Stop(gameObject);

            iTween.MoveTo(gameObject, iTween.Hash("path", positions, "easeType", "linear",
                                                  "delay", 0f, "time", 5f,
                                                  "oncomplete", "OnMoveEnd"));
        }
    }

    private void OnTriggerEnter(Collider col) {

    }


    /// <summary>
    /// Returns this object to the spawn manager given to Init and counts the kill.
    /// </summary>
    private void OnReleaseFly() {

        manager.ReleaseEnemy(gameObject);

        StatisticsManager.Instance.AddKillFlyObjectCount();
    }

}
