/*
 * turnOn moves the camera to newCameraPos over one second, then finishes the item 0.1 s after the
 * move ends.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class JustMoveCamera : ActionItem
{
    public Transform newCameraPos;

    public override void turnOn()
    {
        GameManager.instance.updateCameraPos(newCameraPos, 1f);
        DelayCall.instance.Call(setFinish, 1.1f);
    }

    public override void doSaveFinish()
    {
        setSaveFinish(true);
    }
}
