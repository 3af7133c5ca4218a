/*
 * When turned on, parents extra to this object so it spins along, turns it a full circle about z
 * over three seconds, then hides all and finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TeshuPlayAn3 : ActionItem
{

    public Transform extra;
    public GameObject all;
    void Start()
    {
        checkEnabled();
    }
    public override void turnOn()
    {
        base.turnOn();
        extra.parent = transform;
        // FastBeyond360 plays the whole turn instead of taking the shortest path to the same
        // orientation.
        transform.DOLocalRotate(new Vector3(0, 0, 360), 3,RotateMode.FastBeyond360).OnComplete(hideAll);        
    }

    public void hideAll()
    {
        all.SetActive(false);
        setFinish();
    }
}
