/*
 * Tags holds shared tag strings. BaoheContr is an action item that starts hidden and spins about
 * the world up axis while the mouse button is held. On a click while it is not finished, it plays
 * a sound, changes the inventory entry to newShow, slides turnOnObj and fans eight parts into a
 * ring, then marks itself finished.
 */
using UnityEngine;
using DG.Tweening;

public class Tags {
	public static string LvlItem = "LvlItem";
	public static string game0RightTag = "game0RightTag";
	public static string game0WrongTag = "game0WrongTag";
	public static string actionItem = "actionItem";
	public static string diaoxiangItem = "diaoxiangItem";
	public static string fangchuiItem = "fangchuiItem";
}

public class BaoheContr : ActionItem {
	private int toolId = 3;
	public Sprite newShow;
	private float speed = 120.0f;
	private bool _mouseDown = false;
	public Transform turnOnObj;
	public Transform[] all = new Transform[8];
	private float r = 0.043f;
	private float rot = -67.5f;
	
	public override void showTip() {
		if (GameManager.instance.curActionItem != this) {
			GameManager.instance.tipForShowTool(toolId);
		} else {
			GameManager.instance.tipForClick(transform.position, true);
		}
	}
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			_mouseDown = true;
		} else 
		if (Input.GetMouseButtonUp(0) && _mouseDown == true) {
			_mouseDown = false;
		}
		if (_mouseDown) {	
			// The button is tracked anywhere on screen, not only over this object; horizontal
			// mouse input times speed gives the degrees to turn this frame.
			float rotSpeed = MouseManager.instance.mousex * speed * Time.deltaTime;//测试
			transform.Rotate(Vector3.up, -rotSpeed, Space.World);
		}
	}

	public override void init() {
		base.init();
		this.gameObject.SetActive(false);
	}
	
	void OnMouseDown() {
		if (!this.hasFinish) {
			playSnd();
			Inventory.instance.changeSelect(4, newShow, true);
			turnOnObj.DOLocalMoveZ(0.0158f, 1);
			Transform part;
			for (int i = 0; i < 8; i++) {
				part = all[i];
				// Part i moves to angle rot + 45i on a circle of radius r. For i = 0 the angle is
				// -67.5, so x ≈ -0.040 and y ≈ -0.016, reached over one second.
				part.DOLocalMoveX(Mathf.Sin((rot + i * 45) * Mathf.Deg2Rad) * r, 1);
				part.DOLocalMoveY(-Mathf.Cos((rot + i * 45) * Mathf.Deg2Rad) * r, 1);
			}
			this.setFinish(false, true);//复位
		}
	}

	/// <summary>
	/// Reaches the finished state without the sound or animation, passing toolId, 4 and newShow to
	/// Inventory.updateItem instead of changeSelect.
	/// </summary>
	public override void doSaveFinish() {
		Inventory.instance.updateItem(toolId, 4, newShow, true);
		this.setFinish(false, true);//复位
	}
}
