/*
 * A click blocks input, plays its sound, disables its box collider and tilts xiaba to 40 degrees
 * on x, then re-enables clicks and finishes; restoring sets that angle directly.
 */
using UnityEngine;
using DG.Tweening;

public class LionHeadItem : ActionItem {

	public Transform xiaba;

	void OnMouseDown(){

		endShow ();
	}

	void endShow(){

		GameManager.instance.setCanNotClick ();
		playSnd ();
		GetComponent<BoxCollider> ().enabled = false;
		xiaba.DOLocalRotate(new Vector3(40,0,0),1).OnComplete(showOver);
	}

	void showOver(){

		GameManager.instance.setCanClick ();
		setFinish ();
	}


	public override void doSaveFinish(){

		xiaba.localEulerAngles  = new Vector3 (40, 0, 0);
		setSaveFinish (true);
	}

}
