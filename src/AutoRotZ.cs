/*
 * Tweens the local z angle to endValue when turned on; on completion it marks itself finished and
 * advances conditionItem directly instead of going through setFinish and nextItems, so nothing is
 * saved and clicks are not blocked.
 */
using UnityEngine;
using DG.Tweening;


public class AutoRotZ : ActionItem {

	public float endValue;
	public bool needEase;
	public float time = 1;

	public override void turnOn(){

		if (canOn) {

			Vector3 end = transform.localEulerAngles;
			end.z = endValue;

			if (needEase) {
				transform.DOLocalRotate (end, time).SetEase(Ease.OutBounce).OnComplete(selfFinish);
			} else {
				transform.DOLocalRotate (end, time).OnComplete(selfFinish);
			}
		}
	}

	void selfFinish(){

		hasFinish = true;

		if (conditionItem != null) {
			conditionItem.fixedCondition ();
		}
	}
}
