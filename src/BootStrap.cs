/*
 * Creates the persistent startup objects once per run and hands control to GlobalController. An
 * instance without isWaitForLoadingScene creates resToCreate at once. The waiting instance first
 * fades in the logo, swaps it for the loading indicator and waits half a second, then creates the
 * resources and calls Begin. Each created object is marked DontDestroyOnLoad, and the BootStrap
 * object then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class BootStrap : MonoBehaviour
{
    public List<UnityEngine.Object> resToCreate;
    public bool isWaitForLoadingScene;
    public Image logo;
    public Transform loadingTF;

    /// <summary>
    /// Static, so it survives scene reloads; once set, any later BootStrap instance creates no
    /// resources again, and the waiting one (StartUp, reloaded when the config scene finishes) only
    /// starts the game.
    /// </summary>
    static bool isBootUp = false;

    private void Awake()
    {
        if (isBootUp)
        {
            if (isWaitForLoadingScene)
                GlobalController.Ins.Begin(CydaFen.Const.SCENENAME_BOOTSTRAP);
            return;
        }

        if (!isWaitForLoadingScene)
        {
            LoadBootStrap();
        }
        else
        {
            ShowLogo(() =>
            {
                logo.gameObject.SetActive(false);
                loadingTF.gameObject.SetActive(true);
                StartCoroutine(LoadBootStrap(0.5f));
            });
        }
    }

    void ShowLogo(Action onComplete)
    {
        Color logoColor = new Color(logo.color.r, logo.color.g, logo.color.b);
        // Alpha is overwritten on every update, rising from 0 to 1 over three seconds with cubic
        // ease-out; on completion the logo is forced to opaque white.
        LeanTween.value(gameObject, 0f, 1f, 3f).setOnUpdate((float alphaVal) =>
        {
            logoColor.a = alphaVal;
            logo.color = logoColor;
        }).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            logo.color = Color.white;
            onComplete();
        });
    }

    IEnumerator LoadBootStrap(float interval)
    {
        yield return new WaitForSeconds(interval);
        LoadBootStrap();
        GlobalController.Ins.Begin(CydaFen.Const.SCENENAME_BOOTSTRAP);
    }

    void LoadBootStrap()
    {
        // Set before anything is created, so any BootStrap whose Awake runs afterwards takes the
        // early path.
        isBootUp = true;
        foreach (UnityEngine.Object res in resToCreate)
        {
            GameObject created = Instantiate(res) as GameObject;
            DontDestroyOnLoad(created);
        }
        Destroy(gameObject);
    }
}
