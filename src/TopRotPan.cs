/*
 * A dial with twenty-four 15-degree positions, turned by dragging the cursor around its center in
 * the world x-z plane. It is solved at position 21, a z angle of 315 degrees. Update starts a drag
 * when the cursor ray hits the dial and turns it by the change in the cursor's angle about
 * centerPos. On release it snaps to the nearest step and calls checkIndex. showTip turns the dial
 * to 315 itself and then goes through the same checkIndex.
 */
using UnityEngine;
using DG.Tweening;

public class TopRotPan : ActionItem
{
    private int snap = 15;//步进
    int tarIndex = 21;//目标index
    int dir = -1;

    private Vector3 tempInputPos;
    private Vector3 startPos;
    private Vector3 centerPos;
    private bool isDrag = false;
    private float deg = 0;
    float curValue=0;
    private MeshCollider meshC;
    private BoxCollider boxC;

    int index;//当前索引
    bool isfit = false;

    private bool canDown = true;

    public override void init()
    {
        meshC = transform.GetComponent<MeshCollider>();
        boxC = transform.GetComponent<BoxCollider>();
        boxC.enabled = false;
        // curValue starts from the current angle, so the first drag continues from the pose set in
        // the scene.
        curValue = transform.localEulerAngles.z;
        centerPos = transform.position;
    }

    //展示动画
    public override void showTip()
    {
        GameManager.instance.setCanNotClick();
        SoundManager.instance.PlayAudioEffect("trick1");
        index = tarIndex;
        canDown = false;
        curValue = index * snap;
        transform.DOLocalRotate(new Vector3(0, 0, index * snap), 0.4f).OnComplete(checkIndex);
    }

    void Update()
    {
        RaycastHit hit;
        if (canDown && canuse() && !isDrag && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40f) && hit.collider.gameObject == gameObject)
        {
            meshC.enabled = false;
            boxC.enabled = true;
            isDrag = true;
            startPos = hit.point;
            tempInputPos = Input.mousePosition;
            deg = Mathf.Atan2((startPos.z - centerPos.z), (startPos.x - centerPos.x)) * 180 / Mathf.PI;
        }
        if (isDrag && tempInputPos != Input.mousePosition && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40f) && hit.collider.gameObject == gameObject)
        {
            float beishu = 1;
            float tar = Mathf.Atan2((hit.point.z - centerPos.z), (hit.point.x - centerPos.x)) * 180 / Mathf.PI;
            curValue += ((tar - deg) * beishu*dir);
            transform.localRotation = Quaternion.Euler(0, 0, curValue);
            deg = tar;
            tempInputPos = Input.mousePosition;
            // Rounding the [0, 360) angle gives 0 to 24, where 24 is the same pose as 0.
            int tmp = Mathf.RoundToInt(transform.localEulerAngles.z / snap);
            if (tmp != index)
            {
                index = tmp;
                playSnd();
            }
        }
        if (isDrag && Input.GetMouseButtonUp(0))
        {
            meshC.enabled = true;
            boxC.enabled = false;
            isDrag = false;
            canDown = false;
            // For example, releasing at z 309 gives 309 / 15 = 20.6, which rounds to 21, the
            // target, so the dial snaps to 315 and checkIndex can finish it.
            index = Mathf.RoundToInt(transform.localEulerAngles.z / snap);
            curValue = index * snap;
            transform.DOLocalRotate(new Vector3(0, 0, curValue), 0.25f).OnComplete(checkIndex);
        }
    }

    public override void turnOn()
    {
        if (!hasFinish)
        {
            base.turnOn();
            checkIndex();
        }
    }


    void checkIndex()
    {
        // Finishing needs both GameInfo.checkGameInfo(tipInfo, false) and the target position; any
        // other case reopens the dial for another drag.
        if (GameInfo.checkGameInfo(tipInfo,false) && index == tarIndex)
        {
            GameManager.instance.setCanClick();
            playWinsnd();
            setFinish();
        }
        else
        {
            canDown = true;
        }
    }

    //加载结束后回调
    public override void doSaveFinish()
    {
        canDown = false;
        index = tarIndex;
        transform.localEulerAngles = new Vector3(0, 0, index * snap);
        setSaveFinish(true);
    }

}
