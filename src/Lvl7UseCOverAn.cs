/*
 * Keeps a collider disabled until activation. Activation then enables it, hides a game object and
 * finishes at once. Restoring from save applies the same two changes.
 */
using UnityEngine;

public class Lvl7UseCOverAn : ActionItem
{
	public GameObject seeUseC12;
	public BoxCollider seeBossUp;
	public override void init()
	{
		seeBossUp.enabled = false;
	}
	public override void turnOn()
	{
		if (canOn)
		{
			seeBossUp.enabled = true;
			seeUseC12.SetActive(false);
			setFinish();
		}
	}

	public override void doSaveFinish()
	{
		seeBossUp.enabled = true;
		seeUseC12.SetActive(false);
		setSaveFinish();
	}
}
