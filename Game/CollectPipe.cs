/*
 * Positions this object relative to the screen at startup, asks the spawn manager about once per
 * second whether IsChangeEi holds, and while it does blinks redButton every half second; OnClick
 * asks the spawn manager to collect automatically.
 */
using UnityEngine;

public class CollectPipe : MonoBehaviour {
	private float checkCurTime = 0f;
	private float checkTargetTime = 1f;
	private float redCurTime = 0f;
	private float redTargetTime = 0.5f;

	public GameObject redButton;

	private bool bRedButton = false;

	public float pipeWidth = 40f;

	void Start ()
	{
		Vector3 position = new Vector3(Screen.width * 0.05f, Screen.height * 0.215f, 0);
		// The screen point at 5% width and 21.5% height becomes a world point, then moves right by
		// pipeWidth.
		position = GameManager.Instance.GetMainCamera().ScreenToWorldPoint(AspectUtility.convertScreenPosition(position));
		position.x += pipeWidth;
		// BD-1164 아이템 획득 주우러 가는 파이프 Z값 -50 추가
		position.z = -50f;
		transform.position = position;
	}
	
	void Update ()
	{
		// 빨간 버튼 깜빡임 조건 체크
		checkCurTime += Time.deltaTime;
		if (checkCurTime > checkTargetTime) {
			if (GameManager.Instance.GetEiSpawnManager().IsChangeEi()) {
				bRedButton = true;
			} else {
				bRedButton = false;
				// Hiding the button here stops the blink in the off state.
				redButton.SetActive(false);
			}
			
			checkCurTime = 0f;
		}
		
		// 빨간 버튼 깜빡임
		if (bRedButton) {
			redCurTime += Time.deltaTime;
			if (redCurTime > redTargetTime) {
				redCurTime = 0f;
				redButton.SetActive(!redButton.activeSelf);
			}
		}
	}
	
	private void OnClick()
	{
		GameManager.Instance.GetEiSpawnManager().AutoCollect();
	}
}
