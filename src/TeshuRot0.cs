/*
 * One-way dial about local y. The larger of the raw horizontal and vertical mouse axes pushes
 * curValue up toward maxValue. Reaching endValue disables the component and finishes it.
 */
using UnityEngine;

public class TeshuRot0 : MoveItem
{
    public float rotateSpd = 80.0f;
    bool isRotate;
    float curValue;
    void Start()
    {
        GetTotalDis();
        curValue = startValue;
        checkEnabled();
    }
    void OnMouseDrag()
    {
        if(enabled)
        {
            float twistAmountY = Mathf.Max(Input.GetAxis("Mouse Y") , Input.GetAxis("Mouse X"));
            float _curValue = twistAmountY * rotateSpd * Time.deltaTime * dir + curValue;
            // Using the current value as the lower bound means a drag can never turn it back: at
            // 30, a negative step leaves it at 30.
            curValue = Mathf.Clamp(_curValue, curValue, maxValue);
            transform.localRotation = Quaternion.Euler(0, curValue, 0);
            if (curValue == endValue)
            {
                enabled = false;
                setFinish();
            }
        }
    }
    public override void changeValue(float v)
    {
        transform.Rotate(0, v * totalDis, 0);
    }
}
