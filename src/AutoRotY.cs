/*
 * Auto item that, once canOn allows, blocks clicks, plays its sound and tweens its local y angle
 * to endValue, optionally bouncing, then re-enables clicks and finishes; doSaveFinish sets the
 * angle directly.
 */
using UnityEngine;
using DG.Tweening;

public class AutoRotY : ActionItem {


	public bool needEase;
	public float endValue;
	public float time = 1;

	public override void turnOn(){

		if (canOn) {

			GameManager.instance.setCanNotClick();

			playSnd ();

			// Only y is replaced, so x and z stay as they are.
			Vector3 end = transform.localEulerAngles;
			end.y = endValue;

			if (needEase) {
				transform.DOLocalRotate (end, time).SetEase(Ease.OutBounce).OnComplete(selfFinish);
			} else {
				transform.DOLocalRotate (end, time).OnComplete(selfFinish);
			}

			if(!isAuto){

				Debug.LogWarning("AutoMove maybe isAuto:" + transform.name);
			}
		}
	}

	void selfFinish(){

		GameManager.instance.setCanClick();
		setFinish ();
	}

	public override void doSaveFinish(){

		Vector3 end = transform.localEulerAngles;
		end.y = endValue;
		transform.localEulerAngles = end;

		setSaveFinish (true);
	}
}
