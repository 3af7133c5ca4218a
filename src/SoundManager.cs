/*
 * Provides one persistent sound player, created on first access. It loads every clip under
 * Resources/Sounds by name and plays them through AudioSources found on the current main camera.
 * The camera's first source plays looping background music, the second UI and hint sounds, and the
 * third game effects. Those sources are looked up again on each PlayBGaudio, so the other play
 * methods use whatever sources the last PlayBGaudio found.
 */
using System.Collections.Generic;
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    public static SoundManager GetInstance()
    {
        return instance;
    }
    /**The static instance of the class that allows it to be accessed through SoundManager.instance */
    public static SoundManager instance
    {
        get
        {
            // Creates a GameObject with this component on first use, keeps it across scene loads
            // and loads the clips.
            if (_instance == null)
            {
                GameObject gmObj = new GameObject("SoundManager");
                _instance = gmObj.AddComponent<SoundManager>();
                print("DontDestroyOnLoad SoundManager");
                DontDestroyOnLoad(gmObj);
                _instance.Init();
            }
            return _instance;
        }
    }

    public void updateNewScene(){
        // Needs at least one AudioSource on Camera.main. The second and third are optional; when
        // they are missing, the earlier references are kept.
        audioSources = Camera.main.GetComponents<AudioSource>();
        bgAudioSource = audioSources[0];
        if(audioSources.Length>1){
            hintsSourceEffect = audioSources[1];
        }
        if(audioSources.Length>2){
            audioSourceEffect = audioSources[2];
        }
    }

    private static SoundManager _instance = null;

    private Dictionary<string, AudioClip> _soundDictionary;
    private AudioSource[] audioSources;
    private AudioSource bgAudioSource;
    private AudioSource audioSourceEffect;
    private AudioSource hintsSourceEffect;
    private void Init()
    {
        _soundDictionary = new Dictionary<string, AudioClip>();
        // Clip names must be unique, because Dictionary.Add throws on a repeated key.
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Sounds");
        foreach (AudioClip clip in clips)
        {
            _soundDictionary.Add(clip.name, clip);
        }
    }

    public void playGameBG()
    {
        PlayBGaudio("BGM");
    }

    /// <summary>
    /// Menu and game use the same BGM track.
    /// </summary>
    public void playMenuBG(){
        playGameBG();
    }

    public void PlayBGaudio(string audioName)
    {
        // Refreshes the sources first, because the camera changes with each scene.
        updateNewScene();
        if (_soundDictionary.ContainsKey(audioName)&&bgAudioSource!=null)
        {
            bgAudioSource.clip = _soundDictionary[audioName];
            bgAudioSource.Play();
            bgAudioSource.loop = true;
            print("ffffffffffxxxxxxxxcvxcvxcv   PlayBGaudio");
        }
    }

    public void StopBGaudio()
    {
        // A source destroyed with its scene compares equal to null in Unity, so the stop is then
        // skipped.
        if (bgAudioSource != null)
        {
            bgAudioSource.Stop();
        }
    }

    public void ResumeBGaudio()
    {
        if (bgAudioSource != null)
        {
            bgAudioSource.Play();
        }
    }

    public void playHintSnd()
    {
        PlayUIAudioEffect("hintsSound");
    }

    public void playBackSnd()
    {
        PlayUIAudioEffect("click");
    }

    /// <summary>
    /// Plays through the effect source, so it is dropped while an effect is still playing;
    /// playBackSnd plays the same clip on the UI source and cuts in.
    /// </summary>
    public void playPickUpSnd()
    {
        PlayAudioEffect("click");
    }


    public void playUIClickSnd()
    {
        PlayUIAudioEffect("uiclick");
    }

    public void playUseItemSnd()
    {
        PlayAudioEffect("useItem");
    }

    public void playUnLockSnd()
    {
        PlayAudioEffect("unlock");
    }
    public void playGameWinSnd()
    {
        PlayAudioEffect("gameWin", true);
    }
    /// <summary>
    /// Calls with only a name bind to this overload rather than the one with canPlayNow, because C#
    /// prefers a method that needs no default arguments.
    /// </summary>
    public void PlayAudioEffect(string audioEffectName)
    {

        // An empty name does nothing.
        if (audioEffectName.Length > 0)
        {
            if (_soundDictionary.ContainsKey(audioEffectName))
            {
                // This overload only starts playback when the source is idle; the clip is swapped
                // only then, as swapping it stops a running effect.
                if(!audioSourceEffect.isPlaying){
                    audioSourceEffect.clip = _soundDictionary[audioEffectName];
                    audioSourceEffect.Play();
                }
            }
            else
            {
                print("No audio:" + audioEffectName);
            }
        }
    }

    /// <summary>
    /// UI sounds always restart on the second source, cutting off whatever UI sound was playing.
    /// </summary>
    public void PlayUIAudioEffect(string audioEffectName)
    {

        if (audioEffectName.Length > 0)
        {
            if (_soundDictionary.ContainsKey(audioEffectName))
            {
                hintsSourceEffect.clip = _soundDictionary[audioEffectName];
                hintsSourceEffect.Play();
                }
            else
            {
                print("No audio:" + audioEffectName);
            }
        }
    }


    /// <summary>
    /// Reached only with an explicit canPlayNow, as playGameWinSnd passes. With true, the effect
    /// restarts at once even if another one is playing.
    /// </summary>
    public void PlayAudioEffect(string audioEffectName,bool canPlayNow = true)
    {

        if (audioEffectName.Length > 0)
        {
            if (_soundDictionary.ContainsKey(audioEffectName))
            {
                audioSourceEffect.clip = _soundDictionary[audioEffectName];
                if(canPlayNow||!audioSourceEffect.isPlaying){
                    audioSourceEffect.Play();
                }

            }
            else
            {
                print("No audio!:" + audioEffectName);
            }
        }
    } 
}
