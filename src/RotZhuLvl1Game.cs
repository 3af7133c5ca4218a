/*
 * Runs a four-cylinder combination puzzle: each RotZhuLvl1Item reports back through rotOver after
 * it snaps, and the puzzle finishes once their indexes read 4, 2, 3, 1 in order and
 * GameInfo.checkGameInfo(tipInfo, false) is true. The tip path instead walks the camera through
 * allCamera[0..3], turning any wrong cylinder to its answer on the way, and ends in stepEnd.
 * doSaveFinish places every cylinder on its answer at once.
 */
using UnityEngine;
using DG.Tweening;

public class RotZhuLvl1Game : ActionItem
{
    public RotZhuLvl1Item[] allCubeItem;
    public Transform[] allCamera;
    bool ispass;
    int num = 4;
    int[] passData = new int[]{ 4, 2, 3, 1 };


    /// <summary>
    /// Must run before any cylinder finishes a turn, because each cylinder's moveOver invokes the
    /// callBack installed here.
    /// </summary>
    public override void init()
    {
        for(int i = 0; i < num; i++)
        {
            allCubeItem[i].callBack = rotOver;
        }
    }
    public override void turnOn()
    {
        // showTip sets ispass, so once the tip sequence has started the cylinders are not
        // re-enabled here.
        if (!hasFinish && !ispass)
        {
            base.turnOn();
            showBoxCollider();
            // Checking right away finishes the puzzle if the cylinders already sit on the answer
            // on entry.
            rotOver();
        }
    }

    void rotOver()
    {
        if (GameInfo.checkGameInfo(tipInfo,false))
        {
            for(int i = 0; i < num; i++)
            {
                if(allCubeItem[i].index != passData[i])
                {
                    return;
                }
            }

            hideBoxCollider();
            playWinsnd();
            setFinish();
        }
    }

    public override void showTip()
    {
        hideBoxCollider();
        // Colliders stay hidden and clicks blocked for the whole tip sequence; clicks come back
        // only in stepEnd.
        ispass = true;
        GameManager.instance.setCanNotClick();
        GameManager.instance.updateCameraPos(allCamera[0],0.8f);
        DelayCall.instance.Call(showTip0,1.0f);
    }

    /// <summary>
    /// Each showTipN step moves straight on to the next camera when cylinder N is already right;
    /// otherwise it turns that cylinder to its answer and goes on through waitN, which adds one
    /// extra second.
    /// </summary>
    void showTip0()
    {
        if (allCubeItem[0].index == passData[0])
        {
            GameManager.instance.updateCameraPos(allCamera[1], 0.8f);
            DelayCall.instance.Call(showTip1,1.0f);
        }
        else
        {
            playSnd();
            allCubeItem[0].showTip(passData[0]);
            DelayCall.instance.Call(wait0,1.0f);
        }
    }
    void wait0()
    {
        GameManager.instance.updateCameraPos(allCamera[1], 0.8f);
        DelayCall.instance.Call(showTip1,1.0f);
    }
    void wait1()
    {
        GameManager.instance.updateCameraPos(allCamera[2], 0.8f);
        DelayCall.instance.Call(showTip2,1.0f);
    }
    void wait2()
    {
        GameManager.instance.updateCameraPos(allCamera[3], 0.8f);
        DelayCall.instance.Call(showTip3,1.0f);
    }

    void showTip1()
    {
        if (allCubeItem[1].index == passData[1])
        {
            GameManager.instance.updateCameraPos(allCamera[2], 0.8f);
            DelayCall.instance.Call(showTip2,1.0f);
        }
        else
        {
            playSnd();
            allCubeItem[1].showTip(passData[1]);
            DelayCall.instance.Call(wait1,1.0f);
        }
    }
    void showTip2()
    {
        if (allCubeItem[2].index == passData[2])
        {
            GameManager.instance.updateCameraPos(allCamera[3], 0.8f);
            DelayCall.instance.Call(showTip3,1.0f);
        }
        else
        {
            playSnd();
            allCubeItem[2].showTip(passData[2]);
            DelayCall.instance.Call(wait2,1.0f);
        }
    }

    void showTip3()
    {
        if (allCubeItem[3].index == passData[3])
        {
            // The last step keeps the camera on allCamera[3], as there is no further view.
            GameManager.instance.updateCameraPos(allCamera[3], 0.8f);
            DelayCall.instance.Call(stepEnd,1.0f);
        }
        else
        {
            playSnd();
            allCubeItem[3].showTip(passData[3]);
            DelayCall.instance.Call(stepEnd,0.8f);
        }
    }
    void stepEnd()
    {
        GameManager.instance.setCanClick();
        playWinsnd();
        setFinish();
    }

    //加载结束后回调
    public override void doSaveFinish()
    {
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].doEnd(passData[i]);
        }
        hideBoxCollider();
        setSaveFinish(true);
    }
    //界面隐藏后的回调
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
            allCubeItem[i].hide();
        }
    }
    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].show();
        }
    }

    
}
