/*
 * Brings up the shared singletons first. It then loads the MainUI_UGUI menu scene behind a
 * progress bar that climbs one percent per frame, and switches scenes only when the bar reaches
 * 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class StartLoadingScene : MonoBehaviour {
    public Slider slider;

    private string sceneName = "MainUI_UGUI";
    // Use this for initialization
    void Start () {
        StartCoroutine(waitSecond());
    }

    IEnumerator waitSecond()
    {
        // SoundManager.GetInstance creates the persistent sound manager here. The Data and MyAd
        // accessors are called at the same point, before the menu loads.
        SoundManager.GetInstance();
        Data.GetInstance();
        MyAd.Instance();
        yield return new WaitForSeconds(0.2f);
        startLoad();
    }

    void startLoad()
    {
        StartCoroutine(StartLoading());
    }

    IEnumerator StartLoading()
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        // Held-back activation keeps progress at 0.9 or below, which ends the first loop; the
        // second loop then fills the bar to 100 before activation.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress*100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
        
    }

    void SetLoadingPercentage(float value)
    {
        // Converts the 0–100 count into the slider's 0–1 range.
        value *= 0.01f;
        slider.value = value;
    }
}
