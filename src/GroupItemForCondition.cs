/*
 * Passes a condition to each listed item. turnOn calls fixedCondition(true) on each, then finishes
 * this item. A save restore calls fixedCondition(false) on each, then marks itself finished.
 */
using System.Collections.Generic;
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class GroupItemForCondition : ActionItem
{
    public List<ActionItem> actionItems = new List<ActionItem>();

    public override void turnOn()
    {
        if (canOn)
        {
            // An empty list just finishes the item.
            for (var i = 0; i < actionItems.Count; i++)
            {
                actionItems[i].fixedCondition(true);
            }

            setFinish();
        }
    }

    public override void doSaveFinish()
    {
        for (var i = 0; i < actionItems.Count; i++)
        {
            actionItems[i].fixedCondition(false);
        }

        setSaveFinish(true);
    }
}
