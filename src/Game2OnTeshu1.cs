/*
 * Calls GameManager.addClickGoto with its cameraPos. After two seconds it uses tools 1, 2 and 3,
 * marks itself finished and shows the EyeGame board through readyOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game2OnTeshu1 : ActionItem
{

    public EyeGame game;
    public override void readyGo()
    {
        GameManager.instance.addClickGoto(cameraPos, true,1.25f);
        StartCoroutine(WaitAndRun(2));
    }

    IEnumerator WaitAndRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Inventory.instance.useToolById(1);
        Inventory.instance.useToolById(2);
        Inventory.instance.useToolById(3);
        setFinish();
        game.readyOn();
    }


}
