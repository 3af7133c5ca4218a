/*
 * Checks four RotPanLvl1Item dials against passData. init points each dial's callBack at rotOver
 * and disables the dials; turnOn enables them and checks at once, and rotOver finishes once every
 * index matches. showTip instead tours the dials in order: it moves the camera to each one, sets
 * it with its showTip if it is wrong, and waits about a second before the next, ending in stepEnd.
 */
using UnityEngine;

public class RotPanLvl1Game1 : ActionItem {
	public RotPanLvl1Item[] allCubeItem;
	public Transform[] allCamera;
	private bool ispass = false;
	private int[] passData = new int[] {1, 2, 3, 4 };
	/// <summary>
	/// Loops run to num, so allCubeItem, allCamera and passData each need at least four entries.
	/// </summary>
	private int num = 4;
	public override void init() {
		for (int i = 0; i < num; i++) {
			allCubeItem [i].callBack = rotOver;
		}
		hideBoxCollider ();
	}

	public override void turnOn() {
		// ispass is set by showTip, so once the tour starts, turnOn no longer re-enables the
		// dials.
		if (!this.hasFinish && !ispass) {
			base.turnOn ();
			showBoxCollider ();
			rotOver ();
		}
	}

	private void rotOver() {
		if (!hasFinish) {
			for (int i = 0; i < num; i++) {
				// Any mismatch returns early, so the item stays unfinished until the indices are
				// 1, 2, 3, 4 in order.
				if (allCubeItem [i].index != passData [i]) {
					return;
				}
			}
			hideBoxCollider ();
			playWinsnd ();
			this.setFinish();
		}
	}

	public override void showTip() {
		hideBoxCollider ();
		ispass = true;
		// Clicks stay blocked until stepEnd; each dial takes about one second if already right and
		// two if it must be set.
		GameManager.instance.setCanNotClick ();

		GameManager.instance.updateCameraPos (allCamera [0], 0.8f);
		DelayCall.instance.Call (showTip0, 1);
	}

	private void showTip0() {
		if (allCubeItem [0].index == passData [0]) {
			GameManager.instance.updateCameraPos (allCamera [1], 0.8f);
			DelayCall.instance.Call (showTip1, 1);
			return;
		} else {
			playSnd ();
			allCubeItem [0].showTip (passData [0]);
			DelayCall.instance.Call (wait0, 1);
		}
	}
	private void wait0() {
		GameManager.instance.updateCameraPos (allCamera [1], 0.8f);
		DelayCall.instance.Call (showTip1, 1);
	}

	private void wait1() {
		GameManager.instance.updateCameraPos (allCamera [2], 0.8f);
		DelayCall.instance.Call (showTip2, 1);
	}

	private void wait2() {
		GameManager.instance.updateCameraPos (allCamera [3], 0.8f);
		DelayCall.instance.Call (showTip3, 1);
	}

	private void showTip1() {
		if (allCubeItem [1].index == passData [1]) {
			GameManager.instance.updateCameraPos (allCamera [2], 0.8f);
			DelayCall.instance.Call (showTip2, 1);
			return;
		} else {
			playSnd ();
			allCubeItem [1].showTip (passData [1]);
			DelayCall.instance.Call (wait1, 1);
		}
	}
	private void showTip2() {
		if (allCubeItem [2].index == passData [2]) {
			GameManager.instance.updateCameraPos (allCamera [3], 0.8f);
			DelayCall.instance.Call (showTip3, 1);
			return;
		} else {
			playSnd ();
			allCubeItem [2].showTip (passData [2]);
			DelayCall.instance.Call (wait2, 1);
		}
	}

	private void showTip3() {
		if (allCubeItem [3].index == passData [3]) {
			// The last dial keeps allCamera[3], since there is no further dial to move to.
			GameManager.instance.updateCameraPos (allCamera [3], 0.8f);
			DelayCall.instance.Call (stepEnd, 1);
			return;
		} else {
			playSnd ();
			allCubeItem [3].showTip (passData [3]);
			DelayCall.instance.Call (stepEnd, 0.8f);
		}
	}

	private void stepEnd() {
		GameManager.instance.setCanClick ();
		playWinsnd ();
		this.setFinish();
	}
		
	public override void doSaveFinish() {
		for (int i = 0; i < num; i++) {
			// doEnd places each dial on its target at once, without tweens or sound.
			allCubeItem [i].doEnd (passData [i]);
		}
		hideBoxCollider ();
		this.setSaveFinish(true);
	}
	public override void turnOff() {
		if (canOn) {
			base.turnOff();
			hideBoxCollider ();
		}
	}
	private void hideBoxCollider() {
		for (int i = 0; i < num; i++) {
			// Disabling the component also stops its Update, so no drag can start while the
			// colliders are off.
			allCubeItem[i].GetComponent<BoxCollider> ().enabled = false;
			allCubeItem [i].enabled = false;
		}
	}
	private void showBoxCollider() {
		for (int i = 0; i < num; i++) {
			allCubeItem[i].GetComponent<BoxCollider> ().enabled = true;
			allCubeItem [i].enabled = true;
		}
	}
}
