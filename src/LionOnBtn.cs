/*
 * A button moved by a click. When canPass is set, it slides to endPos with clicks locked and
 * finishes the step. Otherwise it slides there and back, then accepts clicks again.
 */
using UnityEngine;
using DG.Tweening;

public class LionOnBtn : ActionItem
{
	public bool canPass;
	Vector3 endPos = new Vector3(-0.01488495f, -0.864f, 0.098f);
	bool canDown = true;
	private void OnMouseDown()
	{

		if (canDown) {
			canDown = false;
			if (canPass) {
				GameManager.instance.setCanNotClick();
				playSnd();
				transform.DOLocalMove(endPos, 0.8f).OnComplete(() => {
					setFinish();
				});
			} else {
				transform.DOLocalMove(endPos, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(moveOver);
			}

		}
	}


	public override void doSaveFinish()
	{
		setSaveFinish(true);
	}

	void moveOver()
	{
		canDown = true;
	}
}
