/*
 * When canOn allows it, turns off justBox and marks the item finished. Restoring a save does the
 * same without checking canOn.
 */
using UnityEngine;

public class EndGaiziAn1 : ActionItem
{
    public BoxCollider justBox;

    public override void turnOn()
    {
        if(canOn)
        {
            justBox.enabled = false;
            setFinish();
        }
    }

    public override void doSaveFinish()
    {
        justBox.enabled = false;
        setSaveFinish(true);
    }
}
