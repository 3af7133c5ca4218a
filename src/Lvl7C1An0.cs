/*
 * Swings two doors open around Y with a sound, the left to -180 degrees and the right to 180, over
 * one second. The action finishes when the right tween completes. Restoring from save sets the
 * angles directly.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class Lvl7C1An0 : ActionItem
{
	public Transform toLeft, toRight;


	public override void turnOn()
	{
		if (canOn)
		{
			playSnd();
			toLeft.DOLocalRotate(new Vector3(0, -180, 0), 1, RotateMode.Fast);

			toRight.DOLocalRotate(new Vector3(0, 180, 0), 1, RotateMode.Fast).OnComplete(endAn);

		}
	}


	void endAn()
	{
		setFinish();
	}
	public override void doSaveFinish()
	{
		toLeft.localEulerAngles = new Vector3(0, -180, 0);
		toRight.localEulerAngles = new Vector3(0, 180, 0);
		setSaveFinish();
	}
}
