/*
 * Clicking the object, while it may turn on and input is usable, plays its sound, starts every
 * animation in ans through doPlay and finishes the item. A save restore calls doEnd on each
 * animation instead, so the scene shows the end state without playing anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClickTurnOnItems : ActionItem {
	
	public BaseAnItem[] ans;

    public List<ActionItem> actionItems = new List<ActionItem>();
    public override void init()
    {
        Debug.LogWarning("ClickTurnOnItems need remove actionItems");
    }

    void OnMouseDown()
	{
		if(canOn && canuse())
		{
            playSnd();
            print("ClickTurnOnItems need remove actionItems11111");
            for (int i = 0; i < ans.Length; i++)
            {
                ans[i].doPlay();
            }
            setFinish();
		}
	}

    public override void doSaveFinish()
    {
        for (int i = 0; i < ans.Length; i++)
        {
            ans[i].doEnd();
        }
        setSaveFinish();
    }
}
