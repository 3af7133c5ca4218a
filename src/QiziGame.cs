/*
 * Runs a sliding puzzle of five pieces on ten slots, where basePos 0 to 4 are outer slots and 5 to
 * 9 form an inner ring. A piece on outer slot i may slide in only to i + 5. A ring piece may slide
 * to the next ring slot in either direction, wrapping 9 to 5, when that slot is free. Dragging
 * projects mouse motion onto the chosen direction and snaps at either end. After release, a ring
 * piece whose outer slot is free goes out to it, and the game is won when piece i sits on outer
 * slot tarPassIndex[i].
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DragItem : MonoBehaviour {
    /// <summary>
    /// This is the basePos slot the piece occupies: 0 to 4 are outer slots and 5 to 9 are the ring.
    /// </summary>
    public int index;
    public bool isOut;
    public int tarIndex; // 该齿轮最终要到达的序号
    private BoxCollider box;

    private void Awake(){
        box = transform.GetComponent<BoxCollider> ();
        // Pieces start unclickable until the game shows their colliders.
        hide ();
    }

    public void show(){
        box.enabled = true;
    }

    public void hide(){
        // The null check lets this run from Awake even when no BoxCollider was found.
        if (box != null) {
            box.enabled = false;
        }
    }
}

public class QiziGame : ActionItem
{ // 打气孔移位
    public Transform center; // 空洞的圆柱体的位置
    public DragItem[] allDragItem; // 所有齿轮
    public Transform plan; // 平面 拖动齿轮时用于控制拖动齿轮的位置
    private int num = 5; // 显示齿轮或空洞齿轮数量
    public int[] tarPassIndex = new int[]{ 1, 0, 3, 2, 4 }; // 通关时的顺序
    private Transform curItem; // 当前点击的齿轮
    private DragItem curItemInfo; // 当前点击的齿轮信息
    private bool isDrag;
    private Vector3 hitpos;
    public Vector3[] basePos; // 齿轮和空洞齿轮的正确位置10个
    private int curIndex; // 拖动开始时点击齿轮或空洞齿轮的序号
    private int temptarIndex0; // 顺时针判定时齿轮或空洞齿轮可移动到的目的位置序号
    private int temptarIndex1; // 逆时针判定时齿轮或空洞齿轮可移动到的目的位置序号
    private int tarIndex; // 当没有进入可拖动状态时目的地序号 进入可拖动状态后目的地序号
    private Vector3 moveDir; // 拖动齿轮时的实际方向（不是两齿轮之间）  也是齿轮间允许拖动的方向
    private bool findDir; // 是否确定是两齿轮之间的方向 true:确定方向 false:不确定方向
    private Vector3 temp0; // 齿轮间允许拖动的一个方向 0.5f
    private Vector3 temp1; // 齿轮间允许拖动的另一个方向 0.5f
    private Vector3 midPos0; // 齿轮间允许拖动的一个方向的中点
    private Vector3 midPos1; // 齿轮间允许拖动的另一个方向的中点
    private Vector3 midMovePos; // 当前齿轮间允许拖动的方向的中点
    private float halfDis; // 齿轮间的距离的一半
    private float temphalfDis0; // 一方向上齿轮间的距离的一半 0.5f
    private float temphalfDis1; // 另一方向上齿轮间的距离的一半 0.5f
    private bool canMove; // 是否抬起齿轮复位了
    private bool canDrag; // 是否允许启动移动齿轮

    public override void init(){
        // Randomizes the goals of pieces 1, 3 and 4 over 0, 2 and 4, and keeps 1 and 3 for pieces
        // 0 and 2, so tarPassIndex stays a permutation of 0..4. For example, draws of 2 and then 0
        // give { 1, 4, 3, 0, 2 }.
        List<int> temp = new List<int>{ 0, 2, 4 };
        int index = Random.Range (0, 3);
        tarPassIndex [1] = temp [index];
        temp.RemoveAt (index);
        index = Random.Range (0, 2);
        tarPassIndex [3] = temp [index];
        temp.RemoveAt (index);
        tarPassIndex [4] = temp [0];

        // Here allDragItem has ten entries. The last five only mark the ring slots; their
        // positions are saved and they are then destroyed, so only the first five are used later.
        basePos = new Vector3[num * 2];
        canMove = true;
        for (int i = 0; i < num; i++) {
            allDragItem [i].transform.LookAt (center);
            allDragItem [i].index = i;
            allDragItem [i].isOut = true;
            basePos [i] = allDragItem [i].transform.position;
            basePos [i + num] = allDragItem [i + num].transform.position;
            Destroy (allDragItem [i + num].gameObject);
        }
    }

    public override void turnOn(){
        base.turnOn ();
        if (canOn) {
            showBoxCollider ();
        }
    }

    public override void turnOff(){
        base.turnOff ();
        if (canOn) {
            hideBoxCollider ();
        }
    }

    private void moveOver(){ // 最后齿轮复位移动结束后
        // A piece left on ring slot j is sent out to slot j - 5 when no piece holds it, and this
        // method runs again when that move ends.
        if (! curItemInfo.isOut) { // 齿轮脱离转动组
            int tarIndex = curItemInfo.index - num;
            if (checkTarIndexCanMove (tarIndex)) {
                curItemInfo.isOut = true;
                curItemInfo.index = tarIndex;
                curItem.DOMove (basePos [curItemInfo.index], 0.3f).OnComplete (moveOver);
                return;
            }
        }
        curItem = null; // 遗忘位置
        // canMove is restored only when the puzzle is unsolved, so a win leaves input off.
        for (int i = 0; i < num; i++) {
            if (allDragItem [i].index != tarPassIndex [i]) {
                canMove = true;
                return;
            }
        }
        winGame ();
    }

    public override void showTip(){ // 点击提示按钮
        for (int i = 0; i < num; i++) {
            if (allDragItem [i].index != tarPassIndex [i]) {
                // Pieces move straight to their goals without updating index, which is why winGame
                // turns those pieces to face center.
                allDragItem [i].transform.DOMove (basePos [tarPassIndex [i]], 1);
            }
        }
        playSnd ("taocaiDragLong");
        canDrag = false;
        canMove = false;
        DelayCall.instance.Call (winGame, 1.1f);
    }

    private void winGame(){
        for (int i = 0; i < num; i++) {
            if (allDragItem [i].index != tarPassIndex [i]) {
                allDragItem [i].transform.LookAt (center);
            }
        }
        Destroy (plan.gameObject);
        hideBoxCollider ();
        setFinish ();
    }

    private void updateCurItem(){ // 复位齿轮 一面面始终朝外
        curItem.LookAt (center);
    }

    private void Update(){
        RaycastHit hit;
        if (canMove && Input.GetMouseButtonDown (0)) {
            if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 50)) {
                print(149 + ":::" + hit.collider.transform.name);
                if (isDrag) {
                    curItem.position += hit.point - hitpos;
                    hitpos = hit.point;
                } else if (hit.collider.tag.Equals (Tags.actionItem)) { // 点击到齿轮
                    curItem = hit.collider.transform;
                    curItemInfo = curItem.GetComponent<DragItem> ();
                    if (curItemInfo != null) {
                        // Piece colliders stay off during the drag, so the drag rays below are not
                        // stopped by pieces.
                        setMoveInfoByIndex (curItemInfo.index, curItemInfo.isOut);
                        hideBoxCollider ();
                        isDrag = true;
                        plan.position = new Vector3 (plan.position.x, hit.point.y, plan.position.z);
                        hitpos = hit.point;
                    }
                }
            }
        }

        if (isDrag && Input.GetMouseButtonUp(0)) { // 松开鼠标左键
            // On release, an outer piece always returns to its start slot, because it reaches the
            // ring only by passing the far end during the drag; a ring piece goes to the nearer
            // end. Tween time is half the distance, so 0.4 units takes 0.2 s.
            float dis0 = Vector3.Distance (curItem.position, basePos [curIndex]);
            float dis1 = Vector3.Distance (curItem.position, basePos [tarIndex]);
            if (dis0 < dis1 || curItemInfo.isOut) {
                curItem.DOMove (basePos [curIndex], dis0 * 0.5f).OnComplete(moveOver).OnUpdate(updateCurItem); // 复位齿轮 更改目的地
            } else {
                curItemInfo.index = tarIndex;
                curItem.DOMove (basePos [tarIndex], dis1 * 0.5f).OnComplete(moveOver).OnUpdate(updateCurItem);
            }
            isDrag = false;
            canDrag = false; // 禁止移动齿轮
            // canMove stays false until moveOver ends the last tween.
            canMove = false; // 禁止继续拿起游戏齿轮
            showBoxCollider ();
            plan.localPosition = new Vector3 (-0.079f, 0.368f, -0.24f); // 复位转轴
        }

        RaycastHit hit1;
        // Frames without pointer movement are skipped, so a direction is chosen only from real
        // motion.
        if (isDrag && canDrag && Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit1, 50) && hitpos != hit1.point) {
            Vector3 bianmaPos = hit1.point - hitpos; // 当前拖动的方向和力度
            if (findDir) { // 若已确定拖动准即齿轮间方向
                // Projects the drag onto the unit moveDir, which ignores off-axis motion. For
                // example, moveDir (1, 0, 0) and a delta of (0.3, 0, 0.2) move the piece 0.3 along
                // x.
                Vector3 pos = curItem.position + moveDir * Vector3.Dot (bianmaPos, moveDir); // 齿轮的目的地坐标
                // Within halfDis of the midpoint, the piece is still between its two slots; beyond
                // it, the piece has run off one end.
                if (Vector3.Distance (midMovePos, pos) <= halfDis) { // 若齿轮不超出一半的齿轮间距离
                    curItem.position = pos;
                } else if (Vector3.Distance (curItem.position, basePos [curIndex]) < Vector3.Distance (curItem.position, basePos [tarIndex])) { // 若齿轮间距一半以上就判到较近的位置
                    curItem.position = basePos [curIndex]; // 齿轮复位
                    setMoveInfoByIndex (curIndex, curItemInfo.isOut); // 准备可选方向
                } else {
                    // Passing the far end lands the piece on that ring slot and recomputes its
                    // options from there, so one drag can continue round the ring.
                    curItemInfo.isOut = false;
                    curItemInfo.index = tarIndex;
                    curItem.position = basePos [tarIndex];
                    setMoveInfoByIndex (tarIndex, false);
                }
                curItem.LookAt (center);
            } else {
                // With two free neighbours, the one whose direction is closer in angle to the
                // motion is chosen.
                if (Vector3.Angle (temp0, bianmaPos) < Vector3.Angle (temp1, bianmaPos)) {
                    moveDir = temp0;
                    midMovePos = midPos0;
                    halfDis = temphalfDis0;
                    tarIndex = temptarIndex0;
                } else {
                    moveDir = temp1;
                    midMovePos = midPos1;
                    halfDis = temphalfDis1;
                    tarIndex = temptarIndex1;
                }
                findDir = true; // 已确定齿轮间方向
            }
            hitpos = hit1.point;
        }
    }

    /// <summary>
    /// Only the five pieces are checked, and the moving piece's own index counts as occupied.
    /// </summary>
    private bool checkTarIndexCanMove(int index){
        for (int i = 0; i < num; i++) {
            if (allDragItem [i].index == index) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fills the drag state for a piece at a slot. An outer piece gets its single inward direction
    /// at once. A ring piece gets up to two ring neighbours, and the direction stays open only when
    /// both are free.
    /// </summary>
    private void setMoveInfoByIndex(int index, bool isout){
        curIndex = index;
        curItemInfo.index = index;
        if (isout) { // 若点击的是被隔开的齿轮
            if (checkTarIndexCanMove (index + num)) { // 若目标位置没有占用
                findDir = true;
                tarIndex = index + num;
                moveDir = (basePos [tarIndex] - basePos [index]).normalized;
                midMovePos = (basePos[tarIndex] + basePos[index])/2.0f;
                halfDis = Vector3.Distance (basePos [index], midMovePos);
                canDrag = true; // 拖动方向允许
            } else {
                canDrag = false; // 拖动方向不允许
            }
        } else {
            bool yi0 = false; // 顺时针位置是否可以移动
            bool yi1 = false; // 逆时针位置是否可以移动
            // Ring neighbours wrap inside 5..9: after 9 comes 5, and before 5 comes 9.
            if (curIndex + 1 > 9) {
                temp0 = basePos [5];
                temptarIndex0 = 5;
                if (checkTarIndexCanMove (temptarIndex0)) {
                    yi0 = true;
                }
            } else {
                temp0 = basePos [curIndex + 1];
                temptarIndex0 = curIndex + 1;
                if (checkTarIndexCanMove (temptarIndex0)) {
                    yi0 = true;
                }
            }
            if (curIndex - 1 < 5) {
                temp1 = basePos [9];
                temptarIndex1 = 9;
                if (checkTarIndexCanMove (temptarIndex1)) {
                    yi1 = true;
                }
            } else {
                temp1 = basePos [curIndex - 1];
                temptarIndex1 = curIndex - 1;
                if (checkTarIndexCanMove (temptarIndex1)) {
                    yi1 = true;
                }
            }

            if (yi0) {
                // The midpoint and half-length use positions before temp0 is turned into a unit
                // direction.
                midPos0 = (temp0 + basePos[curIndex])/2.0f;
                temphalfDis0 = Vector3.Distance (temp0, midPos0);
                temp0 -= basePos [curIndex];
                temp0 = temp0.normalized;
            }
            if (yi1) {
                midPos1 = (temp1 + basePos[curIndex])/2.0f;
                temphalfDis1 = Vector3.Distance (temp1, midPos1);
                temp1 -= basePos [curIndex];
                temp1 = temp1.normalized;
            }

            if (yi0 && yi1) { // 前后可以拖动
                findDir = false;
                canDrag = true;
            } else if(yi0){
                canDrag = true; // 技术恩准拖动新齿轮
                moveDir = temp0; // 选中方向
                midMovePos = midPos0;
                halfDis = temphalfDis0;
                tarIndex = temptarIndex0;
                findDir = true; // 已判定方向
            } else if(yi1){
                canDrag = true;
                moveDir = temp1;
                midMovePos = midPos1;
                halfDis = temphalfDis1;
                tarIndex = temptarIndex1;
                findDir = true;
            }else{
                canDrag = false; // 拖动方向不允许
            }
        }
    }

    private void hideBoxCollider(){
        for (int i = 0; i < num; i++) {
            allDragItem [i].hide ();
        }
    }

    private void showBoxCollider(){
        for (int i = 0; i < num; i++) {
            allDragItem [i].show ();
        }
    }

    public override void doSaveFinish(){ // 研究完成绑定物体状态
        for (int i = 0; i < num; i++) {
            // A saved win puts each piece on its goal slot directly, and index is left unchanged.
            allDragItem [i].transform.position = basePos [tarPassIndex [i]];
            allDragItem [i].transform.LookAt (center);
        }
        Destroy (plan.gameObject);
        hideBoxCollider ();
        canDrag = false;
        canMove = false;
        setSaveFinish (true);
    }
}
