/*
 * Starts hidden, then spins about the world up axis while the mouse button is held, adding each
 * signed step to hasMoved. Once the net turn exceeds moveDis (100 degrees) in either direction, it
 * records seeTelNum and finishes.
 */
using UnityEngine;

public class Mingxinpian : ActionItem {
	private int toolId;
	private bool _mouseDown = false;
	private int speed = 140;
	private float hasMoved = 0;//已经转的距离
	private float moveDis = 100;
	public override void showTip() {
		if (GameManager.instance.curActionItem != this) {
			GameManager.instance.tipForShowTool(toolId);
		} else {
			base.showTip();
		}
	}

	public override void init() {
		base.init();
		this.gameObject.SetActive(false);
	}
	
	void Update() {
		if (this.enabled) {
			if (Input.GetMouseButtonDown(0)) {
				_mouseDown = true;
			} else 
			if (Input.GetMouseButtonUp(0) && _mouseDown == true) {
				_mouseDown = false;
			}
			if (_mouseDown) {
				float rotSpeed = MouseManager.instance.mousex * speed * Time.deltaTime;//测试
				hasMoved += rotSpeed;
				transform.Rotate(Vector3.up, -rotSpeed, Space.World);
				if (!hasFinish) {
					// hasMoved is signed, so turning back and forth cancels out.
					if (Mathf.Abs(hasMoved) > moveDis) {
						GameInfo.addGameInfo(GameInfo.seeTelNum);
						this.setFinish(false, true);//复位
					}
				}
			}
		}
	}
	public override void doSaveFinish() {
		GameInfo.addGameInfo(GameInfo.seeTelNum);
		this.setSaveFinish(false);
	}
}
