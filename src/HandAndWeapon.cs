/*
 * Swings the object in a loop. Step0 raises it to -45 degrees on X over 1.5 seconds, and Step1
 * strikes down to 15 degrees in 0.2 seconds and calls Step0 again. The loop ends once needStop is
 * set.
 */
using UnityEngine;
using DG.Tweening;

public class HandAndWeapon : MonoBehaviour
{
	public bool needStop;
	public bool needDelay;
	void Start()
	{
		if (needDelay)
		{
			transform.DOLocalRotate(new Vector3(-45f, 180, 0), 1.5f).SetDelay(2f).OnComplete(Step1);

		}
		else
		{
			Step0();
		}
	}
	public void pass()
	{
		// Kills a running swing and snaps to the raised pose.
		transform.DOKill();
		transform.localEulerAngles = new Vector3(-45f, 180, 0);
		needStop = true;
		this.enabled = false;
	}

	void Step0()
	{
		transform.DOLocalRotate(new Vector3(-45f, 180, 0), 1.5f).SetDelay(0.5f).OnComplete(Step1);
	}

	void Step1()
	{
		if (!needStop)
		{
			transform.DOLocalRotate(new Vector3(15f, 180, 0), 0.2f).SetDelay(0.5f).OnComplete(Step0);
		}
		else
		{
			enabled = false;

		}
	}
}
