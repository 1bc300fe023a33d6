/*
 * Turns pointer events on a UI object into hold-down, release, drag and tap callbacks. Callers
 * register handlers through the Add methods and SetTapAction. OnPointerDown runs the hold-down
 * handlers. OnDrag adds up absolute movement and runs the drag handlers once that sum reaches the
 * threshold on either axis. OnPointerUp fires the tap callback if movement stayed under the
 * threshold on both axes, then resets the sum and runs the release handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HoldDownableButton : MonoBehaviour,
    IPointerDownHandler,
    IPointerUpHandler,
    IDragHandler
{
    List<Action<PointerEventData>> listActionHoldDown = new List<Action<PointerEventData>>();
    List<Action<PointerEventData>> listActionRelease = new List<Action<PointerEventData>>();
    List<Action<PointerEventData>> listDragAction = new List<Action<PointerEventData>>();
    Action<Vector2> actionOnTap;
    bool calculateTap = false;
    Vector2 lastTouchDownPos = Vector2.zero;

    /// <summary>
    /// Per-axis movement threshold in screen pixels: total absolute drag below 3 on both axes
    /// counts as a tap.
    /// </summary>
    int offsetToDeterminTap = 3;
    Vector2 accumulateDrag = Vector2.zero;


    public void AddHoldDownAction(Action<PointerEventData> action, bool excluslive = false)
    {
        // Exclusive replaces all earlier hold-down handlers with this one.
        if (excluslive)
        {
            listActionHoldDown.Clear();
        }
        listActionHoldDown.Add(action);
    }

    public void AddDragAction(Action<PointerEventData> act)
    {
        listDragAction.Add(act);
    }

    public void AddReleaseAction(Action<PointerEventData> action,
        bool exclusive = false)
    {
        if (exclusive)
        {
            listActionRelease.Clear();
        }
        listActionRelease.Add(action);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        calculateTap = true;
        lastTouchDownPos = eventData.position;
        foreach (var action in listActionHoldDown)
        {
            action(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Example: drag deltas of 1 and 1.5 on x sum to 2.5, which is under 3, so this release
        // still counts as a tap.
        if (accumulateDrag.x < offsetToDeterminTap
            && accumulateDrag.y < offsetToDeterminTap)
        {
            if (actionOnTap != null)
            {
                actionOnTap(eventData.position);
            }
        }
        accumulateDrag = Vector2.zero;
        foreach (var action in listActionRelease)
        {
            action(eventData);
        }
    }

    /// <summary>
    /// Drag handlers and the tap callback are not cleared here.
    /// </summary>
    public void ClearAllAction()
    {
        listActionHoldDown.Clear();
        listActionRelease.Clear();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Absolute values are summed, so back-and-forth movement adds up rather than cancelling
        // out.
        accumulateDrag.x += Mathf.Abs(eventData.delta.x);
        accumulateDrag.y += Mathf.Abs(eventData.delta.y);
        if (accumulateDrag.x >= offsetToDeterminTap
            || accumulateDrag.y >= offsetToDeterminTap)
        {
            foreach (var act in listDragAction)
            {
                act(eventData);
            }
        }
    }

    public void SetTapAction(Action<Vector2> act)
    {
        actionOnTap = act;
    }
}
