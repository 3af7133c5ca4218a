/*
 * Calls stop on every listed ActionItem when turned on; it does not mark itself finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class StopItemForever : ActionItem
{
    public List<ActionItem> needStop = new List<ActionItem>();

    public override void turnOn()
    {
        for (int i = 0; i < needStop.Count; i++)
        {
            needStop[i].stop();
        }
        Debug.LogWarning("SomeThing lose!!!!!");
    }
}
