/*
 * Turning this item on shows boss4 and swings menItem open. It then slides goOutItem to z -7 over
 * six seconds, and only after that finishes the step and restores clicks. A finished save instead
 * removes goOutItem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MatchGameAn : ActionItem
{

	public Transform menItem;
	public Transform goOutItem;

	public GameObject boss4;

	public override void turnOn()
	{
		if (canOn) {
			boss4.SetActive(true);
			GameManager.instance.setCanNotClick();
			menItem.DOLocalRotate(new Vector3(-90, 0, 0), 1f).OnComplete(step2);
		}
	}
	void step2()
	{
		playSnd();
		goOutItem.DOLocalMoveZ(-7, 6f).OnComplete(step3);
	}
	void step3()
	{
		setFinish();
		GameManager.instance.setCanClick();
	}

	public override void doSaveFinish()
	{
		Destroy(goOutItem.gameObject);
		boss4.SetActive(true);
		setSaveFinish(true);
	}
}
