using UnityEngine;

public class CameraMoveLeftRightItemByX : CameraControlBase
{
    private float xMinLimit;
    private float xMaxLimit;
    public float toLeft;
    public float toRight;
    public float speed = 0.02f;
    private Transform cameraTransform;
    private float x;
    private bool ismove;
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
        // Limits are rebuilt only when isBack is false, from the camera's x. Max is x - toLeft and
        // min is x + toRight, e.g. x 2 with both 1 gives max 1, min 3.
        if (!isBack)
        {
            x = cameraTransform.position.x;
            xMaxLimit = x - toLeft;
            xMinLimit = x + toRight;
            print("xMaxLimit:" + xMaxLimit + ":::xMinLimit:" + xMinLimit);
        }
    }
}
