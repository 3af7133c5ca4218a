/*
 * When turned on while allowed, calls setFinish(false, true) on each listed ActionItem that has
 * not finished yet. On a save restore it calls setSaveFinish(false) on the same unfinished items
 * and skips the ones already done.
 */
using UnityEngine;

public class FinishItem : ActionItem
{
    public ActionItem[] needFinish;
    public override void turnOn()
    {
        if (canOn)
        {
            for (int i = 0; i < needFinish.Length; i++)
            {
                if (!needFinish[i].hasFinish)
                {
                    needFinish[i].setFinish(false, true);
                }
            }
        }
    }

    public override void doSaveFinish()
    {
        
        for (int i = 0; i < needFinish.Length; i++)
        {
            if(!needFinish[i].hasFinish)
            {
                needFinish[i].setSaveFinish(false);
            }
        }
    }
}
