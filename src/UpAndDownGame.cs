/*
 * Wires five FaceDragItem faces into a linked puzzle: init gives each face the checkWin callback
 * and fills its connItemList from the matching conn array, and checkWin finishes once every face
 * reports curIndex 3. showTip sets every face to 3 and checks after a delay; doSaveFinish sets
 * them at once.
 */
using UnityEngine;

public class UpAndDownGame : ActionItem
{
    public FaceDragItem[] allFace;

    int[][] allConn;
    /// <summary>
    /// conn i lists the faces added to face i's connItemList; face 2 gets none.
    /// </summary>
    int[] conn0 = new int[] { 2, 4 };
    int[] conn1 = new int[] { 0, 2, 3, 4 };
    int[] conn2 = new int[] { };
    int[] conn3 = new int[] { 0, 2, 4 };
    int[] conn4 = new int[] { 2 };

    int num = 5;

    public override void init()
    {

        allConn = new int[][] { conn0, conn1, conn2, conn3, conn4 };
        for (int i = 0; i < num; i++)
        {
            allFace[i].myDelegate = checkWin;

            for (int j = 0; j < allConn[i].Length; j++)
            {
                allFace[i].connItemList.Add(allFace[allConn[i][j]]);
            }
        }
    }

    public override void showTip()
    {
        for (int i = 0; i < num; i++)
        {

            allFace[i].initIndex(3);

        }

        hideBoxCollider();
        GameManager.instance.setCanNotClick();
        // The delay lets the initIndex(3) animations play before checkWin opens input and finishes,
        // as a solve by hand does.
        DelayCall.instance.Call(checkWin, 1.6f);
    }

    void checkWin()
    {
        for (int i = 0; i < num; i++)
        {
            // Returns at the first face not at 3, so a report from a partly solved state changes
            // nothing.
            if (allFace[i].curIndex != 3)
            {
                return;
            }

        }
        GameManager.instance.setCanClick();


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
            allFace[i].hide();
        }

    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allFace[i].show();
        }
    }

    public override void doSaveFinish()
    {
        for (int i = 0; i < num; i++)
        {
            allFace[i].initIndexNow(3);
        }


        hideBoxCollider();
        setSaveFinish(true);
    }
}
