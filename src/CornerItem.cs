/*
 * A click slides the item to X tar while conn slides the opposite way, and the item reports its ID
 * only when its own 1s move ends. canDown blocks further clicks until back returns both to 0; pass
 * slides without reporting.
 */
using UnityEngine;
using DG.Tweening;

public class CornerItem : MonoBehaviour
{
	public CallBack callBack;

	public int ID;
	public Transform conn;
	public float tar;

	bool canDown = true;

	void Start()
	{
		
	}


	void OnMouseDown()
	{
		if (canDown && enabled)
		{
			SoundManager.instance.PlayAudioEffect("stoneMoveVeryFast");
			canDown = false;
			transform.DOLocalMoveX(tar, 1f).OnComplete(moveOver);
			conn.DOLocalMoveX(-tar, 1f);
		}
	}

	void moveOver()
	{
		callBack(ID);
	}

	public void back()
	{
		transform.DOLocalMoveX(0, 1f).OnComplete(backOver);
		conn.DOLocalMoveX(0, 1f);
	}

	void backOver()
	{
		canDown = true;
	}

	public void pass()
	{
		if (canDown)
		{
			canDown = false;
			transform.DOLocalMoveX(tar, 1f);
			conn.DOLocalMoveX(-tar, 1f);
		}
	}

	#region callBack

	public delegate void CallBack(int _id);

	#endregion
}
