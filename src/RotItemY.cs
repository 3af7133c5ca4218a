/*
 * Turns the object about its local y axis by horizontal drag, from startValue to endValue in
 * degrees, keeping the x and z read in init. It finishes when the clamped angle reaches endValue,
 * and a linked drag item can also turn it through changeValue.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class RotItemY : MoveItem
{
    private bool isRotate;

    private float curValue;

    private float selfRx;

    private float selfRz;

    public float rotateSpd = 80f;

    public override void init()
    {
        GetTotalDis();
        curValue = startValue;
        selfRx = transform.localEulerAngles.x;
        selfRz = transform.localEulerAngles.z;
    }

    private void OnMouseDrag()
    {
        if (enabled)
        {
            // curValue starts at startValue, not at the object's current y, and Clamp returns the
            // bound itself, so endValue can match exactly.
            curValue = Mathf.Clamp(MouseManager.instance.mousex * rotateSpd * Time.deltaTime * dir + curValue,
                minValue, maxValue);
            transform.localRotation = Quaternion.Euler(selfRx, curValue, selfRz);
            if (curValue == endValue)
            {
                setFinish();
            }
        }
    }

    public override void changeValue(float v)
    {
        // v is a fraction of the travel from a linked drag item, scaled here by this item's own
        // signed travel around y.
        transform.Rotate(0f, v * totalDis, 0f);
    }

    public override void doSaveFinish()
    {
        transform.localRotation = Quaternion.Euler(selfRx, endValue, selfRz);
        setSaveFinish(true);
    }
}
