/*
 * Drives one level card in the level-select carousel. init sets the level number, image and lock
 * state from Data.instance.maxLvl, and wires the play and replay buttons. The buttons start
 * hidden; the carousel calls showBtn for the centred card and hideBtn once a drag starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelItem : MonoBehaviour {


    public int id;

    public GameObject locked;

    public Image lvlImage;
    public Text info;

    public bool canplay;
    public GameObject playBtn;
    public GameObject replayBtn;



    // Use this for initialization
   public void init(int _id,Sprite show,CallReset _call)
    {
        id = _id;
        info.text = "LEVEL " + id;
        lvlImage.sprite = show;
        // Levels up to and including maxLvl are playable; e.g. with maxLvl 3, levels 1 to 3 open
        // and level 4 onward shows the lock overlay.
        if (id<= Data.instance.maxLvl)
        {
            open();
        }
        else
        {
            close();
        }
        callReset = _call;
        hideBtn();
        EventTriggerListener.Get(playBtn).onClick=playGame;
        EventTriggerListener.Get(replayBtn).onClick = resetGame;
    }
    public void close()
    {
        canplay = false;
       locked.SetActive(true);
    }
    public void open()
    {
        canplay = true;
        locked.SetActive(false);
    }

    public void playGame(GameObject gameObject)
    {
        print("playGameplayGameplayGameplayGameplayGame");
        // Clicks only count while the button is shown, so a hidden button does nothing.
        if (playBtn.activeSelf)
        {
            Data.instance.saveCurLvl(id);
            SceneManager.LoadScene("LoadingScene_UGUI");
        }
    }

    //selectLevel
    public delegate void CallReset(int id);
    public CallReset callReset;
    public void resetGame(GameObject gameObject)
    {
        print("resetGame:" + replayBtn.activeSelf);
        if (replayBtn.activeSelf)
        {
            callReset(id);
        }
    }

    public void hideBtn()
    {
        playBtn.SetActive(false);
        replayBtn.SetActive(false);

    }
    public void showBtn()
    {
        if (canplay)
        {
            playBtn.SetActive(true);
            replayBtn.SetActive(true);
        }
    }


}
