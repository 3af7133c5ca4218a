/*
 * Runs a sequence puzzle on ten sliding items: each finished slide reports its ID, which is stored
 * in order, and once five are in, they are compared with tar one by one. Any mismatch slides those
 * five back and clears the input; a full match wins and disables all items.
 */
using UnityEngine;
using System.Collections.Generic;

public class CornerGame : ActionItem
{

	public CornerItem[] allItem;
	int num = 10;

	public int[] tar;
	int[] input = new int[]{ -1, -1, -1, -1, -1 };

	int step;
	int inputNum = 5;
	List<CornerItem> allInputItem = new List<CornerItem>();


	public override void init()
	{
		for (int i = 0; i < num; i++)
		{
			allItem[i].ID = i;
			allItem[i].callBack = itemDown;
		}
	}

	public override void showTip()
	{
		GameManager.instance.setCanNotClick();
		playSnd();
		for (int i = 0; i < num; i++)
		{
			allItem[i].pass();
		}
		// The win waits 1.1s so the 1s pass slides end first.
		DelayCall.instance.Call(gameWin, 1.1f);
	}

	public override void doSaveFinish()
	{
		for (int i = 0; i < num; i++)
		{
			allItem[i].enabled = false;
		}
		setSaveFinish(true);
	}

	void itemDown(int _id)
	{
		input[step] = _id;
		allInputItem.Add(allItem[_id]);
		step++;
		if (step == inputNum)
		{
			for (int i = 0; i < inputNum; i++)
			{
				if (input[i] != tar[i])
				{
					resetAllItem();
					return;
				}
			}
			gameWin();
		}
	}

	void resetAllItem()
	{
		step = 0;
		for (int i = 0; i < inputNum; i++)
		{
			allInputItem[i].back();
			input[i] = -1;
		}
		allInputItem.Clear();
	}

	void gameWin()
	{
		GameManager.instance.setCanClick();
		for (int i = 0; i < num; i++)
		{
			allItem[i].enabled = false;
		}
		setFinish();
	}
}
