/*
 * Base for camera control components that start disabled and are switched on and off through
 * turnOn and turnOff, which subclasses override.
 */
using UnityEngine;

public class CameraControlBase : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.enabled = false;
    }

    public bool canuse()
    {
        return MouseManager.instance.canuse();
    }

    // 打开脚本
    public virtual void turnOn(bool isBack = true)
    {
        this.enabled = true;
    }
    // 关闭脚本
    public virtual void turnOff(bool isBack = true)
    {
        this.enabled = false;
    }
}
