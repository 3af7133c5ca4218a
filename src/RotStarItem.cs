/*
 * A star socket that first accepts an inventory item, then lets the player drag rotTrans around
 * its screen-space center in one direction, snapping to 60 degree steps on release. A successful
 * use shows useItem and slides it into place, which enables rotation. Picking useItem back up
 * through RotKeyPickUp clears isUse and canRot, so the item must be placed again. After each snap
 * tween, checkIndex reopens rotation and reports to the owner through callBack.
 */
using UnityEngine;
using DG.Tweening;

public class RotStarItem : MonoBehaviour
{
    int itemId;
    bool isUse;
    bool canRot;
    public Transform rotTrans;
    bool isDrag;
    Vector3 screenCenterPos;
    float startx;
    float starty;
    float deg;
    float curValue;
    float off;
    int dir;
    int snap = 60;
    public int index;
    public RotKeyPickUp useItem;
    public CallBack callBack;

    void Start()
    {
        // Hooks the pick-up, so removing the star locks this socket again.
        useItem.callBack = pickUpStar;
    }

    void pickUpStar()
    {
        isUse = false;
        canRot = false;
    }

    private void OnMouseDown()
    {
        // Because of &&, the inventory is only queried while the socket is empty; a failed query
        // falls to the drag branch, which needs canRot.
        if(!isUse && Inventory.instance.chooseRightItem(itemId, true))
        {
            canRot = true;
            isUse = true;
            useItem.gameObject.SetActive(true);
            useItem.transform.DOLocalMoveY(-0.0112f, 0.5f).OnComplete(useOver);
        }else
        {
            // canRot is off during the snap tween, so a new drag can't start until checkIndex
            // runs.
            if (canRot && !isDrag)
            {
                RaycastHit hit;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40))
                {
                    print(hit.collider.transform.name);
                    if(hit.collider.gameObject == this.gameObject)
                    {                        
                        screenCenterPos = Camera.main.WorldToScreenPoint(rotTrans.position);
                        isDrag = true;
                        curValue = rotTrans.localEulerAngles.y;
                        startx = Input.mousePosition.x;
                        starty = Input.mousePosition.y;
                        deg = Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
                        print("44" + ":" + deg + ":" + isDrag);
                    }
                }
            }
        }
    }

    void useOver()
    {
        isUse = true;
    }

    void Update()
    {
        if(isDrag)
        {
            if (Input.GetMouseButtonUp(0))
            {
                isDrag = false;
                // Example: y 130 gives 2.17, rounded to 2, snapping to 120.
                index = Mathf.RoundToInt(rotTrans.localEulerAngles.y / snap);
                // Exact compare: if the release angle is already on a step, no tween runs and
                // callBack is not called.
                if (index * snap != rotTrans.localEulerAngles.y)
                {
                    canRot = false;
                    rotTrans.DOLocalRotate(new Vector3(0, index * snap, 0), 0.2f).OnComplete(checkIndex);
                }
                else
                {
                    canRot = true;
                }
                print("::::::::::::::::");
            }
            else if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
            {
                float curDeg = Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
                off = curDeg - deg;
                // When the angle crosses the ±180 seam, a jump over 200 is taken as a wrap.
                // Example: deg -170 and curDeg 170 give off 340, which becomes 340 - 360 = -20.
                if (curDeg * deg < 0)
                {
                    if (off > 200)
                    {
                        off -= 360;
                    }
                }
                // Only negative changes turn the star, so it turns one way; positive motion is
                // ignored but still updates deg.
                if (off < 0)
                {
                    curValue = curValue + off;
                    rotTrans.localRotation = Quaternion.Euler(0f, curValue, 0f);
                    // Rounded step from the read-back angle, 0 to 6; a change plays the stone
                    // sound.
                    int val = Mathf.RoundToInt(rotTrans.localEulerAngles.y / snap);
                    if (index != val)
                    {
                        index = val;
                        SoundManager.instance.PlayAudioEffect("stoneMoveVeryFast", true);
                    }
                }
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                deg = curDeg;
            }
        }      
    }

    void checkIndex()
    {
        canRot = true;
        // The owner then checks whether all stars line up.
        callBack(this);
    }

    public delegate void CallBack(RotStarItem item);
}
