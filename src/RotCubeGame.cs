/*
 * Runs a puzzle of twenty RotCubeItem cubes in four rows of five, the rows being index ranges 0-4,
 * 5-9, 10-14 and 15-19. After each cube settles, rotOver counts the rows whose five cubes all fit;
 * four rows finish the puzzle, and a smaller count slides the four doors to match it. showTip
 * instead walks the camera through the rows in the order 5-9, 15-19, 10-14, 0-4, turning each row
 * that does not fit to its base rotation before moving on, and ends with stepEnd.
 */
using DG.Tweening;
using UnityEngine;

public class RotCubeGame : ActionItem
{
    public RotCubeItem[] allCubeItem;
    public Transform[] allDoor;
    int step;
    public Transform[] allCamera;

    int num = 20;

    public override void init()
    {
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].callBack = rotOver;
        }
    }

    private void rotOver(RotCubeItem item)
    {
        int passNum = 0;

        for (int i = 0; i < 4; i++)
        {
            // Example: rows 0-4 and 10-14 fitting give passNum 2; if step was 1, the doors tween
            // to local z -0.16.
            if (allCubeItem[i * 5].isFit() && allCubeItem[i * 5 + 1].isFit() && allCubeItem[i * 5 + 2].isFit() && allCubeItem[i * 5 + 3].isFit() && allCubeItem[i * 5 + 4].isFit())
            {
                passNum++;
            }
        }

        if(passNum == 4)
        {
            playWinsnd();
            GameManager.instance.setCanNotClick();
            hideBoxCollider();
            setFinish();
        }else
        {
            // Doors move only when the row count changes, in either direction, so breaking a
            // finished row slides them back.
            if(step != passNum)
            {
                SoundManager.instance.PlayAudioEffect("stoneMoveFast");
                step = passNum;
                for (int i = 0; i < 4; i++)
                {
                    allDoor[i].DOLocalMoveZ( -0.08f * step, 0.4f);
                }
            }
        }
    }

    public override void showTip()
    {

        hideBoxCollider();
        // Marks the puzzle as passed so later turnOn calls no longer re-enable the cubes.
        isPass = true;
        GameManager.instance.setCanNotClick();

        GameManager.instance.updateCameraPos(allCamera[0], 0.5f);

        // Waits slightly longer than the 0.5 s camera move, so the first row is checked with the
        // camera in place.
        DelayCall.instance.Call(showTip0, 0.51f);


    }

    public override void doSaveFinish()
    {
        hideBoxCollider();
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].showTipNow();
        }
        setSaveFinish(true);
    }

    void showTip0()
    {
        // A row that already fits gets no sound or hint and the next camera move starts at once;
        // otherwise its cubes turn to base rotation and wait0 moves on after 1 s.
        if (allCubeItem[5].isFit() && allCubeItem[6].isFit() && allCubeItem[7].isFit() && allCubeItem[8].isFit() && allCubeItem[9].isFit())
        {
            GameManager.instance.updateCameraPos(allCamera[1], 0.5f);

            DelayCall.instance.Call(showTip1, 1f);
        }
        else
        {
            playSnd();
            for (int i = 5; i < 10; i++)
            {
                allCubeItem[i].showTip();
            }

            DelayCall.instance.Call(wait0, 1f);
        }
    }

    void wait0()
    {
        GameManager.instance.updateCameraPos(allCamera[1], 0.8f);

        DelayCall.instance.Call(showTip1, 1f);
    }

    void wait1()
    {
        GameManager.instance.updateCameraPos(allCamera[2], 0.8f);
        DelayCall.instance.Call(showTip2, 1f);
    }

    void wait2()
    {
        GameManager.instance.updateCameraPos(allCamera[3], 0.8f);
        DelayCall.instance.Call(showTip3, 1f);
    }

    void showTip1()
    {

        if (allCubeItem[15].isFit() && allCubeItem[16].isFit() && allCubeItem[17].isFit() && allCubeItem[18].isFit() && allCubeItem[19].isFit())
        {
            GameManager.instance.updateCameraPos(allCamera[2], 0.5f);
            DelayCall.instance.Call(showTip2, 1f);
        }
        else
        {
            playSnd();
            for (int i = 15; i < 20; i++)
            {
                allCubeItem[i].showTip();
            }


            DelayCall.instance.Call(wait1, 1f);

        }
    }

    void showTip2()
    {
        if (allCubeItem[10].isFit() && allCubeItem[11].isFit() && allCubeItem[12].isFit() && allCubeItem[13].isFit() && allCubeItem[14].isFit())
        {
            GameManager.instance.updateCameraPos(allCamera[3], 0.5f);
            DelayCall.instance.Call(showTip3, 1f);
        }
        else
        {
            playSnd();
     
            for (int i = 10; i < 15; i++)
            {
                allCubeItem[i].showTip();
            }
            DelayCall.instance.Call(wait2, 1f);
        }
    }
    

    void showTip3()
    {
        if (allCubeItem[0].isFit() && allCubeItem[1].isFit() && allCubeItem[2].isFit() && allCubeItem[3].isFit() && allCubeItem[4].isFit())
        {
            stepEnd();
        }
        else
        {
            playSnd();

            for (int i = 0; i < 5; i++)
            {
                
                allCubeItem[i].showTip();
            }
            DelayCall.instance.Call(stepEnd, 0.8f);
        }
    }



    /// <summary>
    /// Last hint step: reopens clicking, which showTip locked, and finishes.
    /// </summary>
    void stepEnd()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    bool isOn = false;
    bool isPass = false;
    public override void turnOn()
    {
        if (canOn &&  !isPass)
        {
            isOn = true;

            base.turnOn();
            showBoxCollider();
        }
    }

    public override void turnOff()
    {
        // base.turnOff runs on every call, but cubes are hidden only if turnOn has shown them at
        // least once.
        base.turnOff();
        if (canOn &&  isOn)
        {
            hideBoxCollider();
        }
    }

    void hideBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].hide();
        }

    }

    void showBoxCollider()
    {
        for (int i = 0; i < num; i++)
        {
            allCubeItem[i].show();
        }
    }
}
