/*
 * Lets a drag rotate the main camera in yaw and pitch inside a window set around its orientation
 * when it is first enabled. The first turnOn captures the camera and builds the window from the
 * inspector offsets. Later turnOn calls only resync x and y to the current angles and keep the
 * original window. Update starts a drag unless the pointer is over an action item, applies the
 * mouse deltas, clamps both angles with ClampAngle and writes the rotation.
 */
using UnityEngine;

public class CameraLookRound : CameraControlBase
{
    public int leftRot;
    public int rightRot;
    public int upRot;
    public int downRot;

    private Transform cameraTransform;
    //X坐标
    private float x = 0.0f;
    //Y坐标
    private float y = 0.0f;
    //X速度
    private int speed = 35;
    //上下限制
    private float yMinLimit;
    private float xMinLimit;
    private float yMaxLimit;
    private float xMaxLimit;
    public float smooth = 3f;

    public bool isRotating;

    private float startx;
    private float starty;
    private bool needCheckRot;

    private Vector3 roundPos;

    //临时存储rotation
    private Quaternion rotation;

    private float maxUpDown;
    private float minUpDown;

    // Use this for initialization
    void Start()
    {
        turnOff(true);
    }

    // 关闭脚本
    public override void turnOff(bool isBack = true)
    {
        this.enabled = false;
        isRotating = false;
    }

    public override void turnOn(bool isBack = true)
    {
        this.enabled = true;
        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform;

            Vector3 temp = cameraTransform.eulerAngles;
            x = temp.y;
            y = temp.x;
            // For example, a start pitch of 10 with upRot 20 and downRot 30 gives -10..40; yaw is
            // set the same way from leftRot and rightRot.
            yMinLimit = y - upRot;
            yMaxLimit = y + downRot;
            xMinLimit = x - leftRot;
            xMaxLimit = x + rightRot;

            rotation = cameraTransform.rotation;
        }
        else
        {
            Vector3 temp = cameraTransform.eulerAngles;
            x = temp.y;
            y = temp.x;
            isRotating = false;
        }
    }


    void Update()
    {
        if (!isRotating && canuse())
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100) && hitInfo.collider.tag.Equals(Tags.actionItem))
            {
                // While the pointer rests on an action item, returning skips the release check and
                // the rotation for this frame.
                return;
            }

            isRotating = true;
        }

        

        // Release is checked even on the frame a drag starts, so a click that ends on that frame
        // never rotates.
        if (Input.GetMouseButtonUp(0))
        {
            isRotating = false;
        }

        //旋转点
        if (isRotating)
        {
            x += MouseManager.instance.mousex * speed * Time.deltaTime;
            y -= MouseManager.instance.mousey * speed * Time.deltaTime;
            //X,Y轴旋转
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            x = ClampAngle(x, xMinLimit, xMaxLimit);
            rotation = Quaternion.Euler(y, x, 0);
            cameraTransform.rotation = rotation;
        }
    }

    /// <summary>
    /// Folds the angle by one turn when it is more than half a turn from the middle of [min, max]
    /// (limits may pass 360), then clamps it to [min, max].
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < (min + max) / 2 - 180)
        {
            angle += 360;
        }
        if (angle > (min + max) / 2 + 180)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

}
