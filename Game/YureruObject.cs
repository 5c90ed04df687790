/*
 * Tilts the object around the z axis to follow the device's sideways acceleration. It eases toward
 * a target angle with a speed that builds up while it keeps moving the same way. Update runs
 * GradientUpdate each frame. cur_angle accumulates the tilt for GetGradientAngle, and isYureru
 * reports whether the object is still moving.
 */
using UnityEngine;

public class YureruObject : MonoBehaviour {
	/// <summary>
	/// This is a dead band of 3 degrees in radians; inside it the object stops and its speed
	/// resets.
	/// </summary>
	private const float plus_minus = 3.0f * Mathf.Deg2Rad;

	private enum GRADIENT_DIR
	{
		DIR_NONE,
		DIR_LEFT,
		DIR_RIGHT,
	}

	private float cur_angle;
	private GRADIENT_DIR direction;

	private float gradient_Speed = 0.5f;
	private float gradient_speedup_rate = 4.0f;

	public float	min_gradient_speed = 3.0f;
	public float	max_gradient_speed = 6.0f;

	public float	yureru_max_angle = 60.0f;


	private bool bYureru;
	public YureruObject parentYureruObject;

	// Use this for initialization
	void Start () 
	{
		cur_angle = 0;
		gradient_speedup_rate = Random.Range( min_gradient_speed, max_gradient_speed );
	}
	
	// Update is called once per frame
	void Update () 
	{
		GradientUpdate();
	}

	void GradientUpdate()
	{
		//x축 회전을 기준으로
		float target_angle = Input.acceleration.x * yureru_max_angle * Mathf.Deg2Rad;

		if( cur_angle + plus_minus > target_angle && cur_angle - plus_minus < target_angle)
		{
			gradient_Speed = 0.5f;
			bYureru = false;
			return;
		}
		
		bYureru = true;

		// Reversing direction resets the speed to 0.5 and draws a new speed-up rate between the
		// min and max.
		if( target_angle > cur_angle )
		{
			//이전에 반대방향으로 움직였다면 속도를 리셋
			if( direction == GRADIENT_DIR.DIR_LEFT )
			{
				gradient_Speed = 0.5f;
				//속도 업율을 랜덤하게
				gradient_speedup_rate = Random.Range( min_gradient_speed, max_gradient_speed );
			}

			gradient_Speed += Time.deltaTime * gradient_speedup_rate;
			direction = GRADIENT_DIR.DIR_RIGHT;

			{
				cur_angle += Time.deltaTime * gradient_Speed;
				transform.RotateAround( Vector3.forward, Time.deltaTime * gradient_Speed );
			}
		}
		else
		{
			//이전에 반대방향으로 움직였다면 속도를 리셋
			if( direction == GRADIENT_DIR.DIR_RIGHT )
			{
				gradient_Speed = 0.5f;
				//속도 업율을 랜덤하게
				gradient_speedup_rate = Random.Range( min_gradient_speed, max_gradient_speed );
			}
			
			gradient_Speed += Time.deltaTime * gradient_speedup_rate;
			direction = GRADIENT_DIR.DIR_LEFT;

			{
				cur_angle -= Time.deltaTime * gradient_Speed;
				transform.RotateAround( Vector3.forward, Time.deltaTime * -gradient_Speed );
			}
		}
	}
	
	public float GetGradientAngle()
	{
		return cur_angle;
	}
	
	public bool isYureru()
	{
		return bYureru;
	}
	
}
