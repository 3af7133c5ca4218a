/*
 * Spins its own transform 900 degrees about Z, two and a half turns, over 2.5s with clicks
 * blocked, then finishes; doSaveFinish only marks it finished.
 */
using UnityEngine;
using DG.Tweening;

public class EndUseKey2An : ActionItem
{


	public override void turnOn()
	{
		if (canOn)
		{
			playSnd();
			GameManager.instance.setCanNotClick();
			transform.DOLocalRotate(new Vector3(0, 0, 900), 2.5f, RotateMode.FastBeyond360).OnComplete(step2);
		}
	}

	void step2()
	{
		GameManager.instance.setCanClick();

		setFinish();
	}

	public override void doSaveFinish()
	{
		setSaveFinish(true);
	}
}
