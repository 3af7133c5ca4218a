/*
 * Slides the statue container up to local y 6 over 2.5 seconds. It then rotates gameCont back to
 * zero while moving topPlane to z -37.073, and finally enables box. seeUseItem is switched off and
 * clicks are blocked at the start, and clicks return once the rotation ends. The save path applies
 * the same end values directly.
 */
using UnityEngine;
using DG.Tweening;

public class Level6DiaoXiangAn0 : ActionItem
{
    public Transform diaoxiangCont;
    public Transform gameCont;
    public Transform topPlane;
    public BoxCollider box; 
    public BoxCollider seeUseItem;

    public override void init()
    {
        box.enabled = false;
    }

    public override void turnOn()
    {
        if(canOn)
        {
            seeUseItem.enabled = false;
            GameManager.instance.setCanNotClick();
            SoundManager.instance.PlayAudioEffect("stoneDragLong");
            diaoxiangCont.DOLocalMoveY(6f, 2.5f).OnComplete(step1);
        }
    }

    void step1()
    {
        SoundManager.instance.PlayAudioEffect("stoneDragShort");
        gameCont.DOLocalRotate(new Vector3(0f, 0f, 0f), 1.5f).OnComplete(step2);
        // This move is not chained: it runs alongside the 1.5 second rotation and ends first,
        // after one second.
        topPlane.DOLocalMoveZ(-37.073f, 1f);
    }

    void step2()
    {
        GameManager.instance.setCanClick();
        box.enabled = true;     
        setFinish();
    }

    public override void doSaveFinish()
    {
        Vector3 pos = diaoxiangCont.localPosition;
        pos.y = 6f;
        diaoxiangCont.localPosition = pos;

        gameCont.localEulerAngles = Vector3.zero;

        pos = topPlane.localPosition;
        pos.z = -37.073f;
        topPlane.localPosition = pos;

        box.enabled = true;
        setSaveFinish(true);
    }

}
