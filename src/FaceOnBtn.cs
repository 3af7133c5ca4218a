/*
 * A click, while enabled, disables its own collider and blocks clicks. It pushes the button in by
 * 0.05 and back out in two yoyo loops lasting 1s, then turns face to X -89 over 1s and finishes.
 */
using UnityEngine;
using DG.Tweening;

public class FaceOnBtn : ActionItem
{
	public Transform face;
	public bool canPass;

	void OnMouseDown()
	{
		if (enabled)
		{
			playSnd();
			GetComponent<BoxCollider>().enabled = false;
			transform.DOLocalMoveZ(-0.05f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(moveOver);
			GameManager.instance.setCanNotClick();
		}
	}

	void moveOver()
	{
		face.DOLocalRotate(new Vector3(-89, 0, 0), 1f).OnComplete(moveAnOver);
	}

	void moveAnOver()
	{
		GameManager.instance.setCanClick();
		setFinish();
	}

	public override void doSaveFinish()
	{
		GetComponent<BoxCollider>().enabled = false;
		face.localEulerAngles = new Vector3(-89, 0, 0);
		setSaveFinish(true);
	}
}
