/*
 * Runs one level scene as a singleton: it moves the camera between CameraMoveByClick nodes, keeps
 * the path walked so far, drives hints and tool popups, and forwards step progress to allAction.
 * Start wires the buttons, loads progress and tweens the camera to startPos. Camera tweens lock
 * input through allCanNotTouch, and their completion callbacks unlock it and turn the node on.
 * saveOneStep stores a result and then refreshes curStepItem (the first unfinished step of the
 * level) and curActionItem (the item picked by the current node). onHint walks through these to
 * choose which marker, camera move or dialog to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other objects can read it from their own Start; before that it is null.
    /// </summary>
    static GameManager _instance;
    public static GameManager GetInstance()
    {
        return _instance;
    }

    public static GameManager instance
    {
        get { return  _instance; }
    }

    //返回按钮
    public  GameObject backBtn, resetBtn,hintBtn;

    /// <summary>
    /// pathIndex and pathId stay in lockstep: pathId[i] is the index of pathIndex[i] in the
    /// previous node's nextRoad, with startPos before the first entry.
    /// </summary>
    public List<CameraMoveByClick> pathIndex = new List< CameraMoveByClick>();
    public List<int> pathId = new List<int>();

    //每个游戏一个进度数据
    public ActionItemData allAction;


    ActionItem[] allStep;
    //当前的游戏进度
    public ActionItem curActionItem;
    [HideInInspector]
    public ActionItem curStepItem;
    
    
    //显示选中提示
    public GameObject clickPrefab;
    public Transform clickCont;
    GameObject clickObj, clickObj1,tempTipObj;
    //是否可以移除提示
    bool needRemoveTip;
    //显示状态框
    GameObject winPop;
    
    //摄像机
    Camera gameCamera;
    //要去的下一个点
    CameraMoveByClick newMove;
    public CameraMoveByClick startPos;
    CameraMoveByClick curGoto;//当前的基地
    //全局点击开关
    public bool allCanNotTouch;
    //canNotTouch
    public bool canNotUITouch;
    public bool canNotGameTouch = false;


    /// <summary>
    /// Stays true in this class, so init always replays saved progress.
    /// </summary>
    private bool needCheckSaveData = true;


    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        gameCamera = Camera.main;
        //创建点击显示特效
        clickObj = Instantiate(clickPrefab, clickCont);
        clickObj.SetActive(false);
        clickObj1 = Instantiate(clickPrefab, clickCont);
        clickObj1.SetActive(false);

        //注册按键相关事件
        hintBtn.GetComponent<Button>().onClick.AddListener(onHint);
        backBtn.GetComponent<Button>().onClick.AddListener(onBack);
        backBtn.SetActive(false);
        resetBtn.GetComponent<Button>().onClick.AddListener(onReset);
        resetBtn.SetActive(false);

        SoundManager.instance.updateNewScene();

        // curStepItem is only set when the opening camera tween ends, since its callback
        // setCurGotoOver calls findCurStep.
        curGoto = startPos;
        updateTipNum();
        allAction.init(needCheckSaveData);

        moveCameraByCurGoto(curGoto.cameraPos, 0.1f);

       
    }
    //设置不可点击
    public void setCanNotClick()
    {
        allCanNotTouch = true;
        print("fffffsetCanNotClick");
    }
    //设置可点击
    public void setCanClick()
    {
        allCanNotTouch = false;
        print("fffffsetCanClick");
    }

    /// <summary>
    /// 游戏是否可以点击
    /// </summary>
    /// <returns></returns>
    public bool gameCanTouch()
    {
        if (allCanNotTouch || canNotGameTouch)
        {
            return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        //若果需要移除提示而且发生点击事件则移除提示
        if (needRemoveTip && Input.GetMouseButtonDown(0))
        {
            needRemoveTip = false;
            if (clickObj.activeSelf)
            {
                clickObj.SetActive(false);
            }
            if (clickObj1.activeSelf)
            {
                clickObj1.SetActive(false);
            }
            if (tempTipObj != null)
            {
                tempTipObj.SetActive(false);
            }
        }
    }


    //游戏中保存单个游戏阶段的数据
    public void saveOneStep(ActionItem item, int value)
    {
        // A step without a save slot is only logged; the call still goes through with index -1.
        if (item.saveIndex == -1)
        {
            Debug.LogWarning("SaveOneStep Wrong:" + item.transform.name);
        }
        allAction.saveFinishItem(item.saveIndex, value);
        // Clearing saveUsedTip once the hinted item finishes makes the next hint cost a tip again.
        if (item.hasFinish && item == saveUsedTip)
        {
            saveUsedTip = null;
            isGetThePos = false;
        }
        // findCurStep also refreshes curActionItem, and a new step receives readyGo.
        findCurStep();
        findCurActionItem();
    }

    public int debugFinishNum;
    //显示提示
    public void onHint()
    {
        // Ignored while input is locked or more than one finger touches.
        if (allCanNotTouch || canNotUITouch || Input.touchCount> 1)
        {
            return;
        }
        // checkShowTip raises needUseTip only for a new, paid hint; when it diverts to the shop,
        // needShowShoppingWin lowers it again, so no tip is deducted.
        needUseTip = false;
        checkShowTip();
        //是否用了提示，用了则更新提示UI
        if (needUseTip)
        {
            Data.instance.useTip(1);
            updateTipNum();
        }

        SoundManager.instance.playHintSnd();
        
    }

    bool needUseTip;

    /// <summary>
    /// Item the last charged hint was for; asking again for the same item is free.
    /// </summary>
    ActionItem saveUsedTip;
    bool isGetThePos;
    //检查是否可以显示提示
    void checkShowTip()
    {
        
        
        // && binds tighter than ||, so this branch runs when curActionItem can show a tip, or
        // whenever curStepItem equals curActionItem.
        if (curActionItem != null && curActionItem.canShowTip() || curStepItem == curActionItem)
        {
            //CanShowTip
            if (curActionItem == saveUsedTip && isGetThePos)
            {
                needUseTip = false;
            }
            else
            {
                needUseTip = true;
                saveUsedTip = curActionItem;
                isGetThePos = true;
            }

            // A popup is open that is not the item being hinted, so the marker points at the back
            // button.
            if (winPop != null && curActionItem.gameObject != winPop)
            {
                //显示返回提示
                if (Data.instance.TipNum <= 0 && needUseTip)
                {
                    needShowShoppingWin();
                    return;
                }
                showTipBack();
            }
            else
            {
                // gameType items open the pass dialog instead; nothing is charged here, and
                // GameUI.onPassOk charges three tips.
                if (curActionItem.gameType)
                {
                    needUseTip = false;
                    GameUI.instance.showPassGame();
                    return;
                }                
                if (Data.instance.TipNum <= 0 && needUseTip)
                {
                    needShowShoppingWin();
                    return;
                }
                if (curActionItem.tipCamera != null)
                {
                    if (Data.instance.TipNum <= 0 && needUseTip)
                    {
                        needShowShoppingWin();
                        return;
                    }
                    moveCameraForTip(curActionItem.tipCamera, true);
                }
                else
                {
                    curActionItem.showTip();
                }
            }
        }
        else if (curStepItem.canOn && curStepItem.turnOnNow )
        {
            print("curStepItem.canOn && curStepItem.turnOnNow");
            if (curStepItem == saveUsedTip)
            {
                needUseTip = false;
            }
            else
            {
                needUseTip = true;
                saveUsedTip = curStepItem;
            }
            if (Data.instance.TipNum <= 0 && needUseTip)
            {
                needShowShoppingWin();
                return;
            }
            curStepItem.showTip();
        }
        else if (pathIndex.Count > curStepItem.idPath.Length || winPop != null)
        {
            Debug.Log("showTipBack:" + pathIndex.Count + ":"+  curStepItem.idPath) ;
            
            
            if (curStepItem == saveUsedTip)
            {
                needUseTip = false;
            }
            else
            {
                needUseTip = true;
                saveUsedTip = curStepItem;
            }

            if (Data.instance.TipNum <= 0 && needUseTip)
            {
                needShowShoppingWin();
                return;
            }
            showTipBack();
        }
        else
        {
        
            if (curStepItem == saveUsedTip)
            {
                needUseTip = false;
            }
            else
            {
                needUseTip = true;
                saveUsedTip = curStepItem;
            }

            if (Data.instance.TipNum <= 0 && needUseTip)
            {
                needShowShoppingWin();
                return;
            }
            // Compares the walked path with idPath level by level. With idPath {2,0} and pathId
            // {2}, index 0 matches and index 1 has not been walked, so the marker goes to
            // curGoto.nextRoad[0]; pathId {1} fails at index 0 and points back.
            for (int i = 0; i < curStepItem.idPath.Length; i++)
            {
                if (pathIndex.Count > i)
                {
                    if (pathId[i] != curStepItem.idPath[i])
                    {
                        showTipBack();
                        return;
                    }
                }
                else
                {
                    //显示点击提示           
                    showTipClickByIndex(curStepItem.idPath[i]);
                    return;
                }
            }
            //需要点击item提示，并且点击正确
            curStepItem.showTip();
            print("curStepItem CanOn!!!!!!!!" + curStepItem.transform.name);
        }
        
    }

    public void endGameToEnd()
    {
        if (curGoto != null)
        {
            curGoto.gameObject.SetActive(false);
        }
        backBtn.SetActive(false);
        print("endGameToEnd111111111");
    }

    /// <summary>
    /// 设置提示obj位置
    /// </summary>
    /// <param name="obj"></param>
    public void setTipObj(GameObject obj)
    {
        needRemoveTip = true;
        tempTipObj = obj;
    }

    //根据下标显示点击提示
    public void showTipClickByIndex(int id)
    {
        // id indexes the current node's nextRoad; ids past its end are only logged.
        if (id >= curGoto.nextRoad.Count)
        {
           Debug.LogWarning("showTipClickByIndex nextRoad not found!");
           return;
        }

        newMove = curGoto.nextRoad[id];
        if (newMove.tipCamera == null)
        {
            tipForClick(newMove.transform.position);
        }
        else
        {
            // Input stays locked during the 0.5 s move; the 0.51 s delay lets the tween complete
            // before showNewMove unlocks it and places the marker.
            allCanNotTouch = true;
            justMoveCamera(newMove.tipCamera, 0.5f);
            DelayCall.instance.Call(showNewMove, 0.51f);
        }
    }

    void showNewMove()
    {
        allCanNotTouch = false;
        curGoto.saveInfo(true);
        tipForClick(newMove.transform.position);
        
        
        
    }

    /// <summary>
    /// 更新初始摄像机位置和朝向
    /// </summary>
    /// <param name="newPos"></param>
    public void updateInitCameraPos(Transform newPos)
    {
        // Moves both the stored start view and the live camera, so a later return to startPos uses
        // the new pose.
        startPos.cameraPos.transform.position = newPos.position;
        startPos.cameraPos.transform.rotation = newPos.rotation;
        Camera.main.transform.position = newPos.position;
        Camera.main.transform.rotation = newPos.rotation;
    }

    /// <summary>
    /// 更新系列镜头的位置和朝向，用于调试游戏摄像机的移动轨迹
    /// </summary>
    /// <param name="newPos"></param>
    public void updateCameraPos(Transform newPos, float time = 1f)
    {
        curGoto.saveInfo(false);
        justMoveCamera(newPos,  time);
    }

    //使用提示移动镜头
    void moveCameraForTip(Transform newPos, bool isCur = false)
    {
        // Duration grows with distance, at a third of a world unit per second and at least 0.35 s:
        // 6 units take 2 s, 0.6 units take 0.35 s.
        float cTime = Vector3.Distance(gameCamera.transform.position, newPos.position) / 3;
        cTime = Mathf.Max(cTime, 0.35f);
        justMoveCamera(newPos, cTime);
        allCanNotTouch = true;
        // The delayed callbacks fire when the tween ends and clear the input lock set above.
        if (isCur)
        {
            DelayCall.instance.Call(showTipForCurStepEndMove, cTime);
        }
        else
        {
            DelayCall.instance.Call(showTipForEndMove, cTime);
        }
    }

    //使用提示移动镜头结束后显示点击提示
    void showTipForEndMove()
    {
        curGoto.saveInfo(false);
        showTipClickByIndex(curStepItem.idPath[curStepItem.idPath.Length - 1]);
        allCanNotTouch = false;
    }

    //使用提示移动镜头结束后显示提示
    void showTipForCurStepEndMove()
    {
        curGoto.saveInfo(false);
        curActionItem.showTip();
        allCanNotTouch = false;
    }

    //提示点击
    public void tipForClick(Vector3 pos, bool isPopWin = false)
    {
        clickObj.SetActive(true);
        Vector3 posInScreen;
        // Popup positions and world positions need different screen conversions from Inventory.
        if (isPopWin)
        {
            posInScreen = Inventory.instance.popWinPosToScreen(pos);
        }
        else
        {
            posInScreen = Inventory.instance.worldPosToScreen(pos);
        }
        print("tipForClick:" + posInScreen);
        clickObj.transform.position = posInScreen;
        needRemoveTip = true;
    }

    //提示点击当前popWIn里的工具
    public void tipForShowCurPopWin(int id)
    {
        // Vector3.zero means the popup has no such item, so the tool bar slot is hinted instead.
        Vector3 pos = Inventory.instance.getPopWinItemPos();
        if (pos != Vector3.zero)
        {            
            clickObj1.SetActive(true);
            clickObj1.transform.position = pos;
            needRemoveTip = true;
        }
        else
        {
            tipForShowTool(id);
        }
    }

    //提示点击工具
    public void tipForShowTool(int id)
    {
        //显示点击提示
        Vector3 pos =  Inventory.instance.getToolPosById(id);
        // A tool that is not found shows no marker, but the next click still clears any pending
        // hint.
        if (pos != Vector3.zero)
        {            
            clickObj1.SetActive(true);
            clickObj1.transform.position = pos;
        }
            
          needRemoveTip = true;
    }

    //提示使用工具
    public void tipForUseTool(Vector3 pos, int id, bool isPopWin = false)
    {
        print("tipForUseTool:" + Inventory.instance.selectItemId +"::"+ id);
        //如果工具没选中则选中此工具
        if (Inventory.instance.selectItemId != id)
        {
            Inventory.instance.chooseItem(id);
        }
        //显示点击提示
        clickObj.SetActive(true);
        Vector3 posInScreen;
        if (isPopWin)
        {
            posInScreen = Inventory.instance.popWinPosToScreen(pos);
        }
        else
        {
            posInScreen = Inventory.instance.worldPosToScreen(pos);
        }
        clickObj.transform.position = posInScreen;
        needRemoveTip = true;
    }

    //打开小游戏框
    public void showToolWin(GameObject obj)
    {
        // Reopening the popup that is already showing does nothing.
        if (winPop == obj && winPop.activeSelf)
        {
            return;
        }
        //屏蔽所有点击
        canNotGameTouch = true;
        // Only one popup is open at a time; it also becomes curActionItem and stays in control
        // until onBackClick closes it.
        if (winPop != null)
        {
            winPop.SetActive(false);
        }
        winPop = obj;
        winPop.SetActive(true);
        curActionItem = winPop.GetComponent<ActionItem>();
        curActionItem.turnOn();
        backBtn.SetActive(true);
    }

    //显示返回提示
    void showTipBack()
    {
        needRemoveTip = true;
        clickObj.SetActive(true);
        // backBtn is a UI object, so its position is used with no screen conversion.
        clickObj.transform.position = backBtn.transform.position;
    }
    public void setAllCanNotClick()
    {
        allCanNotTouch = true;
    }


    public void onNextLvl()
    {
        stopGame();
        Data.instance.nextLvl();
        // Deletes this level's saved array before loading the next scene, so a replay starts
        // fresh.
        allAction.resetCurLvl();
        SceneManager.LoadScene("LoadingScene_UGUI");
    }

    //刷新TipBtn
    public void use3TipForCurStep()
    {
        if (curActionItem != null)
        {
            updateTipNum();
            if (curActionItem.tipCamera != null)
            {
                moveCameraForTip(curActionItem.tipCamera, true);
            }
            else
            {
                curActionItem.showTip();
            }
        }
    }

    public void stopGame()
    {
        if (curGoto != null)
        {
            curGoto.turnOff(true);
        }
        allCanNotTouch = true;
    }
    //显示购物窗口
    void needShowShoppingWin()
    {
        // Also clears saveUsedTip, so the hint is charged again after shopping.
        needUseTip = false;
        saveUsedTip = null;
        GameUI.instance.showShoopingWin();
    }

    //返回操作
    public void onBack()
    {
        if (allCanNotTouch || canNotUITouch)
        {
            return;
        }
        SoundManager.instance.playBackSnd();

        onBackClick();
    }

    /// <summary>
    /// 返回按钮点击事件
    /// </summary>
    public void onBackClick()
    {
        if (winPop != null)
        {
            Inventory.instance.chooseShowTool();
            winPop.SetActive(false);
            winPop = null;
            if (pathIndex.Count == 0)
            {
                backBtn.SetActive(false);
            }
            canNotGameTouch = false;
        }
        else if (pathIndex.Count > 1)
        {
            pathIndex.RemoveAt(pathIndex.Count - 1);
            pathId.RemoveAt(pathId.Count - 1);
            setCurGoto(pathIndex[pathIndex.Count - 1]);
        }
        else if (pathIndex.Count == 1)
        {
            pathIndex.RemoveAt(0);
            pathId.RemoveAt(0);
            setCurGoto(startPos);
        }

        // The back button shows only while a path or a popup exists.
        if (pathIndex.Count == 0)
        {
            backBtn.SetActive(false);
        }

    }

    void setCurGoto(CameraMoveByClick move)
    {
        // The old node is reset before switching; the camera then goes to the new node's
        // curTransform, not to the cameraPos used when it was entered.
        curGoto.reset();
        curGoto = move;
        moveCameraByCurGoto(curGoto.curTransform, 1f);
    }

    void moveCameraByCurGoto(Transform cameraPos, float time = 1.5f)
    {
        // Locks all input until the tween completes; setCurGotoOver then unlocks it, turns the
        // node on and refreshes the step.
        allCanNotTouch = true;
        gameCamera.transform.DOMove(cameraPos.position, time).OnComplete(setCurGotoOver);
        gameCamera.transform.DORotate(cameraPos.rotation.eulerAngles, time);
    }

    //不开关本Goto和下一个Goto
    void justMoveCamera(Transform cameraPos, float time = 1.5f)
    {
        gameCamera.transform.DOMove(cameraPos.position, time).OnComplete(moveCameraOver);
        gameCamera.transform.DORotate(cameraPos.rotation.eulerAngles, time);
    }

    void setCurGotoOver()
    {
        allCanNotTouch = false;
        curGoto.turnOn(true);
        findCurStep();
    }

    void moveCameraOver()
    {
        curGoto.turnOn(true);
    }


    /// <summary>
    /// A null item hides the reset button; otherwise the item also becomes curActionItem.
    /// </summary>
    public void setResetItem(ActionItem item)
    {
        curActionItem = item;
        if (curActionItem != null)
        {
            resetBtn.SetActive(true);
        }
        else
        {
            resetBtn.SetActive(false);
        }
    }

    public void onReset()
    {
        if (curActionItem != null)
        {
            curActionItem.onReset();
        }
    }

    //当item自毁时从数组中移除
    public void deleteActionItem(ActionItem item, bool needDestroy = false)
    {
        // Only the current node's list is changed; items of other nodes are unaffected.
        int index = curGoto.actionItems.IndexOf(item);
        if (index >= 0)
        {
            curGoto.actionItems.RemoveAt(index);
        }
        if (needDestroy)
        {
            Destroy(item.gameObject);
        }
    }

    public void findCurStep()
    {
        findCurActionItem();        
        ActionItem newStepCur = allAction.findCurStep();

        // readyGo runs only when the step changes, so repeated refreshes do not trigger it again.
        if (newStepCur != null && curStepItem != newStepCur)
        {
            curStepItem = newStepCur;
            curStepItem.readyGo();
        }
    }

    public void findCurActionItem()
    {
        if (curGoto != null)
        {
            curActionItem = curGoto.findCurActionItem();
        }
        else
        {
            curActionItem = null;
        }
    }

    public void updateCurGoto(Transform newTrans)
    {
        if (curGoto != null)
        {
            curGoto.updateCameraPos(newTrans);
        }
    }

    public bool checkGotoForCurGoto(CameraMoveByClick go)
    {
        if (curGoto != null && curGoto.nextRoad.IndexOf(go) >= 0)
        {
            return true;
        }
        return false;
    }

    public bool checkItemForCurGoto(ActionItem item)
    {
        if (curGoto != null && curGoto.actionItems.IndexOf(item) >= 0)
        {
            return true;
        }
        return false;
    }

    //点击传送门
    public void addClickGoto(CameraMoveByClick gotoBtn, bool isAuto = false, float time = 1.25f)
    {
        // The index is read before the self check; tapping the current node only re-centres the
        // camera on it.
        int id = curGoto.nextRoad.IndexOf(gotoBtn);

        //点到自己指得路上
        if (gotoBtn == curGoto)
        {
            moveCameraByCurGoto(gotoBtn.curTransform, time); 
            return;
        }

        if (id >= 0)
        {
            if (!isAuto)
            {
                SoundManager.instance.playPickUpSnd();
            }
            curGoto.turnOff(isAuto);
            pathIndex.Add(gotoBtn);
            pathId.Add(id);
            curGoto = gotoBtn;
            if (isAuto)
            {
                curGoto.selfOn();
                print("addClickGoto isAuto" + curGoto.transform.name);
            }

            moveCameraByCurGoto(gotoBtn.cameraPos, time);
            backBtn.SetActive(true);
        }
        else
        {
            if (isAuto)
            {
                id = pathIndex.IndexOf(gotoBtn);
                if (pathIndex.Count == 0)
                {
                    curGoto = startPos;
                    addClickGoto(gotoBtn, false,1.25f);
                }
                else if (id != -1 && id == pathIndex.Count - 2)
                {
                    onBackClick();
                }
                else if (pathIndex.Count > 0)
                {
                    pathIndex.RemoveAt(pathIndex.Count - 1);
                    pathId.RemoveAt(pathId.Count - 1);
                    // The node that is left is reset before the retry from its parent.
                    curGoto.reset();
                    if (pathIndex.Count > 0)
                    {
                        curGoto = pathIndex[pathIndex.Count - 1];
                    }
                    else
                    {
                        curGoto = startPos;
                        backBtn.SetActive(false);
                    }

                    addClickGoto(gotoBtn, isAuto, 1.25f);
                }
                else
                {
                    print("Wrong!!!!!!!!!!!");
                }
           
            }
        }
    }

    int hintNum;
    float hintNumAnTime = 0.5f;

    public Sprite[] allNumImage;
    public Image num0, num1;

    /// <summary>
    /// Shows the last two digits of the tip count: 47 gives 4 and 7, and 123 gives 2 and 3.
    /// allNumImage needs the ten digit sprites in order 0 to 9.
    /// </summary>
    public void anOver()
    {
        //show num
        hintNum = Data.instance.TipNum%100 / 10;
        num0.sprite = allNumImage[hintNum];

        hintNum = Data.instance.TipNum%10;
        num1.sprite = allNumImage[hintNum];
        num0.transform.DOScale(new Vector3(1f, 1f, 1f), hintNumAnTime);
        num1.transform.DOScale(new Vector3(1f, 1f, 1f), hintNumAnTime);
    }

    //更新提示数量
    public void updateTipNum()
    {
        // Digits grow to 1.25 over 0.5 s; anOver then swaps the sprites at the peak and shrinks
        // them back.
        num0.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), hintNumAnTime).OnComplete(anOver);
        num1.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), hintNumAnTime);
    }

}
