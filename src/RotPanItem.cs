/*
 * Makes this object a six-step dial turned by dragging around its screen-space center. Update
 * tracks the pointer angle, rotates the object about local y and snaps to the nearest 60 degree
 * step on release. Landing on step 0 starts a one-second drift of the allMoveP transforms, after
 * which the item finishes; any other step reopens the dial. init starts on a random non-zero step,
 * and showTip turns the dial to step 0.
 */
using UnityEngine;
using DG.Tweening;

public class RotPanItem : ActionItem
{
    public bool isDrag;
    Vector3 screenCenterPos;
    float startx;
    float starty;
    float deg;
    float curValue;
    float off;
    /// <summary>
    /// Multiplies the drag angle change; -1 reverses how the dial follows the pointer.
    /// </summary>
    public int dir = 1;
    public Transform[] allMoveP;
    int selfRx;
    int selfRz;
    /// <summary>
    /// Degrees per dial step; six steps make a full turn.
    /// </summary>
    int snap = 60;
    /// <summary>
    /// Steps per turn, and also how many allMoveP transforms are moved, so allMoveP needs at least
    /// six entries.
    /// </summary>
    int per = 6;
    /// <summary>
    /// Current step, 0 to 5 after wrapping; step 0 is the solved position that starts the
    /// auto-move.
    /// </summary>
    public int index;
    public bool canDown = true;
    float speed = 0.007f;
    bool needAutoMove;
    float useTime;

    public override void init()
    {
        Vector3 tempV = transform.localEulerAngles;
        // Random.Range with ints excludes the maximum, so index is 1 to 5 and the dial never
        // starts solved.
        index = Random.Range(1, 6);
        tempV.y = index * snap;
        transform.localEulerAngles = tempV;
    }

    void Update()
    {
        RaycastHit hit;
        if (canDown)
        {
            if(Input.GetMouseButtonDown(0))
            {
                // A drag only starts on a hit within 40 units on this object's own collider.
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40))
                {
                    if(hit.collider.gameObject == this.gameObject)
                    {
                        screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);
                        isDrag = true;
                        curValue = transform.localEulerAngles.y;
                        startx = Input.mousePosition.x;
                        starty = Input.mousePosition.y;
                        // Starting pointer angle in degrees around the dial's screen center, from
                        // -180 to 180.
                        deg = Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
                    }
                }
            }
        }
        if (isDrag)
        {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float curDeg = Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
                off = (curDeg - deg) * dir;
                // Atan2 jumps at ±180, so a change over 200 that crosses that seam is unwrapped.
                // Example: deg 170 and curDeg -170 give off -340, corrected to 20.
                if(curDeg * deg < 0)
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

                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                curValue = curValue + off;
                deg = curDeg;
                // curValue accumulates without wrapping; only the Euler read-back below stays in 0
                // to 360.
                transform.localRotation = Quaternion.Euler(selfRx, curValue, selfRz);

                // Reading localEulerAngles keeps val in 0 to 6, where both 0 and 6 mean the zero
                // position; a tick sounds on each step change.
                int val = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                if (index != val)
                {                    
                    SoundManager.instance.PlayAudioEffect("trick0", true);
                    index = val;
                }
            }
        }
        if (isDrag && Input.GetMouseButtonUp(0))
        {
            isDrag = false;
            canDown = false;
            // Example: y 200 gives 3.33, rounded to 3, snapping to 180. y 340 gives 5.67, rounded
            // to 6, snapping to 360, which zhuanRunOver wraps to step 0.
            index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
            transform.DOLocalRotate(new Vector3(selfRx, index * snap, selfRz), 0.2f).OnComplete(zhuanRunOver);
            // Only an index of exactly 0 blocks clicks here; a 6 is wrapped to 0 later in
            // zhuanRunOver.
            if (index == 0)
            {
                GameManager.instance.setCanNotClick();
            }
        }

        // Drifts the first six allMoveP by deltaTime-scaled steps for just over one second, then
        // restores clicks and finishes.
        if(needAutoMove)
        {
            for (int j = 0; j < per; j++)
            {
                allMoveP[j].Translate(Vector3.forward * Time.deltaTime * speed, Space.World);
            }
            useTime += Time.deltaTime;
            if(useTime > 1f)
            {
                GameManager.instance.setCanClick();
                needAutoMove = false;
                setFinish();
            }
        }
    }

    public override void showTip()
    {
        print("showTip ffffffxxx:" + GameManager.instance.allCanNotTouch + ":::" + index);
        // If the dial is already on step 0 nothing happens; otherwise input is locked, the dial
        // turns to 0 and zhuanRunOver starts the auto-move.
        if (index != 0)
        {
            SoundManager.instance.PlayAudioEffect("trick1", true);
            GameManager.instance.setCanNotClick();
            canDown = false;
            index = 0;
            transform.DOLocalRotate(new Vector3(selfRx, 0, selfRz), 0.5f).OnComplete(zhuanRunOver);
        }
    }

    public override void doSaveFinish()
    {
        canDown = false;
        transform.localEulerAngles = Vector3.zero;
        for (int j = 0; j < per; j++)
        {
            // Moves by speed at once, which is about what the one-second auto-move covers.
            allMoveP[j].Translate(Vector3.forward * speed, Space.World);
        }
        setSaveFinish(true);
    }

    void zhuanRunOver()
    {
        // Wraps 6 to 0 and raises negatives by 6, so index ends in 0 to 5.
        if(index >= per)
        {
            index -= per;
        }else if(index < 0)
        {
            index += per;
        }
        if (index == 0)
        {
            print("zhuanRunOverzhuanRunOverzhuanRunOver");
            GameManager.instance.setCanClick();
            // canDown stays false, so the dial is no longer draggable while Update runs the
            // auto-move.
            needAutoMove = true;
        }else
        {
            canDown = true;
        }
    }
}
