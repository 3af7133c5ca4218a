/*
 * When turned on, this blocks clicks, disables the four box colliders, parents extra to this
 * object and plays a sound. It then spins a full turn about z over two seconds, and hideAll
 * restores clicks and finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TeshuPlayAn4 : ActionItem
{

    public Transform extra;
    public BoxCollider box0;
    public BoxCollider box1;
    public BoxCollider box2;
    public BoxCollider box3;
    public override void turnOn()
    {
        GameManager.instance.setCanNotClick();
        base.turnOn();
        box0.enabled = false;
        box1.enabled = false;
        box2.enabled = false;
        box3.enabled = false;
        extra.parent = transform;
        transform.DOLocalRotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).OnComplete(hideAll);
        SoundManager.instance.PlayAudioEffect("trick2");
    }

    public void hideAll()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    /// <summary>
    /// A restore deactivates the boxes' whole GameObjects, not just their colliders, and leaves
    /// extra where it is.
    /// </summary>
    public override void doSaveFinish()
    {
        box0.gameObject.SetActive(false);
        box1.gameObject.SetActive(false);
        box2.gameObject.SetActive(false);
        box3.gameObject.SetActive(false);
        setSaveFinish();
    }
}
