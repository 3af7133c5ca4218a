/*
 * Hides seeGame and tips gameCont to -90 on x. It then reparents gameCont under this object and
 * raises both to local y 10.51 before finishing, with clicks blocked the whole time.
 */
using UnityEngine;
using DG.Tweening;

public class Level6EndDoorAn1 : ActionItem
{
    public Transform gameCont;
    public GameObject seeGame;

    public override void turnOn()
    {
        if(canOn)
        {
            GameManager.instance.setCanNotClick();
            seeGame.SetActive(false);
            gameCont.DOLocalRotate(new Vector3(-90f, 0f, 0f), 1.5f).OnComplete(step1);
        }
    }

    void step1()
    {
        playSnd();
        // Reparenting first makes gameCont ride along with the upward move of this transform.
        gameCont.parent = transform;
        transform.DOLocalMoveY(10.51f, 3f).OnComplete(step2);
    }

    void step2()
    {
        setFinish();
        GameManager.instance.setCanClick();
    }



    public override void doSaveFinish()
    {
        seeGame.SetActive(false);
        // The save path hides gameCont outright instead of carrying it up.
        gameCont.gameObject.SetActive(false);
        Vector3 pos = transform.localPosition;
        pos.y = 10.51f;
        transform.localPosition = pos;

        setSaveFinish(true);
    }
}
