/*
 * A ring turned by dragging around its centre: a press on its mesh starts a drag, each mouse move
 * turns it and every ring in connItemList by the change in the pointer's angle, and release snaps
 * the ring and those linked rings to 30° steps. Only the dragged ring calls myDelegate, once its
 * own snap tween ends. Awake starts each ring at a random step 0 to 11 with its mesh collider off,
 * so show() must run before it can be grabbed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RingItem : MonoBehaviour
{
    public int index;


    Vector3 tempInputPos;
    Vector3 startPos;
    Vector3 centerPos;
    float deg;
    MeshCollider meshC;
    public BoxCollider boxC;
    bool isDrag = false;

    float curValue;


    int per = 12;
    int snap = 30;
    bool canDown = true;

    private void Awake()
    {
        centerPos = transform.position;
        meshC = this.GetComponent<MeshCollider>();
        index = Random.Range(0, per);
        Vector3 v0 = this.transform.localEulerAngles;
        v0.z = index * snap;
        this.transform.localEulerAngles = v0;

        hide();
    }

    public List<RingItem> connItemList = new List<RingItem>();


    public void OnMouseDown()
    {
        RaycastHit hit;
        // canDown is false while a snap tween runs, so a ring cannot be grabbed mid-snap.
        if (canDown && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 60))
        {
            if (hit.collider.gameObject == this.gameObject)
            {
                // For the rest of the drag, raycasts hit boxC instead of the ring mesh; release
                // swaps them back.
                meshC.enabled = false;
                boxC.enabled = true;

                isDrag = true;
                startPos = hit.point;
                tempInputPos = Input.mousePosition;

                curValue = transform.localEulerAngles.z;

                // Angle in degrees of the hit point around the ring centre, measured in the world
                // XZ plane; Update turns the ring by each change of this angle.
                deg = Mathf.Atan2(startPos.z - centerPos.z, startPos.x - centerPos.x) * Mathf.Rad2Deg;
            }


        }
    }

    private void Update()
    {
        if (isDrag)
         {

            if (tempInputPos != Input.mousePosition)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 60))
                {
                    float curDeg = Mathf.Atan2(hit.point.z - centerPos.z, hit.point.x - centerPos.x) * Mathf.Rad2Deg;

                    float off = curDeg - deg;

                    curValue -= off;



                    for (int i = 0; i < connItemList.Count; i++)
                    {

                        // Linked rings turn by the same offset as this ring, keeping their angles
                        // relative to it.
                        connItemList[i].transform.localRotation = Quaternion.Euler(0, 0, connItemList[i].transform.localEulerAngles.z - off);
                    }

                    int temp = Mathf.RoundToInt(curValue / snap) % per;
                    if (temp != index)
                    {
                        SoundManager.instance.PlayAudioEffect("trick0");
                    }
                    transform.localRotation = Quaternion.Euler(0, 0, curValue);


                    deg = curDeg;
                    tempInputPos = Input.mousePosition;
                }

            }


            if(Input.GetMouseButtonUp(0))
            {
    
                meshC.enabled = true;
                boxC.enabled = false;

                isDrag = false;
                stopDrag();
            }
         }
    }

    bool needCallBack = false;


    public void stopDrag()
    {
        // Only the dragged ring sets needCallBack; linked rings snap through updateConnItem
        // without reporting.
        needCallBack = true;

        updateConnItem();

        for (int i = 0; i < connItemList.Count; i++)
        {

            connItemList[i].updateConnItem();
        }
    }

    public void updateConnItem()
    {
        canDown = false;
        // localEulerAngles.z lies in [0, 360), so % per folds a full turn back to 0: z 355 gives
        // 355 / 30 = 11.83, rounded 12, index 0, and the ring snaps to 0°.
        index = Mathf.RoundToInt(transform.localEulerAngles.z / snap) % per;
        curValue = index * snap;
        transform.DOLocalRotate(new Vector3(0, 0, curValue), 0.25f)
            .OnComplete(checkIndex);
    }

    public void pass()
    {
        if (index != 0)
        {
            transform.DOLocalRotate(Vector3.zero, 1f);
        }
    }

    public void passNow()
    {
        transform.localEulerAngles = Vector3.zero;
    }

    void checkIndex()
    {
        canDown = true;
        if (needCallBack)
        {
            myDelegate();
            needCallBack = false;
        }
    }

    public delegate void MyDelegate();

    public MyDelegate myDelegate;

    public void show()
    {
        this.meshC.enabled = true;
    }

    public void hide()
    {
        this.meshC.enabled = false;
    }
}
