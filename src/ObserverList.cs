/*
 * A List that runs every OnChanged callback after Add, Remove and RemoveAt.
 */
using System.Collections.Generic;
using System;

public class ObserverList<T> : List<T>
{

    List<Action> onChanged = new List<Action>();

    public List<Action> OnChanged { get => onChanged; set => onChanged = value; }
    /// <summary>
    /// These hide the List methods with new, so calls through a List&lt;T&gt; reference, and other
    /// mutators such as Insert or Clear, run no callbacks.
    /// </summary>
    public new void Add(T item)
    {
        base.Add(item);
        CallBack();
    }

    public new bool Remove(T item)
    {
        // Callbacks run even when the item was not found.
        bool result = base.Remove(item);
        CallBack();
        return result;
    }

    public new void RemoveAt(int index)
    {
        base.RemoveAt(index);
        CallBack();
    }

    void CallBack()
    {
        if (onChanged != null && onChanged.Count > 0)
        {
            foreach (Action act in onChanged)
            {
                act();
            }
        }
    }
}
