/*
 * After a press on the enabled object, horizontal mouse motion turns it about its local y axis
 * until the button is released. Travel adds up in moveDis. Once moveDis is within 5 degrees of
 * endRot, the object is set to a fixed pose and finished.
 */
using LuaInterface;
using UnityEngine;

public class DragRotXByX : ActionItem
{
    public int maxRot;

    public int minRot;

    private int dir;

    private float inity;

    private float initz;

    private bool isDrag;

    public bool isSameDir;
    private Vector3 localAngles;
    private float moveDis;

    public int endRot;

    public float speed;

    public override void init()
    {
        dir = isSameDir ? 1 : -1;
    }

    private void Update()
    {
        if (isDrag)
        {
            if (Input.GetMouseButtonUp(0))
            {
                isDrag = false;
                return;
            }

            // dir appears twice, so the test reduces to speed * mousex > 0. With speed 100, mousex
            // 0.1, deltaTime 0.02 and dir -1, num is -0.2 and passes. moveDis then drops by 0.2,
            // so endRot must be negative to be reached.
            var num = speed * MouseManager.instance.mousex * (float)dir * Time.deltaTime;
            if (num * dir > 0f)
            {
                moveDis += num;
                transform.Rotate(0f, -num, 0f);
                print("temp:" + moveDis + "::" + endRot);
                // A 5-degree window is needed because moveDis grows in frame-sized steps and
                // rarely equals endRot exactly.
                if (Mathf.Abs(moveDis - endRot) < 5f)
                {
                    print("End DragRotX" + localAngles);
                    transform.localEulerAngles = new Vector3(0f, 180f, -90f);
                    setFinish();
                }
            }
        }
    }

    private void OnMouseDown()
    {
        if (enabled)
        {
            localAngles = transform.localEulerAngles;
            isDrag = true;
        }
    }

    public override void doSaveFinish()
    {
        transform.localEulerAngles = new Vector3(0f, 180f, -90f);
        setSaveFinish(true);
    }
}
