/*
 * Follows the same unlock pattern as the first boss key, but here the lid gaizi rotates, not the
 * game, and readying happens as the lift starts. Clicks stay blocked from turnOn until rotOver.
 * rotOver calls saveInfo(false) and turnOn(true) on cameraPos before marking the item finished.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Unlocks the second boss game: turns the lid to zero, lifts the game to y 0.1, readies it and
/// opens its view.
/// </summary>
public class EndKeyC2GameAn1 : ActionItem
{
    public BoxCollider seeBoss2Up;
    public UpDownZhuGame game;
    public Transform gaizi;

    public override void init()
    {
        seeBoss2Up.enabled = false;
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
        gaizi.DOLocalRotate(Vector3.zero, 1f).OnComplete(step2);
    }

    void step2()
    {
        game.transform.DOLocalMoveY(0.1f, 1f).OnComplete(rotOver);
        // ready and the collider change run as soon as the lift tween starts; only the click
        // unblock and setFinish wait for it to complete.
        game.ready();
        seeBoss2Up.enabled = true;
    }

    void rotOver()
    {
        cameraPos.saveInfo(false);
        cameraPos.turnOn(true);
        GameManager.instance.setCanClick();
        setFinish();
    }

    /// <summary>
    /// Sets the end pose directly and uses readyNow, without calling cameraPos or blocking clicks.
    /// </summary>
    public override void doSaveFinish()
    {
        gaizi.localEulerAngles = Vector3.zero;
        Vector3 pos = game.transform.localPosition;
        pos.y = 0.1f;
        game.transform.localPosition = pos;
        game.readyNow();
        seeBoss2Up.enabled = true;
        setSaveFinish(true);
    }
}
