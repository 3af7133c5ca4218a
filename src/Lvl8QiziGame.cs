/*
 * A sliding puzzle on a grid of 3 rows by 6 columns, where curItem is dragged one cell at a time
 * along x or y and picks up the grid cells it lands on. mapData holds the cells left on the grid,
 * and curInfo is the most recently picked-up cell. inWall points back to the previously carried
 * cell and outWall forward to a newer one. Leaving a cell drops carried cells whose wall on that
 * side is open, while a closed facing wall on the target blocks the move. The puzzle is won when
 * initData[3] is carried to row 1, column 5.
 */
using UnityEngine;
using DG.Tweening;

public class Lvl8QiziGame : ActionItem
{
	bool isDrag;
	bool isShu;
	bool isHeng;

	public Transform curItem;

	private Vector3 hitpos;
	private Vector3 downpos;
	private Vector3 itemPos;
	public QiziInfo[] initData;

	private float maxv;
	private float minv;

	private int curIdx;
	private int curIdy;
	public QiziInfo baseInfo;
	private QiziInfo curInfo;
	int inNum;
	bool needCheck;
	bool needBack;
	/// <summary>
	/// Grid spacing in local units, with cell (idx, idy) at (idx*disx, idy*disy). Both values are
	/// negative, so higher indices lie toward -x and -y.
	/// </summary>
	float disx = -0.31f;
	float disy = -0.3f;
	bool canMove = true;

	/// <summary>
	/// Indexed as [row, column], i.e. [idy, idx]; a null entry is an empty cell.
	/// </summary>
	private QiziInfo[,] mapData = new QiziInfo[3, 6];
	private int mapw = 6;
	private int maph = 3;
	public override void init()
	{
		for (int i = 0; i < maph; i++) {
			for (int j = 0; j < mapw; j++) {
				mapData[i, j] = null;
			}
		}
		mapData[1, 0] = initData[0];
		mapData[2, 3] = initData[1];
		mapData[2, 1] = initData[2];
		mapData[1, 2] = initData[3];
		mapData[0, 4] = initData[4];
		mapData[1, 3] = initData[5];
		mapData[0, 5] = initData[6];
		mapData[2, 5] = initData[7];

		// The piece starts at row 1, column 1 carrying only baseInfo.
		curInfo = baseInfo;
		curInfo.inWall = null;
		curInfo.outWall = null;
		curIdx = 1;
		curIdy = 1;
	}
	public override void showTip()
	{
		canMove = false;
		playWinsnd();
		setFinish();
	}
	public override void doSaveFinish()
	{
		canMove = false;
		setSaveFinish(true);
	}

	public override void turnOn()
	{
		if (canOn) {
			// Enabling the component lets Update run the drag handling, and this item is
			// registered through setResetItem.
			base.enabled = true;
			GameManager.instance.setResetItem(this);
		}
	}
	public override void turnOff()
	{
		if (canOn) {
			base.enabled = false;
			GameManager.instance.setResetItem(null);
		}
	}
	public override void onReset()
	{
		// Input stays blocked during the 1-second return tweens; resetOver re-enables it at 1.1
		// seconds, just after they end.
		canMove = false;
		// Every initData cell returns to its idx, idy position; init then rebuilds mapData.
		for (int i = 0; i < initData.Length; i++) {
			QiziInfo item = initData[i];
			item.inWall = null;
			item.outWall = null;
			item.transform.parent = transform;
			item.transform.DOLocalMove(new Vector3(item.idx * disx, item.idy * disy, 0), 1f);
		}
		curItem.localPosition = new Vector3(disx, disy, -0.0113f);
		DelayCall.instance.Call(resetOver, 1.1f);
		init();
	}
	void resetOver()
	{
		canMove = true;
	}


