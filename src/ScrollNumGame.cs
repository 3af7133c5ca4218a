/*
 * A three-wheel number lock: every NumItemLvl1 calls checkIndex after it snaps. The lock finishes
 * and goes back through onBackClick when the wheels read 4, 2, 5 and
 * GameInfo.checkGameInfo(tipInfo, false) is true. showTip turns all wheels to the answer, locks
 * them and finishes one second later.
 */
using UnityEngine;
using DG.Tweening;

public class ScrollNumGame : ActionItem
{
    public NumItemLvl1[] allItem;//靠近摄像机 也就是最后的正确数字

    int num = 3;
    int[] passData = new int[]{ 4, 2, 5 };//正确显示的数值


    public override void init()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].myDelegate = checkIndex;
        }
    }

    public override void showTip()
    {
        GameManager.instance.setCanNotClick();
        for (int i = 0; i < num; i++)
        {
            allItem[i].pass(passData[i]);
        }
        SoundManager.instance.PlayAudioEffect("trick1");
        DelayCall.instance.Call(endGame, 1.0f);
    }

    void endGame()
    {
        GameManager.instance.setCanClick();
        playWinsnd();
        setFinish();

        GameManager.instance.onBackClick();
    }

    void checkIndex()
    {
        if (GameInfo.checkGameInfo(tipInfo, false))
        {
            for (int i = 0; i < num; i++)
            {
                if (allItem[i].index != passData[i])
                {
                    return;
                }
            }
            // Disabling every wheel's collider stops further spins once the lock is solved.
            for (int i = 0; i < num; i++)
            {
                allItem[i].setNotClick();
            }

            playWinsnd();
            setFinish();

            GameManager.instance.onBackClick();
        }
    }

    public override void turnOn()
    {
        if (!hasFinish)
        {
            base.turnOn();
            // Checking on entry finishes at once if the wheels already show the answer.
            checkIndex();
        }
    }

    //加载结束后回调
    public override void doSaveFinish()
    {
        for (int i = 0; i < num; i++)
        {
            // Sets each wheel's angle directly and disables its collider, with no tween.
            allItem[i].setFinish(passData[i]);
        }
        setSaveFinish(true);
    }
}
