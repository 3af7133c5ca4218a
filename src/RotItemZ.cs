/*
 * Turns the object about its local z axis as the mouse circles its on-screen center. Each frame's
 * change in the mouse angle around that center goes to this object and to each ConnRoundItem in
 * allConn. One press that adds up to more than 540 degrees finishes the item.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class RotItemZ : ActionItem
{
    public List<ConnRoundItem> allConn = new List<ConnRoundItem>();

    public Transform roundTransform;

    private bool isDrag;

    private Vector3 screenCenterPos;

    private float startx;

    private float starty;

    private float deg;

    private float curValue;

    private float hasMoveDis;

    private float off;

    public bool needAutoDestroy;

    private float selfRx;

    private float selfRy;

    public bool isSamdDir;

    private int dir;

    private int index;

    public override void init()
    {
        dir = isSamdDir ? 1 : -1;
        // x and y are kept from init, and only z follows the drag.
        selfRx = transform.localEulerAngles.x;
        selfRy = transform.localEulerAngles.y;
    }

    private void Update()
    {
        RaycastHit raycastHit;
        // A drag starts only when the press ray hits this object's collider within 40 units of the
        // main camera.
        if (Input.GetMouseButtonDown(0) &&
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, 40f) &&
            raycastHit.collider.gameObject == gameObject)
        {
            // The object's screen position, fixed for the drag, is the pivot for all mouse angles.
            screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);
            isDrag = true;
            // hasMoveDis restarts at each press, so the 540 degrees must come from one drag.
            hasMoveDis = 0f;
            curValue = transform.localEulerAngles.z;
            startx = Input.mousePosition.x;
            starty = Input.mousePosition.y;
            // 57.29578 converts the Atan2 result from radians to degrees, giving an angle between
            // -180 and 180.
            deg = 57.29578f *
                  Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x);
        }

        if (isDrag)
        {
            // Frames without mouse motion are skipped, so no zero steps reach the linked items.
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                var num = 57.29578f * Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y,
                    Input.mousePosition.x - screenCenterPos.x);
                off = num - deg;
                // When the sign flips across the ±180 line, the raw difference is near ±360. deg
                // 170 and num -170 give -340, which is corrected to +20. A flip across 0, such as
                // 5 to -5, gives -10 and is left alone.
                if (num * deg < 0f)
                {
                    if (off > 200f)
                    {
                        off -= 360f;
                    }
                    else if (off < -200f)
                    {
                        off += 360f;
                    }
                }

                // dir is applied after the wrap, so linked items and this object get the same
                // signed step.
                off *= dir;
                for (var i = 0; i < allConn.Count; i++)
                {
                    allConn[i].run(new Vector3(0f, 0f, off));
                }

                hasMoveDis += off;
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                curValue += off;
                deg = num;
                transform.localRotation = Quaternion.Euler(selfRx, selfRy, curValue);
                // A tick sound plays each time z enters a new 30-degree step.
                var curIndex = Mathf.RoundToInt(transform.localEulerAngles.z / 30f);
                if (index != curIndex)
                {
                    index = curIndex;
                    playSnd(true);
                }

                // 540 degrees is one and a half turns, in either direction because of Abs.
                if (Mathf.Abs(hasMoveDis) > 540f)
                {
                    setFinish();
                    if (needAutoDestroy)
                    {
                        gameObject.SetActive(false);
                        enabled = false;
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
        setSaveFinish(true);
    }
}
