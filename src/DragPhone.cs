/*
 * Runs a dial puzzle: the player grabs a numbered object, turns the dial around centerPos, and on
 * release the dial tweens back to zero. A trigger reports through checkNumObject which number
 * reached it, storing tempNum. BackForDrag then compares tempNum with pw[inputIndex], and four
 * matches in order destroy hitObj and finish. showTip instead plays the four passarr angles
 * through the autoRun, autoBack and autoBackCheck chain, while isAutoBack locks out grabs and
 * trigger readings during every return tween.
 */
using UnityEngine;
using DG.Tweening;

public class DragPhone : ActionItem {
    public GameObject seePhoneInner;//通过了就不能看了
    public GameObject tipImg;//提示
    public GameObject hitObj;//碰撞体
    private bool isDrag = false;//拖拽状态
    private bool hasDrag = false;//拖拽过状态
    private int dragNum;//当前拖拽的数字
    private int tempNum;//实时拖拽下的数字
    /// <summary>
    /// pw[i] is the digit expected when inputIndex is i; passarr[i] is the dial angle showTip turns
    /// to for that same step.
    /// </summary>
    private int[] pw = new int[] { 9, 5, 2, 7 };//密码
    private float[] passarr = new float[] { 31.8f, 148.5f, 243.2f, 93.1f };//密码
    public Transform centerPos;//中心点
    private float startx;
    private float starty;
    private float deg;
    private Vector3 screenCenterPos;
    private float curValue;//当前角度
    private float hasMoveDis;//已经移动的距离
	private float off;
	private GameObject curNum;//当前碰撞体
    private bool isAutoBack = false;
    private int inputIndex;//输入的索引
    private bool isPass = false;

    public override void turnOn() {
        this.enabled = true;
    }
    public override bool canShowTip() {
        return GameInfo.checkGameInfo(tipInfo, false);
    }
    public override void showTip() {
        if (!isPass) {
            GameManager.instance.setCanNotClick();
            isPass = true;
            if (isAutoBack) {
                // Kill with complete set to true jumps any running return tween on this transform
                // to its end before the auto-run starts.
                DOTween.Kill(transform, true);
            }
            isAutoBack = true;
            inputIndex = 0;
            autoRun();
        }
    }
    private void autoRun() {
        // Turns after a 0.5 s delay at 140 degrees per second, so 148.5 takes about 1.06 s. At 180
        // or more, FastBeyond360 keeps the full turn instead of the shorter way.
        hasMoveDis = passarr[inputIndex];
        if (hasMoveDis >= 180) {
            transform.DOLocalRotate(new Vector3(45, 0, hasMoveDis), hasMoveDis / 140, RotateMode.FastBeyond360).SetDelay(0.5f).OnComplete(autoBack);
        } else {
            transform.DOLocalRotate(new Vector3(45, 0, hasMoveDis), hasMoveDis / 140, RotateMode.Fast).SetDelay(0.5f).OnComplete(autoBack);
        }
        
    }
    private void autoBack() {
        if (hasMoveDis >= 180) {
            transform.DOLocalRotate(new Vector3(45, 0, 0), 0.6f, RotateMode.FastBeyond360).SetDelay(0.5f).OnComplete(autoBackCheck).OnStart(playBackFun);
        } else {
            transform.DOLocalRotate(new Vector3(45, 0, 0), 0.6f, RotateMode.Fast).SetDelay(0.5f).OnComplete(autoBackCheck).OnStart(playBackFun);
        }
    }
    private void playBackFun() {
        if (hasMoveDis > 10) {
            SoundManager.instance.PlayAudioEffect("CallBack");
        }
    }
    private void autoBackCheck() {
        // After the fourth return, clicks are re-enabled and the item finishes; otherwise the next
        // angle plays.
        inputIndex++;
        if (inputIndex == 4) {
            GameManager.instance.setCanClick();
            isAutoBack = false;
            setFinish();
        } else { 
            autoRun();
        }
    }
    
