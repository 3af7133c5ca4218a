/*
 * One click tweens the target transform's local rotation to endPos, optionally with a bounce ease.
 * Clicks are blocked through GameManager until the tween ends, and the item is then finished. The
 * first accepted click clears canClick for good.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class ClickAutoRotItem : ActionItem
{
    private bool canClick = true;

    public Vector3 endPos;

    public bool needEase;

    public Transform self;

    public float time = 1f;

    public override void init()
    {
        if (self == null)
        {
            self = transform;
        }
    }

    private void OnMouseDown()
    {
        if (canOn && enabled && canClick)
        {
            GameManager.instance.setCanNotClick();
            playSnd();
            canClick = false;
            if (needEase)
            {
                self.DOLocalRotate(endPos, time).OnComplete(moveOver).SetEase(Ease.OutBounce);
                return;
            }

            self.DOLocalRotate(endPos, time).OnComplete(moveOver);
        }
    }

    private void moveOver()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        // This repeats the null fallback from init so a restore works even if init has not set
        // self.
        if (self == null)
        {
            self = transform;
        }

        self.localEulerAngles = endPos;
        setSaveFinish(true);
    }
}
