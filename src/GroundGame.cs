/*
 * A sliding puzzle on a five-by-five grid. Five pieces enter one at a time at the centre cell, and
 * each loop-shaped path moves the placed pieces lying on it one cell at a time. Pressing a colour
 * button first shows its loop and collects the pieces on it; pressing the same button again
 * advances them. checkMove then either gives input back or, once every placed piece sits on its
 * target, brings in the next piece through the readyChong, downOver, chongOver, upOver tween
 * chain. canDown blocks input during each animation, and chongNum counts placed pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GroundGame : ActionItem
{
    public Transform endCont;
    public Vector3[,] allPos;
    public LineRenderer[] allLine;
    public ChongInfo[] allChong;
    private ChongInfo curChong;
    public ColorBtn[] allBtn;
    private ColorBtn curBtn;
    private LineRenderer curLine;
    private PathInfo curPath;
    /// <summary>
    /// One closed loop per colour button, indexed like allBtn and allLine.
    /// </summary>
    private PathInfo[] allPath = new PathInfo[5];
    private bool canDown;
    public Transform upAndDownPos;
    private float upPos = 0.00345f;
    private float downPos = -0.0035f;
    public Transform chongPosItem;
    private float chongUpPos = 0.007f;
    private float upBtnPos = 0.0046f;
    private float downBtnPos = -0.006f;
    private int chongNum;
    private int num = 5;
    private float disx = 3f;
    private float disy = 2.3f;
    private bool isFirst = true;
    private List<ChongInfo> allMoveChong = new List<ChongInfo>();

    public override void init()
    {
        allPos = new Vector3[num, num];
        for (int i=0; i< num;i++)
        {
            for (int j=0;j< num; j++)
            {
                // Rows run along z and columns along negative x: allPos[4,2] is (-6, 0.007, 9.2).
                // Every cell is at the raised piece height.
                allPos[i, j] = new Vector3(-j * disx, chongUpPos, i * disy);
            }
            allBtn[i].index = i;
            allBtn[i].callBack = onColorDown;
            allLine[i].positionCount = 4;
            allLine[i].gameObject.SetActive(false);
            // Only the target column is set here; each piece's target row comes from its
            // serialized field.
            allChong[i].tarx = i;
        }
        // Each line's four corners are the corners of the loop that setPathInfo builds for the
        // same index, so the drawn outline matches the stepping path.
        allLine[0].SetPositions(new Vector3[] { allPos[0,0], allPos[4, 0],allPos[4, 2], allPos[0,2] });
        allLine[1].SetPositions(new Vector3[] { allPos[0,1], allPos[2, 1], allPos[2, 3], allPos[0,3] });
        allLine[2].SetPositions(new Vector3[] { allPos[1, 1], allPos[3, 1], allPos[3, 3], allPos[1, 3] });
        allLine[3].SetPositions(new Vector3[] { allPos[2, 1], allPos[4, 1], allPos[4, 3], allPos[2, 3] });
        allLine[4].SetPositions(new Vector3[] { allPos[0, 2], allPos[4, 2], allPos[4, 4], allPos[0, 4] });

        setPathInfo(0, 0, 0, 5, 3);
        setPathInfo(1, 0, 1, 3, 3);
        setPathInfo(2, 1, 1, 3, 3);
        setPathInfo(3, 2, 1, 3, 3);
        setPathInfo(4, 0, 2, 5, 3);
    }

    /// <summary>
    /// Walks the border of an h-by-w rectangle whose top-left cell is (starty, startx): down the
    /// first column, along the last row, up the last column, then back along the first row,
    /// skipping corners already added. For index 0 with h 5 and w 3, that is 5 + 2 + 4 + 1 = 12
    /// cells. The walk ends at (0,1), next to the start (0,0), so wrapping past the end moves to a
    /// neighbouring cell.
    /// </summary>
    private void setPathInfo(int index, int starty, int startx, int h, int w)
    {
        PathInfo theInfo = new PathInfo();
        allPath[index] = theInfo;
        for (int i = 0; i < h; i++)
        {
            theInfo.path.Add(new int[] { starty + i, startx });
        }
        int tarY = starty + h - 1;
        for (int i = 1; i < w; i++)
        {
            theInfo.path.Add(new int[] { tarY, startx + i });
        }
        int tarX = startx + w - 1;
        for (int i = 1; i < h; i++)
        {
            theInfo.path.Add(new int[] { tarY - i, tarX });
        }
        for (int i = tarX - 1; i > startx; i--)
        {
            theInfo.path.Add(new int[] { starty, i });
        }
    }

    private void onColorDown(int index)
    {
        // Buttons of pieces not yet placed are ignored, and canDown is false while any move tween
        // runs.
        if (canDown && index < chongNum)
        {
            SoundManager.instance.playPickUpSnd();
            // A second press on the loop already shown makes the move. A press on another loop
            // only switches which loop is shown and which pieces would move.
            if (curLine == allLine[index])
            {
                curBtn = allBtn[index];
                curBtn.transform.DOLocalMoveZ(0f, 0.3f).OnComplete(moveAllChong);
                canDown = false;
            }
            else
            {
                if (curLine != null)
                {
                    allMoveChong.Clear();
                    curLine.gameObject.SetActive(false);
                }
                curLine = allLine[index];
                curPath = allPath[index];
                curLine.gameObject.SetActive(true);
                for (int i = 0; i < chongNum; i++)
                {
                    int idx = allChong[i].idx;
                    int idy = allChong[i].idy;
                    for (int j=0;j< curPath.path.Count; j++)
                    {
                        // The stored index is the piece's position in this loop, which
                        // moveAllChong advances. Pieces off the loop are not collected.
                        if (idy == curPath.path[j][0] && idx == curPath.path[j][1])
                        {
                            allChong[i].index = j;
                            allMoveChong.Add(allChong[i]);
                        }
                    }
                }
            }
        }
    }

    private void moveAllChong()
    {
        curBtn.transform.DOLocalMoveZ(upBtnPos, 0.3f);
        foreach (ChongInfo chong in allMoveChong)
        {
            // Moved pieces stay on the same loop, so allMoveChong and its indexes remain valid for
            // repeated presses without being collected again. On a 12-cell loop, index 11 wraps to
            // 0.
            chong.index++;
            if (chong.index == curPath.path.Count)
            {
                chong.index = 0;
            }
            chong.idy = curPath.path[chong.index][0];
            chong.idx = curPath.path[chong.index][1];
            chong.transform.DOLocalMove(allPos[chong.idy, chong.idx], 0.5f);
        }
        // Waits just past the 0.5 s move tweens before judging the board.
        DelayCall.instance.Call(checkMove, 0.51f);
    }

    private void checkMove()
    {
        // Only placed pieces are tested. Any piece off its target gives control back to the
        // player; otherwise the next piece is brought in.
        for (int i=0;i< chongNum; i++)
        {
            if (!allChong[i].checkFit())
            {
                canDown = true;
                return;
            }
        }
        readyChong();
    }

    public override void turnOn()
    {
        if (canOn && isFirst)
        {
            isFirst = false;
            readyChong();
            enabled = true;
        }
    }

    private void endTheGame()
    {
        GameManager.instance.endGameToEnd();
        GameManager.instance.setCanNotClick();
        setFinish();
    }

    private void readyChong()
    {
        // Once all five pieces are placed and on target, the puzzle ends instead of bringing in
        // another piece.
        if (chongNum == num)
        {
            endTheGame();
            return;
        }
        curBtn = allBtn[chongNum];
        curChong = allChong[chongNum];
        // The button and the platform lower together, and the piece moves only after this tween
        // finishes.
        curBtn.transform.DOLocalMoveZ(downBtnPos, 1f).OnComplete(downOver);
        upAndDownPos.DOLocalMoveZ(downPos, 1f);
        if (curLine != null)
        {
            allMoveChong.Clear();
            curLine.gameObject.SetActive(false);
            curLine = null;
        }
        // Counted at once, so later checks include the incoming piece, whose default cell 2,2 is
        // where downOver sends it. Input stays off until upOver.
        chongNum++;
    }

    private void downOver()
    {
        // After reparenting, the piece's local coordinates are in the same space as allPos, so it
        // can slide to the centre cell. It keeps its own height until chongOver lifts it.
        curChong.transform.parent = chongPosItem;
        Vector3 tarPos = allPos[2, 2];
        tarPos.y = curChong.transform.localPosition.y;
        curChong.transform.DOLocalMove(tarPos, 1f).OnComplete(chongOver);
    }

    private void chongOver()
    {
        curChong.transform.DOLocalMoveY(chongUpPos, 1f);
        curBtn.transform.DOLocalMoveZ(upBtnPos, 1f).OnComplete(upOver);
        upAndDownPos.DOLocalMoveZ(upPos, 1f);
    }

    private void upOver()
    {
        canDown = true;
    }

    /// <summary>
    /// Solves the board directly: placed pieces off target and every unplaced piece slide to their
    /// targets, then the stage finishes after the 0.5 s tweens.
    /// </summary>
    public override void showTip()
    {
        if (curLine != null)
        {
            allMoveChong.Clear();
            curLine.gameObject.SetActive(false);
            curLine = null;
        }
        GameManager.instance.setCanNotClick();
        GameManager.instance.endGameToEnd();
        canDown = false;
        for (int i = 0; i < num; i++)
        {
            ChongInfo chong = allChong[i];
            if (i < chongNum)
            {
                if (!chong.checkFit())
                {
                    chong.transform.DOLocalMove(allPos[chong.tary, chong.tarx], 0.5f);
                }
            }
            else
            {
                chong.transform.parent = chongPosItem;
                chong.transform.DOLocalMove(allPos[chong.tary, chong.tarx], 0.5f);
            }
        }
        DelayCall.instance.Call(setFinish, 0.51f);
    }

    public override void doSaveFinish()
    {
        setSaveFinish(true);
    }
}
/// <summary>
/// Ordered [row, column] cells of one closed loop. Consecutive entries are grid neighbours, and so
/// are the last and first entries.
/// </summary>
public class PathInfo
{
    public List<int[]> path = new List<int[]>();
}
