/*
 * Final door step: turnOn stops the sound, clears the EndLight beams, finishes, reopens clicking
 * and hides backBtn; save restore only clears and finishes.
 */
using UnityEngine;

public class EndDoorAn : ActionItem
{
    public AudioSource snd;
    public EndLight endLight;
    public override void turnOn()
    {
        snd.Stop();
        endLight.endCall();
        setFinish();
        GameManager.instance.setCanClick();
        GameManager.instance.backBtn.SetActive(false);
    }

    public override void doSaveFinish()
    {

        snd.Stop();
        endLight.endCall();
        setSaveFinish(true);
    }
}
