/*
 * When turned on, only re-enables scene clicking through GameManager, without checking canOn.
 */
using UnityEngine;

public class GreenGameOn : ActionItem
{

    public override void turnOn()
    {
        GameManager.instance.setCanClick();
    }
}
