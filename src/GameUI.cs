/*
 * Drives the level's pop-up dialogs: pass game, shop and rating. Opening any of them locks input
 * through GameManager.setCanNotClick, and closing pass or rating unlocks it again. Start hides all
 * three, wires the menu button and shows the rating dialog when Data allows it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour
{
    public static GameUI instance;

    public GameObject passGame;
    public GameObject shooping;
    public GameObject rateus;
    public GameObject menuBtn;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        passGame.SetActive(false);
        shooping.SetActive(false);
        rateus.SetActive(false);

        menuBtn.GetComponent<Button>().onClick.AddListener(onMainMenuClick);

        SoundManager.instance.playMenuBG();

        //第四关开始显示评分
        if (Data.instance.canShowRate())
        {
            showRateUsWin();
        }

    }

    //返回主界面
    public void onMainMenuClick()
    {
        print("fsdfsdfsdfsdfsdf");
        // Scene index 0 is the first scene in the build list.
        SceneManager.LoadScene(0);
    }

    //打开通关界面
    public void showPassGame()
    {
        passGame.SetActive(true);
        GameManager.instance.setCanNotClick();        
    }

    //关闭通关界面
    public void onPassCancel()
    {

        passGame.SetActive(false);
        GameManager.instance.setCanClick();
        SoundManager.instance.playUIClickSnd();
    }

    //通关界面opk
    public void onPassOk()
    {
        passGame.SetActive(false);
        // Three tips are taken at once for the current step; with fewer, the shop opens instead.
        // The lock set by showPassGame is not lifted here; in the camera branch it is cleared when
        // the tip move ends.
        if (Data.instance.TipNum >= 3)
        {
            Data.instance.useTip(3);
            GameManager.instance.use3TipForCurStep();
        }
        else
        {
            showShoopingWin();
            SoundManager.instance.playUIClickSnd();
        }

    }
    //显示购物界面
    public void showShoopingWin()
    {
        shooping.SetActive(true);
        shooping.GetComponentInChildren<MyStore>().updateNum(false);

        // The shop keeps input locked.
        GameManager.instance.setCanNotClick();
    }


    //显示评分
    public void showRateUsWin()
    {
        rateus.SetActive(true);
        GameManager.instance.setCanNotClick();
    }

    //关闭评分框
    public void onRateCancel()
    {
        rateus.SetActive(false);
        GameManager.instance.setCanClick();
        SoundManager.instance.playUIClickSnd();
    }

    //不再提示，去评分
    public void onRateOk()
    {
        rateus.SetActive(false);
        // Unlocks input after handing the rating action to Data.
        Data.instance.gotoRateUs();
        GameManager.instance.setCanClick();
        SoundManager.instance.playUIClickSnd();
    }



}
