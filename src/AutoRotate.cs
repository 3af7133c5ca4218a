/*
 * Auto item that tweens its local Euler angles to endPos while clicks are blocked, then re-enables
 * clicks and finishes; doSaveFinish applies endPos at once.
 */
using UnityEngine;
using DG.Tweening;


public class AutoRotate : ActionItem {

	public float time = 1;
	public Vector3 endPos;
	public override void turnOn(){

		if (canOn) {

			GameManager.instance.setCanNotClick();

			if(!isAuto){

				Debug.LogWarning("AutoRotate maybe isAuto:" + transform.name);
			}

			playSnd ();

			transform.DOLocalRotate (endPos, time).OnComplete(moveOver);
		}
	}

	void moveOver(){

		GameManager.instance.setCanClick();

		setFinish ();
	}

	public override void doSaveFinish(){

		transform.localEulerAngles = endPos;
		setSaveFinish (true);
	}
}
