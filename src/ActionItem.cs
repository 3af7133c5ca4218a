/*
 * Base for one step in a chain of puzzle actions: each item counts satisfied prerequisites in
 * fixedNum and may turn on once that count reaches needCondition. Awake runs init, then
 * checkEnabled, which parses id into idPath and switches the item on or off. setFinish records the
 * step when saveIndex is set, stops the item and calls fixedCondition on every item in nextItems;
 * setNoFinish reverses this through missCondition. setSaveFinish walks the same chain without
 * recording, so restored auto items jump to their end state through doSaveFinish.
 */
using UnityEngine;
using System.Collections;

public class ActionItem : MonoBehaviour {

	public string id = "0";
	/// <summary>
	/// Filled by checkEnabled from id split on '_', e.g. "2_13" gives {2, 13}; any non-numeric part
	/// makes int.Parse throw.
	/// </summary>
	[HideInInspector]public int[] idPath;//index

	public int saveIndex = -1;

	public bool hasFinish;

	public GameObject tip;
	public CameraMoveByClick cameraPos;

	/// <summary>
	/// Prerequisite completions needed before canOn is set, counted in fixedNum; zero makes the
	/// item available at once, and stop sets fixedNum to -1.
	/// </summary>
	public int needCondition;
	public int fixedNum;

	public ActionItem conditionItem;
	public ActionItem[] nextItems;//array

	public string audioEffectName;

	public bool canOn;
	public bool turnOnNow;

	public string tipInfo;//判断提示信息


	public virtual void readyGo(){

	}
	public virtual void onReset(){

	}

	public virtual void doSaveFinish(){

		if (saveIndex != -1) {
			Debug.LogWarning ("Need override doSaveFinish:" + transform.name);
		}

	}

	public bool isAuto;
	public Transform tipCamera;

	public bool gameType = false;

	void Awake(){

		init ();
		checkEnabled ();
	}

	public virtual void init(){

	}

	public void setSaveIndex(int _index){
		saveIndex = _index;

		if (id == "0") {
			Debug.LogWarning ("idPath maybe wrong:" + transform.name + "id:" + id);
		}
	}

	public void checkEnabled(){

		string[] arr = id.Split ('_');
		idPath = new int[arr.Length];

		for (int i = 0; i < arr.Length; i++) {
			idPath [i] = int.Parse (arr [i]);
		}

		if (conditionItem != null && nextItems.Length == 0) {

			Debug.LogWarning ("nextItems maybe have some items:" + transform.name);
		}

		if (needCondition == 0) {
			canOn = true;
		}


		if (canOn && turnOnNow) {
			turnOn ();
		} else {
			turnOff ();
		}

		hideTip ();
	}

	public virtual void hideTip(){

		if (tip != null) {
			tip.SetActive (false);
		}
	}

	public void playWinsnd(){

		SoundManager.instance.playGameWinSnd ();
	}

	public void playSnd(){

		SoundManager.instance.PlayAudioEffect (audioEffectName);
	}

	public void playSnd(bool playNow = true){

		SoundManager.instance.PlayAudioEffect (audioEffectName,playNow);
	}

	public void playSnd(string type){

		SoundManager.instance.PlayAudioEffect (type);
	}

	public bool canuse(){

		return MouseManager.instance.canuse ();
	}

	public void setFinish()
	{

		setFinish (true, true);
	}

	public void setSaveFinish(bool needStop = true){

		// needSave false means nothing is recorded and each next item takes fixedCondition's
		// restore branch.
		setFinish (needStop, false);

		for (int i = 0; i < nextItems.Length; i++) {
			if (nextItems [i].isAuto && nextItems [i].canOn) {
				nextItems [i].doSaveFinish ();
			}
		}
	}

