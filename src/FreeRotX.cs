/*
 * Dragging vertically turns the object about its local x axis, while the snap step is read from
 * its Euler y angle. On release, or from showTip, it eases to a step of snap degrees with z fixed
 * at -90. checkIndex then tells conditionItem whether the step, folded into one turn, equals
 * tarIndex, but only when that changes.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class FreeRotX : ActionItem
{
    private float RoatedSpeed = 20f;

    private bool canDown = true;

    private bool roate;

    public int snap;

    public bool isSameDir;

    private int dir;

    private float dis;

    public int tarIndex;

    private int index;

    private int per;

    private bool isfit;

    public override void init()
    {
        roate = false;
        dir = isSameDir ? 1 : -1;
        if (snap != 0)
        {
            // per is the number of steps in a full turn, so snap 30 gives 12. It stays 0 when snap
            // is 0.
            per = 360 / snap;
        }
    }

    /// <summary>
    /// If the object is already on the target step, this only re-checks. Otherwise it eases there
    /// in 0.5 s with presses locked, then checks.
    /// </summary>
    public override void showTip()
    {
        if (index == tarIndex)
        {
            checkIndex();
            return;
        }
        playSnd();
        // canDown stays false until checkIndex runs from the tween callback, so a press during the
        // tween is ignored.
        canDown = false;
        roate = false;
        index = tarIndex;
        print("showTip:" + index + ":" + tarIndex);
        transform.DOLocalRotate(new Vector3(0f, (tarIndex * snap), -90f), 0.5f)
            .OnComplete(checkIndex);
    }

    private void Update()
    {
        if (roate)
        {
            if (Input.GetMouseButtonUp(0))
            {
                roate = false;
                // With snap 90 and y 130, the release rounds to index 1 and eases to 90 degrees.
                // When snap is 0 there is no snap and no check.
                if (snap != 0)
                {
                    canDown = false;
                    index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                    transform.DOLocalRotate(new Vector3(0f, (index * snap), -90f), 0.2f)
                        .OnComplete(checkIndex);
                }
            }
        }
        // This second test sees roate already cleared in the frame of a release, so no drag motion
        // is applied then.
        if (roate)
        {
            var off = MouseManager.instance.mousey * RoatedSpeed * Time.deltaTime * dir;
            if (roate)
            {
                transform.Rotate(new Vector3(off, 0f, 0f));
                // A sound plays each time the rounded step changes during a drag, giving one tick
                // per step.
                var curIndex = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                if (curIndex != index)
                {
                    index = curIndex;
                    playSnd();
                }
            }
        }
    }

    private void OnMouseDown()
    {
        if (canDown)
        {
            roate = true;
            // Setting the index at press time stops the first drag frame from playing a step
            // sound.
            index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
        }
    }

    /// <summary>
    /// index % per folds a full turn back to step 0. With snap 90 and per 4, y 350 rounds to index
    /// 4, and 4 % 4 is 0.
    /// </summary>
    private void checkIndex()
    {
        if (GameInfo.checkGameInfo(tipInfo, false))
        {
            Debug.Log(index + ":" + index % per + ":" + tarIndex);
            if (index % per == tarIndex)
            {
                // isfit makes the condition report fire only on a change: fixedCondition once on
                // entering the target, missCondition once on leaving it.
                if (!isfit)
                {
                    isfit = true;
                    if (conditionItem != null)
                    {
                        conditionItem.fixedCondition(true);
                    }

                    hasFinish = true;
                    Debug.LogWarning("SomeThing lose!!!!!");
                    print("isfit:" + index);
                }
            }
            else if (isfit)
            {
                isfit = false;
                if (conditionItem != null)
                {
                    conditionItem.missCondition(1);
                }

                hasFinish = false;
                Debug.LogWarning("SomeThing lose!!!!!");
            }
        }

        // canDown is restored even when the game-info check fails, so presses are not left locked.
        canDown = true;
    }
}
