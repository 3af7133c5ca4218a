/*
 * When turned on, rotates this object to local angles -90, 45, 0 over one second, then finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TeshuPlayAn2 : ActionItem
{
    void Start()
    {
        checkEnabled();
    }
    public override void turnOn()
    {
        base.turnOn();
        transform.DOLocalRotate(new Vector3(-90, 45, 0), 1).OnComplete(setFinish);
    }
}
