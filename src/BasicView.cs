/*
 * Closes the panel through its close button when the main player dies; closing fires
 * Input_CloseBasicView and deactivates the panel's game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicView : Crl<BasicView>
{
    public MButton btnClose;
    private void Awake()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnMainPlayerDie.ToString(), OnPlayerDie, gameObject);
    }
    private void OnPlayerDie(object obj)
    {
        btnClose.AutoClick();
    }
    void Start()
    {
        btnClose.SetAction((o) =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.Input_CloseBasicView.ToString());
            gameObject.SetActive(false);
        });
    }
}
