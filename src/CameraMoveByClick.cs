/*
 * Marks a clickable spot the camera can move to and keeps the camera's pose for that spot. A quick
 * click asks GameManager whether this spot may be the next goto; if so, it disables the spot and
 * its collider and registers the move. turnOn enables the spot's optional CameraControlBase and
 * its action items. turnOff writes a pose into curTransform and disables them. reset re-enables
 * the click target before turning off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMoveByClick : MonoBehaviour
{
    public string id = "0";
    public Transform cameraPos;
    private CameraControlBase control;
    //提示
    public Transform tipCamera;

    /// <summary>
    /// Becomes true only when turnOn found a CameraControlBase on this object, and it guards every
    /// use of control.
    /// </summary>
    private bool hasControl = false;
    // 当前camrea的位置
    [HideInInspector]
    public Transform curTransform;
    // 可以移动的新位置
    public List<CameraMoveByClick> nextRoad = new List<CameraMoveByClick>();

    public List<ActionItem> actionItems = new List<ActionItem>();

    bool isDown;
    float downTime;

    void Awake()
    {
        curTransform = transform;
    }
    /// <summary>
    /// Cleared by the first turnOn or by updateCameraPos. If updateCameraPos runs first, turnOn
    /// neither clones cameraPos nor looks up the control, so hasControl stays false.
    /// </summary>
    private bool isFirstIn = true;
    public void updateCameraPos(Transform newPos)
    {
        cameraPos = newPos;
        isFirstIn = false;
    }

    void OnMouseUp()
    {
        if (isDown)
        {
            isDown = false;
            // Longer presses count as drags and are ignored. For example, down at 2.00 and up at
            // 2.10 triggers a move, while up at 2.20 does not.
            if (Time.time - downTime < 0.15f)
            {
                if (GameManager.instance.checkGotoForCurGoto(this))
                {
                    selfOn();
                    GameManager.instance.addClickGoto(this, false, 1.25f);
                }
            }
        }
    }

    void OnMouseDown()
    {
        // A press only arms the click while this component is enabled, and selfOn clears that
        // after a move.
        if (this.enabled && MouseManager.instance.canuse())
        {
            isDown = true;
            downTime = Time.time;
        }
        else
        {
            isDown = false;
        }
    }

    public ActionItem findCurActionItem()
    {
        // Returns the first non-null item not yet finished, in list order, or null when all are
        // finished or the list is empty.
        for (int i = 0; i < actionItems.Count; i++)
        {
            if (actionItems[i] != null && !actionItems[i].hasFinish)
            {
                return actionItems[i];
            }
        }
        return null;
    }

    public void selfOn()
    {
        this.enabled = false;
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
    }
    //显示脚本
    public void turnOn(bool isBack = true)
    {
        if (isFirstIn)
        {
            // curTransform becomes a clone of cameraPos. Later pose writes in turnOff and saveInfo
            // then change the clone, and they change cameraPos only when saveInfo is given save
            // true.
            curTransform = UnityEngine.Object.Instantiate(cameraPos, cameraPos.position, cameraPos.rotation);
            isFirstIn = false;
            control = transform.GetComponent<CameraControlBase>();
            if (control != null)
            {
                hasControl = true;
            }
        }

        if (hasControl)
        {
            control.turnOn(isBack);
        }

        for (int i = 0; i < actionItems.Count; i++)
        {
            if (actionItems[i] != null && actionItems[i].gameObject != null)
            {
                actionItems[i].turnOn();
                
            }
        }

        GameManager.instance.findCurActionItem();

    }

    public void saveInfo(bool save = false)
    {
        // Copies the live camera pose into curTransform. With save set it also overwrites
        // cameraPos, and then turnOn(true) on the control resyncs it to that pose.
        curTransform.position = Camera.main.transform.position;
        curTransform.rotation = Camera.main.transform.rotation;
        if (save)
        {
            cameraPos.position = curTransform.position;
            cameraPos.rotation = curTransform.rotation;
            print("saveInfosaveInfo");
        }
        if (hasControl)
        {
            control.turnOn(true);
        }
    }

    //（不显示）
    public void turnOff(bool isBack = true)
    {
        // With isBack true, curTransform takes the stored cameraPos pose; with false, it keeps
        // where the camera is now.
        if (isBack)
        {
            curTransform.position = cameraPos.position;
            curTransform.rotation = cameraPos.rotation;
        }
        else
        {
            curTransform.position = Camera.main.transform.position;
            curTransform.rotation = Camera.main.transform.rotation;
        }

        if (hasControl)
        {
            control.turnOff(isBack);
        }

        for (int i = 0; i < actionItems.Count; i++)
        {
            if (actionItems[i] != null && actionItems[i].gameObject != null)
            {
                actionItems[i].turnOff();
            }
        }
    }

    public void reset()
    {
        selfReset();
        turnOff(true);
    }

    public void selfReset()
    {
        this.enabled = true;
        this.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

}
