/*
 * Tweens local position to endValue over time and reports through playOver; doEnd snaps there at
 * once.
 */
using UnityEngine;
using DG.Tweening;

public class BaseMoveAnItem : BaseAnItem {

	public Vector3 endValue;

	public override void doPlay (){

		transform.DOLocalMove(endValue, time).OnComplete(playOver);
	}

	public override void doEnd(){

		transform.localPosition = endValue;
	}
}
