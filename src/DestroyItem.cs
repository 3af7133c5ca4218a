/*
 * When turned on while canOn is set, hides its GameObject and finishes, clearing canOn first so
 * this runs once; restoring progress hides it too.
 */
using UnityEngine;

public class DestroyItem : ActionItem {

	void Start(){
	}

	public override void turnOn(){

		if (canOn) {


			canOn = false;

			if (gameObject != null) {
				gameObject.SetActive (false);
			}

			setFinish ();
		}

	}

	public override void doSaveFinish(){
		if (gameObject != null) {
			gameObject.SetActive (false);
		}
		setSaveFinish ();
	}
}
