/*
 * Turns the main camera to a target orientation, then closes every linked item, plays a sound and
 * slides a door along local Z before input returns. Restoring from save places the door, stops and
 * clears both audio sources and closes the linked items at once.
 */
using DG.Tweening;
using UnityEngine;

public class EndUpAndDownAn : ActionItem
{
	public Transform door;
	public Transform tarPos;
	public CiItem[] allConnItem;
	public AudioSource snd1, snd2;//音乐

	public override void turnOn()
	{
		if (canOn)
		{
			rotCamera();
		}
	}

	/// <summary>
	/// 旋转摄像头
	/// </summary>
	void rotCamera()
	{
		GameManager.instance.setCanNotClick();

		Camera.main.transform.DORotate(tarPos.rotation.eulerAngles, 1f).OnComplete(rotOver);

	}

	/// <summary>
	/// 开关开门音乐
	/// </summary>
	void rotOver()
	{
		for (int i = 0; i < allConnItem.Length; i++)
		{
			allConnItem[i].close();
		}
		playSnd();
		door.DOLocalMoveZ(1.3f, 2.5f).OnComplete(endAllAn);



	}
	/// <summary>
	/// 结束动画
	/// </summary>
	void endAllAn()
	{
		snd1.Stop();
		snd2.Stop();
		GameManager.instance.setCanClick();
		setFinish();
	}

	public override void doSaveFinish()
	{
		// Only Z is set; X and Y keep their current values.
		door.localPosition = new Vector3(door.localPosition.x, door.localPosition.y, 1.3f);
		snd1.Stop();
		snd2.Stop();
		snd1.clip = null;
		snd2.clip = null;
		for (int i = 0; i < allConnItem.Length; i++)
		{
			allConnItem[i].closeNow();
		}
		setSaveFinish();
	}
}
