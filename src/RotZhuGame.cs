/*
 * Runs a four-dial puzzle: init gives each RotZhuItem a target step and the checkItem callback,
 * and the puzzle finishes once every dial reports a fit. showTip instead steps through the dials
 * in order: the camera moves to allCameraPos[i], and 0.6 s later a dial that is off is turned to
 * its target with 1 s to play before the next camera move. After the last dial it plays the win
 * sound, reopens clicking and finishes.
 */
using UnityEngine;

public class RotZhuGame : ActionItem
{
    public RotZhuItem[] allItem;

    int num = 4;

    public Transform[] allCameraPos;

    public override void init()
    {
        hideBoxCollider();
        // Target steps in units of each dial's snap; with the default 30, dial 3 must sit 180°
        // from its starting angle baseV.
        int[] tar = new int[] { 2, 0, 4, -6 };

        for (int i = 0; i < num; i++)
        {
            allItem[i].init(tar[i]);
            allItem[i].callBack = checkItem;
        }
    }

    void checkItem(RotZhuItem item)
    {
        // A report from a dial that is off cannot complete the puzzle, so the full scan runs only
        // after a fitting dial reports.
        if (item.isFit())
        {

            for (int i = 0; i < num; i++)
            {
                if(allItem[i].isFit() == false)
                {
                   
                    return;
                }
                
            }

            playWinsnd();

            setFinish();
        }
    }

    public override void showTip()
    {
        // isPass keeps turnOn from re-enabling the dials once a hint has started.
        isPass = true;
        GameManager.instance.setCanNotClick();
        hideBoxCollider();

        GameManager.instance.updateCameraPos(allCameraPos[0], 0.5f);
        DelayCall.instance.Call(step0, 0.6f);
    }

    public override void doSaveFinish()
    {
        hideBoxCollider();

        for (int i = 0; i < num; i++)
        {
            allItem[i].showTipNow();
        }
        setSaveFinish(true);
    }

    void step0()
    {
        if (allItem[0].isWin())
        {
            wait0();
        }
        else
        {
            allItem[0].showTip();
            DelayCall.instance.Call(wait0, 1f);
        }
    }

    void wait0()
    {

        GameManager.instance.updateCameraPos(allCameraPos[1], 0.5f);
        DelayCall.instance.Call(step1, 0.6f);
    }

    void step1()
    {
        if (allItem[1].isWin())
        {
            wait1();
        }
        else
        {
            allItem[1].showTip();
            DelayCall.instance.Call(wait1, 1f);
        }
    }

    void wait1()
    {
        GameManager.instance.updateCameraPos(allCameraPos[2], 0.5f);
        DelayCall.instance.Call(step2, 0.6f);
    }

    void step2()
    {
        if (allItem[2].isWin())
        {
            wait2();
        }
        else
        {
            allItem[2].showTip();
            DelayCall.instance.Call(wait2, 1f);
        }
    }

    void wait2()
    {
        GameManager.instance.updateCameraPos(allCameraPos[3], 0.5f);
        DelayCall.instance.Call(step3, 0.6f);
    }

    void step3()
    {
        // If dial 3 is already right the puzzle finishes now; otherwise wait3 finishes it after
        // the hint.
        if (allItem[3].isWin())
        {
            playWinsnd();
            GameManager.instance.setCanClick();
            setFinish();
        }

        else
        {
            allItem[3].showTip();
            DelayCall.instance.Call(wait3, 1f);
        }
    }

    void wait3()
    {
        playWinsnd();
        GameManager.instance.setCanClick();
        setFinish();
    }

    private bool isPass;

    public override void turnOn()
    {
        if (canOn && !isPass)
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
            allItem[i].hide();
        }

    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].show();
        }
    }
}
