using UnityEngine;

public class CameraMoveUpdownItem : CameraControlBase
{
    //竖直限制
    private float yMinLimit;
    private float yMaxLimit;
    public float toUp = 0.1f;
    public float toDown = 0.35f;

    public float ySpeed = 1f;

    private Transform cameraTransform;
    //中间值，控制y轴位置的变量
    private float y;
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
        // Aiming happens before the height is read and repeats on every turnOn, while the band
        // keeps the values from the first call.
        cameraTransform.LookAt(transform);
        y = cameraTransform.position.y;
        if (isfirst)
        {
            isfirst = false;

            // For example, a height of 1.5 with the default offsets gives a band of 1.15..1.6.
            yMaxLimit = y + toUp;
            yMinLimit = y - toDown;
        }
    }

    // Update is called once per frame
    void Update()
    {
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
            //Y轴鼠标控制
            y -= MouseManager.instance.mousey * ySpeed * Time.deltaTime;

            y = Mathf.Clamp(y, yMinLimit, yMaxLimit);

            Vector3 temp = cameraTransform.position;
            temp.y = y;
            cameraTransform.position = temp;
        }
    }
}