	public void setFinish(bool needStop,bool needSave = true){

		// A second finish is ignored so next items are not counted twice.
		if (hasFinish) {
			Debug.LogWarning ("ResetFinish:" + transform.name);
			return;
		}

		hasFinish = true;

		if (saveIndex != -1 && needSave) {

			GameManager.instance.saveOneStep (this,1);
		}

		if (needStop) {
			stop ();
		}
		for (int i = 0; i < nextItems.Length; i++) {
			nextItems [i].fixedCondition (needSave);
		}
	}

	public void setNoFinish(){

		// Only a finished item is reverted; it records state 0 and takes one completion back from
		// each next item.
		if (hasFinish) {

			hasFinish = false;


			GameManager.instance.saveOneStep (this,0);

			for (int i = 0; i < nextItems.Length; i++) {
				nextItems [i].missCondition (1);
			}
		}
	}

	public virtual void turnOn(){

		if (canOn) {
			if (!isAuto) {
				if (GetComponent<Collider> () != null) {
					GetComponent<Collider> ().enabled = true;	
				}
			}
			enabled = true;
		}
	}

	public virtual void turnOff(){

		if (!isAuto) {
			if (GetComponent<Collider> () != null) {
				GetComponent<Collider> ().enabled = false;	
			}
		}
		enabled = false;
	}

	public void stop(){

		hasFinish = true;
		turnOff ();
		canOn = false;
		fixedNum = -1;
	}

	public virtual void fixedCondition(bool needsave = true){

		// Example: needCondition 2 and fixedNum 0, the first call gives 1 and nothing happens, the
		// second gives 2 and sets canOn.
		fixedNum++;

		if (fixedNum >= needCondition) {

			canOn = true;

			if (needsave) {

				// With cameraPos set, the item turns on at once if it belongs to the current
				// camera target, otherwise the camera is sent to cameraPos first.
				if (cameraPos != null) {

					if (GameManager.instance.checkItemForCurGoto(this)) {
						
						turnOn ();//相机是当前相机
					} else {

						GameManager.instance.addClickGoto (cameraPos,true,1.25f);

						if (cameraPos.actionItems.IndexOf (this) < 0) {
							// 1.251 s waits just past the 1.25 s given to addClickGoto before
							// turning on.
							StartCoroutine (WaitAndRun (1.251f));
						}
					}
				} else {
					if (turnOnNow || GameManager.instance.checkItemForCurGoto(this)) {

						if (tipCamera != null) {
							GameManager.instance.updateCameraPos (tipCamera,1);
							StartCoroutine (WaitAndRun (1.1f));
						} else {
							turnOn ();
						}
					}
				}

			} else {

				// Restore path: auto items go straight to their end state; other items turn on
				// unless gameType is set.
				if (isAuto) {
					
					doSaveFinish ();

				} else if (!gameType) {
					Debug.Log ("Why come here:::" + transform.name);
					turnOn ();
				}
			}
		}
	}

	public void missCondition(int num = 1){

		// canOn stays false until fixedCondition reaches needCondition again.
		fixedNum -= num;

		if (canOn) {
			turnOff();
			canOn = false;
		}

	}
		
	public virtual bool canShowTip(){

		if(canOn&&enabled&&!hasFinish&&GameInfo.checkGameInfo(tipInfo,false)){
			// With a conditionItem, the tip shows only until that item has finished.
			if (conditionItem == null) {
				return true;
			} else {
				
				//extra condition
				return !conditionItem.hasFinish;
			}
		}
		return false;
	}

	IEnumerator WaitAndRun(float waitTime){
		yield return new WaitForSeconds (waitTime);
		turnOn ();
	}

	public virtual void showTip(){

		if (tip != null) {
			tip.SetActive (true);
			GameManager.instance.setTipObj (tip);

		} else {
			GameManager.instance.tipForClick(transform.position,false);
		}
	}

	public void showTipCamera(){

		if (tipCamera != null) {

			GameManager.instance.updateCameraPos (tipCamera,1);

		}
	}
}
