/*
 * A dial that is turned by dragging around its on-screen center, used to enter a five-step
 * combination. Each drag rotates it about local y and snaps it to a 45-degree step on release. If
 * the step is not zero, the dial turns back to zero after half a second, and check compares the
 * step with the next entry of tarIndex. canDown blocks new drags from release until that check or
 * the return to zero ends.
 */
using UnityEngine;
using DG.Tweening;

public class FuwenRotGame : ActionItem
{
	public bool isDrag;

	private Vector3 screenCenterPos;
	private float startx;
	private float starty;
	public int dir = 1;
	private float deg;
	private int snap = 45;
	private float curValue;
	private float off;

	private int per = 8;
	private int selfRx;
	private int selfRz;

	public int index;

	private bool canDown = true;
	private int step;
	/// <summary>
	/// Target steps in order; step indexes the next one to match.
	/// </summary>
	private int[] tarIndex = new int[] { 7, 2, 6, 5, 3 };
	public override void init()
	{
	}
	void Update()
	{
		if (canDown && Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 40)) {
				if (hit.collider.gameObject == gameObject) {


					screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);

					isDrag = true;

					curValue = transform.localEulerAngles.y;

					startx = Input.mousePosition.x;
					starty = Input.mousePosition.y;
					// Start angle of the pointer around the dial's screen center, in degrees from
					// atan2, so within -180..180.
					deg = Mathf.Rad2Deg * Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x);
				}
			}
		}
		if (isDrag) {
			if (startx != Input.mousePosition.x || starty != Input.mousePosition.y) {
				float curDeg = Mathf.Rad2Deg * Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x);
				off = (curDeg - deg) * dir;
				// When the pointer crosses the ±180 seam, atan2 jumps by about 360; this brings
				// the delta back to the small real motion, e.g. curDeg=-179, deg=179 gives off=-358,
				// corrected to 2.
				if (curDeg * deg < 0) {
					if (off > 200) {
						off -= 360;
					} else if (off < -200) {
						off += 360;
					}
				}

				startx = Input.mousePosition.x;
				starty = Input.mousePosition.y;

				curValue += off;
				deg = curDeg;
				transform.localRotation = Quaternion.Euler(selfRx, curValue, selfRz);

				// localEulerAngles.y is 0..360, so newIndex runs 0..8; a change of step plays the
				// click sound.
				int newIndex = Mathf.RoundToInt(transform.localEulerAngles.y / snap);


				if (index != newIndex) {
					index = newIndex;
					playSnd();
				}

			}
		}

		if (isDrag && Input.GetMouseButtonUp(0)) {
			isDrag = false;
			canDown = false;

			// Example: a localEulerAngles.y of 310 gives 310/45 = 6.89, rounded to step 7, and the
			// tween below snaps the dial to 315.
			index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
			if(index == 4) {
				index = 0;
			}
			transform.DOLocalRotate(new Vector3(selfRx, index * snap, selfRz), 0.2f).OnComplete(zhuanRunOver);

		}

	}
	void zhuanRunOver()
	{
		// A full turn snaps to 360, giving step 8, which wraps to 0 here so it counts as no input
		// and needs no return tween.
		if (index >= per) {
			index -= per;
		} else if (index < 0) {
			index += per;
		}


		if(index != 0) {
			DelayCall.instance.Call(runBack, 0.5f);
		} else {
			canDown = true;
		}
	}
	void runBack()
	{
		transform.DOLocalRotate(new Vector3(selfRx, 0, selfRz), 0.2f).OnComplete(check);
	}


	void check()
	{
		if (index == tarIndex[step]) {
			++step;
			if (step == 5) {
				setFinish();
				return;
			}
		} else {
			// A wrong step restarts the sequence, but if it equals the first target it already
			// counts as matched. For example, entering 7, 2 and then 7 leaves step at 1.
			if (index == tarIndex[0]) {
				step = 1;
			} else {
				step = 0;
			}
		}
		canDown = true;
	}
	public override void showTip()
	{
		// Stops drags and any running tween, then brings the dial to zero before finishing.
		canDown = false;
		transform.DOKill();
		if (transform.localEulerAngles.y != 0) {
			transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => {
				setFinish();
			});
		} else {
			setFinish();
		}
	}


	public override void doSaveFinish()
	{
		canDown = false;
		transform.localEulerAngles = Vector3.zero;
		setSaveFinish(true);
	}
}
