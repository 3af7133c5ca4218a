/*
 * On turn on, kills the tweens of the given DOTweenAnimation, eases this object back to zero world
 * rotation over one second, then finishes.
 */
using UnityEngine;
using DG.Tweening;

public class StopAutoAn : ActionItem
{
    public DOTweenAnimation an;
    void Start()
    {
    }

    public override void turnOn()
    {
        an.DOKill();
        print("StopAutoAn");
        transform.DORotate(Vector3.zero, 1).OnComplete(setFinish);
    }
}
