/*
 * Runs a four-door corridor in which only the current door is shown. Clicking it moves the camera
 * and hitBox together to the next entry of allCameraPos over 1.2s with hit checking on. Arriving
 * either shows the next door or, after step 4, wins, so allCameraPos needs five entries, 0 through
 * 4. A hit during a move stops both tweens and sends the camera back to entry 0. Winning destroys
 * hitBox, enables the end camera's circling, plays the two sounds and opens every CiItem.
 */
using UnityEngine;
using DG.Tweening;

public class SoldierGame : ActionItem
{


	public HitBox hitBox;
	public SoldierItem[] allSoldier;
	public DoorItem[] allDoor;
	public Transform[] allCameraPos;
	public CiItem[] allConnItem;
	public Transform mainCamera;
	public CameraMoveByClick endCamera;

	int curStep;
	const int totalStep = 4;

	public AudioSource ciSnd1;
	public AudioSource ciSnd2;

	public SoldierGame()
	{
		
	}

	public override void showTip()
	{
		if (curStep < totalStep)
		{
			hitBox.canCheck = false;
			hitBox.enabled = false;
			allDoor[curStep].gameObject.SetActive(false);
			mainCamera.DOKill();
			GameManager.instance.setCanNotClick();
			// The tip skips the remaining doors and flies straight to the final position, then
			// wins as a normal run does.
			mainCamera.DOMove(allCameraPos[totalStep].position, 1.5f).OnComplete(gameWin);
		}
	}


	void gameWin()
	{
		GameManager.instance.setCanClick();

		hitBox.canCheck = false;
		Destroy(hitBox.gameObject);
		endCamera.saveInfo(true);
		endCamera.GetComponent<CameraLookCircle>().enabled = true;


		ciSnd2.Play();
		DelayCall.instance.Call(ciSnd1.Play, 1.5f);

		for (int i = 0; i < allConnItem.Length; i++)
		{
			allConnItem[i].open();	
		}

		setFinish();
	}

	public override void doSaveFinish()
	{
		for (int i = 0; i < totalStep; i++)
		{
			allDoor[i].gameObject.SetActive(false);
		}

		hitBox.canCheck = false;
		Destroy(hitBox.gameObject);

		// Restarting from a save places the camera at the final position instead of the start.
		GameManager.instance.updateInitCameraPos(allCameraPos[totalStep]);

		ciSnd2.Play();
		DelayCall.instance.Call(ciSnd1.Play, 1.5f);
		for (int i = 0; i < allConnItem.Length; i++)
		{
			allConnItem[i].open();	
		}

		setSaveFinish(true);
	}

	public override void init()
	{
		hitBox.callBack = hitNeedBack;
		for (int i = 0; i < totalStep; i++)
		{
			allDoor[i].gameObject.SetActive(false);
			allDoor[i].callBack = onDoorBtnDown;
		}
		allDoor[0].gameObject.SetActive(true);
	}

	public override void turnOn()
	{
		if (canOn)
		{
			base.turnOn();
			endCamera.GetComponent<CameraLookCircle>().enabled = false;
		}

	}
		
	void onDoorBtnDown()
	{
		print("onDoorBtnDown:" + curStep);

		hitBox.canCheck = true;
		allDoor[curStep].gameObject.SetActive(false);
		curStep++;
		mainCamera.DOMove(allCameraPos[curStep].position, 1.2f).OnComplete(onCameraMoveOver);
		hitBox.transform.DOMove(allCameraPos[curStep].position, 1.2f);
	}

	void onCameraMoveOver()
	{
		hitBox.canCheck = false;
		if (curStep == totalStep)
		{
			gameWin();
		}
		else
		{
			allDoor[curStep].gameObject.SetActive(true);
		}
		
	}

	void hitNeedBack()
	{
		mainCamera.DOKill();
		hitBox.transform.DOKill();
		hitBox.canCheck = false;
		// Return time grows with progress: a hit on the way to step 3 takes 3 × 0.6 = 1.8s.
		mainCamera.DOMove(allCameraPos[0].position, curStep * 0.6f).OnComplete(backMoveOver);
	}

	void backMoveOver()
	{
		// Puts the hit box back on the camera; its forward tween was stopped where the hit came.
		hitBox.transform.position = mainCamera.position;
		curStep = 0;
		allDoor[curStep].gameObject.SetActive(true);
	}
}
