/*
 * Runs a puzzle of five rotating discs. init gives each pan a different random offset of 0 to 4
 * steps of 60 degrees around z and remembers it in initIndex. Each time a RotStarItem finishes
 * snapping, callBack finishes the game when every item's step plus its offset, taken mod 6,
 * matches the first item's. showTip finishes outright.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RotStarGame : ActionItem
{
    public Transform[] allPan;
    int num=5;
    public RotStarItem[] allItem;
    int[] initIndex = new int[5];
    List<int> initList = new List<int>() {0,1,2,3,4 };

    public override void init()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].callBack = callBack;
            // Random.Range with ints excludes Count, and removing the drawn value keeps all five
            // offsets different.
            int idx = Mathf.FloorToInt(Random.Range(0, initList.Count));
            initIndex[i] = initList[idx];            
            allPan[i].Rotate(0f, 0f, initList[idx] * 60);
            initList.RemoveAt(idx);
        }
        hideBoxCollider();
    }

    public override void showTip()
    {
        setFinish();
    }

    public override void doSaveFinish()
    {
        hideBoxCollider();
        setSaveFinish(true);
    }

    void callBack(RotStarItem item)
    {
        // Example: item index 4 with offset 3 gives 7, reduced to 1; one subtraction suffices
        // because the sum is at most 10.
        int idx = (allItem[0].index + initIndex[0]);
        print(idx);
        if (idx >= 6)
        {
            idx -= 6;
        }
        for (int i = 1; i < num; i++)
        {
            print(i+"::"+ allItem[i].index + "::" + initIndex[i]);
            int tar = (allItem[i].index + initIndex[i]);
            if (tar >= 6)
            {
                tar -= 6;
            }
            // Any item out of line with the first ends the check without finishing.
            if(idx != tar)
            {
                return;
            }
        }
        setFinish();
        print("fffffffffffffffff");
    }

    public override void turnOn()
    {
        if (canOn)
        {
            base.turnOn();
            showBoxCollider();
        }
    }

    public override void turnOff()
    {
        if (canOn)
        {
            return;
        }
    }

    void hideBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].enabled = false;
        }
    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allItem[i].enabled = true;
        }
    }
}
