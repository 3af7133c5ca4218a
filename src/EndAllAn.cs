/*
 * Plays the closing sequence when turnOn is allowed: it turns off seven colliders and blocks
 * clicks, turns face to zero over 2.5s, then swings gaizi to Y 100 over 2s with sound, and only
 * then restores clicks and finishes. doSaveFinish sets the same end state directly, with no tweens
 * or sound.
 */
using UnityEngine;
using DG.Tweening;

public class EndAllAn : ActionItem
{

	public Transform face;
	public Transform gaizi;
	public BoxCollider seeHead;
	public BoxCollider downGame;
	public BoxCollider seeLion0;
	public BoxCollider seeLion1;
	public BoxCollider seeLion2;
	public BoxCollider seeLion3;
	public BoxCollider upGame;


	public override void turnOn()
	{
		if (canOn)
		{
			seeHead.enabled = false;
			downGame.enabled = false;
			seeLion0.enabled = false;
			seeLion1.enabled = false;
			seeLion2.enabled = false;
			seeLion3.enabled = false;
			upGame.enabled = false;
			GameManager.instance.setCanNotClick();
			face.DOLocalRotate(Vector3.zero, 2.5f).OnComplete(step2);
		}
	}

	void step2()
	{
		gaizi.DOLocalRotate(new Vector3(0, 100, 0), 2).OnComplete(step3);
		playSnd();
	}

	void step3()
	{
		GameManager.instance.setCanClick();
		setFinish();

	}

	public override void doSaveFinish()
	{

		seeHead.enabled = false;
		downGame.enabled = false;
		seeLion0.enabled = false;
		seeLion1.enabled = false;
		seeLion2.enabled = false;
		seeLion3.enabled = false;
		upGame.enabled = false;
		face.localEulerAngles = Vector3.zero;
		gaizi.localEulerAngles = new Vector3(0, 100, 0);
		setSaveFinish(true);
	}
}
