/*
 * Dial turned by circling the pointer around its screen-space center, rotating about the local x
 * axis. When canuse is true and a ray from the pointer hits this object within 40 units, the grab
 * captures the current angle and the pointer's bearing from the center. Each later frame with
 * pointer movement adds the change in bearing to the dial, to every linked ConnRoundItem and to a
 * running total. The item finishes once that total reaches moveDis degrees in either direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoundItemX : ActionItem
{
    public Transform roundTransform;
    bool isDrag;
    Vector3 screenCenterPos;
    float startx;
    float starty;
    float deg;
    float curValue;
    float hasMoveDis;
    float off;
    public bool needAutoDestroy = false;
    public List<ConnRoundItem> allConn = new List<ConnRoundItem>();
    public int moveDis = 580;

    float selfRy;
    float selfRz;
    int index;
    public override void init()
    {
        selfRy = transform.localEulerAngles.y;
        selfRz = transform.localEulerAngles.z;
    }

    void Update()
    {
        RaycastHit hit;
        if (canuse())
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40))
            {
                if(hit.collider.gameObject == gameObject)
                {
                    screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);
                    isDrag = true;
                    curValue = transform.localEulerAngles.x;
                    // Past 90 degrees, x reads back as 180 - x with y and z turned half round.
                    if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.y, selfRy)) > 90)
                    {
                        // A dial at 120 degrees is reported as x 60 with y half-turned, so
                        // curValue is restored to 120 before dragging adds to it.
                        curValue = 180 - curValue;
                    }
                    startx = Input.mousePosition.x;
                    starty = Input.mousePosition.y;
                    deg = Mathf.Rad2Deg * Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x);
                }
            }
        }
        if (isDrag)
        {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float newDeg = Mathf.Rad2Deg * Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x);

                off = newDeg - deg;
                // Bearings run from -180 to 180, so crossing the left side jumps by about 360:
                // going from 170 to -175 gives -345, which is corrected to 15.
                if (newDeg * deg < 0)
                {
                    if (off > 200)
                    {
                        off -= 360;
                    }
                    else if (off < -200)
                    {
                        off += 360;
                    }
                }
                for (int i = 0; i < allConn.Count; i++)
                {
                    allConn[i].run(new Vector3(off, 0, 0));
                }
                hasMoveDis += off;
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                curValue += off;
                deg = newDeg;
                transform.localRotation = Quaternion.Euler(curValue, selfRy, selfRz);
                // A tick sound plays whenever the angle enters a new nearest 30-degree slot;
                // moving from 44 to 46 degrees changes the slot from 1 to 2.
                int _index = Mathf.RoundToInt(transform.localEulerAngles.x / 30.0f);
                if(index != _index)
                {
                    index = _index;
                    playSnd(true);
                }
                if (index != _index)
                {
                    index = _index;
                    playSnd();
                }
                // The total is signed, so turning back and forth cancels out; the default of 580
                // needs over one and a half turns in one direction.
                if (Mathf.Abs(hasMoveDis) >= moveDis)
                {
                    setFinish();
                    if(needAutoDestroy)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
        if (isDrag && Input.GetMouseButtonUp(0))
        {
            isDrag = false;
        }
    }

    public override void doSaveFinish()
    {
        setSaveFinish();
    }
}
