/*
 * Plays a chained opening sequence when the item is turned on. The two side items rotate together,
 * and the right one's completion opens the door with a sound. The door's completion then slides
 * toOut along z, and only after that are clicks restored and the step finished.
 */
using UnityEngine;
using DG.Tweening;

public class EndQiziAn : ActionItem
{
	public Transform door;


	public Transform leftItem;
	public Transform rightItem;
	public Transform toOut;


	public GameObject boss3;


	public BoxCollider seebox;
	public override void turnOn()
	{
		if (canOn) {
			seebox.enabled = false;
			GameManager.instance.setCanNotClick();
			boss3.SetActive(true);
			leftItem.DOLocalRotate(new Vector3(-89.5f, -90, 90), 1f);
			rightItem.DOLocalRotate(new Vector3(89.5f, -90, -90), 1f).OnComplete(step2);
		}
	}

	void step2()
	{
		SoundManager.instance.PlayAudioEffect("openDoorShort");
		door.DOLocalRotate(new Vector3(-90, 0, 0), 1.5f).OnComplete(step3);
	}

	void step3()
	{
		playSnd();
		toOut.DOLocalMoveZ(-7, 6f).OnComplete(step4);
	}
	void step4()
	{
		GameManager.instance.setCanClick();
		setFinish();
	}

	public override void doSaveFinish()
	{
		seebox.enabled = false;
		boss3.SetActive(true);
		// A finished save skips the animation, so toOut is removed instead of moved away.
		Destroy(toOut.gameObject);
		setSaveFinish(true);
	}

}
