/*
 * Moves between scenes through an intermediate loading scene. LoadScene fades a black overlay in,
 * starts the spinning icon and loads the loading scene. When that scene arrives, OnSceneLoaded
 * fires OnLoadingScene, runs the one-shot callback and loads the target. When the target arrives,
 * it stops the spinner and fades the overlay out. targetSceneName and onloadingSceneLoaded carry
 * state between these steps, so a second LoadScene made mid-transition overwrites them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 职责：转换场景
/// </summary>
public class ChangeSceneCrl : Crl<ChangeSceneCrl>
{
    public Image black;
    public Image loadingIcon;
    public Transform loadingPart;

    string targetSceneName;
    System.Action onloadingSceneLoaded;

    //透传
    public void LoadScene(string sceneName, System.Action onBlackedOut = null, System.Action onLoadingSceneLoaded = null)
    {
        // Stored now but invoked only when the loading scene arrives, then cleared so it runs
        // once.
        onloadingSceneLoaded = onLoadingSceneLoaded;

        BlackOut(() =>
        {
            loadingPart.gameObject.SetActive(true);
            InvokeRepeating("RotateLoadingIcon", 0.1f, 0.25f);
            // Must be set before the loading scene loads, because OnSceneLoaded compares each
            // loaded scene against it to tell which step it is in.
            targetSceneName = sceneName;
            if (onBlackedOut != null)
            {
                onBlackedOut();
            }
            SceneManager.LoadSceneAsync(CydaFen.Const.SCENENAME_LOADING);
        });
    }

    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode arg1)
    {
        if (scene.name == CydaFen.Const.SCENENAME_LOADING)
        {
            Evt.Ins.Fire(CydaFen.GameEvent.OnLoadingScene.ToString(), null);
            if (onloadingSceneLoaded != null)
            {
                onloadingSceneLoaded();
                onloadingSceneLoaded = null;
            }
            SceneManager.LoadSceneAsync(targetSceneName);
        }
        else if (scene.name == targetSceneName)
        {
            // Cleared so that a later load of the same scene outside this flow does not trigger
            // the fade-out.
            targetSceneName = string.Empty;
            this.CancelInvoke("RotateLoadingIcon");
            loadingPart.gameObject.SetActive(false);
            LightOn(null);
        }
    }


    public void BlackOut(System.Action onFinish)
    {
        black.gameObject.SetActive(true);
        Color iColor = Color.black;
        // Starts fully transparent and tweens alpha to 1 over 0.5 seconds, reusing the captured
        // iColor on every update.
        iColor.a = 0;
        black.color = iColor;

        LeanTween.value(gameObject, 0, 1, 0.5f)
                 .setOnUpdate((float newAlpha) =>
                 {
                     iColor.a = newAlpha;
                     black.color = iColor;
                 })
                 .setOnComplete(() =>
                 {
                     if (onFinish != null)
                     {
                         onFinish();
                     }
                 });
    }

    public void LightOn(System.Action onFinish)
    {
        Color iColor = Color.black;
        // Starts from opaque black and fades to transparent, then deactivates the overlay when the
        // tween completes.
        black.color = iColor;

        LeanTween.value(gameObject, 1, 0, 0.5f)
            .setOnUpdate((float newAlpha) =>
            {
                iColor.a = newAlpha;
                black.color = iColor;
            })
            .setOnComplete(() =>
            {
                black.gameObject.SetActive(false);
                if (onFinish != null)
                {
                    onFinish();
                }
            });
    }

    void RotateLoadingIcon()
    {
        // Runs every 0.25 seconds, so steps of -36 degrees make one full clockwise turn every ten
        // calls, or 2.5 seconds.
        loadingIcon.transform.Rotate(0, 0, -36f);
    }
}
