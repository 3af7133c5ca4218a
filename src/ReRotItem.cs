/*
 * Lets the player turn a dial around local Y by dragging. A click that hits this object starts the
 * drag, and each frame adds the change in the pointer's screen angle around the object's screen
 * position. Release snaps to the nearest of eight 45-degree steps, then callBack runs with index
 * wrapped to 0-7. A click sound plays whenever the nearest step changes. canDown stays false after
 * release, so the owner must reset it before the next turn.
 */
using UnityEngine;
using DG.Tweening;
public class ReRotItem : MonoBehaviour
{


    private int snap = 45;//总共8个位置
    public delegate void CallBack();
    public CallBack callBack;


    public bool canDown = true;
    public bool isDrag;
    private Vector3 screenCenterPos;
    private float startx;
    private float starty;
    private float deg;
    private float curValue;

    private float off;
    int selfRx = 0, selfRz = 0;
    public int index;

    void Update()
    {
        // A drag also needs MouseManager to allow input and the ray to hit this object within 40
        // units.
        if (canDown == true && Input.GetMouseButtonDown(0) && MouseManager.instance.canuse() == true)
        {
            RaycastHit hit;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 40))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    screenCenterPos = Camera.main.WorldToScreenPoint(this.transform.position);
                    isDrag = true;
                    curValue = transform.localEulerAngles.y;
                    startx = Input.mousePosition.x;
                    starty = Input.mousePosition.y;
                    deg = Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
                }
            }

        }

        if (isDrag)
        {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float myDeg = Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
                off = myDeg - deg;
                // Atan2 angles lie in -180 to 180. When the sign flips across that seam, a jump
                // such as 170 to -170 gives off -340, which is wrapped to 20.
                if (myDeg * deg < 0)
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
                curValue += off;

                deg = myDeg;
                transform.localRotation = Quaternion.Euler(selfRx, curValue, selfRz);

                // localEulerAngles.y reads back in 0 to 360, so the nearest step can come out as 8
                // near a full turn.
                int curIndex = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                if (index != curIndex)
                {
                   
                    SoundManager.instance.PlayAudioEffect("trick0", true);
                    index = curIndex;
                }
            }
        }

        if (isDrag && Input.GetMouseButtonUp(0))
        {
            isDrag = false;
            canDown = false;
            // The snap target is this step times 45, which can be 360 before zhuanRunOver wraps
            // the index.
            index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
           
            transform.DOLocalRotate(new Vector3(selfRx, index * snap, selfRz), 0.2f).OnComplete(zhuanRunOver);

        }
    }

    void zhuanRunOver()
    {
       
        canDown = false;
        // Wrap index into 0-7, so an 8 from a near-full turn becomes 0 and a negative one moves up
        // by 8.
        if (index >= 8)
        {
            index -= 8;
        }
        else if (index < 0)
        {
            index += 8;
        }
        callBack();
    }


}
