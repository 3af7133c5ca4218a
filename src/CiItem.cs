/*
 * Animates a mechanism that opens and closes: open lifts rot to a slightly random height and spins
 * it endlessly while six side parts slide out by dis, and close eases all of them back to the rest
 * positions cached in Start. The endless spin stops only on a DOKill of rot, which comes from open
 * itself, from CloseOver after the closing move, or from closeNow.
 */
using UnityEngine;
using DG.Tweening;

public class CiItem : MonoBehaviour
{

	public Transform rot;
	public Transform toLeft1;
	public Transform toLeft2;
	public Transform toRight1;
	public Transform toRight2;
	public Transform toUp;
	public Transform toDown;

	float toLeft1Pos;
	float toLeft2Pos;
	float toRight1Pos;
	float toRight2Pos;
	float toUpPos;
	float toDownPos;

	float dis = 0.04f;
	float rotUpPos = -0.658f;
	float rotDownPos = -0.92f;
	Vector3 tar = new Vector3(0, 0, 360);

	void Start()
	{
		toLeft1Pos = toLeft1.localPosition.y;
		toLeft2Pos = toLeft2.localPosition.y;
		toRight1Pos = toRight1.localPosition.y;
		toRight2Pos = toRight2.localPosition.y;
		toUpPos = toUp.localPosition.x;
		toDownPos = toDown.localPosition.x;
	}


	public void init()
	{
	}

	public void open()
	{
		rot.DOKill();
		// The up target is -0.658 plus up to ±0.1, so between -0.758 and -0.558; the DOKill before
		// it keeps a running close from pulling rot back down.
		rot.DOLocalMoveZ(rotUpPos + Random.Range(-0.1f, 0.1f), 2f);
		rot.DOLocalRotate(tar, 0.5f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

		toLeft1.DOLocalMoveY(toLeft1Pos + dis, 1f);
		toLeft2.DOLocalMoveY(toLeft2Pos + dis, 1f);
		toRight1.DOLocalMoveY(toRight1Pos - dis, 1f);
		toRight2.DOLocalMoveY(toRight2Pos - dis, 1f);
		toUp.DOLocalMoveX(toUpPos - dis, 1f);
		toDown.DOLocalMoveX(toDownPos + dis, 1f);
	}

	public void close()
	{
		rot.DOLocalMoveZ(rotDownPos, 3.5f + Random.Range(-0.5f, 0.5f)).OnComplete(CloseOver);

		toLeft1.DOLocalMoveY(toLeft1Pos, 3f);
		toLeft2.DOLocalMoveY(toLeft2Pos, 3f);
		toRight1.DOLocalMoveY(toRight1Pos, 3f);
		toRight2.DOLocalMoveY(toRight2Pos, 3f);
		toUp.DOLocalMoveX(toUpPos, 3f);
		toDown.DOLocalMoveX(toDownPos, 3f);
	}

	public void closeNow()
	{
		rot.DOKill();
		toLeft1.DOKill();
		toLeft2.DOKill();
		toRight1.DOKill();
		toRight2.DOKill();
		toUp.DOKill();
		toDown.DOKill();
	}

	void CloseOver()
	{
		rot.DOKill();
	}
}
