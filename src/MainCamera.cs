using UnityEngine;
/// <summary>
/// Drag-to-look camera. Yaw and pitch limits are fixed once, around the rotation the camera has the
/// first time turnOn runs.
/// </summary>
public class MainCamera : CameraControlBase
{
    //鼠标控制相机可向左转动的角度   
    public int leftRot;
    //鼠标控制相机可向右转动的角度   
    public int rightRot;
    //鼠标控制相机可向上转动的角度   
    public int upRot;
    //鼠标控制相机可向下转动的角度   
    public int downRot;
    
    public float smooth=3.0f;
 
    private Transform cameraTransform;
 
    private float startx;
    private float starty;
    private bool needCheckRot;
    private Vector3 roundPos;
    private float maxUpDown;
    private float minUpDown;
    
    int speed = 2;
 
    // 用于控制旋转大小的变量   
    private float x = 0.0f;
    private float y = 0.0f;
    private bool isRotating;//判断是否进行旋转   


    // 视角Y方向的最小值   
    private float yMinLimit;
    // 视角X方向的最小值   
    private float xMinLimit;
    // 视角Y方向的最大值   
    private float yMaxLimit;
    // 视角X方向的最大值   
    private float xMaxLimit;

    private Quaternion rotation;
    // Use this for initialization

    void Start () {

        turnOn(true);
	}

    public override void turnOn(bool isBack=true)
    {
        enabled = true;
        // Limits are computed only on the first call. Later calls resync x and y to the current
        // angles but keep the limits. Example: a start yaw of 30 with leftRot 20 and rightRot 40
        // allows yaw 10 to 70.
        if(cameraTransform==null){
            cameraTransform = Camera.main.transform;
            Vector3 cameraEulerAngles = cameraTransform.eulerAngles;
            x = cameraEulerAngles.y;
            y = cameraEulerAngles.x;
            yMinLimit = y - upRot;
            yMaxLimit = y + downRot;
            xMinLimit = x - leftRot;
            xMaxLimit = x + rightRot;
            rotation = cameraTransform.rotation;
        }else{
            Vector3 cameraEulerAngles = cameraTransform.eulerAngles;
            x = cameraEulerAngles.y;
            y = cameraEulerAngles.x;
            isRotating = false;
        }
    }

    void Update()
    {
        // Any press starts a drag, and it lasts until the button is released.
        if (Input.GetMouseButtonDown(0))
        {
            isRotating = true;
        }
        else if (isRotating)
        {
            if (Input.GetMouseButtonUp(0))
            {
                isRotating = false;
            }
        }
        if (isRotating)
        {
            x += MouseManager.instance.mousex * speed * Time.deltaTime;
            y -= MouseManager.instance.mousey * speed * Time.deltaTime;

            y = ClampAngle(y, yMinLimit, yMaxLimit);
            x = ClampAngle(x, xMinLimit, xMaxLimit);

            rotation = Quaternion.Euler(y, x, 0);

            // Eases toward the clamped target by smooth*deltaTime each frame, so the camera trails
            // the drag.
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, rotation, Time.deltaTime * smooth);
 
        }
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by one turn when more than half a turn from the middle of the range, then clamps.
        // eulerAngles give 0–360, so a range crossing zero yields a negative min, e.g. yaw 10 with
        // leftRot 20 gives -10, and one crossing 360 a max past 360.
        if (angle < (min + max) / 2 - 180F) angle += 360F;
        if (angle > (min + max) / 2 + 180F) angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
