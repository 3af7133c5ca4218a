/*
 * Dragging horizontally turns the object about its local z axis, measured in snap-degree steps
 * from the z angle read in init. Releasing eases it to the nearest step. checkIndex then tells
 * conditionItem whether the step, folded into one turn, equals tarIndex, but only when that
 * changes. showTip eases straight to the target step.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class FreeRotZ : ActionItem
{
    public float RoatedSpeed = 100f;

    private bool canDown = true;

    private bool roate;

    public int snap;

    public bool isSameDir;

    private float baseRot;

    private int dir;

    private float dis;

    public int tarIndex;

    private int index;

    private int per;

    private bool isfit;

    public override void showTip()
    {
        // canDown is cleared first so no drag can start before checkIndex restores it.
        canDown = false;
        if (index == tarIndex)
        {
            // Clearing isfit lets checkIndex report the fit again even though the object is
            // already on the target step.
            isfit = false;
            checkIndex();
            return;
        }
        playSnd();

        index = tarIndex;
        transform.DOLocalRotate(new Vector3(0f, 0f, baseRot + index * snap), 0.5f)
            .OnComplete(checkIndex);
    }

    public override void init()
    {
        roate = false;
        dir = isSameDir ? 1 : -1;
        if (snap != 0)
        {
            per = 360 / snap;
        }

        // Steps count from this starting z, so step 0 is the starting pose, not zero degrees.
        baseRot = transform.localEulerAngles.z;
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
                    // With baseRot 10, snap 30 and z 75, (75 - 10) / 30 = 2.17 rounds to 2, so the
                    // object eases to z 70.
                    index = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);
                    transform.DOLocalRotate(new Vector3(0f, 0f, baseRot + index * snap), 0.2f)
                        .OnComplete(checkIndex);
                }
            }
        }

        if (roate)
        {
            var off = MouseManager.instance.mousex * RoatedSpeed * Time.deltaTime * dir;
            transform.Rotate(new Vector3(0f, 0f, off));
            // A tick sound plays whenever the rounded step changes mid-drag.
            var curIndex = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);
            if (curIndex != index)
            {
                index = curIndex;
                playSnd();
            }
        }
    }

    private void OnMouseDown()
    {
        if (enabled && canDown)
        {
            roate = true;
        }
    }

    private void checkIndex()
    {
        if (GameInfo.checkGameInfo(tipInfo, false))
        {
            // The double modulo keeps negative indexes in range. With per 12, index -1 gives (-1 %
            // 12 + 12) % 12 = 11, while -1 % 12 alone is -1.
            if ((index % per + per) % per == tarIndex)
            {
                if (!isfit)
                {
                    isfit = true;
                    // conditionItem is used without a null test, so it must be assigned whenever
                    // the game-info check can pass.
                    conditionItem.fixedCondition(true);
                    hasFinish = true;
                    Debug.LogWarning("SomeThing lose!!!!!");
                }
            }
            else if (isfit)
            {
                isfit = false;
                conditionItem.missCondition(1);
                hasFinish = false;
                Debug.LogWarning("SomeThing lose!!!!!");
            }
        }

        // Presses are re-enabled whatever the check found.
        canDown = true;
    }
}
