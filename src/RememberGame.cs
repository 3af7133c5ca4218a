/*
 * Sequence puzzle on eight keys around the ReRotItem dial. Each snapped dial position presses the
 * key at that index, and the presses must follow passInt, a shuffled order of 0 to 7. A correct
 * press advances step and reopens the dial; a wrong one raises every pressed key and starts over.
 * showTip presses all keys and finishes after a short delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RememberGame : ActionItem
{
	public Transform[] allKey;
	public ReRotItem rotItem;
	float downPos = 0.005f;
	float upPos = 0.0028f;
	int[] passInt = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };//确定密码
	List<Transform> allDownKey = new List<Transform>();//已经选择点击的内容
	int step = 0;
	int num = 8;//总共8个位置
	public override void init()
	{
		rotItem.callBack = rotOver;
		rotItem.enabled = true;
		int swap;//中转
		// Eight random swaps of two positions, skipping equal indices, so passInt stays a
		// permutation of 0 to 7.
		for (int i = 0; i < num; i++) //随机交换八次
		{
			int r = UnityEngine.Random.Range(0, num);
			int r2 = UnityEngine.Random.Range(0, num);
			if (r != r2)
			{
				swap = passInt[r];
				passInt[r] = passInt[r2];
				passInt[r2] = swap;
			}

		}

	}

	public override void turnOn()
	{
		if (canOn)
		{

			enabled = true;
			rotItem.enabled = true;
			rotItem.canDown = true;
			rotItem.isDrag = false;
		}
	}
	public override void turnOff()
	{
		if (canOn)
		{

			enabled = false;
			rotItem.enabled = false;
			rotItem.canDown = false;
			rotItem.isDrag = false;
		}
	}
	void rotOver()
	{
		// A position whose key is already pressed just reopens the dial, and step does not change.
		if (allDownKey.IndexOf(allKey[rotItem.index]) >= 0)//已经进去的方向
		{
			rotItem.canDown = true;
		}
		else
		{
			moveNewKey();
		}

	}

	void moveNewKey()
	{
		print("moveNewKey");
		allKey[rotItem.index].DOLocalMoveY(downPos, 0.5f).OnComplete(downOver);
		// The key is recorded before its tween ends, so landing on it again counts as already
		// pressed.
		allDownKey.Add(allKey[rotItem.index]);

	}

	public override void showTip()
	{
		rotItem.enabled = false;
		rotItem.canDown = false;
		GameManager.instance.setCanNotClick();
		for (int i = 0; i < num; i++)
		{
			allKey[i].DOLocalMoveY(downPos, 0.5f);
		}
		DelayCall.instance.Call(endGame, 0.6f);
	}
	public override void doSaveFinish()
	{
		rotItem.enabled = false;
		rotItem.canDown = false;
		for (int i = 0; i < num; i++)
		{
			Vector3 keyPos = allKey[i].localPosition;
			keyPos.y = downPos;
			allKey[i].localPosition = keyPos;

		}
		setSaveFinish();
	}


	void endGame()
	{
		// Skips finishing when the sequence was already completed.
		if (!hasFinish)
		{
			playWinsnd();
			setFinish();
		}

	}

	void downOver()
	{
		if (rotItem.index == passInt[step])
		{
			step++;
			if (step == num)
			{
				if (!hasFinish)
				{
					playSnd();//完成音乐
					GameManager.instance.setCanNotClick();
					setFinish();
				}
			}
			else
			{
				rotItem.canDown = true;
			}
		}
		else
		{
			step = 0;
			for (int i = 0; i < allDownKey.Count; i++)
			{
				// Each raised key's tween calls backOver, which reopens the dial. The list is
				// cleared at once, so the next attempt starts empty.
				allDownKey[i].DOLocalMoveY(upPos, 0.35f).OnComplete(backOver);
			}
			allDownKey.Clear();
		}
	}

	void backOver()
	{
		rotItem.canDown = true;
	}



}
