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
        // Limits are rebuilt only when isBack is false, from the camera's z. Max is z - toLeft and
        // min is z + toRight, e.g. z 2 with both 1 gives max 1, min 3.
        if (!isBack)
        {
            x = cameraTransform.position.z;
            xMaxLimit = x - toLeft;
            xMinLimit = x + toRight;
            print("xMaxLimit:" + xMaxLimit + ":::xMinLimit:" + xMinLimit);
        }
    }
}
