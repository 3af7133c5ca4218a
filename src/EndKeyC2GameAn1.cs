using UnityEngine;
using DG.Tweening;

/// <summary>
/// Its turnOn blocks clicks and calls an empty step1, so rotOver, which unblocks them, is not
/// reached from here.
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

    }

    void step2()
    {

    }

    void rotOver()
    {
        cameraPos.saveInfo(false);
        cameraPos.turnOn(true);
        GameManager.instance.setCanClick();
        setFinish();
    }
}
