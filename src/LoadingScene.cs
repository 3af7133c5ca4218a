/*
 * Shows a loading bar while the level scene for Data.instance.curLvl loads. Background music stops
 * first. After a short wait, a full-screen ad is shown if one is ready and loading starts from its
 * callback; otherwise loading starts at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadingScene : MonoBehaviour
{
    public Slider slider;
    // Use this for initialization
    void Start()
    {
        SoundManager.instance.StopBGaudio();
        StartCoroutine(waitSecond());
    }

    IEnumerator waitSecond()        {
        yield return new WaitForSeconds(0.2f);
        if (MyAd.Instance().hasFullAd())
        {
            // When the ad ends, adPlayOver runs startLoad.
            MyAd.Instance().gettipBack = adPlayOver;
            MyAd.Instance().showFullAd();
        }
        else
        {
            MyAd.Instance().readyAd();
            startLoad();
        }

    }

    public void adPlayOver()
    {
        startLoad();
    }

    void startLoad()
    {
        // The callback is cleared so that a later ad does not start a second load.
        MyAd.Instance().gettipBack = null;
        StartCoroutine(StartLoading());
    }

    IEnumerator StartLoading()
    {
        int displayProgress = 0;
        int toProgress = 0;
        // For curLvl 3 this loads Level03.
        AsyncOperation op = SceneManager.LoadSceneAsync("Level0" + Data.instance.curLvl);
        // With activation held back, progress stops at 0.9, which ends the loop below; the bar is
        // then run to 100 before the scene switches.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                // The bar rises by at most one percent per frame toward the real progress.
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
        // Maps the 0–100 count onto the slider's 0–1 range.
        value *= 0.01f;
        slider.value = value;
    }
}
