/*
 * On click, plays the linked animation and ignores further clicks until its playOver callback
 * fires.
 */
using UnityEngine;

public class ClickItemPlayAn : ActionItem {

	bool canClick = true;

	void OnMouseDown(){

		if (canClick) {
			canClick = false;
			an.callBackFun = anPlayOver;
			an.doPlay ();
		}
	}

	public void anPlayOver(){
		canClick = true;
	}

	public BaseAnItem an;
}
