/*
 * Orbits the main camera around a fixed point, about the world up axis, while the mouse drags on
 * empty space. Start picks the pivot from roundTransform, or from this object's position. It turns
 * angle checking on unless minRot and maxRot are both zero. During a drag, the orbit speed follows
 * how far the mouse has moved sideways from where the drag began, capped at 60 degrees per second
 * either way.
 */
using UnityEngine;

public class CameraRoundItem : CameraControlBase
{
    public Transform roundTransform;

    private bool isRotating;
    public int minRot;
    public int maxRot;
    private Transform cameraTransform;
    private float startx;
    private float starty;
    private bool needCheckRot;
    private Vector3 roundPos;
    private float maxUpDown;
    private float minUpDown;

    // Use this for initialization
    void Start()
    {
        this.enabled = false;
        if (minRot == 0 && maxRot == 0)
        {
            needCheckRot = false;
        }
        else
        {
            needCheckRot = true;
        }
        if (roundTransform == null)
        {
            roundTransform = transform;
            // The pivot position is copied once here, so moving the pivot object later does not
            // move the orbit center.
            roundPos = transform.position;
        }
        else
        {
            roundPos = roundTransform.position;
        }

        cameraTransform = Camera.main.transform;
        turnOff(true);
    }

    // 打开脚本
    public override void turnOn(bool isBack = true)
    {
        this.enabled = true;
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

                startx = Input.mousePosition.x;
                isRotating = true;
            }
        }
        else if (isRotating && Input.GetMouseButtonUp(0))
        {
            isRotating = false;
        }

        //旋转点
        if (isRotating)
        {


            Vector3 oldPos = cameraTransform.position;
            Quaternion oldRot = cameraTransform.rotation;
            // For example, a mouse 30 pixels right of startx turns the camera 30 degrees per
            // second, and 100 pixels is capped to 60.
            cameraTransform.RotateAround(roundPos, Vector3.up, Mathf.Clamp(Input.mousePosition.x - startx, -60f, 60f) * Time.deltaTime);

            if (needCheckRot)
            {
                // A step that leaves the local yaw outside minRot..maxRot is undone by restoring
                // the saved pose, so the camera halts at the edge.
                if ((cameraTransform.localEulerAngles.y) < minRot || (cameraTransform.localEulerAngles.y) > maxRot)
                {
                    cameraTransform.position = oldPos;
                    cameraTransform.rotation = oldRot;
                }
            }
        }
    }
}
