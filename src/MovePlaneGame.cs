/*
 * Runs a 3 by 3 sliding puzzle whose gap starts outside the grid. The tile at [2][2] must first be
 * clicked out to the emptyT spot, which leaves its cell as the gap. That tile can only return once
 * the gap is back at [2][2]. Tiles beside the gap slide into it with input locked for each move,
 * and moveOver checks for a solved grid only when the outside tile is back in. showTip and
 * doSaveFinish put every tile at passPos of its tarIndex and enable seeBoxTop.
 */
using UnityEngine;
using DG.Tweening;

public class MovePlaneGame : ActionItem
{
    public PlaneItem[] allItem0;
    public PlaneItem[] allItem1;
    public PlaneItem[] allItem2;
    PlaneItem[][] allItem;
    PlaneItem outItem;
    int num = 3;
    public Transform emptyT;
    Vector3 empty;
    bool canDown;
    /// <summary>
    /// Home slot for the tile that starts at [row][column]; slots index passPos in row-major order.
    /// </summary>
    int[,] passArr = new int[,]
    {
        {4,2,0},{3,5,7},{1,6,8},
    };
    /// <summary>
    /// True while the [2][2] tile is inside the grid, including at the start; false while it sits
    /// at the outside spot.
    /// </summary>
    bool isOut = true;
    /// <summary>
    /// The start gap (2, 3) is one column past the grid: it is the outside spot at emptyT.
    /// </summary>
    int emptyy = 2;
    int emptyx = 3;
    Vector3[] passPos = new Vector3[9];
    public BoxCollider seeBoxTop;

    public override void init()
    {
        seeBoxTop.enabled = false;
        empty = emptyT.position;
        allItem = new PlaneItem[][] { allItem0, allItem1, allItem2 };
        int idx = 0;
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                allItem[i][j].init(i, j, passArr[i,j]);
                allItem[i][j].callBack = callBack;
                passPos[idx] = allItem[i][j].transform.position;
                idx++;
            }
        }
        // Only this tile can leave the grid; its home slot is passArr[2,2], which is 8.
        outItem = allItem[2][2];
        canDown = true;
        hideBoxCollider();
    }

    public override void showTip()
    {
        if (!isOut)
        {
            // Fills the current gap cell with the outside tile, so every cell holds a tile before
            // the row-major loop below.
            allItem[emptyy][emptyx] = outItem;
            outItem.transform.DOMove(passPos[8], 0.5f);
        }
        canDown = false;
        int index = 0;
        playSnd();
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                if (allItem[i][j].tarIndex != index)
                {
                    allItem[i][j].transform.DOMove(passPos[allItem[i][j].tarIndex], 0.5f);
                }              
                index++;
            }
        }
        seeBoxTop.enabled = true;
        GameManager.instance.setCanNotClick();
        DelayCall.instance.Call(() =>
        {
            GameManager.instance.setCanClick();
            setFinish();
        }, 0.6f);
    }

    public override void doSaveFinish()
    {
        canDown = false;
        int index = 0;
        playSnd();
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                allItem[i][j].transform.position = passPos[allItem[i][j].tarIndex];
                index++;
            }
        }
        seeBoxTop.enabled = true;
        setSaveFinish(true);
    }

    void callBack(PlaneItem item)
    {
        if (canDown && enabled)
        {
            if (isOut)
            {
                // With the gap outside, only outItem may move; it goes to emptyT and its old cell
                // [2][2] becomes the gap.
                if (item == outItem)
                {
                    isOut = false;
                    moveItemToEmpty(item);
                    allItem[2][2] = null;
                }
            }else
            {
                // The outside tile, at (2, 3), comes back only through this branch. For any other
                // gap the adjacency sum below is 2 or more.
                if (item == outItem && emptyx == 2 && emptyy == 2)
                {
                    isOut = true;
                    moveItemToEmpty(item);
                    allItem[2][2] = item;
                }else
                {
                    // Example: gap (2,2) and tile (1,2) give -1 + 0, absolute 1, same column, so
                    // the tile slides down.
                    if (Mathf.Abs(item.idy - emptyy + item.idx - emptyx) == 1)
                    {
                        if (item.idy == emptyy || item.idx == emptyx)
                        {
                            // Only the destination cell is written. The cell the tile leaves still
                            // refers to it until another tile is placed there.
                            allItem[emptyy][emptyx] = item;
                            moveItemToEmpty(item);
                        }
                    }
                }
            }
        }
    }

    void moveItemToEmpty(PlaneItem item)
    {
        playSnd();
        canDown = false;
        int curx = emptyx;
        int cury = emptyy;
        emptyx = item.idx;
        emptyy = item.idy;
        item.idx = curx;
        item.idy = cury;

        item.transform.DOMove(empty, 0.5f).OnComplete(moveOver);
        // Still the old position right after the tween is created, so it becomes the new gap.
        empty = item.transform.position;
    }

    void moveOver()
    {
        // Solving is only checked once the outside tile is back; until then each move just reopens
        // input.
        if(!isOut)
        {
            canDown = true;
            return;
        }
        int index = 0;
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                // index is the row-major slot of [i][j]; a single misplaced tile reopens input and
                // returns.
                if (allItem[i][j].tarIndex != index)
                {
                    canDown = true;
                    return;
                }
                index++;
            }
        }
        seeBoxTop.enabled = true;
        setFinish();
    }

    public override void turnOn()
    {
        if (canOn)
        {
            base.turnOn();
            showBoxCollider();
        }
    }

    public override void turnOff()
    {
        base.turnOff();
        if (canOn)
        {
            hideBoxCollider();
        }
    }

    void hideBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                allItem[i][j].enabled = false;
            }
        }
    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                allItem[i][j].enabled = true;
            }
        }
    }
}
