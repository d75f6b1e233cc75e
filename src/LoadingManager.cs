/*
 * Shows a timed fake progress bar while the next scene loads in the background, then fades and
 * switches scenes. Start launches the loading coroutine and, on a first run or when INIT is set,
 * seeds the saved preferences. The coroutine fades the overlay away and starts the async load with
 * activation held back. It then advances _fillTarget in fixed steps and waits until Update has
 * copied that value into the slider. Finally it fades the overlay back in and lets the new scene
 * activate.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    #region Components
    [Header("GameObjects")]
    public Slider ProgressSlider;
    public Image Fader;
    protected AsyncOperation _asyncOperation;
    #endregion
    #region PlayerInfo
    [Header("Player")]
    public int PlayerNum = 0;
    /// <summary>
    /// When set, saved preferences are reset to their defaults on every start.
    /// </summary>
    public bool INIT = false;
    #endregion
    #region Time 
    [Header("Time")]
    public float FakeProgressTime = 2f;
    public float FadeDuration = 0.2f;
    public float StartLoadDelayTime = 0.15f;
    #endregion
    #region Private fields
    /// <summary>
    /// Static, so every loader instance and subclass shares the same target scene.
    /// </summary>
    protected static string _sceneToLoad = "Game";
    protected float _fillTarget = 0f;
    #endregion
    #region Inherited methods
    // Use this for initialization
    protected virtual void Start()
    {
        if (_sceneToLoad!="")
        {
            StartCoroutine(FakeLoadAsynchronously());
        }
        //UnityAds初始化、及申请Sdk
        UnityAds.Instance.Init();
        AdmobAds.Instance.Init();
        BmobPays.Instance.Init("bMob");

        // The Gamed key marks that defaults were written; without it, this is treated as a first
        // run.
        if (!PlayerPrefs.HasKey("Gamed") || INIT)
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("CoinNum", 0);
            PlayerPrefs.SetFloat("Score", 0);
            PlayerPrefs.SetFloat("BestScore", 0);
            PlayerPrefs.SetInt("PlayerIndex", 1);
            for (int i = 1; i <= PlayerNum; i++)
            {
                PlayerPrefs.SetInt("Player" + i, 0);
            }
            // After Player1 through PlayerNum are cleared, player 1 is set to 1, even when
            // PlayerNum is 0.
            PlayerPrefs.SetInt("Player" + 1, 1);
            PlayerPrefs.SetString("Gamed","Gamed");
        }
    }
    // Update is called once per frame
    protected virtual void Update()
    {
        // The slider only follows _fillTarget here, and the coroutine waits on this copy.
        ProgressSlider.value = _fillTarget;
        
    }
    #endregion
    #region Delegate methods
    /// <summary>
    /// Fakes the progress loading.
    /// </summary>
    /// <returns>The progress loading.</returns>
    protected virtual IEnumerator FakeLoadAsynchronously()
    {
        LoadingSetup();

        // Waits for LoadingSetup's fade to finish before loading starts.
        yield return new WaitForSeconds(FadeDuration + StartLoadDelayTime);
        _asyncOperation = SceneManager.LoadSceneAsync(_sceneToLoad);
        //Prevent scene from loading completely
        _asyncOperation.allowSceneActivation = false;
        while (_fillTarget < 1)
        {
            // Each step adds 1/(FakeProgressTime*25) and waits that many seconds. With a value of
            // 2, that is 0.02 every 0.02 s over 50 steps. A wait can't be shorter than a frame, so
            // the real duration depends on frame rate.
            _fillTarget += 1f/(FakeProgressTime*25f);
            yield return new WaitForSeconds(1f/(FakeProgressTime*25));
        }
        // Summed float steps can end above 1, so the value is pinned to exactly 1 for the slider
        // comparison below.
        _fillTarget = 1;
        //loading bar filled when _fillTarget is 1, _fillTarget and value of ProgressSlider will be same.
        while (ProgressSlider.value!=_fillTarget)
        {
            yield return null;
        }
        LoadingComplete();
        // Lets the fade-in cover the screen before the new scene replaces this one.
        yield return new WaitForSeconds(FadeDuration);
        _asyncOperation.allowSceneActivation = true;
    }
    //setup info of UI
    protected virtual void LoadingSetup()
    {
        Fader.DOFade(0f, FadeDuration).SetEase(Ease.Linear);
        ProgressSlider.value = 0f;
    }
    //actived when loading scene completely
    protected virtual void LoadingComplete()
    {
        Fader.DOFade(1f, FadeDuration).SetEase(Ease.Linear);
    }
    #endregion
}
