/*
 * Drag-to-rotate lever about its local x axis. Vertical pointer motion from MouseManager, scaled
 * by rotateSpd, deltaTime and dir, moves curValue. curValue is clamped to MoveItem's min and max,
 * unless the two are equal, in which case rotation is unlimited and dragging never finishes it.
 * With finishRot set, releasing the pointer sets or clears hasFinish by how far the lever sits
 * from startValue.
 */
using UnityEngine;

public class RotItemX : MoveItem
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
            float twistAmountY = MouseManager.instance.mousey * rotateSpd * Time.deltaTime * dir + curValue;
            if (!isFree)
            {
                curValue = Mathf.Clamp(twistAmountY, minRot, maxRot);
            }
            else
            {
                curValue = twistAmountY;
            }
            transform.localRotation = Quaternion.Euler(curValue, starty, startz);
            // The exact match works when endValue is a clamp bound: with max 90 and end 90, a
            // curValue of 88 plus a step of 5 clamps to exactly 90.
            if (curValue == endValue && !isFree)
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
                // With startValue 0 and finishRot 45, releasing at 50 sets hasFinish, and a later
                // release at 30 clears it; setFinish is not called here.
                if (!hasFinish && Mathf.Abs(curValue - startValue) >= finishRot)
                {
                    hasFinish = true;
                    Debug.LogWarning("SomeThing lose!!!!!");
                }
                else if(hasFinish && Mathf.Abs(curValue - startValue) < finishRot)
                {
                    hasFinish = false;
                    Debug.LogWarning("SomeThing lose!!!!!");
                }
            }
        }
    }
    public override void changeValue(float v)
    {
        transform.Rotate(v * totalDis, 0, 0);
    }
}
