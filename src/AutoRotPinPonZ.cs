/*
 * On Start, re-runs checkEnabled and, if the item ended up enabled, rotates it in world space to
 * endValue on z over half a second.
 */
using UnityEngine;
using DG.Tweening;


public class AutoRotPinPonZ : ActionItem {

	public float endValue;


	void Start(){

		checkEnabled ();

		if (enabled) {
			
			transform.DORotate (new Vector3(0,0,endValue), 0.5f);
		}
	}

	void Update(){
	}
}
