/*
 * Each click swings the object between its starting local Euler angles and endPos. Clicks are
 * ignored while a rotation tween runs. Only an arrival at endPos while hasFinish is false finishes
 * the item; later round trips leave that state alone.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class AutoRotAndBack : ActionItem
{
    public Vector3 endPos;

    private bool canDown;

    private bool isback;

    public float time = 1f;

    private Vector3 startPos;

    public override void init()
    {
        canDown = true;
        // startPos is read as Euler angles here, so init must run before the first click.
        startPos = transform.localEulerAngles;
    }

    private void OnMouseDown()
    {
        if (canDown && canuse())
        {
            canDown = false;
            SoundManager.instance.PlayAudioEffect(audioEffectName);
            if (isback)
            {
                transform.DOLocalRotate(startPos, time).OnComplete(moveOver);
                return;
            }

            transform.DOLocalRotate(endPos, time).OnComplete(moveOver);
        }
    }

    public void moveOver()
    {
        canDown = true;
        // The hasFinish test stops setFinish from being called again on later round trips.
        if (!isback && !hasFinish)
        {
            setFinish(false, true);
        }

        isback = !isback;
    }

    public override void doSaveFinish()
    {
        print("AutoRotAndBack doSaveFinish");
        // A restored item sits at endPos, so the next click turns it back.
        isback = true;
        transform.localEulerAngles = endPos;
        setSaveFinish(false);
    }
}