	void Update()
	{
		RaycastHit hit;
		//（鼠标按下）
		if (canMove) {
			if (Input.GetMouseButtonDown(0)) {
				//射线
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				//3D物体射线检测,物体类需要添加碰撞器
				if (Physics.Raycast(ray, out hit, 50)) {
					//如果点击到为指定的物体,则尝试进行对物体的操作知道鼠标放开
					if (hit.collider.gameObject == curItem.gameObject) {
						// Clearing canMove stops a second press from restarting the drag; mouse-up
						// sets it again.
						canMove = false;
						isDrag = true;
						hitpos = hit.point;
						downpos = hitpos;
						itemPos = curItem.localPosition;
						needCheck = true;
						print("ffffffffffffffff");
					}
				}
			}
		}

		//（鼠标弹起）
		if (isDrag && Input.GetMouseButtonUp(0)) {
			isDrag = false;
			canMove = true;
		}
		if (isDrag && needCheck) {
			//射线
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			//3D物体射线检测,物体类需要添加碰撞器
			if (Physics.Raycast(ray, out hit, 50)) {
				if (hitpos != hit.point) {
					// The offset is measured from the press point, not from the last frame, so the
					// piece index follows the total drag.
					Vector3 offx = hit.point - downpos;
					offx.z = 0;
					Vector3 new1 = itemPos + offx;
					// Example: an itemPos.x of -0.31 (column 1) plus a drag of -0.2 gives -0.51 /
					// -0.31 = 1.65, which rounds to column 2.
					int newindx = Mathf.RoundToInt(new1.x / disx);
					int newindy = Mathf.RoundToInt(new1.y / disy);

					hitpos = hit.point;
					if (newindx != curIdx || newindy != curIdy) {
						// Only a one-cell change inside the grid counts, and columns are tried
						// before rows, so a diagonal offset moves along x first.
						if (Mathf.Abs(newindx - curIdx) == 1 && newindx >= 0 && newindx < mapw) {
							needBack = false;
							QiziInfo moveToInfo = mapData[curIdy, newindx];
							if (newindx - curIdx == 1) {
								// Moving to a higher column needs the target's wall 3 open; the
								// opposite move checks wall 1.
								if (moveToInfo != null && moveToInfo.wallArr[3] == 1) {
									return;
								}

								// Carried cells whose wall facing the move is open are dropped on
								// the current grid cell, newest first. This stops at a closed wall
								// or a level-0 cell, and needBack records whether any cell was
								// dropped.
								while (curInfo.level > 0) {
									QiziInfo tempInfo = curInfo.inWall;
									if (curInfo.wallArr[1] == 0) {
										needBack = true;
										setMapData(curIdy, curIdx, curInfo);
										curInfo = tempInfo;
									} else {
										break;
									}
								}
							} else {
								if (moveToInfo != null && moveToInfo.wallArr[1] == 1) {
									return;
								}

								while (curInfo.level > 0) {
									QiziInfo tempInfo = curInfo.inWall;
									if (curInfo.wallArr[3] == 0) {
										needBack = true;
										setMapData(curIdy, curIdx, curInfo);
										curInfo = tempInfo;
									} else {
										break;
									}
								}
							}
							// After the drops, curInfo is the newest carried cell again, so its
							// link to a newer one is cleared.
							curInfo.outWall = null;

							if (mapData[curIdy, newindx] == null) {
								//直接移动且会退
								setHeng(newindx);
							} else {
								QiziInfo cm = mapData[curIdy, newindx];
								// An occupied target is entered only when it is on a higher level
								// than curInfo and its facing wall is open.
								if (curInfo.level < cm.level) {
									if (newindx - curIdx == 1 && cm.wallArr[3] == 0) {
										setHeng(newindx);
										return;
									}
									if (cm.wallArr[1] == 0) {
										setHeng(newindx);
										return;
									}
								}
								// The move failed after cells were dropped, so setMapDataBack
								// rebuilds the current grid cell around curInfo and the piece
								// stays put.
								if (needBack) {
									setMapDataBack(curIdy, curIdx, curInfo);
								}
							}
						} else if (Mathf.Abs(newindy - curIdy) == 1 && newindy >= 0 && newindy < maph) {
							needBack = false;
							QiziInfo moveToInfo = mapData[newindy, curIdx];
							// Higher row indices lie toward -y. Entering one needs the target's
							// wall 0 open, while the opposite move needs wall 2.
							if (newindy - curIdy == 1) {
								if (moveToInfo != null && moveToInfo.wallArr[0] == 1) {
									return;
								}

								while (curInfo.level > 0) {
									QiziInfo tempInfo = curInfo.inWall;
									if (curInfo.wallArr[2] == 0) {
										needBack = true;
										setMapData(curIdy, curIdx, curInfo);
										curInfo = tempInfo;
									} else {
										break;
									}
								}
							} else {
								if (moveToInfo != null && moveToInfo.wallArr[2] == 1) {
									return;
								}

								while (curInfo.level > 0) {
									QiziInfo tempInfo = curInfo.inWall;
									if (curInfo.wallArr[0] == 0) {
										needBack = true;
										setMapData(curIdy, curIdx, curInfo);
										curInfo = tempInfo;
									} else {
										break;
									}
								}
							}
							curInfo.outWall = null;

							//直接移动
							if (mapData[newindy, curIdx] == null) {
								//直接移动且会退
								setShu(newindy);
							} else {
								//判断 能否会退一格和是否可以穿格
								QiziInfo cm = mapData[newindy, curIdx];
								if (curInfo.level < cm.level) {
									if (newindy - curIdy == 1 && cm.wallArr[0] == 0) {
										setShu(newindy);
										return;
									}
									if (cm.wallArr[2] == 0) {
										setShu(newindy);
										return;
									}
								}
								if (needBack) {
									setMapDataBack(curIdy, curIdx, curInfo);
								}
							}
						}
					}
				}
			}
		}
	}
	//将目前选中的移到目标位置
	private void setMapData(int iy, int ix, QiziInfo newInfo)
	{
		// Puts newInfo on the grid cell over any cell already there, which becomes its outWall and
		// is parented under it. newInfo is parented back to the puzzle, so it no longer follows
		// the dragged piece.
		QiziInfo old = mapData[iy, ix];
		mapData[iy, ix] = newInfo;
		newInfo.outWall = old;
		newInfo.inWall = null;
		if (old != null) {
			old.inWall = newInfo;
			old.transform.parent = newInfo.transform;
		}
		newInfo.transform.parent = transform;
	}
	private void setMapDataBack(int iy, int ix, QiziInfo newInfo)
	{
		// Stores curInfo's inWall in the grid cell, or curInfo itself when it has none. The cell
		// that was there becomes curInfo's outWall and is parented under it.
		QiziInfo old = mapData[iy, ix];
		QiziInfo toInfo = newInfo;
		if (newInfo.inWall != null) {
			toInfo = newInfo.inWall;
		}

		mapData[iy, ix] = toInfo;
		newInfo.outWall = old;
		toInfo.inWall = null;
		if (old != null) {
			old.inWall = newInfo;
			old.transform.parent = newInfo.transform;
		}
		newInfo.transform.parent = transform;
	}
	void setHeng(int v)
	{
		curIdx = v;
		// needCheck stays false until the 0.2-second tween ends, so the drag cannot take another
		// step mid-move.
		needCheck = false;
		curItem.DOLocalMoveX(v * disx, 0.2f).OnComplete(fitOver);
	}
	void setShu(int v)
	{
		needCheck = false;
		curIdy = v;
		curItem.DOLocalMoveY(v * disy, 0.2f).OnComplete(fitOver);
	}

	void fitOver()
	{
		needCheck = true;
		// Landing on an occupied cell picks it up. The cell leaves mapData, is parented under the
		// current curInfo so it moves with the piece, and becomes the new curInfo.
		if (mapData[curIdy, curIdx] != null) {
			curInfo.outWall = mapData[curIdy, curIdx];
			mapData[curIdy, curIdx].transform.parent = curInfo.transform;
			mapData[curIdy, curIdx].inWall = curInfo;
			curInfo = mapData[curIdy, curIdx];
			mapData[curIdy, curIdx] = null;
		}

		// Winning needs initData[3], which starts at row 1, column 2, to be the newest carried
		// cell at row 1, column 5.
		if(curIdy == 1 && curIdx == 5 && curInfo == initData[3]) {
			canMove = false;
			playWinsnd();
			setFinish();
		}
	}
}
