/*
 * Turns the main camera around its vertical axis while the mouse drags on empty space. A drag
 * starts when input is usable and the pointer ray, up to 100 units, hits nothing tagged as an
 * action item. At that point it takes the current Euler angles as the starting point. Each frame
 * it then adds mouse x movement times speed and frame time to the yaw, keeping the pitch fixed,
 * until the left button is released.
 */
using UnityEngine;

public class CameraLookCircle : CameraControlBase
{
    private Transform cameraTransform;
    //X坐标
    private float x = 0.0f;
    //Y坐标
    private float y = 0.0f;
    //X速度
    private int speed = 25;
    private bool isRotating;

    //临时存储rotation
    private Quaternion rotation;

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
        isRotating = false;
    }
    // 关闭脚本
    public override void turnOff(bool isBack = true)
    {
        this.enabled = false;
        isRotating = false;
    }

    void Update()
    {
        if (canuse() && !isRotating)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100) && hitInfo.collider.tag.Equals(Tags.actionItem))
            {
            }
            else
            {
                //得到初始点
                Vector3 temp = cameraTransform.eulerAngles;
                x = temp.y;
                y = temp.x;

                rotation = cameraTransform.rotation;

                // Yaw keeps accumulating from this snapshot with no limit, and Quaternion.Euler
                // accepts angles past 360.
                isRotating = true;
            }
        }
        else if (isRotating && Input.GetMouseButtonUp(0))
        {
            // Ending the drag here also skips the rotation block below in this same frame.
            isRotating = false;
        }

        //旋转点
        if (isRotating)
        {
            x += MouseManager.instance.mousex * speed * Time.deltaTime;

            //X,Y轴旋转
            rotation = Quaternion.Euler(y, x, 0);
            cameraTransform.rotation = rotation;
        }
    }
}