    void Update() {
        
        if (!isAutoBack && canuse()) {
            if (Input.GetMouseButtonDown(0)) {//点击按下
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 40)) {
                    string name = hit.collider.gameObject.transform.name;
                    // Only objects whose name contains num can be grabbed. The last character of
                    // the name must be a digit for int.Parse, and it becomes dragNum.
                    if (name.IndexOf("num") >= 0) {
                        screenCenterPos = Camera.main.WorldToScreenPoint(centerPos.position);
                        curNum = hit.collider.gameObject;
                        isDrag = true;
                        hasDrag = true;
                        dragNum = int.Parse(name.Substring(name.Length - 1));
                        hasMoveDis = 0;
                        curValue = 0;
                        // Cleared so that a release which never reached the trigger compares 0
                        // against the password.
                        tempNum = 0;
                        startx = Input.mousePosition.x;
                        starty = Input.mousePosition.y;
                        deg = Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
                    }
                }
            }
        }
        if (isDrag) {
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y) {
                float tdeg = Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
                // When both angles have the same sign, or the pointer crossed the 0 line, this is a
                // plain difference; otherwise the pointer has crossed the ±180 line and the step is
                // taken the long way round as clockwise.
                if (tdeg * deg > 0 || Mathf.Abs(tdeg) + Mathf.Abs(deg) < 180) {
                    off = deg - tdeg;
                } else {
                    off = -360 + Mathf.Abs(tdeg) + Mathf.Abs(deg);
                }
                // Only steps that grow the pointer angle by under 35 degrees are applied. Backward
                // moves and bigger jumps are dropped without updating startx, starty or deg, so
                // the next frame measures from the last accepted point. For example, deg 170 and
                // tdeg -175 give off = -360 + 345 = -15, a 15 degree step.
                if (off < 0 && off > -35) {//否则就不转了
                    hasMoveDis -= off;//增加已转的度数
                    startx = Input.mousePosition.x;
                    starty = Input.mousePosition.y;
                    curValue -= off;
                    deg = tdeg;
                    transform.localRotation = Quaternion.Euler(45f, 0, curValue);
                }
            }
        }
        // Release tweens the dial back to zero and locks input until BackForDrag runs on
        // completion.
        if (hasDrag && Input.GetMouseButtonUp(0)) {
            isDrag = false;
            hasDrag = false;
            playBackFun();
			if (hasMoveDis >= 180) {//大于180度 顺时针旋转
				transform.DOLocalRotate(new Vector3(45f, 0, 0), 0.6f, RotateMode.FastBeyond360).OnComplete(BackForDrag);//归位
			} else {
				transform.DOLocalRotate(new Vector3(45f, 0, 0), 0.6f, RotateMode.Fast).OnComplete(BackForDrag);//归位
			}
			isAutoBack = true;
        }


    }
    private void BackForDrag() {
        isAutoBack = false;
        // Digits count only once the tipInfo condition holds, the same test canShowTip uses.
        if (GameInfo.checkGameInfo(tipInfo, false)) {
            if (tempNum == pw[inputIndex]) {
                inputIndex++;
                if (inputIndex == 4) {
					Destroy(hitObj);//过关之后不想让他们操作
                    Debug.Log("过关了！！！！！");
                    doFinish();//完成这个任务
                }
            } else {
                // A wrong digit restarts the sequence, but a digit equal to pw[0] counts as the
                // first entry: entering 9, 5 then 9 leaves inputIndex at 1.
                inputIndex = 0;
                if (tempNum == pw[inputIndex]) {
                    inputIndex = 1;
                }
            }
        }
    }

    public override void doSaveFinish() {
		Destroy(this.hitObj);
        this.seePhoneInner.SetActive(false);
        setSaveFinish(true);
    }
    public void doFinish() {//过关时调用
        this.seePhoneInner.SetActive(false);
        setFinish();
    }
    public void checkNumObject(GameObject obj) {
        if (!isAutoBack) {
            // If the grabbed object reaches the trigger, the drag ends and its digit is recorded.
            // Any other object's name is parsed instead, and TryParse leaves 0 when the name is
            // not a number.
            if (curNum == obj) {
                isDrag = false;
                tempNum = dragNum;
            } else {
                int.TryParse(obj.transform.name, out tempNum);
            }
        }
    }
}
