/*
 * Four slots that take inventory items. Clicking an empty slot places the selected item's object
 * there and consumes the tool, and clicking a filled slot returns that item to the inventory. Item
 * ids are 1-based, so id n uses entry n-1 of allObj and allPrefabObj. input records the id held by
 * each slot, with 0 for empty.
 */
using UnityEngine;

public class QubeGame : ActionItem
{
	public QubeItem[] allItem;
	public GameObject[] allObj;
	public Sprite[] allPrefabObj;

	private int[] input = new int[4];
	private int num = 4;

	public override bool canShowTip()
	{
		// Hints are offered only while this puzzle is the GameManager's current step.
		return base.canShowTip() && GameManager.instance.curStepItem == this;
	}
	public override void init()
	{
		for (int i = 0; i < num; i++) {
			allItem[i].ID = i;
			allItem[i].callBack = onDownItem;
			allObj[i].SetActive(false);
		}
	}

	void onDownItem(int id)
	{
		if (input[id] == 0) {
			int cur = Inventory.instance.selectItemId;
			if (cur > 0) {
				input[id] = cur;
				cur--;
				allObj[cur].transform.position = allItem[id].transform.position;
				allObj[cur].SetActive(true);
				Inventory.instance.useSelectTool();
				SoundManager.instance.playUseItemSnd();
				checkWin();
			}
		} else {
			allObj[input[id] - 1].SetActive(false);
			Inventory.instance.pickUpItem(allPrefabObj[input[id] - 1], allItem[id].transform.position, input[id],
				 null, 1, 1, false);
			input[id] = 0;
		}
	}

	void hideAll()
	{
		for (int i = 0; i < num; i++) {
			allItem[i].hide();
		}
	}

	void checkWin()
	{
		// Slot 0 must hold item 1 and slot 1 must hold item 2; slots 2 and 3 accept any item.
		if (input[0] == 1 && input[1] == 2 && input[2] > 0 && input[3] > 0) {
			playWinsnd();
			hideAll();
			setFinish();
		}
	}

	public override void showTip()
	{
		// Consumes all four tools and puts each object in the slot of the same index before
		// finishing.
		Inventory.instance.useToolById(1);
		Inventory.instance.useToolById(2);
		Inventory.instance.useToolById(3);
		Inventory.instance.useToolById(4);
			for (int i = 0; i < num; i++) {
				allObj[i].SetActive(true);
				allObj[i].transform.position = allItem[i].transform.position;
			}
			hideAll();
			setFinish();
		playWinsnd();
	}

	public override void doSaveFinish()
	{
		Inventory.instance.useToolById(1);
		Inventory.instance.useToolById(2);
		Inventory.instance.useToolById(3);
		Inventory.instance.useToolById(4);
		for (int i = 0; i < num; i++) {
			allObj[i].SetActive(true);
			allObj[i].transform.position = allItem[i].transform.position;
		}
		hideAll();
		setSaveFinish(true);
	}
}
