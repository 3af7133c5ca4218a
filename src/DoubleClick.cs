using UnityEngine;
using System;

/// <summary>
/// Timestamps clicks; presses less than 500 ms apart count as a double click, which switches this
/// off, moves the camera to cameraPos, turns curAction on and records id as game info.
/// </summary>
public class DoubleClick : MonoBehaviour {

	public Transform cameraPos;

	public ActionItem curAction;

	public string id = string.Empty;

	DateTime lastClick;
	DateTime thisClick;
	private TimeSpan timeSpan;
	void Start(){

		timeSpan = new TimeSpan (0, 0, 0, 0, 500);
		lastClick = DateTime.Now;
	}
	void OnMouseDown(){

		if (enabled) {

			thisClick = DateTime.Now;

			if (thisClick - lastClick < timeSpan) {

				enabled = false;
				gameObject.GetComponent<BoxCollider> ().enabled = false;
				GameManager.instance.updateCameraPos (cameraPos);
				curAction.turnOn ();
				GameInfo.addGameInfo (id);
			}
				
			// Each click becomes the reference for the next.
			lastClick = thisClick;
		}
	}

	public void reset(){

		enabled = true;
		gameObject.GetComponent<BoxCollider> ().enabled = true;
	}
}
