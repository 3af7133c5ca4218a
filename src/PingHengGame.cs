/*
 * Balance-beam puzzle. The left side holds a fixed weight, and the player hangs two counterweights
 * from the inventory on six holes of the right arm; each hole adds weight times its position, 1 to
 * 6. After every change the beam tweens to a tilt proportional to the imbalance, and the puzzle
 * ends when both sides match. init picks one of five weight sets at random and routes each hole's
 * click to clickPos, and the first turnOn reveals the holes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PingHengGame : ActionItem
{
	public HollItem[] allHoll;
	public Transform gan;
	public Transform leftGouPos, rightGouPos, leftGou, rightGou;//左边的勾勾，右边的勾勾
	public GameObject fama1, fama2;//两个砝码对象
	public Sprite Item1, Item2;//两个砝码物品类
	private int fama1Zhi, fama2Zhi, shenZhi;//砝码1 砝码2 圣旨
	public float leftZhi;//左边的重量
	public float rightZhi;//右边的重量
	/// <summary>
	/// Full tilt in degrees around Y, used when the right side is empty.
	/// </summary>
	private int totalDis = 16;
	private int fama1Id = 4;
	private int fama2Id = 5;
	public BoxCollider seeUpPos;
	bool isFirst = true;
	/// <summary>
	/// Weight hung on each of the six holes; 0 means empty.
	/// </summary>
	private int[] zhongArr = new int[6];
	/// <summary>
	/// Each row gives the two counterweight values and a value that, times 6, sets the left weight.
	/// For example, row {3, 8, 7} gives a left weight of 42, matched by 3 at hole 6 (18) plus 8 at
	/// hole 3 (24).
	/// </summary>
	private int[,] zhiliangArr = new int[,] { { 2, 3, 4 }, { 3, 4, 5 }, { 2, 5, 6 }, { 3, 8, 7 }, { 4, 10, 8 } };

	public override void turnOn()
	{
		if (canOn)//如果是可以激活状态
		{
			base.turnOn();
			if (isFirst == true)
			{
				seeUpPos.enabled = true;
				isFirst = false;
				gan.DOLocalRotate(new Vector3(0, -totalDis, 180), 1.5f);
				for (int i = 0; i < 6; i++)
				{
					allHoll[i].enabled = true;
				}
			}

		}
	}

	/// <summary>
	/// Once the beam has been shown, turnOff no longer calls the base implementation.
	/// </summary>
	public override void turnOff()
	{
		if (isFirst == true)
		{
			base.turnOff();
		}

	}

	/// <summary>
	/// 提示动画
	/// </summary>
	public override void showTip()
	{
		GameManager.instance.setCanNotClick();
		GameManager.instance.endGameToEnd();

		gan.DOKill();
		// Making rightZhi equal leftZhi lets endCheck accept the level beam as solved.
		rightZhi = leftZhi;
		gan.DOLocalRotate(new Vector3(0, 0, 180), 1).OnComplete(endCheck);

	}
	public override void doSaveFinish()
	{
		Inventory.instance.useToolById(fama1Id);
		Inventory.instance.useToolById(fama2Id);
		gan.localEulerAngles = new Vector3(0, 0, 180);
		setSaveFinish();
	}

	void clickPos(int pos)
	{
		// An empty hole tries the first counterweight, fama1Id, and falls back to fama2Id.
		if (zhongArr[pos] == 0)//还没有添加
		{
			if (Inventory.instance.chooseRightItem(fama1Id, true))
			{
				zhongArr[pos] = fama1Zhi;
				// The added moment is weight times (pos + 1), so hole 0 counts once and hole 5
				// counts six times.
				rightZhi += fama1Zhi * (pos + 1);
				fama1.SetActive(true);
				fama1.transform.position = allHoll[pos].transform.position;
				UpdateZhi();
			}
			else if (Inventory.instance.chooseRightItem(fama2Id, true))
			{
				zhongArr[pos] = fama2Zhi;
				rightZhi += fama2Zhi * (pos + 1);
				fama2.SetActive(true);
				fama2.transform.position = allHoll[pos].transform.position;

				UpdateZhi();
			}


		}
		else//取走
		{
			// An occupied hole is emptied, its moment is removed and the counterweight goes back
			// to the inventory. Any value other than fama1Zhi is treated as the second weight.
			if (zhongArr[pos] == fama1Zhi)
			{
				rightZhi -= fama1Zhi * (pos + 1);
				zhongArr[pos] = 0;
				fama1.SetActive(false);
				Inventory.instance.pickUpItem(Item1, allHoll[pos].transform.position, fama1Id);
				UpdateZhi();
			}
			else
			{
				rightZhi -= fama2Zhi * (pos + 1);
				zhongArr[pos] = 0;
				fama2.SetActive(false);
				Inventory.instance.pickUpItem(Item2, allHoll[pos].transform.position, fama2Id);
				UpdateZhi();
			}


		}

	}

	/// <summary>
	/// 更新重量
	/// </summary>
	void UpdateZhi()
	{
		gan.DOKill();
		// With nothing hung, the beam returns to full tilt and no check is scheduled.
		if (rightZhi == 0)
		{
			gan.DOLocalRotate(new Vector3(0, -totalDis, 180), 1);
		}
		else
		{
			// Tilt scales with the relative imbalance. With leftZhi 24 and rightZhi 12, Y is
			// -(12/24)*16 = -8 degrees; at balance it reaches 0 and endCheck finishes the puzzle.
			gan.DOLocalRotate(new Vector3(0, -((leftZhi - rightZhi) / leftZhi) * totalDis, 180), 1).OnComplete(endCheck);
		}
	}

	/// <summary>
	/// 检查重量
	/// </summary>
	void endCheck()
	{
		if (rightZhi == leftZhi)
		{
			GameManager.instance.setCanNotClick();
			GameManager.instance.endGameToEnd();
            playWinsnd();
            setFinish();
		}
	}


	public override void init()
	{
		seeUpPos.enabled = false;
		fama1.SetActive(false);
		fama2.SetActive(false);
		for (int i = 0; i < 6; i++)
		{
			allHoll[i].Id = i;
			allHoll[i].call = clickPos;
			allHoll[i].enabled = false;
		}
		// The integer Range excludes its upper bound, so row 0 to 4 of the five is chosen.
		int totalZhi = UnityEngine.Random.Range(0, 5);
		fama1Zhi = zhiliangArr[totalZhi, 0];
		fama2Zhi = zhiliangArr[totalZhi, 1];
		shenZhi = zhiliangArr[totalZhi, 2];
		leftZhi = shenZhi * 6;
	}

	void Update()
	{

		// Each frame, leftGou is placed at rightGouPos and rightGou at leftGouPos, so the hooks
		// follow the moving beam.
		leftGou.position = rightGouPos.position;
		rightGou.position = leftGouPos.position;
	}
}
