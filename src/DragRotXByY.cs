/*
 * After a press on an enabled, usable object, vertical mouse motion changes its local x angle
 * within minRot to maxRot. Angles are held in localAngles, copied at press time and written back
 * each frame. The item finishes within 10 degrees of endRot.
 */
using LuaInterface;
using UnityEngine;

public class DragRotXByY : ActionItem
{
    public int maxRot;

    public int minRot;

    private int dir;

    private float inity;

    private float initz;

    private bool isDrag;

    public bool isSameDir;

    public int endRot;

    public float speed;
    private Vector3 localAngles;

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

            // With speed 50, mousey 0.2, dir 1 and deltaTime 0.02, off is 0.2 degrees per frame.
            var off = speed * MouseManager.instance.mousey * dir * Time.deltaTime;
            var num = localAngles.x + off;
            // localEulerAngles reports 0 to 360, so a tilt just below zero reads near 360. minRot
            // and maxRot must use that range, or the clamp jumps.
            num = Mathf.Clamp(num, minRot, maxRot);
            localAngles.x = num;
            if (Mathf.Abs(num - endRot) < 10f)
            {
                print("End DragRotX" + localAngles);
                setFinish();
            }

            transform.localEulerAngles = localAngles;
        }
    }

    private void OnMouseDown()
    {
        if (enabled && canuse())
        {
            localAngles = transform.localEulerAngles;
            isDrag = true;
        }
    }

    public override void doSaveFinish()
    {
        transform.localEulerAngles = new Vector3(345f, 0f, 0f);
        setSaveFinish(true);
    }
}
