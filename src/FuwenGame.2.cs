/*
 * Runs a ring puzzle of twelve gear slots on the turntable zhuan. tarIndex[i] holds the home value
 * of the gear now in slot i, or -1 when that slot is empty, and off counts the turntable steps
 * since init. A gear counts as placed when tarIndex[i] + off, wrapped to 0..11, equals i. A left
 * point and a right point each let one gear be pulled off and parked while the turntable turns,
 * then pushed back into the empty slot that has come round to that point. Turning hides the
 * highlights, stopping recounts them, and twelve placed gears finish the game.
 */
using UnityEngine;
using DG.Tweening;

public class FuwenGame : ActionItem
{ // 齿轮穿插游戏
    public GameObject outFuwen; // 核心铭文特效
    public GameObject[] allOutGlow; // 亮光特效（0-11）
    public Transform[] allItem; // 齿轮元素（1-12）
    private int[] tarIndex = new int[] { 9, 1, 5, 3, 4, 2, 11, 8, 10, 7, 0, 6 }; // 放置顺序
    private int num = 12; // 齿轮数量

    public FuwenZhuanPan zhuan; // 转盘
    private int off = 15; // 当前转盘相对初始状态转过的格数
    private Transform leftItem; // 临时拖出的齿轮
    private Transform rightItem; // 临时拖出的齿轮
    private int leftIndex = -1; // 临时拖出的齿轮本来的正确位置
    private int rightIndex = -1; // 临时拖出的齿轮本来的正确位置
    private int baseIndex; // 初始化的时候转盘的序号
    private int baseLeft; // 左侧插入的靠内的齿轮序号
    private int baseRight; // 右侧插入的靠内的齿轮序号

    public GameObject seeEndGame; // 该游戏关闭放大时看到的画面

    private bool canDown; // 是否可拿起
    private Transform curItem; // 当前拿起的齿轮

    public override void showTip(){ // 点击提示按钮时调用
        winCall();
    }

    public override void init(){ // 研究结束时本绑定脚本的物体初始化
        baseIndex = zhuan.index;
        baseLeft = 6;
        baseRight = 0;
        zhuan.enabled = false;
        outFuwen.SetActive(false);
        // The turntable calls checkPos when a turn settles and hideAll when a drag starts, so off
        // always reflects the last settled turn.
        zhuan.endRun = checkPos;
        zhuan.startRun = hideAll;
        hideAll();
    }

    public override void turnOn(){ // 点击拆开按钮时调用
        if (canOn) {
            canDown = true;
            zhuan.enabled = true;
            this.enabled = true;
            outFuwen.SetActive(true);
            checkPos();
        }
    }

    private void setCanDown(){ // 设置可拿起
        canDown = true;
        zhuan.canDown = true;
    }

    private void setCanNotDown(){ // 设置不可拿起
        canDown = false;
        zhuan.canDown = false;
    }

    private void backToZhuan(){ // 插入转盘
        checkPos();
        // Reparenting under the turntable makes the reinserted gear turn with it again.
        curItem.parent = zhuan.transform;
        setCanDown();
    }

    private void hideAll(){ // 关掉需要高亮显示的齿轮
        for (int i = 0; i < num; i++) {
            allOutGlow [i].SetActive (false);
            if(allItem[i] != null){
                allItem [i].GetChild (0).gameObject.SetActive (false);
            }
        }
    }

    public void checkPos(){ // 检查是否某个齿轮放置在正确位置
        int winNum = 0;
        // Slots move with the turntable, so each home value is shifted by off before comparing.
        // With off 2 and tarIndex[4] = 2, 2 + 2 = 4, so slot 4 is placed, and its glow index works
        // back to 2.
        off = zhuan.index - baseIndex;
        int tempIndex;
        for (int i = 0; i < num; i++) {
            tempIndex = tarIndex [i];
            // Empty slots hold -1 in tarIndex and null in allItem together, so they are skipped
            // before allItem[i] is read, and the count cannot reach twelve while a gear is parked.
            if (tempIndex != -1) {
                tempIndex = getMidNum (tempIndex + off);
                if (tempIndex == i) {
                    allItem [i].GetChild (0).gameObject.SetActive(true); // 显示齿轮铭文
                    allOutGlow [getMidNum (tempIndex - off)].SetActive (true); // 显示齿轮亮光
                    winNum++;
                }
            }
        }
        // Input here is locked at once, and the turntable is disabled when winCall runs half a
        // second later.
        if (winNum == num) {
            canDown = false;
            DelayCall.instance.Call (winCall, 0.5f); // 齿轮都在最终位置时
        }
    }

