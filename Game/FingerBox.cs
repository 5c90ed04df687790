/*
 * Moves a sphere trigger to follow the first touch, so touching a fly calls its TouchFly. The
 * collider is enabled when a touch begins and disabled only on a frame with no touches, and each
 * frame it moves to the touch point in world space with z set to 0. Touch state resets when the
 * touch ends; bDragEiMode is set by other code through DragEiMode and cleared once no finger is
 * down.
 */
using UnityEngine;

public class FingerBox : MonoBehaviour {

    const float moveSpeed = 3500.0f;

    public Camera mainCamera;
    private SphereCollider mySphereCollider;

    private int pegCollisionCount;
    private GameObject oldCollisionObject;

    private Vector3 targetPosition = Vector3.zero;

    private bool bButtonDown;
    private bool bDragEiMode;
    private bool bTouchEnemy;
    private GameObject firstTouchEi;
    void Awake()
    {
        GameManager.Instance.SetFingerBox(this);
    }

	// Use this for initialization
	void Start () 
    {
        mySphereCollider = GetComponent<SphereCollider>();
        if(mySphereCollider == null)
        {
            Debug.LogError("boxCollider is null");
        }

        // Starts disabled so nothing is hit before the first touch.
        mySphereCollider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
    {     
        if (Input.touchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:
                    {
                        mySphereCollider.enabled = true;

                        Vector3 startPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                        startPosition.z = 0;
                        transform.position = startPosition;
                        bButtonDown = true;
                    }
                    break;
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Ended:
                    targetPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                    targetPosition.z = 0;
                    pegCollisionCount = 0;
                    oldCollisionObject = null;
                    bButtonDown = false;
                    bTouchEnemy = false;
                    firstTouchEi = null;
                    break;
            }

            if (mySphereCollider.enabled)
            {
                targetPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                targetPosition.z = 0;
                transform.position =  targetPosition;
            }
        }
        else
        {
            bDragEiMode = false;
            mySphereCollider.enabled = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // bTouchEnemy lets only the first fly reached during one touch be hit; TouchPhase.Ended
        // clears it.
        if (col.tag == "enemy_object" && !bTouchEnemy)
        {
            bTouchEnemy = true;
            col.gameObject.GetComponent<FlyObject>().TouchFly();
        }
    }

    public void DragEiMode()
    {
        bDragEiMode = true;
    }

    public bool IsDrageMode()
    {
        return bDragEiMode;
    }
}
