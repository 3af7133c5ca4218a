/*
 * Records its info string in GameInfo and finishes, both when turned on live and when restored
 * from a save.
 */
using UnityEngine;

public class GetGameInfoItem : ActionItem
{
    public string info;
    public override void turnOn()
    {
        if(canOn)
        {
            GameInfo.addGameInfo(info);
            setFinish();
        }
    }

    public override void doSaveFinish()
    {
        GameInfo.addGameInfo(info);
        setSaveFinish();
    }
}
