/*
 * A pressable stone: a click while enabled and not yet pressed tweens it to local y 0.009 over 0.5
 * s and then reports it through callBack, and back() returns it to y 0, clearing isPush only when
 * that tween ends. showTip and showTipNow move it the same way without reporting.
 */
using DG.Tweening;
using UnityEngine;

public class PushItem : MonoBehaviour
{
    public int Id;

    public delegate void OnPush(PushItem item);

    public OnPush callBack;

    bool isPush;
    public void init(int _id)
    {
        Id = _id;
    }

    private void OnMouseDown()
    {
        if (!isPush && enabled)
        {
            isPush = true;
            SoundManager.instance.PlayAudioEffect("stoneMoveVeryFast");

            transform.DOLocalMoveY(0.009f, 0.5f)
                .OnComplete(pushOver);
        }
    }

    public void showTip()
    {
        if (!isPush)
        {
            isPush = true;
            transform.DOLocalMoveY(0.009f, 0.5f);
        }
    }

    public void showTipNow()
    {

            Vector3 tempPos = transform.localPosition;
            tempPos.y = 0.009f;
            transform.localPosition = tempPos;
        
    }

    private void pushOver()
    {
        callBack(this);
    }

    public void back()
    {
        this.transform.DOLocalMoveY(0, 0.5f)
            .OnComplete(backOver);

    }

    void backOver()
    {
        isPush = false;
    }
}
