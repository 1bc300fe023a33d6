/*
 * Toggles a bloom component from the graphics quality setting. On enable it reads the saved high
 * or low flag, and afterwards it follows OnChangeGraphicSetting events tied to this GameObject.
 */
using UnityEngine;

public class BloomFxCrl : MonoBehaviour
{
    public MonoBehaviour bloomBehavior;

    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnChangeGraphicSetting.ToString(), OnChangeGraphicSetting, gameObject);
    }

    private void OnChangeGraphicSetting(object obj)
    {
        bool isHigh = Parser.GetOnChangeGraphicSetting(obj);
        bloomBehavior.enabled = isHigh;
    }

    void OnEnable()
    {
        bloomBehavior.enabled = PlayerSave.Ins.GetIsGraphicHigh();
    }
}
