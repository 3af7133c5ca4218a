/*
 * Dial turned by circling the pointer around its screen center, rotating about the local y axis;
 * dir reverses the sense unless isSamdDir is set. Without snap, it ticks every 30 degrees and
 * finishes after a net 360-degree turn. With snap set, releasing tweens the dial to the nearest
 * multiple of snap and blocks new grabs until the tween ends. checkIndex then finishes the item
 * only if the resulting slot matches tarIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RoundItemY : ActionItem
{
    public Transform roundTransform;
    bool isDrag;
    Vector3 screenCenterPos;
    float startx;
    float starty;
    float deg;
    float curValue;
    float hasMoveDis;
    float off;
    public bool needAutoDestroy = false;
    public List<ConnRoundItem> allConn = new List<ConnRoundItem>();

    float selfRx;
    float selfRz;
    public bool isSamdDir = false;
    int dir = 1;
    public int snap = 0;
    public int tarIndex = 0;
    bool needCheck;
    int index;
    int per;
    bool canDown = true;
    public bool needSnd = false;

    public override void init()
    {
        if (snap != 0)
        {
            needCheck = true;
            // per is the number of snap slots in one turn; snap 45 gives 8.
            per = 360 / snap;
        }
        dir = isSamdDir ? 1 : -1;
        selfRx = transform.localEulerAngles.x;
        selfRz = transform.localEulerAngles.z;
    }
    void Update()
    {
        RaycastHit hit;
        if(canDown && canuse())
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40))
            {
                Debug.Log(hit.collider.transform.name);
                if (hit.collider.gameObject == gameObject)
                {
                    screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);
                    isDrag = true;
                    curValue = transform.localEulerAngles.y;
                    startx = Input.mousePosition.x;
                    starty = Input.mousePosition.y;
                    deg = Mathf.Rad2Deg * Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x);
                }
            }
        }
        if (isDrag)
        {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float newDeg = Mathf.Rad2Deg * Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x);

                off = newDeg - deg;
                if (newDeg * deg < 0)
                {
                    if (off > 200)
                    {
                        off -= 360;
                    }
                    else if (off < -200)
                    {
                        off += 360;
                    }
                }
                // dir is applied after the wrap correction, so linked items receive the same
                // signed step that turns this dial.
                off *= dir;
                for (int i = 0; i < allConn.Count; i++)
                {
                    allConn[i].run(new Vector3(0, off, 0));
                }
                hasMoveDis += off;
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                curValue += off;
                deg = newDeg;
                transform.localRotation = Quaternion.Euler(selfRx, curValue, selfRz);
                // index is shared: while dragging it holds the 30-degree tick slot, and on release
                // with snap it is overwritten by the snap slot before checkIndex reads it.
                if (!needCheck || needSnd)
                {
                    int _index = Mathf.RoundToInt(transform.localEulerAngles.y / 30.0f);
                    if (index != _index)
                    {
                        index = _index;
                        playSnd(true);
                    }
                }
                if (!needCheck && Mathf.Abs(hasMoveDis) >= 360)
                {
                    if (needAutoDestroy)
                    {
                        gameObject.SetActive(false);
                    }
                    setFinish();
                }
            }
        }
        if (isDrag && Input.GetMouseButtonUp(0))
        {
            isDrag = false;
            if (needCheck)
            {
                canDown = false;
                // With snap 45, an angle of 100 gives slot 2 and a tween to 90; an angle of 350
                // gives slot 8, the same position as 0.
                index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                transform.DOLocalRotate(new Vector3(selfRx, index * snap, selfRz), 0.2f).OnComplete(checkIndex);
            }
            else
            {
                canDown = true;
            }
        }
    }

    void checkIndex()
    {
        // The modulo folds slot per back to 0, so the 350-degree case above matches tarIndex 0.
        if (index % per == tarIndex)
        {
            setFinish();
        }
        canDown = true;
    }

    public override void doSaveFinish()
    {
        // Leaving canDown false keeps a restored dial from being grabbed again.
        canDown = false;
        setSaveFinish();
    }
}
