/*
 * Chains two moves with clicks blocked: lion slides to local Z -9.5 over 4s, then boss to Z 4.567
 * over 5s, after which clicks return, the action finishes and lion is destroyed. doSaveFinish
 * reaches the same state at once.
 */
using UnityEngine;
using DG.Tweening;

public class EndEyeGameAn : ActionItem
{

	public Transform lion;
	public Transform boss;
	const float toZ = -9.5f;
	const float toZ2 = 4.567f;

	public override void turnOn()
	{
		if (canOn)
		{
			GameManager.instance.setCanNotClick();
			step1();
		}
	}

	void step1()
	{
		SoundManager.instance.PlayAudioEffect("moveStoneFarAway");
		lion.DOLocalMoveZ(toZ, 4f).OnComplete(step2);
	}

	void step2()
	{
		SoundManager.instance.PlayAudioEffect("moveStoneNear");
		boss.DOLocalMoveZ(toZ2, 5f).OnComplete(step4);
	}

	void step4()
	{
		GameManager.instance.setCanClick();
		setFinish();
		Destroy(lion.gameObject);
	}

	public override void doSaveFinish()
	{
		Destroy(lion.gameObject);
		Vector3 tp = boss.localPosition;
		tp.z = toZ2;
		boss.localPosition = tp;
		setSaveFinish(true);
	}
}
