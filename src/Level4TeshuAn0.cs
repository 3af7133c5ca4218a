/*
 * When turned on, tweens each listed FaceDragItem to slot i + 2 and finishes; a saved finish
 * places them at those slots instantly.
 */
using UnityEngine;

public class Level4TeshuAn0 : ActionItem
{ // 形象滤镜帮助台按钮
    public FaceDragItem[] initItem; // 形象物体具体的位置

    public override void turnOn()
    {
        base.turnOn();
        for (int i = 0; i < initItem.Length; i++)
        {
            initItem[i].initIndex(i + 2);
        }
        setFinish();
    }

    public override void doSaveFinish()
    {
        for (int i = 0; i < initItem.Length; i++)
        {
            initItem[i].initIndexNow(i + 2);
        }
        setSaveFinish(true);
    }
}
