/*
 * Plays a three-step reveal: the object slides forward, then box slides along x, then box slides
 * down along y, with each step started by the previous tween's finish. After that, the hidden
 * seeBoxCollider is shown and playOver is reported. doEnd applies the same final positions and
 * collider state at once.
 */
using UnityEngine;
using DG.Tweening;

public class UseWushiAn : BaseAnItem
{
    public Transform box;
    public BoxCollider seeBoxCollider;

    public override void init()
    {
        seeBoxCollider.gameObject.SetActive(false);
    }

    public override void doPlay()
    {
        transform.DOLocalMoveZ(0.0847f, 1.1f).OnComplete(step1);
    }

    private void step1()
    {
        SoundManager.instance.PlayAudioEffect("stoneDragShort");
        box.DOLocalMoveX(-5.1805f, 1.1f).OnComplete(step2);
    }

    private void step2()
    {
        SoundManager.instance.PlayAudioEffect("stoneDragShort", true);
        box.DOLocalMoveY(-25.911f, 1f).OnComplete(moveOver);
    }

    private void moveOver()
    {
        seeBoxCollider.gameObject.SetActive(true);
        playOver();
    }

    public override void doEnd()
    {
        seeBoxCollider.gameObject.SetActive(true);
        Vector3 thePos = transform.localPosition;
        thePos.z = 0.0847f;
        transform.localPosition = thePos;
        thePos = box.localPosition;
        thePos.x = -5.1805f;
        thePos.y = -25.911f;
        box.localPosition = thePos;
    }
}
