/*
 * A match-puzzle tile that turns a quarter on each click and keeps its four edge types in typeArr
 * in step with the turn. It calls setBack when the turn ends, so setBack must be assigned before
 * any click.
 */
using UnityEngine;
using DG.Tweening;

public class MatchItem : MonoBehaviour
{
	public delegate void setCallBack();
	public setCallBack setBack;

	public int[] typeArr;

	public int index;
	public bool canDown = true;
	private void OnMouseDown()
	{
		if (canDown && !GameManager.instance.allCanNotTouch) {
			index++;
			if (index == 4) {
				index = 0;
			}
			SoundManager.instance.PlayAudioEffect("trick0", true);
			transform.DOLocalRotate(new Vector3(0, -index * 90, 0), 0.5f).OnComplete(onRunOver);


			// The edge types shift one place per turn; for example, {a,b,c,d} becomes {d,a,b,c}.
			int temp = typeArr[3];
			for (int i = 3; i > 0; i--) {
				typeArr[i] = typeArr[i - 1];
			}
			typeArr[0] = temp;
		}
	}

	void onRunOver()
	{
		canDown = true;
		setBack();
	}
	public void pass(int _id)
	{
		canDown = false;
		if (index != _id) {
			index = _id;
			transform.DOLocalRotate(new Vector3(0, -index * 90, 0), 0.75f);
		}
	}
}
