/*
 * Runs a 3 by 3 sliding-tile puzzle. init records each tile's scene position as its home slot,
 * scatters the tiles to the cells listed in initArr and wires their clicks to callBack. A click on
 * a tile next to the gap moves it into the gap in allItem and tweens it there. Input stays locked
 * until moveOver checks whether every tile sits at its home index. showTip and doSaveFinish skip
 * play by moving misplaced tiles home, animated or at once.
 */
using UnityEngine;
using DG.Tweening;

public class MoveCubeGridGame : ActionItem
{
    /// <summary>
    /// Tiles indexed [row, column]; moveItemToEmpty keeps the gap cell null.
    /// </summary>
    CubeGridItem[,] allItem;
    int num = 3;
    public Transform emptyT;
    /// <summary>
    /// World position of the current gap; each move hands it the moved tile's previous position.
    /// </summary>
    Vector3 empty;
    /// <summary>
    /// Gates clicks; it is false while a tile tweens and after the puzzle is solved or skipped.
    /// </summary>
    bool canDown;
    public CubeGridItem[] allMoveItem;
    /// <summary>
    /// Start row and column for the tile in the same slot of allMoveItem; tile i has home slot i.
    /// </summary>
    int[,] initArr = new int[,]
    {
        {2,0},{0,0},{2,2},
        {2,1},{1,1},{0,2},
        {0,1},{1,2},{1,0}
    };
    int emptyy = 1;
    int emptyx = 1;
    /// <summary>
    /// Home world position per slot, in row-major order (slot = row * 3 + column), taken from where
    /// the tiles sit before scattering.
    /// </summary>
    Vector3[] passPos = new Vector3[9];

    public override void init()
    {
        empty = emptyT.position;
        allItem = new CubeGridItem[num, num];
        CubeGridItem one;
        for (int i = 0; i < 9; i++)
        {
            one = allMoveItem[i];
            // Entries of allMoveItem may be null, and every loop here skips them.
            if(one != null)
            {
                one.init(initArr[i, 0], initArr[i, 1], i);
                one.callBack = callBack;
                passPos[i] = one.transform.position;               
            }
        }

        for (int i = 0; i < 9; i++)
        {
            one = allMoveItem[i];
            if (one != null)
            {
                allItem[one.idy, one.idx] = one;
                // Example: a tile with initArr row {2,0} lands on passPos[2 * 3 + 0], the home of
                // slot 6.
                one.transform.position = passPos[one.idy * num + one.idx];
            }
        }

        canDown = true;
        // Tiles stay unclickable until turnOn; this needs allItem filled, so it runs last.
        hideBoxCollider();        
    }

    public override void showTip()
    {
        canDown = false;
        int index = 0;
        playSnd();
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                // index walks the slots in row-major order, so it equals i * 3 + j for cell [i,
                // j].
                if (allItem[i, j] != null && allItem[i, j].tarIndex != index)
                {
                    allItem[i, j].transform.DOMove(passPos[allItem[i, j].tarIndex], 0.5f);
                }              
                index++;
            }
        }
        GameManager.instance.setCanNotClick();
        // The 0.6 second delay outlasts the 0.5 second tweens before input returns and the puzzle
        // finishes.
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
                if (allItem[i, j] != null && allItem[i, j].tarIndex != index)
                {
                    allItem[i, j].transform.position = passPos[allItem[i, j].tarIndex];                    
                }                
                index++;
            }
        }
        setSaveFinish(true);
    }

    void callBack(CubeGridItem item)
    {
        if(canDown)
        {
            // Adjacency test. Example: gap (1,1) and tile (0,1) give -1 + 0, absolute 1, so the
            // tile moves; a diagonal tile gives 0 or 2.
            if(Mathf.Abs(item.idy - emptyy + item.idx - emptyx) == 1)
            {
                // Rejects sums of 1 from tiles two cells away. Example: gap (0,1) and tile (2,0)
                // give 2 - 1 = 1, but share neither row nor column.
                if (item.idy == emptyy || item.idx == emptyx)
                {
                    moveItemToEmpty(item);
                }
            }
        }
    }

    void moveItemToEmpty(CubeGridItem item)
    {
        canDown = false;
        playSnd();
        // The destination cell is filled before the old cell is cleared, and the gap and tile
        // coordinates swap.
        allItem[emptyy, emptyx] = item;

        int curx = emptyx;
        int cury = emptyy;
        emptyx = item.idx;
        emptyy = item.idy;
        allItem[emptyy, emptyx] = null;

        item.idx = curx;
        item.idy = cury;

        item.transform.DOMove(empty, 0.5f).OnComplete(moveOver);
        // Read right after the tween is created, this is still the tile's old position, which
        // becomes the new gap.
        empty = item.transform.position;
    }

    void moveOver()
    {        
        int index = 0;
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                // Any tile off its home slot reopens input. Only a fully sorted grid reaches
                // setFinish, with the gap in any cell.
                if (allItem[i, j] != null && allItem[i, j].tarIndex != index)
                {                    
                    canDown = true;
                    return;
                }
                index++;
            }
        }

        Debug.LogError("xxxxxxxxxxxxx:" + transform.name);
        setFinish();
    }

    public override void turnOn()
    {
        if (canOn)
        {
            base.turnOn();
            // CubeGridItem ignores clicks while disabled, so enabling the tiles here is what opens
            // the puzzle.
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
            for (int j = 0; j < num; j++)
            {
                if (allItem[i, j] != null)
                {
                    // Only the component is turned off, not the collider. OnMouseDown is still
                    // delivered to disabled MonoBehaviours, so CubeGridItem checks enabled itself.
                    allItem[i, j].enabled = false;
                }
            }
        }
    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                if (allItem[i, j] != null)
                {
                    allItem[i, j].enabled = true;
                }
            }
        }
    }
}
