using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A UI slot that can be pressed, dragged and dropped on. It has no behaviour of its own: the
/// views and the shared drag layer (DragView) hang their actions on it, and model is whatever the
/// slot shows (a SlotSave in the game).
/// An action is kept once per list however often it is added, because views re-add theirs on
/// every refresh and a doubled pointer-up action would fire the swap twice, undoing it.
/// </summary>
public class DragableItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler
{
    /// <summary>
    /// Set by code only; like any System.Object field it is not part of the prefab, so a copy
    /// starts without one.
    /// </summary>
    [NonSerialized]
    public object model;

    private List<Action<DragableItem, PointerEventData>> listDragAction = new List<Action<DragableItem, PointerEventData>>();
    private List<Action<DragableItem, PointerEventData>> listPointerUpAction = new List<Action<DragableItem, PointerEventData>>();
    private List<Action<DragableItem, PointerEventData>> listPointerEnterAction = new List<Action<DragableItem, PointerEventData>>();

    public void AddDragAction(Action<DragableItem, PointerEventData> action)
    {
        AddOnce(listDragAction, action);
    }

    public void AddPointerUpAction(Action<DragableItem, PointerEventData> action)
    {
        AddOnce(listPointerUpAction, action);
    }

    public void AddPointerEnterAction(Action<DragableItem, PointerEventData> action)
    {
        AddOnce(listPointerEnterAction, action);
    }

    /// <summary>
    /// Removes the action from every list it is in; an action that is in none is ignored.
    /// </summary>
    public void RemoveAction(Action<DragableItem, PointerEventData> action)
    {
        listDragAction.Remove(action);
        listPointerUpAction.Remove(action);
        listPointerEnterAction.Remove(action);
    }

    /// <summary>
    /// Nothing happens on press; handling it makes this item the pressed one, so the release is
    /// reported here even when the pointer is let go over another item.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        Call(listDragAction, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Call(listPointerUpAction, eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Call(listPointerEnterAction, eventData);
    }

    static void AddOnce(List<Action<DragableItem, PointerEventData>> list, Action<DragableItem, PointerEventData> action)
    {
        // Delegates compare by target and method, so the same view method added again is found.
        if (action == null || list.Contains(action))
        {
            return;
        }
        list.Add(action);
    }

    /// <summary>
    /// Runs the actions in the order they were added, over a copy: an action may add or remove
    /// actions (a swap refreshes the views, which re-register theirs).
    /// </summary>
    void Call(List<Action<DragableItem, PointerEventData>> list, PointerEventData eventData)
    {
        Action<DragableItem, PointerEventData>[] actions = list.ToArray();
        foreach (Action<DragableItem, PointerEventData> action in actions)
        {
            action(this, eventData);
        }
    }
}
