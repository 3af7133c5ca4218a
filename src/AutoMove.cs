/*
 * Auto item that blocks clicks, plays its sound and tweens its local position to endPos, then
 * re-enables clicks and finishes; doSaveFinish snaps to endPos.
 */
using UnityEngine;
using DG.Tweening;

public class AutoMove : ActionItem {

	public Vector3 endPos;
	public float time = 1;

	public override void turnOn(){

		if (canOn) {

			GameManager.instance.setCanNotClick();

			playSnd ();

			if(!isAuto){

				Debug.LogWarning("AutoMove maybe isAuto:" + transform.name);

			}

			transform.DOLocalMove (endPos, time).OnComplete(moveEnd);
		}
	}

	void moveEnd(){

		GameManager.instance.setCanClick();

		setFinish ();
	}

	public override void doSaveFinish(){

		transform.localPosition = endPos;
		setSaveFinish (true);
	}
}
