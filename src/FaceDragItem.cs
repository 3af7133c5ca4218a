/*
 * Lets the player drag an item up and down together with a group of linked items, then snaps each
 * item to a step of perDis. On press, the reachable range shrinks to the smallest headroom among
 * this item and every entry of connItemList, so no item in the group leaves minPos..maxPos. The
 * drag loop moves this item with the cursor and adds the same world offset to each linked item. On
 * release, each item rounds its own offset to a step and tweens its y and its connItem's z, and
 * the pressed item calls myDelegate when its tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FaceDragItem : MonoBehaviour
{ // 形象滤镜位置控制
    public delegate void MyDelegate();
    private BoxCollider box;
    public List<FaceDragItem> connItemList = new List<FaceDragItem>(); // 一起移动的形象列表
    public Transform connItem; // 一起移动的形象
    private const float minPos = -2.44f; // 控制范围下限
    private const float maxPos = 0.44f; // 控制范围上限
    private float canMinPos = minPos; // 能到达下限
    private float canMaxPos = maxPos; // 能到达上限
    private float toUp; // 到达上限的距离
    private float toDown; // 到达下限的距离
    private const float perDis = 0.48f; // 每格y值增加
    private const float connPerDis = 0.1f; // 每格一起移动Z轴增加
    private float connBase; // 一起移动的形象初始Z轴位置
    private int baseIndex = 3; // 形象最初状态处于的序号
    private float selfBase = -1; // 形象最初状态的Y轴初始坐标
    private bool canDown; // 是否可以点击
    public int curIndex; // 当前所在序号
    public int id; // 形象序号
    public MyDelegate myDelegate;
    private bool needCallBack; // 是否需要回调操作
    private int offIndex; // 台阶差距
    private bool isDown;

    private void Awake(){
        box = transform.GetComponent<BoxCollider> ();
        connBase = connItem.localPosition.z;
    }

    /// <summary>
    /// A slot index maps to y = selfBase + (index - baseIndex) * perDis and to connItem z =
    /// connBase + (index - baseIndex) * connPerDis. Index 5 gives y = -1 + 2 * 0.48 = -0.04 and z =
    /// connBase + 0.2. With these constants, indices 0 to 6 land exactly on -2.44 and 0.44.
    /// </summary>
    public void initIndex(int index){ // 设置形象序号并且归位(动画)
        canDown = true;
        curIndex = index;
        transform.DOLocalMoveY (selfBase + (curIndex - baseIndex) * perDis, 1.5f);
        connItem.DOLocalMoveZ (connBase + (curIndex - baseIndex) * connPerDis, 1.5f);
    }

    public void initIndexNow(int index){ // 设置形象序号并且归位
        canDown = true;
        curIndex = index;
        Vector3 pos = transform.localPosition;
        pos.y = selfBase + (curIndex - baseIndex) * perDis;
        transform.localPosition = pos;
        pos = connItem.localPosition;
        pos.z = connBase + (curIndex - baseIndex) * connPerDis;
        connItem.localPosition = pos;
    }

    /// <summary>
    /// Only the pressed item sets needCallBack, so only its snap tween calls myDelegate; linked
    /// items snap without calling back.
    /// </summary>
    public void OnMouseUp(){ // 结束自由移动后归位
        if (isDown) {
            needCallBack = true;
            updateConnItem ();
            for (int i = 0; i < connItemList.Count; i++) {
                connItemList [i].updateConnItem ();
            }
        }
    }

    public void updateConnItem(){ // 归位一起移动的形象
        // This blocks a new drag while the snap tween runs, and it also ends a drag loop that is
        // still running in OnMouseDown.
        canDown = false;
        float temp = transform.localPosition.y - selfBase;
        // Rounds to the nearest step. For example, y = -0.5 gives 0.5 / 0.48 ≈ 1.04, so offIndex
        // is 1, curIndex is 4 and the target y is -0.52.
        offIndex = Mathf.RoundToInt (temp / perDis);
        curIndex = baseIndex + offIndex;
        transform.DOLocalMoveY (selfBase + offIndex * perDis, 0.5f);
        connItem.DOLocalMoveZ (connBase + offIndex * connPerDis, 0.5f).OnComplete (moveOver);
    }

    private void moveOver(){
        canDown = true;
        if (needCallBack) {
            myDelegate ();
            needCallBack = false;
        }
    }

    /// <summary>
    /// Unity runs this as a coroutine, which loops once per fixed step while the left button is
    /// held.
    /// </summary>
    private IEnumerator OnMouseDown() { // 形象自由移动控制
        isDown = true;
        toUp = maxPos - transform.localPosition.y;
        toDown = transform.localPosition.y - minPos;

        // 自由移动范围控制
        FaceDragItem tempItem;
        for (int i = 0; i < connItemList.Count; i++) {
            tempItem = connItemList [i];
            float temp = tempItem.transform.localPosition.y;
            if (toUp > maxPos - temp) {
                toUp = maxPos - temp;
            }
            if (toDown > temp - minPos) {
                toDown = temp - minPos;
            }
            print (i + "::" + temp + ":" + toUp + ":" + toDown); 
        }
        canMaxPos = transform.localPosition.y + toUp;
        canMinPos = transform.localPosition.y - toDown;
        print ("canMaxPos:" + canMaxPos + " canMinPos:" + canMinPos);

        Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
        // Vertical gap between the item and the cursor's world point at press time; keeping it
        // stops the item jumping to the cursor.
        float offset = transform.position.y - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z)).y;
        while (Input.GetMouseButton(0) && canDown) {
            Vector3 curScreenSpace = new Vector3(ScreenSpace.x, Input.mousePosition.y, ScreenSpace.z);
            Vector3 moveOff = transform.position;
            Vector3 CurPosition = transform.position;
            CurPosition.y = Camera.main.ScreenToWorldPoint(curScreenSpace).y + offset;
            transform.position = CurPosition;
            Vector3 localPos = transform.localPosition;
            if (localPos.y > canMaxPos) {
                localPos.y = canMaxPos;
                transform.localPosition = localPos;
            } else if (localPos.y < canMinPos) {
                localPos.y = canMinPos;
                transform.localPosition = localPos;
            }
            // The offset is taken after clamping, so linked items move by the same clamped amount
            // and keep their spacing.
            moveOff = transform.position - moveOff;
            for (int i = 0; i < connItemList.Count; i++) {
                tempItem = connItemList [i];
                tempItem.transform.position += moveOff;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    public void show(){
        box.enabled = true;
    }

    public void hide(){
        box.enabled = false;
    }
}
