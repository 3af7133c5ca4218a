/*
 * Spins about the local x axis, easing speed toward maxSpeed while isOn and back toward zero
 * otherwise, then disables itself below 0.1. turnOff toggles isOn and re-enables updates. turnOn,
 * when canOn, stops the spin and on its first call records seeFengshan and finishes.
 */
using UnityEngine;

public class RotObject : ActionItem {

	public float maxSpeed;
	public float smooth;
	private float curSpd;
	private bool isOn;
	private bool firstOn = true;

	public override void turnOn(){
		if (canOn) {
			isOn = false;
			if (firstOn) {
				GameInfo.addGameInfo (GameInfo.seeFengshan);
                firstOn = false;

                setFinish(false,true);
            }//使用一次风扇就算完成了
		}
	}
	
	public override void turnOff(){
		isOn = !isOn;
		this.enabled = true;
	}
	
	void Update (){
		if (isOn == true) {
			// Each frame closes smooth × deltaTime of the gap: smooth 2 at 0.02 s closes 4
			// percent. curSpd is applied as degrees per frame.
			curSpd = Mathf.Lerp (curSpd, maxSpeed, smooth * Time.deltaTime);
			transform.Rotate (new Vector3 (curSpd, 0, 0));
		} else if (curSpd > 0.1f) {
			curSpd = Mathf.Lerp (curSpd, 0, smooth * Time.deltaTime);
			transform.Rotate (new Vector3 (curSpd, 0, 0));
		} else {
			this.enabled = false;
		}
	}

    public override void doSaveFinish() {
        print("RotObject doSaveFinish");
        if (canOn) {
			isOn = false;
		}
        GameInfo.addGameInfo(GameInfo.seeFengshan);
        firstOn = false;
        setSaveFinish(false);
    }
}
