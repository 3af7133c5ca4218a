/*
 * A 4-by-4 tile-turning puzzle. Each MatchItem turns a quarter on click, then calls runOver, which
 * checks that every pair of touching edges matches; the puzzle finishes when all do. showTip
 * instead turns each tile to its solved position from pass.
 */
using UnityEngine;

public class MatchGame : ActionItem
{
	public MatchItem[] allItem;

	private int mapSize = 4;
	//存储所有火柴杆数据
	public MatchItem[, ] allMapData = new MatchItem[4, 4];
	/// <summary>
	/// Solved quarter-turn count for each tile, in the same row-major order as allItem.
	/// </summary>
	int[] pass = new int[] {
			1, 2, 2, 2,
			3, 3, 1, 1,
			3, 2, 1, 0,
			1, 1, 3, 3
		};
	public override void init()
	{
		int curId = 0;

		for (int iy = 0; iy < mapSize; iy++) {
			for (int ix = 0; ix < mapSize; ix++) {
				// allItem must hold 16 tiles in row-major order; row iy, column ix becomes
				// allItem[iy*4+ix].
				allMapData[iy, ix] = allItem[curId];
				allItem[curId].setBack = runOver;

				curId++;
			}
		}
	}
	void runOver()
	{
		int iy = 0;
		int ix;
		MatchItem curItem;
		for (; iy < mapSize; iy++) {
			for (ix = 0; ix < mapSize; ix++) {
				curItem = allMapData[iy,ix];

				// Edge 1 of a tile must equal edge 3 of its right neighbour, and edge 2 must equal
				// edge 0 of the tile below. The first mismatch ends the check without a win.
				if (ix + 1 < mapSize) {
					if (curItem.typeArr[1] != allMapData[iy,ix + 1].typeArr[3]) {
						return;
					}
				}
				if (iy + 1 < mapSize) {
					if (curItem.typeArr[2] != allMapData[iy + 1,ix].typeArr[0]) {
						return;
					}
				}
			}
		}
		gameWin();
	}
	void gameWin()
	{
		for (int i = 0; i < 16; i++) {
			allItem[i].canDown = false;
		}
		playWinsnd();
		GameManager.instance.setCanClick();
		setFinish();
	}
	public override void showTip()
	{
		GameManager.instance.setCanNotClick();
		for (int i = 0; i < 16; i++) {
			allItem[i].pass(pass[i]);
		}
		// gameWin runs after one second, once the 0.75-second turns started by pass have ended.
		DelayCall.instance.Call(gameWin, 1);
	}

	public override void doSaveFinish()
	{
		setSaveFinish(true);
	}
}
