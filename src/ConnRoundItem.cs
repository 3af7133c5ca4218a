/*
 * run turns the object by an offset times dir and scale, e.g. (0,0,10) with dir -1 and scale 2
 * turns -20; pass tweens local z to an absolute angle.
 */
using UnityEngine;
using DG.Tweening;

public class ConnRoundItem : MonoBehaviour {

	public float curValue;

	public int dir = 1;

	public float scale = 1;

	public void run(Vector3 off){

		transform.Rotate(off * (float)dir * scale);
	}

	public void pass(float off){

		transform.DOLocalRotate (new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,off),0.5f);
	}
}
