/*
 * Turns the main camera to the rotation of tarPos over one second, with clicks blocked. It then
 * sets needStop on the first four soldiers of each kind and enables seven view colliders.
 * Restoring a save calls pass on those soldiers instead and enables the colliders without moving
 * the camera.
 */
using UnityEngine;
using DG.Tweening;

public class EndReGameAn0 : ActionItem
{
    public BoxCollider[] seePos; 
    public Transform tarPos;
    public HandAndWeapon0[] allSoldier0;
    public HandAndWeapon[] allSoldier;

    public override void init()
    {
        // The loop counts are fixed, so seePos needs at least seven entries and both soldier
        // arrays at least four.
        for (int i = 0; i < 7; i++)
        {
            seePos[i].enabled = false;
        }
    }

    public override void turnOn()
    {
        if(canOn)
        {
            rotCamera();
        }
    }

    void rotCamera()
    {
        GameManager.instance.setCanNotClick();
        Camera.main.transform.DORotate(tarPos.rotation.eulerAngles, 1f).OnComplete(rotOver);
    }

    public override void doSaveFinish()
    {
        for (int i = 0; i < 4; i++)
        {
            allSoldier[i].pass();
            allSoldier0[i].pass();
        }
        for (int i = 0; i < 7; i++)
        {
            seePos[i].enabled = true;
        }
        setSaveFinish(true);
    }

    void rotOver()
    {
        cameraPos.saveInfo(false);        
        for (int i = 0; i < 4; i++)
        {
            allSoldier[i].needStop = true;
            allSoldier0[i].needStop = true;
        }
        GameManager.instance.setCanClick();
        for (int i = 0; i < 7; i++)
        {
            seePos[i].enabled = true;
        }
        setFinish();
    }
}
