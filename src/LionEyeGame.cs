/*
 * Coordinates two EyeItem puzzles: init routes both eyes' release callbacks to moveOver. moveOver
 * finishes only when both report isFitX, turning off both eyes and the seeEye collider and going
 * back a view, and a miss clears onBtn.canPass. turnOn re-enables the eyes only while unfinished,
 * and showTip and doSaveFinish force both eyes to their end angle.
 */
using UnityEngine;
using DG.Tweening;

public class LionEyeGame : ActionItem
{
	public EyeItem leftEye;
	public EyeItem rightEye;
	public LionOnBtn onBtn;
	public BoxCollider seeEye;

	public override void showTip()
	{
		GameManager.instance.setCanNotClick();
		onBtn.canPass = true;
		leftEye.enabled = false;
		rightEye.enabled = false;
		leftEye.pass();
		rightEye.pass();
		playSnd();
		// The 1s delay lets the 0.9s pass rotations end before endGame.
		DelayCall.instance.Call(endGame, 1f);
	}

	public override void doSaveFinish()
	{
		leftEye.passNow();
		rightEye.passNow();
		onBtn.canPass = true;
		leftEye.enabled = false;
		rightEye.enabled = false;
		setSaveFinish(true);
	}

	void endGame()
	{
		playWinsnd();
		GameManager.instance.setCanClick();
		setFinish();
		GameManager.instance.onBackClick();

	}

	public override void init()
	{
		leftEye.callBack = moveOver;
		rightEye.callBack = moveOver;
	}

	public override void turnOn()
	{
		if (!hasFinish)
		{
			base.turnOn();
			leftEye.enabled = true;
			rightEye.enabled = true;
		}
	}

	public override void turnOff()
	{
		base.turnOff();
		leftEye.enabled = false;
		rightEye.enabled = false;
	}

	void moveOver()
	{
		if (leftEye.isFitX && rightEye.isFitX)
		{
			playWinsnd();
			onBtn.canPass = true;
			leftEye.enabled = false;
			rightEye.enabled = false;
			seeEye.enabled = false;
			setFinish();
			GameManager.instance.onBackClick();
		}
		else
		{
			onBtn.canPass = false;
		}
	}
}
