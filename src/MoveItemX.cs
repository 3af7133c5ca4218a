/*
 * Drags the object along local x between startValue and endValue using horizontal mouse motion. It
 * finishes when the clamped position reaches endValue.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class MoveItemX : MoveItem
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
            var num = Input.GetAxis("Mouse X") * moveSpd * Time.deltaTime * dir + curValue;
            curValue = Mathf.Clamp(num, minValue, maxValue);
            if (connItem != null)
            {
                // pos still holds the old x, so this is the frame's step as a fraction of the
                // travel. A 0.2 step over a 0 to 4 travel gives 0.05.
                connItem.changeValue((curValue - pos.x) / dirLen);
            }

            pos.x = curValue;
            transform.localPosition = pos;
            // Exact equality holds because Clamp returns the bound itself once the drag passes the
            // end.
            if (curValue == endValue)
            {
                setFinish();
            }
        }
    }
}
