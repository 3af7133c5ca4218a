/*
 * Plays an unlock sequence on an UpDownZhuGame: it rotates the game back to zero, then lifts it to
 * local y 0.1, then readies it and enables the seeBossGame collider. Clicks are blocked from
 * turnOn until rotOver lets them back. doSaveFinish jumps straight to the end state and uses
 * readyNow instead of ready.
 */
using UnityEngine;
using DG.Tweening;

public class EndKeyC1GameAn1 : ActionItem
{
    public BoxCollider seeBossGame;
    public UpDownZhuGame game;

    public override void init()
    {
        seeBossGame.enabled = false;
    }

    public override void turnOn()
    {
        if(canOn)
        {
            GameManager.instance.setCanNotClick();
            step1();
        }
    }

    void step1()
    {
        playSnd("unlock");
        // step2 only starts when the rotation tween completes, so the two moves run one after the
        // other.
        game.transform.DOLocalRotate(Vector3.zero, 1f).OnComplete(step2);
    }

    void step2()
    {
        game.transform.DOLocalMoveY(0.1f, 1f).OnComplete(rotOver);
    }

    void rotOver()
    {
        game.ready();
        GameManager.instance.setCanClick();
        seeBossGame.enabled = true;
        setFinish();
    }

    public override void doSaveFinish()
    {
        game.transform.localEulerAngles = Vector3.zero;
        Vector3 pos = game.transform.localPosition;
        pos.y = 0.1f;
        game.transform.localPosition = pos;
        game.readyNow();
        seeBossGame.enabled = true;
        setSaveFinish(true);
    }
}
