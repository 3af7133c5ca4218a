/*
 * Runs the closing animation: input is blocked, two colliders are disabled, the camera moves to an
 * end point, three lids rotate shut and a door drops along local Y. Input returns when the door
 * tween finishes. Restoring from save applies the same end state without tweens.
 */
using DG.Tweening;
using UnityEngine;

public class GameOverAn : ActionItem
{
	public BoxCollider seeBoss2, seeBoss2Inner;
	public Transform topGai, backGaiLeft, backGaiRight, door;
	public Transform endCamera;
	public override void turnOn()
	{
		if (canOn)
		{
			GameManager.instance.setCanNotClick();
			seeBoss2.enabled = false;
			seeBoss2Inner.enabled = false;
			GameManager.instance.updateCameraPos(endCamera, 1f);
			topGai.DOLocalRotate(Vector3.zero, 1.5f);
			backGaiLeft.DOLocalRotate(new Vector3(0, 180f, 0), 1.5f);
			backGaiRight.DOLocalRotate(Vector3.zero, 1.5f);
			// Only the door tween calls moveOver, and at 2.5 seconds it is the longest.
			door.DOLocalMoveY(-25.755f, 2.5f).OnComplete(moveOver);

			playSnd();


		}
	}

	void moveOver()
	{
		GameManager.instance.setCanClick();
		setFinish();
	}

	public override void doSaveFinish()
	{
		GameManager.instance.updateInitCameraPos(endCamera);
		seeBoss2.enabled = false;
		seeBoss2Inner.enabled = false;
		topGai.localEulerAngles = Vector3.zero;
		backGaiLeft.localEulerAngles = new Vector3(0, 180f, 0);
		backGaiRight.localEulerAngles = Vector3.zero;
		door.localPosition = new Vector3(door.localPosition.x, -25.755f, door.localPosition.z);
		setSaveFinish();
	}
}
