/*
 * Auto item that tweens its local x angle to endValue, optionally with a bounce, while clicks are
 * blocked, then re-enables clicks and finishes; doSaveFinish sets the angle directly.
 */
using UnityEngine;
using DG.Tweening;

public class AutoRot : ActionItem {

	public bool needEase;
	public float endValue;
	public float time = 1;

	void Start(){

	}

	/// <summary>
	/// Plays the sound and starts the tween whether or not canOn is set; base.turnOn enables the
	/// component only when it is.
	/// </summary>
	public override void turnOn(){

		playSnd ();
		base.turnOn ();

		// Only x is replaced; y and z keep their current values.
		Vector3 end = transform.localEulerAngles;
		end.x = endValue;

		if (needEase) {
			transform.DOLocalRotate (end, time).OnComplete (moveEnd).SetEase (Ease.OutBounce);
		} else {
			transform.DOLocalRotate (end, time).OnComplete (moveEnd);
		}


		GameManager.instance.setCanNotClick ();

		if(!isAuto){

			Debug.LogWarning("AutoMove maybe isAuto:" + transform.name);

		}
	}

	void moveEnd(){

		GameManager.instance.setCanClick();
		setFinish ();
	}

	public override void doSaveFinish (){

		Vector3 end = transform.localEulerAngles;
		end.x = endValue;
		transform.localEulerAngles = end;

		setSaveFinish (true);
	}

}
