/*
 * Turns the view about its local y axis by horizontal drag, limited to a range set by setRotRang.
 * Start disables the component and setRotRang enables it, so it does nothing until called.
 * Negative limits are moved into the 0 to 360 range that localEulerAngles reports.
 */
using UnityEngine;

public class RotateView : MonoBehaviour
{
    public float minRot;

    private bool isRotate;

    public float maxRot;

    private float rotateSpd = 60f;

    private void Start()
    {
        enabled = false;
    }

    public void setRotRang(float min, float max)
    {
        minRot = min;
        maxRot = max;
        // setRotRang(-30, 40) stores 330 and 40.
        if (minRot < 0f)
        {
            minRot += 360f;
        }

        if (maxRot < 0f)
        {
            maxRot += 360f;
        }

        enabled = true;
    }

    private void LateUpdate()
    {
        // A press anywhere starts rotation.
        if (Input.GetMouseButtonDown(0))
        {
            isRotate = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isRotate = false;
        }

        if (isRotate)
        {
            var num = MouseManager.instance.mousex * rotateSpd * Time.deltaTime;
            transform.Rotate(0f, num, 0f);
            // A y above maxRot but below 180 went past the top, so it is clamped. With max 40, y
            // 45 becomes 40.
            if (transform.localEulerAngles.y > maxRot)
            {
                if (transform.localEulerAngles.y < 180f)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, maxRot,
                        transform.localEulerAngles.z);
                    return;
                }
            }

            // A y below minRot but above 180 went past the bottom. With min 330, y 320 becomes
            // 330, while y 10 stays.
            if (transform.localEulerAngles.y < minRot)
            {
                if (transform.localEulerAngles.y > 180f)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, minRot,
                        transform.localEulerAngles.z);
                }
            }
        }
    }
}
