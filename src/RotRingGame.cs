/*
 * Runs a five-ring puzzle: init links rings through the conn arrays and points each ring's
 * myDelegate at checkWin, which finishes once every ring's index is 0 and then shows seeDoor.
 * showTip and doSaveFinish turn all rings to 0 themselves, animated or at once, and open the door.
 */
using UnityEngine;

public class RotRingGame : ActionItem
{
    public RingItem[] allRing;

    int[][] allConn;
    /// <summary>
    /// conn i lists the rings that turn along with ring i: dragging ring 3 also turns rings 0, 1
    /// and 2, ring 4 turns all others, and ring 0 turns alone.
    /// </summary>
    int[] conn0 = new int[] { };
    int[] conn1 = new int[] { 0, 2 };
    int[] conn2 = new int[] { 0 };
    int[] conn3 = new int[] { 0, 1, 2 };
    int[] conn4 = new int[] { 0, 1, 2, 3 };

    int num = 5;


    public GameObject seeDoor;
    public override void init()
    {
        allConn = new int[][] { conn0, conn1, conn2, conn3, conn4 };

        for (int i = 0; i < num; i++)
        {
            allRing[i].myDelegate = checkWin;


            for (int j = 0; j < allConn[i].Length; j++)
            {
                allRing[i].connItemList.Add(allRing[allConn[i][j]]);
            }
        }

        // Hidden until the puzzle is solved or skipped.
        seeDoor.SetActive(false);
    }

    public override void showTip()
    {
        for (int i = 0; i < num; i++)
        {

            allRing[i].pass();
        }

        seeDoor.SetActive(true);


        playSnd();
        hideBoxCollider();
        GameManager.instance.setCanNotClick();
        // The delay gives the 1 s pass() tweens time to finish before input opens and the puzzle
        // counts as finished.
        DelayCall.instance.Call(() =>
        {
            GameManager.instance.setCanClick();
            setFinish();
        }, 1.2f);
    }


    void checkWin()
    {
        for (int i = 0; i < num; i++)
        {
            // Returns at the first ring away from 0, so a report from a partly solved state
            // changes nothing.
            if(allRing[i].index != 0)
            {
                return;
            }

        }


        seeDoor.SetActive(true);
        hideBoxCollider();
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
            allRing[i].hide();
        }
        
    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allRing[i].show();
        }
    }

    public override void doSaveFinish()
    {
        for (int i = 0; i < num; i++)
        {
            allRing[i].passNow();
        }

        seeDoor.SetActive(true);
        hideBoxCollider();
        setSaveFinish(true);
    }
}
