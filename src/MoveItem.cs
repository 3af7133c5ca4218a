/*
 * Base for drag items that travel from startValue to endValue. GetTotalDis stores the signed
 * travel, the ordered clamp bounds and the unsigned length. It sets dir to -1 when isSameDir is
 * false, and must run before dragging. changeValue does nothing here.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class MoveItem : ActionItem
{
    public float startValue;

    public float endValue;

    protected float totalDis;

    protected float minValue;

    protected float maxValue;

    protected float totalLen;

    public bool isSameDir = true;

    protected int dir = 1;

    public void GetTotalDis()
    {
        // With start 5 and end 2, totalDis is -3, the bounds are 2 and 5, and totalLen is 3.
        totalDis = endValue - startValue;
        if (endValue > startValue)
        {
            minValue = startValue;
            maxValue = endValue;
        }
        else
        {
            maxValue = startValue;
            minValue = endValue;
        }

        totalLen = maxValue - minValue;
        if (!isSameDir)
        {
            dir = -1;
        }

        checkEnabled();
    }

    public virtual void changeValue(float v)
    {
    }
}
