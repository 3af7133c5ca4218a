/*
 * The final item. Clicking it moves the camera, tweens the item into place and resets the current
 * level, then starts an endless z bob and closes the door. Once the door is shut, the end image
 * replaces the UI, and a further click loads scene 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TheEndAn : ActionItem
{
	public Transform door;
	public Transform endCamera;

	public GameObject endImage;
	public GameObject allUI;

	bool canGet;

	Vector3 endPos = new Vector3(0, 0.026f, 0.93f);
	Vector3 endRot = new Vector3(90, 0, 0);

	bool canDown = true;
	void Awake()
	{
		endImage.SetActive(false);
		checkEnabled();
	}
	void OnMouseDown()
	{
		// canDown is cleared on the first click, so later clicks act only once canGet is set, and
		// then they load scene 0.
		if (canDown && enabled) {
			GameManager.instance.updateCameraPos(endCamera, 2);
			GameManager.instance.setCanNotClick();
			canDown = false;
			playWinsnd();
			transform.DOLocalMove(endPos, 2);
			transform.DOLocalRotate(endRot, 2).OnComplete(step0);
			GameManager.instance.allAction.resetCurLvl();
		} else if(canGet) {
			SceneManager.LoadScene(0);
		}
	}
	void step0()
	{
		GameManager.instance.endGameToEnd();
		transform.DOLocalMoveZ(1.08f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		door.DOLocalRotate(Vector3.zero, 2).OnComplete(showTheEnd);
		playSnd();
	}
	void showTheEnd()
	{
		endImage.SetActive(true);
		allUI.SetActive(false);
		canGet = true;
		canDown = false;
		print("You Win!!!!!!");
	}
	public override void doSaveFinish()
	{
		print("doSaveFinish You Win!!!!!!");
	}
}
