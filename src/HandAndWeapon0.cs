/*
 * Loops a raise-and-strike swing. Step0 raises the object to -45 degrees on X, and Step1 plays
 * snd, strikes down to 15 degrees and calls Step0 again. pass kills the tweens, holds the raised
 * pose and stops the loop.
 */
using UnityEngine;
using DG.Tweening;

public class HandAndWeapon0 : MonoBehaviour
{
	public bool needStop;
	public bool needDelay;
	public AudioSource snd;
	void Start()
	{
		if (needDelay)
		{
			transform.DOLocalRotate(new Vector3(-45f, 0, 0), 1.5f).SetDelay(2f).OnComplete(Step1);

		}
		else
		{
			Step0();
		}
	}
	public void pass()
	{
		transform.DOKill();
		transform.localEulerAngles = new Vector3(-45f, 0, 0);
		needStop = true;
		this.enabled = false;
	}

	void Step0()
	{
		transform.DOLocalRotate(new Vector3(-45, 0f, 0), 1.5f).SetDelay(0.5f).OnComplete(Step1);
	}

	void Step1()
	{
		if (!needStop)
		{
			snd.Play();
			transform.DOLocalRotate(new Vector3(15f, 0f, 0), 0.2f).SetDelay(0.5f).OnComplete(Step0);
		}
		else
		{
			enabled = false;

		}
	}


}
