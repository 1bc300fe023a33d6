/*
 * A settings dialog that loads the saved sound, music, graphics, look sensitivity and language
 * into its controls on Start. OK writes the controls back to PlayerSave, fires one event per
 * setting so listeners can apply it, hides the dialog and schedules a save. Cancel only hides the
 * dialog, so nothing is stored. The save-data button fires a connect request, and its label and
 * state follow the connection status event.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Zero;
using CydaFen;

public class DialogSettings : MonoBehaviour
{
    public MButton btnOK;
    public MButton btnCancel;
    public Slider sliderSensitive;
    public Text sensitvePerc;
    public Dropdown languageDropDown;
    public MButton btnSaveData;
    public MToggle soundToggle;
    public MToggle musicToggle;
    public MToggle graphicToggle;

    LanguageID landguageID;

    // Use this for initialization
    void Start()
    {
        Evt.Ins.AutoRegister(GameEvent.UpdateUI_ConnectionStatus.ToString(), OnUpdateUI_ConnectionStatus, gameObject);

        // The toggles show sound and music as on, so they hold the inverse of the saved mute
        // flags.
        soundToggle.Init(!PlayerSave.Ins.GetIsMuteSound());
        musicToggle.Init(!PlayerSave.Ins.GetIsMuteMusic());
        graphicToggle.Init(PlayerSave.Ins.GetIsGraphicHigh());

        sliderSensitive.value = PlayerSave.Ins.GetLookSensitive();

        landguageID = PlayerSave.Ins.GetLanguageID();

        // Called once by hand before the listener is attached, so the label shows the loaded
        // value.
        OnSliderValueChange(sliderSensitive.value);
        //initialize value
        languageDropDown.value = (int)landguageID;

        sliderSensitive.onValueChanged.AddListener(OnSliderValueChange);

        btnOK.SetAction((w) =>
        {
            PlayerSave.Ins.SetMuteMusic(!musicToggle.IsOn());
            PlayerSave.Ins.SetMuteSound(!soundToggle.IsOn());
            PlayerSave.Ins.SetLookSensitive(sliderSensitive.value);
            PlayerSave.Ins.SetIsGraphicHigh(graphicToggle.IsOn());
            landguageID = (LanguageID)languageDropDown.value;
            PlayerSave.Ins.SetLanguageID(landguageID);

            Evt.Ins.Fire(GameEvent.IsMuteMusic.ToString(), !musicToggle.IsOn());
            Evt.Ins.Fire(GameEvent.IsMuteSound.ToString(), !soundToggle.IsOn());
            Evt.Ins.Fire(GameEvent.OnChangeLookSensitive.ToString(), sliderSensitive.value);
            Evt.Ins.Fire(GameEvent.OnChangeGraphicSetting.ToString(), graphicToggle.IsOn());
            Evt.Ins.Fire(GameEvent.OnChangeLanguage.ToString(), landguageID);
            DialogController.Ins.Hide(transform);

            PlayerSave.Ins.ScheduleSave();
        });

        btnCancel.SetAction((w) =>
        {
            DialogController.Ins.Hide(transform);
        });

        OnUpdateUI_ConnectionStatus(null);

        btnSaveData.SetAction((w) =>
        {
            Evt.Ins.Fire(GameEvent.Input_ConnectToGP.ToString(), null);
        });
    }

    void OnUpdateUI_ConnectionStatus(object obj)
    {
        // The button can be pressed only while a connection is possible. Once connected, it is
        // disabled and labelled as connected.
        bool canConnectToGP = (bool)Req.Ins.Get(GameEvent.AskForGPConnection.ToString());
        btnSaveData.button.interactable = canConnectToGP;
        Text txt = Utils.FindDeepChild(btnSaveData.transform, "Text").GetComponent<Text>();
        if (canConnectToGP)
        {
            txt.text = Language.Ins.Get("connect");
        }
        else
        {
            txt.text = Language.Ins.Get("connected");
        }
    }

    void HandleError(ErrorID errorID)
    {
        // Only the no-internet error produces a message; other error IDs are ignored.
        if (errorID == ErrorID.NoInternetConnection)
        {
            DialogController.Ins.CreateDialogOK(Language.Ins.Get("Please check your internet connection"));
        }
    }

    void OnSliderValueChange(float val)
    {
        // The label shows the value rounded to one decimal: 1.26 shows as "1.3x".
        float roundVal = (float)System.Math.Round(val, 1);
        sensitvePerc.text = roundVal + "x";
    }
}
