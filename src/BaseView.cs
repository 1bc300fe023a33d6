/*
 * Views subscribe to ModelChange on Start and unsubscribe on OnDestroy. They redraw only when the
 * event's payload is the very same object reference as their model.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour {

    public object model;
    public abstract void UpdateView();
    protected virtual void Start()
    {
        EventManager.registerIfNotRegister(CydaFen.GameEvent.ModelChange.ToString(), onModelChange);    
    }
    protected virtual void OnDestroy()
    {
        EventManager.removeListener(CydaFen.GameEvent.ModelChange.ToString(), onModelChange);    
    }

    void onModelChange(object obj)
    {
        if (obj != model) return;
        UpdateView();
    }

    public void SetModel(object model)
    {
        this.model = model;
    }

    public object GetViewingModel()
    {
        return model;
    }
}
