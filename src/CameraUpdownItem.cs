using UnityEngine;

public class CameraUpdownItem : CameraControlBase
{
    public bool needLimit;

    public int toUp = 10;
    public int toDown = 10;

    //目标点
    private Transform target;
    private Transform cameraTransform;
    //X速度
    float xSpeed = 75;
    //Y速度
    float ySpeed = 75;
    //竖直限制
    private float yMinLimit;
    private float yMaxLimit;
    //水平限制
    private float distance;
    private float xMinLimit;
    private float xMaxLimit;

    private bool isRotating;

    //中间值，控制y轴位置的变量
    private float x;
    private float y;


    private bool isfirst = true;

    // Use this for initialization
    void Start()
    {
        target = transform;
        cameraTransform = Camera.main.transform;

        turnOff(true);
    }

    // 关闭脚本
    public override void turnOff(bool isBack = true)
    {
        this.enabled = false;
        isRotating = false;
    }

    // 打开脚本
    public override void turnOn(bool isBack = true)
    {
        Vector3 temp = cameraTransform.eulerAngles;
        x = temp.y;
        y = temp.x;

        if (isfirst)
        {
            isfirst = false;

            yMinLimit = y - toUp;
            yMaxLimit = y + toDown;
            xMinLimit = x - 30;
            xMaxLimit = x + 30;
            // The distance fixed here is kept for every later orbit, wherever the camera stands at
            // later turnOn calls.
            distance = Vector3.Distance(target.position, cameraTransform.position);
        }

        print("CameraUpdownItem turnOn..............");

        this.enabled = true;
    }

    void Update()
    {
        if (canuse() && !isRotating)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 200) && hitInfo.collider.tag.Equals(Tags.actionItem))
            {
            }
            else
            {
                isRotating = true;
            }
        }
        else if (isRotating && Input.GetMouseButtonUp(0))
        {
            isRotating = false;
        }
        //旋转
        else if (isRotating)
        {
            //X轴鼠标控制
            x += MouseManager.instance.mousex * xSpeed * Time.deltaTime;
            //Y轴鼠标控制
            y -= MouseManager.instance.mousey * ySpeed * Time.deltaTime;
            //Y轴限制
            y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
            if (needLimit)
            {
                x = Mathf.Clamp(x, xMinLimit, xMaxLimit);
            }
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // The position is the pivot plus the rotated backward offset. For example, a distance
            // of 5 with zero angles puts the camera 5 units behind the target along -z, facing it.
            Vector3 negDistance = new Vector3(0, 0, -distance);
            Vector3 position = rotation * negDistance + target.position;

            cameraTransform.rotation = rotation;
            cameraTransform.position = position;
        }
    }
}
