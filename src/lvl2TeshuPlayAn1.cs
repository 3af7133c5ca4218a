/*
 * When canOn allows, lowers the object to local y -0.062 over 1.3 seconds, then after a 0.5-second
 * pause swings child to x -80 with an unlock sound. It then re-enables clicks and finishes.
 * doSaveFinish sets both end poses directly.
 */
using UnityEngine;
using DG.Tweening;

public class lvl2TeshuPlayAn1 : ActionItem 
{

    public Transform child;
    public override void turnOn()
    {
        if (canOn)
        {
            playSnd();
            transform.DOLocalMoveY(-0.062f,1.3f).OnComplete(nextStep);
        }

    }

    public void nextStep()
    {
        SoundManager.instance.PlayAudioEffect("unlock");
        child.DOLocalRotate(new Vector3(-80,0,0),1.8f).OnComplete(endAn).SetDelay(0.5f);
    }

    void endAn()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        Vector3 tmp = transform.localPosition;
        tmp.y = -0.062f;
        transform.localPosition = tmp;
        child.localEulerAngles = new Vector3(-80, 0, 0);
        setSaveFinish(true);
    }
}
