/*
 * Slides its object to a fixed local position when turned on, blocking clicks during the
 * one-second tween. Afterwards the seeWave collider, disabled in init, becomes clickable and the
 * item finishes; doSaveFinish applies the same end state instantly.
 */
using UnityEngine;
using DG.Tweening;

public class MoveChoutiTopAn : ActionItem
{

    Vector3 endPos = new Vector3(-1.057f, 0.3022041f, -0.05197573f);

    public override void init()
    {
        seeWave.enabled = false;

    }

    public override void turnOn()
    {
        if (canOn)
        {
            GameManager.instance.setCanNotClick();
            playSnd();
            transform.DOLocalMove(endPos, 1).OnComplete(this.moveEnd);
        }
    }

    public BoxCollider seeWave;

    void moveEnd()
    {
        seeWave.enabled = true;
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        transform.localPosition = endPos;
        seeWave.enabled = true;
        setSaveFinish(true);
    }
}
