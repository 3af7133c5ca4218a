/*
 * When turned on, slides this object to local z 0.0735 over one second, then finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TeshuPlayAn1 : ActionItem
{
    void Start()
    {
        checkEnabled();
    }
    public override void turnOn()
    {
        base.turnOn();
        transform.DOLocalMoveZ(0.0735f, 1).OnComplete(setFinish);
    }
}
