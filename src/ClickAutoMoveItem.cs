/*
 * One click tweens the target transform to endPos and finishes the item on arrival. The target is
 * self, or this object if self is empty. The first accepted click clears canClick, and nothing in
 * this class sets it again, so the move happens once.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

public class ClickAutoMoveItem : ActionItem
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
            canClick = false;
            playSnd();
            if (needEase)
            {
                // OnComplete and SetEase both configure the same tween before it plays, so their
                // order does not matter.
                self.DOLocalMove(endPos, time).OnComplete(endMove).SetEase(Ease.InBack);
                return;
            }

            self.DOLocalMove(endPos, time).OnComplete(endMove);
        }
    }

    private void endMove()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        // Calling init here ensures self is not null before its position is written.
        init();
        self.localPosition = endPos;
        setSaveFinish(true);
    }
}
