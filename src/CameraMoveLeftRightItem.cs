/*
 * Slides the main camera along world z between limits fixed at the first turnOn while the mouse
 * drags on empty space. A drag starts only when input is usable and the pointer ray, up to 200
 * units, misses action items. Later frames subtract mouse x movement times speed and clamp the
 * result. Releasing the left button ends the drag.
 */
using UnityEngine;

public class CameraMoveLeftRightItem : CameraControlBase
{
    private float xMinLimit;
    private float xMaxLimit;
    public float toLeft;
    public float toRight;
    public float speed = 0.02f;
    private Transform cameraTransform;
    private float x;
    private bool ismove;
    private bool isfirst = true;

    // Use this for initialization
    void Start()
    {
        cameraTransform = Camera.main.transform;
        turnOff(true);
    }

    // 打开脚本
    public override void turnOn(bool isBack = true)
    {
        this.enabled = true;
        // Limits come from the camera's z at the first turnOn only: z - toLeft to z + toRight,
        // e.g. z 2 with both 1 gives 1..3.
        x = cameraTransform.position.z;
        if (isfirst)
        {
            isfirst = false;
            xMinLimit = x - toLeft;
            xMaxLimit = x + toRight;
            print("xMinLimit:" + xMinLimit + ":::xMaxLimit:" + xMaxLimit);
        }
    }

    void Update()
    {
        // Starting, releasing and moving are separate branches, so the frame that starts a drag
        // moves nothing.
        if (canuse() && !ismove)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 200) && hitInfo.collider.tag.Equals(Tags.actionItem))
            {
                return;
            }

            ismove = true;
        }
        else if (ismove && Input.GetMouseButtonUp(0))
        {
            ismove = false;
        }
        else if (ismove)
        {
            // There is no frame time factor, so each frame's step is mousex times speed; for
            // example, 5 times 0.02 gives 0.1 units.
            x -= MouseManager.instance.mousex * speed;

            x = Mathf.Clamp(x, xMinLimit, xMaxLimit);

            Vector3 temp = cameraTransform.position;
            temp.z = x;
            cameraTransform.position = temp;
        }
    }
}
