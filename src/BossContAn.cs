/*
 * Plays a two-stage move: with clicks blocked, the object tweens to world y -18.5 over 2 seconds,
 * swaps hide for show and turns game1 off, then tweens to y -17.367 and re-enables clicks and
 * seeGame2 before finishing. doSaveFinish applies the same end state at once without moving the
 * transform.
 */
using UnityEngine;
using DG.Tweening;

public class BossContAn : ActionItem 
{
    public GameObject hide;
    public GameObject show;
    public Transform pos;

    public BoxCollider seeGame1;
    public BoxCollider seeGame2;

    public GameObject game1;

    public override void turnOn()
    {
        GameManager.instance.setCanNotClick();

        DelayCall.instance.Call(playSnd,1.6f);

        seeGame1.enabled = false;
        // Both colliders stay off for the whole move; only seeGame2 comes back, in moveOver.
        seeGame2.enabled = false;

        transform.DOMoveY(-18.5f, 2f).OnComplete(moveDown);
    }

    
    void moveDown()
    {
        // hide is destroyed, so moveDown can only run once. The save path destroys it too.
        Destroy(hide);
        show.SetActive(true);
        game1.SetActive(false);
        transform.DOMoveY(-17.367f, 2f).OnComplete(moveOver);
    }

    void moveOver()
    {
        GameManager.instance.setCanClick();
        seeGame2.enabled = true;
        setFinish();
    }

    public override void doSaveFinish()
    {
        Destroy(hide);
        game1.SetActive(false);
        seeGame1.enabled = false;
        seeGame2.enabled = true;
        show.SetActive(true);
        setSaveFinish(true);
    }
}
