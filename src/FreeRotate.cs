/*
 * Spins the object about the world up axis by MouseManager's horizontal value while canuse reports
 * true, and finishes once a release leaves it turned more than moveDis degrees from zero.
 */
using UnityEngine;
using DG.Tweening;

public class FreeRotate : ActionItem {

	public float moveDis;
	bool _mouseDown = false;


	float speed = 10;
	public override void init (){
		base.init ();
	}
	void Update () {

		if (enabled) {

			if (canuse ()) {
				_mouseDown = true;
			} else {
				if (Input.GetMouseButtonUp (0)) {
					
					_mouseDown = false;
				}
			}


			// The release frame still applies one last rotation before the distance check.
			if (_mouseDown || Input.GetMouseButtonUp (0)) {

				float x = MouseManager.instance.mousex;

				transform.Rotate (Vector3.up, -x * speed * Time.deltaTime,Space.World);

				if (Input.GetMouseButtonUp (0)&&!hasFinish) {

					// localEulerAngles.y is in 0–360; DeltaAngle measures the turn from zero either way.
					if (Mathf.Abs (Mathf.DeltaAngle (0, transform.localEulerAngles.y)) > moveDis) {

						setFinish ();
					}
				}
			}
		}
	}
}
