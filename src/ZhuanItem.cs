/*
 * A turner dragged around rotTrans in screen space: a click that hits it records the start angle
 * and calls setBack with its ID, and while the button is held each mouse move adds the angle
 * change to rotTrans's z rotation. Release snaps to 0 or 180 degrees and, after a 0.2 s tween,
 * checkIndex tells overBack whether the resting half turn changed.
 */
using UnityEngine;
using DG.Tweening;

public class ZhuanItem : MonoBehaviour {

	public int ID;

	public delegate void setCallBack(int _id);
	public delegate void overCallBack(bool check);

	bool isDrag;

	/// <summary>
	/// Two resting states, 0 and 180 degrees; dir negates every angle change before it is added.
	/// </summary>
	const int snap = 180;
	const int dir = -1;
	Vector3 screenCenterPos;
	public Transform rotTrans;

	float startx, starty, deg;
	float curValue, off;
	int index;
	int newIndex;
	int backIndex;

	public bool canRot = true;

	public setCallBack setBack;
	public overCallBack overBack;
	void OnMouseDown()
	{
		print ("xxxxxxx");
		if (!isDrag && canRot) 
		{
			RaycastHit hitInfo;   
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   
			if(Physics.Raycast(ray,out hitInfo,40)){ 
				print ( hitInfo.collider.transform.name);
				if (hitInfo.collider.gameObject == this.gameObject){

					screenCenterPos = Camera.main.WorldToScreenPoint (rotTrans.position);

					isDrag = true;
					curValue = rotTrans.localEulerAngles.z;
					startx = Input.mousePosition.x;
					starty = Input.mousePosition.y;
					deg = Mathf.Atan2 (starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
					setBack (ID);

				}
			}
		}
		
	}

	void Update()
	{
		if (isDrag) 
		{
			// mouse up
			if (Input.GetMouseButtonUp (0)) {
				isDrag = false;

				newIndex = Mathf.RoundToInt (rotTrans.localEulerAngles.z / snap);

				// Rounding z / 180 gives 0, 1 or 2, and 2 is the same rest as 0, e.g. z 300 gives
				// 1.67, rounds to 2, then 0.
				if (newIndex == 2) {
					newIndex = 0;
				}

				rotTrans.DOLocalRotate (new Vector3 (0, 0, newIndex * snap), 0.2f).OnComplete (checkIndex);
				return;
			}
			if (startx != Input.mousePosition.x || starty != Input.mousePosition.y) {
				float curDeg = Mathf.Atan2 (Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
				off = (curDeg - deg) * dir;
				// fix inertia
				if (curDeg * deg < 0) {
					if (off > 200) {
						off -= 360;
					} else if (off < -200f) {
						off += 360;
					}
				}
				curValue += off;
				rotTrans.localRotation = Quaternion.Euler (0f, 0f, curValue);
				startx = Input.mousePosition.x;
				starty = Input.mousePosition.y;
				deg = curDeg;

				// Ticks use this object's own z angle in 30-degree steps, e.g. 95 degrees gives
				// step 3; a sound plays on each step change.
				int tickIndex = Mathf.RoundToInt (transform.localEulerAngles.z / 30);

				if (backIndex != tickIndex) {
					backIndex = tickIndex;
					SoundManager.instance.PlayAudioEffect ("trick0", true);
				}
			}
		}
	}

	void checkIndex(){

		print (index + ":::" + newIndex);

		// index keeps the last resting state, e.g. 0 then newIndex 1 reports true and stores 1;
		// landing on the same state reports false.
		if (index != newIndex) {

			index = newIndex;
			overBack (true);
		} else {
			overBack (false);
		}
	}
}
