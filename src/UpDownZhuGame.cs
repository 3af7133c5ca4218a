/*
 * A toggle puzzle on nineteen pillars: clicking a pillar toggles it and every pillar listed for it
 * in allConn between local Z upPos and downPos. The game is won once none is up. Clicks are locked
 * during each 1s move and reopened by moveOver 1.1s later. init must run first, since it builds
 * allConn and wires the clicks.
 */
using UnityEngine;
using DG.Tweening;

public class UpDownZhuGame : ActionItem
{
	public ZhuItem[] allItem;
	/// <summary>
	/// Index i lists the pillars toggled along with pillar i, so pressing 1 toggles 1, 0, 2, 3 and
	/// 4. Pillars 9 to 17 repeat the links of 0 to 8 shifted by nine, and pillar 18 toggles only
	/// itself.
	/// </summary>
	int[][] allConn;
	int[] conn0 = new int[] { 2, 4 };
	int[] conn1 = new int[] { 0, 2, 3, 4 };
	int[] conn2 = new int[] { 7 };
	int[] conn3 = new int[] { 0, 2, 4 };
	int[] conn4 = new int[] { 2 };

	int[] conn5 = new int[] { 7, 8 };
	int[] conn6 = new int[] { 5, 7, 8 };
	int[] conn7 = new int[] { 2 };
	int[] conn8 = new int[] { 7 };


	int[] conn9 = new int[] { 11, 13 };
	int[] conn10 = new int[] { 9, 11, 12, 13 };
	int[] conn11 = new int[] { 16 };
	int[] conn12 = new int[] { 9, 11, 13 };
	int[] conn13 = new int[] { 11 };

	int[] conn14 = new int[] { 16, 17 };
	int[] conn15 = new int[] { 14, 16, 17 };
	int[] conn16 = new int[] { 11 };
	int[] conn17 = new int[] { 16 };
	int[] conn18 = new int[] {  };


	bool canDown;
	int num = 19;
	float upPos = 0.0212f;
	/// <summary>
	/// Never assigned, so down means local Z 0.
	/// </summary>
	float downPos;
	bool noPass = true;

	public override void init()
	{
		allConn = new int[][] { conn0, conn1, conn2, conn3, conn4,
			conn5, conn6, conn7, conn8, conn9,
			conn10, conn11, conn12, conn13, conn14,

			conn15, conn16, conn17, conn18

		};


		for (int i = 0; i < num; i++)
		{
			allItem[i].Id = i;
			allItem[i].call = OnBoxDown;
		}
		hideBoxCollider();
	}

	public void readyNow()
	{
		for (int i = 0; i < num; i++)
		{
			Vector3 tp = allItem[i].transform.localPosition;
			tp.z = upPos;
			allItem[i].transform.localPosition = tp;
			allItem[i].isUp = true;
		}
	}

	/// <summary>
	/// Toggles every pillar, so starting from all down it raises them all with a tween; readyNow
	/// instead forces all up at once.
	/// </summary>
	public void ready()
	{
		for (int i = 0; i < num; i++)
		{
			moveItem(allItem[i]);
		}
	}

	public override void showTip()
	{
		// noPass lets the tip run only once, and the tip lowers just the pillars still up.
		if (noPass)
		{
			noPass = false;
			GameManager.instance.setCanNotClick();
			playSnd();
			canDown = false;
			for (int i = 0; i < num; i++)
			{
				if (allItem[i].isUp)
				{
					moveItem(allItem[i]);
				}
			}
			DelayCall.instance.Call(gameWin, 1.1f);
		}
	}

	void OnBoxDown(int id)
	{
		if (canDown)
		{
			playSnd();
			moveItem(allItem[id]);

			for (int i = 0; i < allConn[id].Length; i++)
			{
				moveItem(allItem[allConn[id][i]]);
			}

			canDown = false;
			DelayCall.instance.Call(moveOver, 1.1f);
		}
	}

	void moveItem(ZhuItem box)
	{
		if (box.isUp)
		{
			box.transform.DOLocalMoveZ(downPos, 1f);
		}
		else
		{
			box.transform.DOLocalMoveZ(upPos, 1f);
		}

		// isUp flips at once, before the tween ends, so the check in moveOver sees the new state.
		box.isUp = !box.isUp;
	}

	void moveOver()
	{
		for (int i = 0; i < num; i++)
		{
			if (allItem[i].isUp)
			{
				canDown = true;
				return;
			}
		}
		GameManager.instance.setCanNotClick();
		gameWin();
	}

	public override void doSaveFinish()
	{
		canDown = false;
		for (int i = 0; i < num; i++)
		{
			Vector3 tp = allItem[i].transform.localPosition;
			tp.z = downPos;
			allItem[i].transform.localPosition = tp;
		}
		setSaveFinish(true);
	}

	void gameWin()
	{
		if (!hasFinish)
		{
			playWinsnd();
			setFinish();
		}
	}

	public override void turnOn()
	{
		if (canOn && !hasFinish)
		{
			canDown = true;
			base.turnOn();
			showBoxCollider();
		}
	}

	public override void turnOff()
	{
		if (canOn)
		{
			base.turnOff();
			hideBoxCollider();
		}
	}

	void hideBoxCollider()
	{
		for (int i = 0; i < num; i++)
		{
			allItem[i].hide();
		}
	}

	void showBoxCollider()
	{
		for (int i = 0; i < num; i++)
		{
			allItem[i].show();
		}
	}
}
