/*
 * A dial with eight 45-degree positions, turned by dragging the cursor around its center in the
 * world x-z plane. Update starts a drag when a ray from the cursor hits the dial and turns it by
 * the change in the cursor's angle about centerPos. On release it snaps to the nearest position
 * and calls checkIndex, which finishes only at the zero position. showTip turns the dial there
 * itself and finishes through endGame.
 */
using UnityEngine;
using DG.Tweening;

public class TopRotOutPan : ActionItem
{
    private int snap = 45;//步进
    int tarIndex = 0;//目标index
    int dir = -1;

    private Vector3 tempInputPos;
    private Vector3 startPos;
    private Vector3 centerPos;
    private bool isDrag = false;
    private float deg = 0;
    float curValue = 0;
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
        transform.DOLocalRotate(new Vector3(0, 0, index * snap), 0.4f).OnComplete(endGame);
    }

    void Update()
    {
        RaycastHit hit;
        // A drag begins as soon as the cursor's ray hits this object within 40 units while canDown
        // and canuse() hold.
        if (canDown && canuse() && !isDrag && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40f) && hit.collider.gameObject == gameObject)
        {
            // During the drag, hits come from the box collider instead of the mesh collider;
            // release swaps them back.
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
            // dir of -1 turns the dial against the sign of the cursor's angle change, and curValue
            // keeps accumulating, so the rotation is not limited to one turn.
            curValue += ((tar - deg) * beishu * dir);
            transform.localRotation = Quaternion.Euler(0, 0, curValue);
            deg = tar;
            tempInputPos = Input.mousePosition;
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
            index = Mathf.RoundToInt(transform.localEulerAngles.z / snap);
            curValue = index * snap;
            transform.DOLocalRotate(new Vector3(0, 0, curValue), 0.25f).OnComplete(checkIndex);
        }


    }

    void checkIndex()
    {
        // localEulerAngles.z lies in [0, 360), so a dial just short of zero rounds to 8; for
        // example, 350 / 45 = 7.78 rounds to 8, which counts as solved.
        if (index == 0 || index == 8)
        {
            playWinsnd();
            setFinish();
        }
        else
        {
            canDown = true;
        }
    }

    void endGame()
    {
        GameManager.instance.setCanClick();
        playWinsnd();
        setFinish();
    }

    //加载结束后回调
    public override void doSaveFinish()
    {
        canDown = false;
        transform.localEulerAngles = new Vector3(0, 0, index * snap);
        setSaveFinish(true);
    }

}
