/*
 * When canOn allows, blocks clicks, hides seeGame and slides the object down to local y -17.475,
 * then after a 0.5-second pause slides it across to local x 15.925 before finishing. doSaveFinish
 * jumps straight to that end position.
 */
using UnityEngine;
using DG.Tweening;

public class lvl2TeshuPlayAn0 : ActionItem 
{

    public GameObject seeGame;
    public override void turnOn()
    {
        if (canOn)
        {
            GameManager.instance.setCanNotClick();
            seeGame.SetActive(false);
            transform.DOLocalMoveY(-17.475f, 0.8f).OnComplete(nextStep);
        }
    }

    public void nextStep()
    {
        transform.DOLocalMoveX(15.925f, 2.8f).OnComplete(setFinish).SetDelay(0.5f);
    }

    public override void doSaveFinish()
    {
        GameManager.instance.setCanClick();
        Vector3 v3 = transform.localPosition;
        v3.y = -17.475f;
        v3.x = 15.925f;
        transform.localPosition = v3;
        setFinish();
    }
}
