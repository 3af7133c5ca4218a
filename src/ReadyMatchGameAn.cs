/*
 * Turning this item on lowers it, then swings its four corner items outward together. When the
 * last one ends, it restores clicks, disables maskBox and finishes the step. doSaveFinish applies
 * the same end pose at once, using a zero-length tween for the drop.
 */
using UnityEngine;
using DG.Tweening;

public class ReadyMatchGameAn : ActionItem
{
	public Transform toUpLeftItem;
	public Transform toUpRightItem;
	public Transform toDownLeftItem;
	public Transform toDownRightItem;

	public BoxCollider maskBox;

	public override void turnOn()
	{
		if (canOn) {
			GameManager.instance.setCanNotClick();
			// Clicks stay locked from here until endAn runs after both tween stages.
			transform.DOLocalMoveY(-0.006f, 1f).OnComplete(step2);
		}
	}
	void step2()
	{
		playSnd();
		toUpLeftItem.DOLocalRotate(new Vector3(0, -45, 180), 1f);
		toUpRightItem.DOLocalRotate(new Vector3(0, -135, 180), 1f);
		toDownLeftItem.DOLocalRotate(new Vector3(0, 45, 180), 1f);
		toDownRightItem.DOLocalRotate(new Vector3(0, 135, 180), 1f).OnComplete(endAn);
	}

	void endAn()
	{
		GameManager.instance.setCanClick();
		maskBox.enabled = false;
		setFinish();
	}

	public override void doSaveFinish()
	{
		transform.DOLocalMoveY(-0.006f, 0);
		toUpLeftItem.localEulerAngles = new Vector3(0, -45, 180);
		toUpRightItem.localEulerAngles = new Vector3(0, -135, 180);
		toDownLeftItem.localEulerAngles = new Vector3(0, 45, 180);
		toDownRightItem.localEulerAngles = new Vector3(0, 135, 180);
		maskBox.enabled = false;
		setSaveFinish(true);
	}
}
