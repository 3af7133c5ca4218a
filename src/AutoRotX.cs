/*
 * On turnOn, rotates the object about its local x axis to endValue, optionally with a bounce ease.
 * Clicks are blocked through GameManager until the tween ends, and selfFinish re-enables them and
 * finishes the item.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class AutoRotX : ActionItem
{
    public float endValue;

    public bool needEase;

    public float time = 1f;

    public override void turnOn()
    {
        if (canOn)
        {
            playSnd();
            GameManager.instance.setCanNotClick();
            // Copying the whole Euler vector and replacing only x keeps y and z as they are when
            // the tween starts.
            var localEulerAngles = transform.localEulerAngles;
            localEulerAngles.x = endValue;
            if (needEase)
            {
                transform.DOLocalRotate(localEulerAngles, time).SetEase(Ease.OutBounce).OnComplete(selfFinish);
                return;
            }

            transform.DOLocalRotate(localEulerAngles, time).OnComplete(selfFinish);
        }
    }

    private void selfFinish()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        // A save restore applies the same x-only change at once.
        var localEulerAngles = transform.localEulerAngles;
        localEulerAngles.x = endValue;
        transform.localEulerAngles = localEulerAngles;
        setSaveFinish(true);
    }
}
