/*
 * Same lever as the vertical version, but driven by horizontal pointer motion.
 * MouseManager.mousex, times rotateSpd, deltaTime and dir, moves the x-axis angle curValue,
 * clamped to min and max unless they match. Reaching endValue through the clamp finishes the item.
 * On release, a nonzero finishRot sets or clears hasFinish from the distance to startValue.
 */
using UnityEngine;

public class RotItemXByX : MoveItem
{
    public float rotateSpd = 80.0f;
    float minRot;
    float maxRot;
    bool isRotate;
    float curValue;
    bool isFree;
    public float finishRot;

    float starty;
    float startz;
    void Start()
    {
        GetTotalDis();
        minRot = minValue;
        maxRot = maxValue;
        curValue = startValue;
        checkEnabled();
        if(minRot == maxRot)
        {
            isFree = true;
        }
        starty = transform.localEulerAngles.y;
        startz = transform.localEulerAngles.z;
    }
    void OnMouseDrag()
    {
        if(enabled)
        {
            float twistAmountX = MouseManager.instance.mousex * rotateSpd * Time.deltaTime * dir + curValue;
            if (!isFree)
            {
                curValue = Mathf.Clamp(twistAmountX, minRot, maxRot);
            }
            else
            {
                curValue = twistAmountX;
            }
            // Only x changes; y and z keep the values read in Start, so the lever holds its
            // mounting orientation.
            transform.localRotation = Quaternion.Euler(curValue, starty, startz);
            if(curValue == endValue && !isFree)
            {
                setFinish();
            }
        }
    }
    void OnMouseUp()
    {
        if(enabled)
        {
            if (finishRot != 0)
            {
                print(Mathf.Abs(curValue - startValue));
                if (!hasFinish && Mathf.Abs(curValue - startValue) >= finishRot)
                {
                    hasFinish = true;
                }
                else if (hasFinish && Mathf.Abs(curValue - startValue) < finishRot)
                {
                    hasFinish = false;
                }
            }
        }
    }

    /// <summary>
    /// Applies a relative turn about x of v scaled by totalDis, which GetTotalDis prepares in
    /// Start.
    /// </summary>
    public override void changeValue(float v)
    {
        transform.Rotate(v * totalDis, 0, 0);
    }
}
