/*
 * Extends Touchable to receive drag events, passing each event's pointer delta to the callback set
 * by SetActionOnDrag, if there is one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;


public class Dragable : Touchable, IDragHandler{
    Action<Vector2> actionOnDrag;
    public void SetActionOnDrag(Action<Vector2> action)
    {
        this.actionOnDrag = action;
    }
    public void OnDrag (PointerEventData eventData)
    {
        if (actionOnDrag != null)
        {
            actionOnDrag(eventData.delta);
        }
    }
}
