/*
 * Dial turned by dragging: a click that hits it starts a drag, each mouse move adds the change in
 * angle around its world position to its local z rotation, and release snaps to the nearest
 * multiple of snap degrees. After snapping, checkIndex compares the step with tarIndex and
 * advances or withdraws conditionItem's condition, so the dial can move into and out of the right
 * position. showTip turns it straight to the target.
 */
using UnityEngine;
using DG.Tweening;

public class CircleMoveItem : ActionItem {

	public int snap;
	public int tarIndex;

	Vector3 tempInputPos;

	Vector3 startPos;
	Vector3 centerPos;

	bool isDrag;
	float deg;

	float curValue;

	public bool isSameDir = true;
	int dir;

	MeshCollider meshC;
	BoxCollider boxC;

	int index;

	bool canDown = true;

	bool checkValue;
	int per;

	bool isfit;

	public override void init(){

		meshC = transform.GetComponent<MeshCollider> ();
		boxC = transform.GetComponent<BoxCollider> ();

		// While idle only the mesh collider is on; a drag swaps to the box collider and release
		// swaps back.
		boxC.enabled = false;

		curValue = transform.localEulerAngles.z;

		centerPos = transform.position;

		dir = isSameDir ? 1 : -1;

		if (snap != 0) {
			checkValue = true;
			// Steps per full turn, by integer division; e.g. snap 30 gives per 12.
			per = 360 / snap;
		}
	}

	public override void showTip (){

		SoundManager.instance.PlayAudioEffect ("trick1");

		index = tarIndex;

		canDown = false;
		// Target angle, e.g. tarIndex 3 with snap 30 gives 90 degrees.
		curValue = index * snap;
		transform.DOLocalRotate(new Vector3(0,0,index * snap),0.4f).OnComplete(checkIndex);
	}

	void Update(){

		RaycastHit hitInfo;   

		if (canDown) {

			if (Input.GetMouseButtonDown (0)) {

				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   
				if(Physics.Raycast(ray,out hitInfo,40)){ 
					print ( hitInfo.collider.transform.name +":" +gameObject.name);
					if (hitInfo.collider.gameObject == this.gameObject){

						print ("in");

						meshC.enabled = false;
						boxC.enabled = true;

						isDrag = true;

						startPos = hitInfo.point;

						tempInputPos = Input.mousePosition;

						// Angle of the hit point around the centre in the world xz-plane, the base
						// for the next move's difference.
						deg = Mathf.Atan2 (startPos.z - centerPos.z, startPos.x  - centerPos.x) * Mathf.Rad2Deg;

					}
				}
			}
		}

		if(isDrag && tempInputPos != Input.mousePosition){

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   
			if(Physics.Raycast(ray,out hitInfo,40) ){ 

				if (hitInfo.collider.gameObject == this.gameObject){


					float newDeg =  Mathf.Atan2 (hitInfo.point.z - centerPos.z, hitInfo.point.x - centerPos.x) * Mathf.Rad2Deg;

					// dir -1 reverses the drag: deg 10 to newDeg 25 then lowers curValue by 15.
					curValue += (newDeg - deg) * dir;

					transform.localRotation = Quaternion.Euler(0f, 0f, curValue);
					deg = newDeg;

					tempInputPos = Input.mousePosition;

					// A click sound plays each time the nearest step changes, e.g. z 44 with snap
					// 30 rounds to step 1.
					int tempIndex = Mathf.RoundToInt (transform.localEulerAngles.z / snap);

					if (index != tempIndex) {
						index = tempIndex;
						playSnd ();
					}
				}
			}
		}

		if (isDrag) {

			if (Input.GetMouseButtonUp (0)) {

				meshC.enabled = true;
				boxC.enabled = false;

				isDrag = false;

				if (checkValue) {

					canDown = false;

					// Example: z 100 with snap 30 rounds to 3 and snaps to 90; z 355 rounds to 12,
					// which checkIndex folds to 0 with index % per.
					index = Mathf.RoundToInt (transform.localEulerAngles.z / snap);
					curValue = index * snap;

					transform.DOLocalRotate (new Vector3 (0, 0, curValue), 0.25f).OnComplete(checkIndex);
				}

			}
		}

	}

	void checkIndex(){

		// The target check runs only when tipInfo passes; canDown is restored either way.
		if (GameInfo.checkGameInfo (tipInfo, false)) {

			Debug.Log(index + ":"+( index % per)+":"+ tarIndex);

			if (( index % per) == tarIndex) {

				// isfit makes each move into or out of the target count once.
				if (!isfit) {
					conditionItem.fixedCondition (true);
					isfit = true;
					hasFinish = true;
					Debug.LogWarning ("SomeThing lose!!!!!");
				}
			} else {
				
				if (isfit) {
					isfit = false;
					conditionItem.missCondition (1);
					hasFinish = false;
					Debug.LogWarning ("SomeThing lose!!!!!");
				}
			}


		}

		canDown = true;
	}
}
