/*
 * A dial turned by dragging around its on-screen centre: a press that hits this object starts a
 * drag, each mouse move turns the dial about its local z axis by the change in pointer angle,
 * times dir, and release snaps it to the nearest multiple of snap from baseV. When that 0.5 s
 * tween ends it reports through callBack. index counts snap steps from baseV and is compared with
 * the target step given to init.
 */
using DG.Tweening;
using UnityEngine;

public class RotZhuItem : MonoBehaviour
{
    public delegate void OnRot(RotZhuItem item);

    public OnRot callBack;

    bool isDrag;
    Vector3 screenCenterPos;

    float startx;
    float starty;
    float deg;

    public int snap = 30;

    float curValue = 0;
    float off;

    public int index;
    int tarIndex;

    bool canDown = true;
    float baseV;
    public int dir = 1;

    /// <summary>
    /// Set in Start, so hide and show check for null when called before Start; canDown is still
    /// updated.
    /// </summary>
    private BoxCollider box;
    // Use this for initialization
    void Start()
    {
        baseV = transform.localEulerAngles.z;

        box = this.gameObject.GetComponent<BoxCollider>();
        hide();
    }

    public void init(int tar)
    {
     
        index = 0;

        tarIndex = tar;


    }

    public void hide()
    {
        if (box != null)
        {
            box.enabled = false;
        }
        canDown = false;
    }

    public void show()
    {
        if (box != null)
        {
            box.enabled = true;
        }
        canDown = true;
    }

    void Update()
    {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && canDown && !isDrag && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40))
        {
            if (hit.collider.gameObject == this.gameObject)
            {
                screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);


               
           
                isDrag = true;
                // canDown stays false until moveOver, so no new drag can start during a drag or
                // its snap tween.
                canDown = false;
                curValue = transform.localEulerAngles.z;
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;

                deg = Mathf.Rad2Deg * Mathf.Atan2((starty - screenCenterPos.y), (startx - screenCenterPos.x));
            }
        }

        if (isDrag)
        {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float curDeg = Mathf.Rad2Deg * Mathf.Atan2((Input.mousePosition.y - screenCenterPos.y), (Input.mousePosition.x - screenCenterPos.x));

                off = (curDeg - deg) * dir;

                // Unwraps a pointer crossing the ±180° line: with dir 1, deg 170 to curDeg -170
                // gives off -340, which becomes 20.
                if (curDeg*deg < 0)
                {
                    if(off>200)
                    {
                        off -= 360f;
                    }else if( off <-200)
                    {
                        off += 360f;
                    }
                }
                

                Vector3 v1 = new Vector3(0, 0, off);

                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;

                curValue += off;

                deg = curDeg;
                transform.Rotate(v1);


                // Example with snap 30 and baseV 90: z 148 gives (148 - 90) / 30 = 1.93, index 2,
                // and a tick sound if index was not already 2.
                int tempIndex = Mathf.RoundToInt((transform.localEulerAngles.z - baseV) / snap);

                if (index != tempIndex)
                {
                    index = tempIndex;

                    SoundManager.instance.PlayAudioEffect("trick0");
                }
            }

        }

        if (isDrag && Input.GetMouseButtonUp(0))
        {
            isDrag = false;
            checkIndex();
        }

    }


    public void showTip()
    {

        // A dial already on target gets no sound or tween.
        if (isWin())
        {
            return;
        }

        SoundManager.instance.PlayAudioEffect("trick1");
        transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, baseV + tarIndex * snap), 0.5f);
    }

    public void showTipNow()
    {
        Vector3 tempV = transform.localEulerAngles;
        tempV.z = baseV + tarIndex * snap;
        transform.localEulerAngles = tempV;
    }

    void checkIndex()
    {


        index = Mathf.RoundToInt((transform.localEulerAngles.z - baseV) / snap);

        // off is reused here as the snapped offset from baseV, not a drag delta.
        off = index * snap;
        transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, baseV + off), 0.5f)
            .OnComplete(moveOver);
    }

    public bool isWin()
    {
        return index == tarIndex;
    }

    public bool isFit()
    {
        return index == tarIndex;
    }

    void moveOver()
    {
        canDown = true;
        callBack(this);
    }

}
