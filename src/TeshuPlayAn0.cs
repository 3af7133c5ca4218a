/*
 * Scripted sequence run when turned on. Clicks are blocked and Top slides to z -0.005 in one
 * second. Four pieces then slide diagonally apart for two seconds, and toYUp moves to z 1.044 over
 * two more. Clicks are restored as the item finishes, with each stage started from the previous
 * tween's OnComplete.
 */
using UnityEngine;
using DG.Tweening;

public class TeshuPlayAn0 : ActionItem
{
	public Transform Top;
	public Transform toUp;
	public Transform toRight;
	public Transform toDown;
	public Transform toLeft;
    public Transform toYUp;
    public override void turnOn()
    {
		if(canOn)
		{
			base.turnOn();
			startRun();
		}
    }

	public void startRun()
	{
		GameManager.instance.setCanNotClick();
		Top.DOLocalMoveZ(-0.005f, 1).OnComplete(movePieces);
	}

	void movePieces()
	{
        playSnd();
		toUp.DOLocalMove(toUp.localPosition + new Vector3(0.25f, -0.25f,0), 2);
		toDown.DOLocalMove(toDown.localPosition + new Vector3(-0.25f, 0.25f, 0), 2);
		toLeft.DOLocalMove(toLeft.localPosition + new Vector3(-0.25f, -0.25f, 0), 2);
		// All four tweens last two seconds, so waiting on toRight alone is enough to start the
		// next stage.
		toRight.DOLocalMove(toRight.localPosition + new Vector3(0.25f, 0.25f, 0), 2).OnComplete(moveBaohe);
	}

	void moveBaohe()
	{
		toYUp.DOLocalMoveZ(1.044f, 2).OnComplete(anOver);
	}

	void anOver()
	{
		GameManager.instance.setCanClick();
        setFinish();
	}
    /// <summary>
    /// Sets the same end state instantly. The piece offsets are added to current positions, so this
    /// expects the pieces to still be where the scene placed them.
    /// </summary>
    public override void doSaveFinish()
    {
        print("TeshuPlayAn0 xxxxxxxxxxxxxxxxxxxxx doSaveFinish");
        Vector3 t = Top.localPosition;
        t.z = -0.005f;
        Top.localPosition = t;
        toUp.localPosition = toUp.localPosition + new Vector3(0.25f, -0.25f, 0);
        toDown.localPosition = toDown.localPosition + new Vector3(-0.25f, 0.25f, 0);
        toLeft.localPosition = toLeft.localPosition + new Vector3(-0.25f, -0.25f, 0);
        toRight.localPosition = toRight.localPosition + new Vector3(0.25f, 0.25f, 0);
        t = toYUp.localPosition;
        t.z = 1.044f;
        toYUp.localPosition = t;
        setSaveFinish();
    }
}
