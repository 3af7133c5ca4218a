/*
 * Runs a four-stone switch puzzle: clicking a raised stone presses it in and flips each stone
 * linked to it in allConn. Update takes clicks, changePos flips one stone and tweens its height,
 * and WaitAndRun calls check once the tweens are done to reopen input or finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FuWenGame : ActionItem
{

    int[] conn0 = { 2 };
    int[] conn1 = { 3, 2 };
    int[] conn2 = { 1, 3 };
    int[] conn3 = { 2 };

    /// <summary>
    /// For each stone, 1 means raised and 0 means pressed in; all start raised.
    /// </summary>
    int[] stateArr = { 1, 1, 1, 1 };


    public List<Transform> allItemTransfor;
    int[][] allConn;

    float inPos = 0.01f;
    float outPos;

    // 可以玩
    bool canDown;

    public override void init()
    {

        allConn = new int[4][] { conn0, conn1, conn2, conn3 };
        canDown = true;
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0) && canDown)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f))
            {
                if (hitInfo.collider.tag.Equals(Tags.actionItem))
                {
                    // The stone's index is the single digit at character 3 of its name.
                    int tempOb = int.Parse(hitInfo.transform.name.Substring(3, 1));
                    if (stateArr[tempOb] == 1)
                    {
                        canDown = false;
                        playSnd();
                        // For example, with all raised, clicking stone 0 flips stone 2 and then
                        // stone 0, leaving {0, 1, 0, 1}.
                        for (int i = 0; i < allConn[tempOb].Length; i++)
                        {
                            changePos(allConn[tempOb][i]);
                        }
                        // 等动画 时间差不多了 执行结束检查

                        StartCoroutine(WaitAndRun(0.85f));
                    }
                    // Runs for any click, so a stone already pressed in is only raised again,
                    // without flipping its links or locking input.
                    changePos(tempOb);
                }
            }
        }
    }

    void changePos(int index)
    {
        if (stateArr[index] == 1)
        {
            stateArr[index] = 0;
            allItemTransfor[index].DOLocalMoveY(inPos, 0.8f);
        }
        else
        {
            stateArr[index] = 1;
            allItemTransfor[index].DOLocalMoveY(outPos, 0.8f);
        }
    }

    IEnumerator WaitAndRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        check();
    }

    /// <summary>
    /// Reopens input while any stone is raised; when all four are pressed in it blocks scene clicks
    /// and finishes.
    /// </summary>
    void check()
    {
        for (int i = 0; i < 4; i++)
        {
            if (stateArr[i] == 1)
            {
                canDown = true;

                return;
            }
        }
        GameManager.instance.setCanNotClick();
        setFinish();

    }

    public override void showTip()
    {
        // Acts only while the component is enabled: sinks each raised stone and finishes after one
        // second.
        if (enabled)
        {
            canDown = false;
            GameManager.instance.setCanNotClick();
            for (int i = 0; i < stateArr.Length; i++)
            {
                if (stateArr[i] == 1)
                {
                    allItemTransfor[i].DOLocalMoveY(inPos, 0.8f);
                }
            }
            StartCoroutine(WaitAndWin(1));

        }
    }

    IEnumerator WaitAndWin(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        setFinish();
    }

    /// <summary>
    /// Restores a saved solved state at once, with every stone placed at the pressed-in height and
    /// input locked.
    /// </summary>
    public override void doSaveFinish()
    {
        canDown = false;
        for (int i = 0; i < stateArr.Length; i++)
        {
            Vector3 temppos = allItemTransfor[i].localPosition;
            temppos.y = inPos;
            allItemTransfor[i].localPosition = temppos;
        }
        
        setSaveFinish(true);
    }
}
