/*
 * On turnOn, tweens the local rotation to endValue, optionally with a bouncing ease, and blocks
 * clicks through GameManager until the tween ends.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class AutoRotAll : ActionItem
{
    public Vector3 endValue;

    public bool needEase;

    public float time = 1f;

    public override void turnOn()
    {
        if (canOn)
        {
            playSnd();
            GameManager.instance.setCanNotClick();
            if (needEase)
            {
                transform.DOLocalRotate(endValue, time).SetEase(Ease.OutBounce).OnComplete(selfFinish);
                return;
            }

            transform.DOLocalRotate(endValue, time).OnComplete(selfFinish);
        }
    }

    /// <summary>
    /// This runs as the tween's callback and is the only place clicks are re-enabled, then the item
    /// is marked finished.
    /// </summary>
    private void selfFinish()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        transform.localEulerAngles = endValue;
        setSaveFinish(true);
    }
}
