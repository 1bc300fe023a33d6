// Host: scene "StartUp" as the player's start loads it: GetInternetTime (with its DialogConfirm for the
// offline case on a small canvas) and the inactive BootStrap with the logo, the loading view and the
// persistent prefabs in resToCreate (Managers), waiting for the loading scene.
using UnityEngine;
using UnityEngine.UI;

public static class StartUpScene
{
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";

        GameObject canvas = new GameObject("StartUpCanvas", typeof(RectTransform));

        GameObject boot = Wire.Child(canvas.transform, "BootStrap");
        boot.SetActive(false);
        BootStrap bs = boot.AddComponent<BootStrap>();
        bs.isWaitForLoadingScene = true;
        bs.logo = Wire.Child(boot.transform, "logo", typeof(Image)).GetComponent<Image>();
        bs.logo.sprite = Wire.BlankSprite("Logo");
        GameObject loading = Wire.Child(boot.transform, "loadingTF", typeof(Text));
        loading.GetComponent<Text>().text = "Loading...";
        loading.SetActive(false);
        bs.loadingTF = loading.transform;
        bs.resToCreate = new System.Collections.Generic.List<Object>(Managers.Prefabs);

        GameObject dialog = Wire.Child(canvas.transform, "DialogConfirm");
        dialog.SetActive(false);
        DialogConfirm confirm = Dialogs.BuildConfirm(dialog);
        confirm.txt.text = "No internet connection. Retry?";
        confirm.btnYes.transform.Find("Text").GetComponent<Text>().text = "Retry";
        confirm.btnNo.transform.Find("Text").GetComponent<Text>().text = "Quit";

        GameObject timeGO = new GameObject("GetInternetTime");
        timeGO.SetActive(false);
        GetInternetTime time = timeGO.AddComponent<GetInternetTime>();
        time.internetCon = confirm;
        time.bootsStrap = boot;
        timeGO.SetActive(true);
    }
}
