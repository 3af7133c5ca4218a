/*
 * Makes one dial that the player rotates by dragging around its screen-space centre, copying every
 * rotation to conn. The z angle is split into steps of snap (72 degrees), and index is the rounded
 * step; crossing into a new step plays a click. On release, both transforms tween to the nearest
 * step, and checkIndex re-allows grabs and calls callBack, which RotPanLvl1Game1.init sets to
 * rotOver.
 */
using UnityEngine;
using DG.Tweening;

public class RotPanLvl1Item : MonoBehaviour {
	public delegate void OnRot ();
	public OnRot callBack;

	private bool isDrag = false;
	public Transform conn;
	private Vector3 screenCenterPos;
	private float startx = 0;
	private float starty = 0;
	private float deg = 0;
	private float curValue;//当前角度
	private float off;
	private int snap = 72;
	public int index;//手动设定

	private bool canDown = true;
	public void showTip(int tarIndex) {
		// canDown stays false after a tip; only checkIndex, run on a drag release, sets it back.
		canDown = false;
		if (index == tarIndex) {
			return;
		} else {
			index = tarIndex;
			int rot = index * snap;
			Vector3 v3 = transform.localEulerAngles;
			v3.z = rot;
			conn.DOLocalRotate (v3, 0.5f);
			transform.DOLocalRotate (v3, 0.5f);
			SoundManager.instance.PlayAudioEffect("trick1");
		}
	}

	public void doEnd(int tarIndex) {
		int rot = tarIndex * snap;
		Vector3 v3 = transform.localEulerAngles;
		v3.z = rot;
		conn.localEulerAngles = v3;
		transform.localEulerAngles = v3;
	}

	void Update() {
		if (Input.GetMouseButtonDown (0) && canDown && !this.isDrag) {
			RaycastHit hit;
			if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 40)) {
				if (hit.collider.gameObject == this.gameObject) {
					screenCenterPos = Camera.main.WorldToScreenPoint (this.transform.position);

					this.isDrag = true;
					canDown = false;
					curValue = transform.localEulerAngles.x;

					startx = Input.mousePosition.x;
					starty = Input.mousePosition.y;
					deg = Mathf.Atan2 (starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
				}
			}
		}
		if (isDrag) {
			if (startx != Input.mousePosition.x || starty != Input.mousePosition.y) {
				float tdeg = Mathf.Atan2 (Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;

				off = tdeg - deg;

				// When the angles have opposite signs and the step exceeds 200 degrees, the
				// pointer crossed ±180 and the step is wrapped: deg 170 and tdeg -170 give -340,
				// corrected to 20.
				if (tdeg * deg < 0) {
					if (off > 200) {
						off -= 360;
					} else if (off < -200) {
						off += 360;
					}
				}
				Vector3 v3 = new Vector3 (0, 0, off);
				startx = Input.mousePosition.x;
				starty = Input.mousePosition.y;
				curValue += off;//增加已转或的度数
				deg = tdeg;
				transform.Rotate (v3);
				conn.Rotate (v3);

				// For example, a z angle of 150 gives 150 / 72 ≈ 2.08, so index 2.
				int nowIndex = Mathf.RoundToInt (transform.localEulerAngles.z / snap);
				if (nowIndex != index) {
					index = nowIndex;
					playSnd ();
				}
			}
		} 
		if (isDrag && Input.GetMouseButtonUp (0)) {
			index = Mathf.RoundToInt (transform.localEulerAngles.z / snap);
			off = index * snap;
			transform.DOLocalRotate (new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, off), 0.5f).OnComplete(checkIndex);//归位
			conn.DOLocalRotate (new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, off), 0.5f);//归位
			isDrag = false;
			// checkIndex runs now and again when the snap tween ends, so callBack fires twice per
			// release.
			checkIndex ();
		}
	}

	void playSnd() {
		SoundManager.instance.PlayAudioEffect ("trick0");
	}

	private void checkIndex() {
		canDown = true;
		callBack ();
	}
}
