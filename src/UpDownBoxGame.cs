/*
 * A flip puzzle of nine boxes, each either raised or lowered. Clicking a box flips it together
 * with every box listed in its allConn entry, and the puzzle is solved once no box is raised. Each
 * flip is a 0.7 s tween, so input is locked and moveOver checks the board just afterwards. The
 * first turnOn flips every box to set up the start. Winning, or showTip lowering the raised boxes,
 * opens box 4, whose own animation gives clicks back.
 */
using UnityEngine;
using DG.Tweening;

public class UpDownBoxGame : ActionItem
{
    public BoxItem[] allItem;
    private int[][] allConn;
    private bool canDown;
    /// <summary>
    /// Neighbour lists by box Id. They leave out the clicked box, which OnBoxDown flips separately,
    /// so pressing box 1 flips boxes 1, 0, 2, 3 and 4.
    /// </summary>
    private int[] conn0 = { 2, 4 };
    private int[] conn1 = { 0, 2, 3, 4 };
    private int[] conn2 = { 7 };
    private int[] conn3 = { 0, 2, 4 };
    private int[] conn4 = { 2 };
    private int[] conn5 = { 7, 8 };
    private int[] conn6 = { 5, 7, 8 };
    private int[] conn7 = { 2 };
    private int[] conn8 = { 7 };
    private int num = 9;
    private bool firstOn = true;
    public override void init()
    {
        allConn = new int[][] { conn0, conn1, conn2, conn3, conn4, conn5, conn6, conn7, conn8 };
        for (int i = 0; i < num; i++)
        {
            allItem[i].Id = i;
            allItem[i].call = OnBoxDown;
        }
        hideBoxCollider();
    }

    public override void showTip()
    {
        GameManager.instance.setCanNotClick();
        playSnd();
        canDown = false;
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].isUp)
            {
                moveItem(allItem[i]);
            }
        }
        DelayCall.instance.Call(gameWin, 1.1f);
    }

    private void OnBoxDown(int id)
    {
        if (canDown)
        {
            moveItem(allItem[id]);
            SoundManager.instance.PlayAudioEffect("stoneMoveVeryFast");
            for (int i = 0; i < allConn[id].Length; i++)
            {
                moveItem(allItem[allConn[id][i]]);
            }
            canDown = false;
            DelayCall.instance.Call(moveOver, 0.71f);
        }
    }

    private void moveItem(BoxItem box)
    {
        // Raised boxes drop to local z 0.03 and lowered ones rise to 0.05. isUp flips at once, so
        // the next check sees the new state before the tween ends.
        if (box.isUp)
        {
            box.transform.DOLocalMoveZ(0.03f, 0.7f);
        }
        else
        {
            box.transform.DOLocalMoveZ(0.05f, 0.7f);
        }
        box.isUp = !box.isUp;
    }

    private void moveOver()
    {
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].isUp)
            {
                canDown = true;
                return;
            }
        }
        gameWin();
    }

    private void gameWin()
    {
        // hasFinish stops a second win, such as showTip's delayed call arriving after the board
        // was already solved.
        if (!hasFinish)
        {
            playWinsnd();
            allItem[4].pass();
            setFinish();
        }
    }

    public override void doSaveFinish()
    {
        canDown = false;
        hideBoxCollider();
        allItem[4].passNow();
        setSaveFinish(true);
    }

    public override void turnOn()
    {
        if (canOn)
        {
            if (firstOn)
            {
                playSnd();
                firstOn = false;
                for (int i = 0; i < num; i++)
                {
                    moveItem(allItem[i]);
                }
                // canDown starts false, and this check is what first enables input. If the flip
                // left every box lowered, the puzzle wins at once instead.
                DelayCall.instance.Call(moveOver, 1.1f);
            }
            base.turnOn();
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

    private void hideBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].hide();
        }
    }

    private void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].show();
        }
    }
}
