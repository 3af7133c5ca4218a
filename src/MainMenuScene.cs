/*
 * Runs the main menu: the title, level-select and shop panels slide sideways with DOTween, and a
 * more-games overlay can cover them. canDown blocks further buttons while a slide runs. moveOver,
 * called when each slide completes, sets canDown again and hands control to the panel now shown.
 * The camera script is turned off while level select or the more-games overlay is in front, so
 * mouse drags do not rotate the view behind them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class MainMenuScene : MonoBehaviour {


    public Transform mainTitle;
    public Transform shopping;
    public Transform levelscene;
    public GameObject moreGameBtn;
    public SelectLevelScene selectScenen;
    public GameObject moreGame;
    public GameObject bigBtn;
    public GameObject[] allBtn;
    public MainCamera mainCamera;
    public MyStore myStore;
    public static bool hasInit = false;
    private bool canDown;
    private int uiWidth;
    private int uiHeight;
    /// <summary>
    /// Local x that parks a panel off the right side: screen width plus 300.
    /// </summary>
    private int outPos;
    private float moveTime = 1.125f;
    private bool isShowLevel;
    private bool isShowMain;
    /// <summary>
    /// Static, so the automatic more-games overlay appears at most once per run of the app, not on
    /// every return to the menu.
    /// </summary>
    private static bool hasAutoShowMoreGame;
	// Use this for initialization
	void Start () {
        canDown = true;
        moreGame.SetActive(false);
        Moregames.Instance.SetBtnAndInit(bigBtn,allBtn);
        uiWidth = Screen.width;
        outPos = uiWidth+300;
        levelscene.localPosition = new Vector3(outPos,0,0);
        shopping.localPosition = new Vector3(outPos, 0, 0);
        // Needs the app-wide flag unset, Data's permission and loaded info in Moregames.
        if(!hasAutoShowMoreGame&&Data.instance.canAutoShowMoreGame&&Moregames.Instance.hasInfo){
            autoShowMoreGame();
        }
        SoundManager.instance.playMenuBG();
    }

    void autoShowMoreGame(){
        hasAutoShowMoreGame = true;
        // The menu stays locked until onHideMoreGames sets canDown and enables the camera again.
        canDown = false;
        mainCamera.enabled = false;
        moreGame.SetActive(true);
    }

    public void gotoRateMe(){
        print("Screen.resolutions:" + Screen.width+"x"+Screen.height);
        Data.instance.gotoRateUs();
        SoundManager.instance.playUIClickSnd();

    }
    private void showAdInfo(string txt){
        
    }

    public void gotoPlayGame(){
        if(canDown){
            SoundManager.instance.playUIClickSnd();
            moreGameBtn.SetActive(false);
            // Tells moveOver to enable level selection once the slide ends.
            isShowLevel = true;
            mainCamera.enabled = false;
            canDown = false;
            mainTitle.DOLocalMoveX(-outPos, moveTime);
            levelscene.DOLocalMoveX(0, moveTime).OnComplete(moveOver);
        }
    }

    public void hidePlayGame()
    {
        // Also waits until the level-select panel reports that it can take input.
        if (canDown && selectScenen.allCanDown)
        {
            SoundManager.instance.playUIClickSnd();
            // Tells moveOver to bring back the more-games button and the camera.
            isShowMain = true;
            selectScenen.enabled = false;
            canDown = false;
            mainTitle.DOLocalMoveX(0, moveTime);
            levelscene.DOLocalMoveX(outPos, moveTime).OnComplete(moveOver);
        }
    }

    public void gotoShop()
    {
        if (canDown)
        {
            SoundManager.instance.playUIClickSnd();
            moreGameBtn.SetActive(false);
            myStore.updateNum(false);
            // Neither flag is set here, so moveOver only turns buttons back on and leaves the
            // camera as it is.
            canDown = false;
            mainTitle.DOLocalMoveX(-outPos, moveTime);
            shopping.DOLocalMoveX(0, moveTime).OnComplete(moveOver);
        }
    }

    public void hideShop()
    {
        if (canDown)
        {
            SoundManager.instance.playUIClickSnd();

            isShowMain = true;
            canDown = false;
            mainTitle.DOLocalMoveX(0, moveTime);
            shopping.DOLocalMoveX(outPos, moveTime).OnComplete(moveOver);
        }
    }

    /**
    显示菜单 设置可触发状态 通过判断是否是主菜单状态是否开启相机
     **/
    void moveOver(){
        // isShowLevel comes from gotoPlayGame, and isShowMain from hidePlayGame and hideShop;
        // gotoShop sets neither.
        if(isShowLevel){
            isShowLevel = false;
            selectScenen.enabled = true;
        }else if(isShowMain){
            moreGameBtn.SetActive(true);
            isShowMain = false;
            mainCamera.enabled = true;
        }

        canDown = true;
    }

    public void onShowMoreGames(){
        SoundManager.instance.playUIClickSnd();
        canDown = false;
        mainCamera.enabled = false;
        moreGame.SetActive(true);
    }

    public void onHideMoreGames(){
        SoundManager.instance.playUIClickSnd();
        canDown = true;
        mainCamera.enabled = true;
        moreGame.SetActive(false);
    }

    public void onClick(GameObject obj)
    {

        // Opens the Android store page for the GotoUrl component's id. Objects without that
        // component, or with a null id, are ignored.
        if (obj.GetComponent<GotoUrl>() != null)
        {
            string id = obj.GetComponent<GotoUrl>().id;
            if (id != null)
            {

                string url = "market://details?id=" + id;
                Application.OpenURL(url);
                print("OnMouseDown:"+url);
                SoundManager.instance.playUIClickSnd();
            }
        }
    }
}
