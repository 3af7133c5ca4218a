/*
 * Runs an order puzzle on four PushItem stones: each completed press reports its stone through
 * callBack, the Ids are stored in press order, and after the fourth press the sequence is compared
 * with pass. A match that also passes the GameInfo.seeWushi check locks clicking and finishes;
 * anything else sends every stone back and restarts the count. Stones take clicks only while
 * turnOn has enabled them.
 */
using UnityEngine;

public class PushGame : ActionItem
{
    public PushItem[] allItem;

    int index;
   

    int num = 4;
    /// <summary>
    /// init gives allItem[i] Id i, so the winning order is stone 1, then 2, 0 and 3.
    /// </summary>
    int[] pass = new int[] { 1, 2, 0, 3 };

    int[] input = new int[4];

    public override void init()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].init(i);
            allItem[i].callBack = callBack;
        }

        hideBoxCollider();
    }

    private void callBack(PushItem item)
    {
        input[index] = item.Id;
        index++;
        if (index == num)
        {
            bool isWin = true;

            for (int i = 0; i < num; i++)
            {
                if(pass[i] != input[i])
                {
                    isWin = false;
                }
            }

            if(isWin && GameInfo.checkGameInfo(GameInfo.seeWushi, true))
            {
                GameManager.instance.setCanNotClick();
                
                hideBoxCollider();

                setFinish();
            }else
            {
                // Example: presses 1, 2, 3, 0 differ from pass at the third entry, so input is
                // rewritten from slot 0 as the stones come back and are pressed again.
                index = 0;
                for (int i = 0; i < num; i++)
                {

                    allItem[i].back();
                }
            }
        }
    }

    public override void showTip()
    {
        playSnd();
        GameManager.instance.setCanNotClick();
        hideBoxCollider();
        for (int i = 0; i < num; i++)
        {

            allItem[i].showTip();
        }

        DelayCall.instance.Call(setFinish, 0.65f);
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
            // OnMouseDown still reaches a disabled stone; PushItem checks enabled, so it ignores clicks.
            allItem[i].enabled = false;
        }

    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].enabled = true;
        }
    }

}
