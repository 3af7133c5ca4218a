/*
 * Drags the object along local y between startValue and endValue using vertical mouse motion. On
 * reaching endValue it plays the win sound and finishes.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class MoveItemY : MoveItem
{
    public MoveItem connItem;

    private float dirLen;

    public float moveSpd;

    private float curValue;

    private void Start()
    {
        curValue = startValue;
        GetTotalDis();
        dirLen = endValue - startValue;
    }

    private void OnMouseDrag()
    {
        if (enabled)
        {
            var pos = transform.localPosition;
            var num = Input.GetAxis("Mouse Y") * moveSpd * Time.deltaTime * dir + curValue;
            curValue = Mathf.Clamp(num, minValue, maxValue);
            if (connItem != null)
            {
                // pos.y is the old position, so the argument is this frame's step divided by the
                // signed travel.
                connItem.changeValue((curValue - pos.y) / dirLen);
            }

            pos.y = curValue;
            transform.localPosition = pos;
            // Clamp returns the bound itself, so reaching endValue matches exactly.
            if (curValue == endValue)
            {
                playWinsnd();
                setFinish();
            }
        }
    }
}
