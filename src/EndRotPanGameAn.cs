/*
 * Opens two panels with a timed rotation when activated, then enables a collider for the next
 * view. Clicks stay blocked for the 2.3-second swing. A restore from save jumps straight to the
 * same end angles and collider state.
 */
using DG.Tweening;
using UnityEngine;

public class EndRotPanGameAn : ActionItem
{
	public Transform toLeft, toRight;
	public BoxCollider seeBox;
	public override void init()
	{
		seeBox.enabled = false;
	}

	public override void turnOn()
	{
		if (canOn)
		{
			GameManager.instance.onBackClick();
			GameManager.instance.setCanNotClick();
			step1();
		}
	}

	void step1()
	{
		SoundManager.instance.PlayAudioEffect("openBoxLong", true);
		toLeft.DOLocalRotate(new Vector3(0, 180f, -135), 2.3f);
		// Only the right panel's tween calls step2. Both tweens last 2.3 seconds, so they finish
		// together.
		toRight.DOLocalRotate(new Vector3(0, 0, -135), 2.3f).OnComplete(step2);

	}
	void step2()
	{
		seeBox.enabled = true;
		GameManager.instance.setCanClick();
		setFinish();
	}

	public override void doSaveFinish()
	{
		toLeft.localEulerAngles = new Vector3(0, 180, -135);
		toRight.localEulerAngles = new Vector3(0, 0, -135);
		seeBox.enabled = true;
		setSaveFinish();
	}

}
