/*
 * Toggles the object between its starting local position and endPos, one tween per click. Clicks
 * are ignored while a tween runs, because canDown stays false until moveOver runs. Arriving at
 * endPos marks the item finished, and starting the trip back marks it unfinished.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

public class AutoMoveAndBack : ActionItem
{
    public Vector3 endPos;

    private bool canDown;

    private bool isback;

    public float time = 1f;

    private Vector3 startPos;

    private bool needCheck;

    public bool needStop;

    public override void init()
    {
        canDown = true;
        // startPos is read here, so init must run before the first click, or the return tween
        // heads to the zero vector.
        startPos = transform.localPosition;
    }

    private void OnMouseDown()
    {
        if (canDown && canuse())
        {
            canDown = false;
            playSnd();
            if (isback)
            {
                setNoFinish();
                transform.DOLocalMove(startPos, time).OnComplete(moveOver);
                return;
            }

            transform.DOLocalMove(endPos, time).OnComplete(moveOver);
        }
    }

    public void moveOver()
    {
        canDown = true;
        if (!isback)
        {
            setFinish(needStop, true);
        }

        // isback flips only when a tween completes, so it always gives the direction of the next
        // click.
        isback = !isback;
    }

    /// <summary>
    /// A restored finish places the object at endPos with isback set, so the next click moves it
    /// back.
    /// </summary>
    public override void doSaveFinish()
    {
        isback = true;
        transform.localPosition = endPos;
        print("AutoMoveAndBack:" + endPos);
        setSaveFinish(needStop);
    }
}
