/*
 * An object the player can inspect. The first click after turnOn brings it closer. Once that move
 * ends, the player can drag to turn it, and the stage is marked finished the first time. turnOn
 * puts it back at the pose saved by init, so each visit starts from the far position.
 */
using UnityEngine;
using DG.Tweening;

public class WuShiShow : ActionItem
{
    public bool canRoate, roate;
    private Vector3 pos, ang;
    public Transform clickPos;
    private int toolId = 4;
    public bool isfar = true;
    private float RoatedSpeed = 100f;
    public override void showTip()
    {
        if (GameManager.instance.curActionItem != this)
        {
            GameManager.instance.tipForShowTool(toolId);
        }
        else
        {
            GameManager.instance.tipForClick(clickPos.position, true);
        }
    }

    public override void init()
    {
        base.init();
        pos = transform.localPosition;
        ang = transform.localEulerAngles;
        gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (isfar)
        {
            transform.DOLocalMoveZ(-0.277f, 1f).OnComplete(moveOver);
            isfar = false;
        }
        // On the click that starts the approach, canRoate is still false, so turning begins only
        // with a later click after moveOver.
        if (!isfar && canRoate)
        {
            roate = true;
        }
    }

    public override void turnOn()
    {
        enabled = true;
        base.turnOn();
        if (!isfar)
        {
            isfar = true;
            transform.localPosition = pos;
            transform.localEulerAngles = ang;
            canRoate = false;
        }
    }

    private void moveOver()
    {
        canRoate = true;
        if (!hasFinish)
        {
            GameInfo.addGameInfo(GameInfo.seeWushi);
            setFinish(false, true);
        }
    }

    private void Update()
    {
        if (roate && Input.GetMouseButtonUp(0))
        {
            roate = false;
        }
        if (roate)
        {
            // Mouse movement becomes a per-frame angle capped at 5 degrees either way. For
            // example, mousex 2 over a 0.02 s frame gives -4, while mousex 5 would give -10 and is
            // capped to -5. Negative steps are refused once the y angle is below 160 and positive
            // ones once it is above 200, so the angle can pass those limits by at most one step.
            float stepAngle = MouseManager.instance.mousex * RoatedSpeed * Time.deltaTime * -1f;
            if (stepAngle < 0)
            {
                if (transform.eulerAngles.y < 160f)
                {
                    return;
                }
                else if (stepAngle < -5f)
                {
                    stepAngle = -5f;
                }
            }
            else if (stepAngle > 0)
            {
                if (transform.eulerAngles.y > 200f)
                {
                    return;
                }
                else if (stepAngle > 5f)
                {
                    stepAngle = 5f;
                }
            }
            transform.Rotate(new Vector3(0f, 0f, stepAngle));
        }
    }

    public override void doSaveFinish()
    {
        GameInfo.addGameInfo(GameInfo.seeWushi);
        setSaveFinish(false);
    }

}
