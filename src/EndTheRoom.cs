/*
 * While enabled, a click on it asks GameManager to move to the next level.
 */
using UnityEngine;

public class EndTheRoom : ActionItem {

	void OnMouseDown(){

		if (enabled) {
			
			GameManager.instance.onNextLvl ();
		}
	}

	public override void turnOn(){

		print ("EnrrrrrrdTm" + canOn + isAuto);

		base.turnOn ();
	}

}
