/*
 * Slides toLeftItem and toRightItem apart over 1s, then raises toOut to Y 1.6457 over 1s before
 * finishing. doSaveFinish reuses the same tweens with zero duration to jump to the end pose.
 */
using UnityEngine;
using DG.Tweening;

public class EndFuwenRotAn : ActionItem
{

	public Transform toLeftItem;
	public Transform toRightItem;
	public Transform toOut;


	public override void turnOn()
	{
		if (canOn)
		{
			toLeftItem.DOLocalMoveX(-0.1067f, 1f);
			toRightItem.DOLocalMoveX(0.1042f, 1f).OnComplete(step2);
		}
	}

	void step2()
	{
		toOut.DOLocalMoveY(1.6457f, 1f).OnComplete(anOver);
	}

	void anOver()
	{
		GameManager.instance.setCanClick();
		setFinish();

	}

	public override void doSaveFinish()
	{
		toLeftItem.DOLocalMoveX(-0.1067f, 0f);
		toRightItem.DOLocalMoveX(0.1042f, 0f);
		toOut.DOLocalMoveY(1.6457f, 0f);
		setSaveFinish(true);
	}
}
