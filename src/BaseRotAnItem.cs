/*
 * Tweens local Euler angles to endValue over time and reports through playOver; doEnd snaps there
 * at once.
 */
using UnityEngine;
using DG.Tweening;

public class BaseRotAnItem : BaseAnItem {

	public Vector3 endValue;

	public override void doPlay (){
		
		transform.DOLocalRotate(endValue, time).OnComplete(playOver);
	}

	public override void doEnd(){

		transform.localEulerAngles = endValue;
	}
}
