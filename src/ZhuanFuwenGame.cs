/*
 * Six pieces in allItem sit in slots, with turner i in allZhuan between slots i and i+1. Starting
 * a turn parents both pieces under the turner and locks all turners; a finished half turn swaps
 * the pieces and their numbers in allIndex. Once allIndex equals passIndex, showTip slides both
 * pillars and the game finishes; otherwise turners unlock.
 */
using UnityEngine;
using DG.Tweening;

public class ZhuanFuwenGame : ActionItem {
	public Transform[] allItem;
	public ZhuanItem[] allZhuan;

	/// <summary>
	/// Five turners between six slots keep index + 1 within 0 to 5.
	/// </summary>
	private int zhuanNum = 5;

	private int[] allIndex = new int[]{ 0, 1, 2, 3, 4, 5 };
	private int[] passIndex = new int[]{ 4, 3, 0, 5, 2, 1 };

	private int curZhuanIndex;

	public Transform zhuLeft,zhuRight;

	public override void init (){

		for (int i = 0; i < zhuanNum; i++) {

			allZhuan [i].ID = i;
			allZhuan [i].setBack = onSetRot;
			allZhuan [i].overBack = onZhuanOver;
		}
	}

	void onSetRot(int index){

		curZhuanIndex = index;

		allItem [index].parent = allZhuan [index].transform;
		allItem [index + 1].parent = allZhuan [index].transform;
		notAll ();
	}

	void onZhuanOver(bool check){

		if (check) {

			
			Transform tran = allItem [curZhuanIndex];

			allItem [curZhuanIndex] = allItem [curZhuanIndex + 1];
			allItem [curZhuanIndex + 1] = tran;

			// E.g. a turn at 2 changes {0,1,2,3,4,5} to {0,1,3,2,4,5}.
			int number = allIndex [curZhuanIndex];

			allIndex [curZhuanIndex] = allIndex [curZhuanIndex + 1];
			allIndex [curZhuanIndex + 1] = number;

			// Any slot still differing from passIndex unlocks the turners and keeps the game
			// going.
			for (int i = 0; i < 6; i++) {
				
				if (allIndex [i] != passIndex [i]) {

					yeahAll ();
					return;
				}
			}

			//Game Over.
			showTip();

		} else {
			
			yeahAll ();
		}
	}

	void notAll(){

		for (int i = 0; i < zhuanNum; i++) {

			allZhuan [i].canRot = false;
		}
	}

	void yeahAll(){

		for (int i = 0; i < zhuanNum; i++) {
			
			allZhuan [i].canRot = true;
		}
	}

	public override void showTip(){

		GameManager.instance.setCanNotClick ();
		notAll ();

		zhuLeft.DOLocalMoveZ (0.73f, 1).OnComplete (endGame);
		zhuRight.DOLocalMoveZ (0.73f, 1);

	}

	public override void doSaveFinish(){

		notAll ();

		zhuLeft.DOLocalMoveZ (0.73f, 0);
		zhuRight.DOLocalMoveZ (0.73f, 0);
		setSaveFinish (true);
	}

	void endGame(){

		playWinsnd ();
		setFinish ();
	}

}
