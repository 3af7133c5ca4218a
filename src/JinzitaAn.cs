/*
 * Slides to local z 0.05 over 0.5 seconds, then reports finished.
 */
using UnityEngine;
using DG.Tweening;

public class JinzitaAn : ActionItem 
{
    public override void turnOn()
    {
        transform.DOLocalMoveZ(0.05f,0.5f).OnComplete(playan);
    }

    public void playan()
    {
        setFinish();
    }
}
