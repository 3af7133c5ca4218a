/*
 * Once turnOn enables it, turns the object about local y at speed degrees per second each frame.
 * It finishes once the total turned reaches moveDis. A save restore applies -moveDis at once.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class RotByAxisY : ActionItem
{
    private float hasMoveDis;

    public float moveDis;

    public float speed = -20f;

    private void Update()
    {
        var num = speed * Time.deltaTime;
        transform.Rotate(0f, num, 0f);
        hasMoveDis += num;
        // Abs lets a negative speed count toward moveDis. With speed -20 and moveDis 90, this
        // takes 4.5 s.
        if (Mathf.Abs(hasMoveDis) >= moveDis)
        {
            setFinish();
        }
    }

    public override void turnOn()
    {
        if (canOn)
        {
            playSnd();
            enabled = true;
        }
    }

    public override void doSaveFinish()
    {
        transform.Rotate(0f, -moveDis, 0f);
        setSaveFinish(true);
    }
}