    private void winCall(){
        print ("FuwenGame:" + seeEndGame.transform.name);
        GameManager.instance.setCanNotClick();
        seeEndGame.SetActive (false); // 隐藏该游戏关闭放大时看到的物体
        zhuan.enabled = false; // 禁止转动转盘
        hideAll(); // 关掉需要高亮显示的齿轮
        setFinish ();
    }

    public override void doSaveFinish(){
        seeEndGame.SetActive (false);
        zhuan.enabled = false;
        setSaveFinish (true);
    }

    private void Update(){
        RaycastHit hit;
        if (canDown && Input.GetMouseButtonDown (0)) {
            if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 50)) {
                curItem = hit.collider.transform;
                if (curItem == rightItem) { // 若点击的是临时拖出的右侧齿轮
                    // This is the slot now facing the right point. If it is occupied, the click
                    // falls through, and because parked gears are not in allItem, nothing happens.
                    int tarInd = getMidNum(baseRight + off);
                    if (allItem [tarInd] == null) {
                        rightItem = null;
                        setCanNotDown (); // 设置不可拿起
                        curItem.DOLocalMoveZ (0.000333786f, 0.5f).OnComplete (backToZhuan); // 点击后齿轮先还原状态
                        playSnd ();
                        allItem [tarInd] = curItem;
                        // The gear's saved home value moves into its new slot, so checkPos judges
                        // the gear by where it came from.
                        tarIndex [tarInd] = rightIndex;
                        return;
                    }
                } else if (curItem == leftItem) { // 若点击的是临时拖出的左侧齿轮
                    int tarInd = getMidNum (baseLeft + off);
                    if (allItem [tarInd] == null) {
                        leftItem = null;
                        setCanNotDown (); // 设置不可拿起
                        curItem.DOLocalMoveZ (-0.000333786f, 0.5f).OnComplete (backToZhuan); // 点击后齿轮先还原状态
                        playSnd ();
                        allItem [tarInd] = curItem;
                        tarIndex [tarInd] = leftIndex;
                        return;
                    }
                }

                // Maps the clicked gear's slot back to its turntable-relative position; with off
                // 2, a gear in slot 8 sits at 6, the left point.
                int index = System.Array.IndexOf (allItem, curItem); // 当前实际位置的序号
                if (index >= 0) {
                    int selfIndex = index;
                    index -= off;
                    index = getMidNum (index); // 正确位置下的序号
                    if (index == baseLeft && leftItem == null) {
                        playSnd ();
                        curItem.parent = transform; // 脱离原先转盘控制
                        leftItem = curItem;
                        setCanNotDown (); // 设置不可拿起
                        curItem.DOLocalMoveZ (-0.0327f, 0.5f).OnComplete (setCanDown); // 临时拖出齿轮至最外层
                        // Emptying the slot and setting its tarIndex to -1 keeps both arrays in
                        // step, while leftIndex carries the home value until reinsertion.
                        allItem [selfIndex] = null;
                        leftIndex = tarIndex [selfIndex];
                        tarIndex [selfIndex] = -1;
                    } else if (index == baseRight && rightItem == null) {
                        playSnd ();
                        curItem.parent = transform; // 脱离原先转盘控制
                        rightItem = curItem;
                        setCanNotDown (); // 设置不可拿起
                        curItem.DOLocalMoveZ (0.0327f, 0.5f).OnComplete (setCanDown); // 临时拖出齿轮至最外层
                        allItem [selfIndex] = null;
                        rightIndex = tarIndex [selfIndex];
                        tarIndex [selfIndex] = -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Folds values from -12 to 23 into 0..11 with one add or subtract; 14 gives 2 and -3 gives 9.
    /// </summary>
    private int getMidNum(int v){ // 获得序号对12生成的余数
        if (v < 0) {
            return v + num;
        } else if(v > 11) {
            return v - num;
        }
        return v;
    }
}
