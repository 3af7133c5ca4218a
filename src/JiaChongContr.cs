using UnityEngine;
using DG.Tweening;

public class JiaChongContr : ActionItem
{ // 转动夹虫器
    private int toolId;
    public Sprite newShow; // 夹虫器图片
    private float speed = 120;
    private bool _mouseDown;
    public Transform turnOnObj; // 夹虫器
    public Transform[] all = new Transform[8]; // 保温罐
    private bool canGet;
    private bool canRot = true;

    public override void showTip () { // 点击提示按钮
        if (GameManager.instance.curActionItem != this) { // 若当前处于研究详解界面或工具详解界面
            GameManager.instance.tipForShowTool (toolId);
        } else { // 若当前处于显微镜游戏详解界面
            GameManager.instance.tipForClick(transform.position, true);
        }
    }

    private void Update(){
        if (canRot) {
            // A press latches the drag on, and it releases only on mouse-up. The rotation speed
            // scales with horizontal mouse movement, so it does not depend on frame rate.
            if (Input.GetMouseButtonDown (0)) {
                _mouseDown = true;
            } else if (Input.GetMouseButtonUp (0) && _mouseDown) {
                _mouseDown = false;
            }
            if (_mouseDown) {
                float x = MouseManager.instance.mousex * speed * Time.deltaTime;
                transform.Rotate (Vector3.up, -x, Space.World);
            }
        }
    }

    public override void init(){ // 研究结束时初始化操作
        base.init ();
        this.gameObject.SetActive (false);
    }

    private void OnMouseDown(){
        if (!hasFinish) { // 若未研究完成
            Inventory.instance.changeSelect (1, newShow, true); // 选中框更改为夹虫器
            turnOnObj.DOLocalMoveX (0.0021f, 1); // 夹虫器往左飞
            foreach (Transform point in all) {
                point.DOLocalMoveZ (0, 1);
                point.DOLocalMoveY (0, 1);
            }
            // canGet is set only after 1 s, so a second click during the fly-out animation does
            // not go back to the bench.
            setFinish(false, true); // 显示游戏核心显微镜，下载详解显微镜
            DelayCall.instance.Call (onChangeOver, 1);
        } else if (canGet) { // 返回操作台
            GameManager.instance.onBackClick ();
        }
    }

    private void onChangeOver(){
        canGet = true;
    }

    public override void doSaveFinish(){ // 研究完成状态调用
        Inventory.instance.updateItem (toolId, 1, newShow, true); // 工具nextid 进入显微镜工具交互 选中框更改为夹虫器
        setSaveFinish (true);
    }
}
