/*
 * While the left button is held, rotates the object about its local up and left axes. Horizontal
 * mouse motion drives yaw and vertical drives pitch, at a speed of 150. init hides the object, so
 * it acts only after something reactivates it.
 */
using LuaInterface;
using UnityEngine;

public class FreeRotateAll : ActionItem
{
    private bool _mouseDown;

    public float moveDis;
    private float speed = 150f;

    public override void init()
    {
        base.init();
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!enabled)
        {
            return;
        }

        // A press anywhere starts rotation, not only a press on this object.
        if (Input.GetMouseButtonDown(0))
        {
            _mouseDown = true;
        }
        else if (_mouseDown && Input.GetMouseButtonUp(0))
        {
            _mouseDown = false;
        }

        if (_mouseDown)
        {
            var mousex = MouseManager.instance.mousex;
            var mousey = MouseManager.instance.mousey;
            transform.Rotate(Vector3.up, -mousex * speed * Time.deltaTime);
            transform.Rotate(Vector3.left, -mousey * speed * Time.deltaTime);
        }
    }
}
