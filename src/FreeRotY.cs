/*
 * Dragging horizontally spins the object about its local y axis. On release it snaps to the
 * nearest multiple of snap degrees, keeping the x and z angles read in Start. If the snapped step,
 * folded into one turn, equals tarIndex, the item is finished. Presses are locked from release
 * until the snap tween completes.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class FreeRotY : ActionItem
{
    private float RoatedSpeed = 10f;

    public bool checkValue = true;

    private bool canDown = true;

    private bool roate;

    public int snap;

    public bool isSameDir;

    private int dir;

    private float dis;

    public int tarIndex;

    private int index;

    private int per;

    private float initx;

    private float initz;

    private void Start()
    {
        roate = false;
        checkEnabled();
        dir = isSameDir ? 1 : -1;
        if (snap != 0)
        {
            checkValue = true;
            // per counts steps in a full turn, so snap 45 gives 8.
            per = 360 / snap;
        }

        initx = transform.localEulerAngles.x;
        initz = transform.localEulerAngles.z;
    }

    private void Update()
    {
        if (roate)
        {
            if (Input.GetMouseButtonUp(0))
            {
                roate = false;
                if (snap != 0)
                {
                    canDown = false;
                    // With snap 45 and y 100, 100 / 45 = 2.22 rounds to index 2, and the object
                    // eases to 90 degrees.
                    index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                    transform.DOLocalRotate(new Vector3(initx, (index * snap), initz), 0.2f)
                        .OnComplete(checkIndex);
                }
            }
        }
        if (roate)
        {
            var off = MouseManager.instance.mousex * RoatedSpeed * Time.deltaTime * dir;
            if (roate)
            {
                gameObject.transform.Rotate(new Vector3(0f, off, 0f));
            }
        }
    }

    private void OnMouseDown()
    {
        if (canDown)
        {
            roate = true;
        }
    }

    private void checkIndex()
    {
        Debug.Log(index + ":" + index % per + ":" + tarIndex);
        // A y near 360 rounds to index 8 when snap is 45, and 8 % 8 is 0, so it matches tarIndex
        // 0.
        if (index % per == tarIndex)
        {
            setFinish();
        }

        // canDown returns here whether or not the item finished, which re-enables presses.
        canDown = true;
    }
}
