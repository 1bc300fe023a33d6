/*
 * Forwards trigger enter and exit events on this collider to the ICollideEventListener on
 * parentListener, passing its own transform. Nothing is sent while isEnableCollide is false, or
 * when Utils.IsParent reports the other collider as related to this one.
 */
using UnityEngine;

public class ColliderTriggerDispatcher : MonoBehaviour
{
    public Transform parentListener;
    ICollideEventListener cachedListener;
    protected bool tryFindingListener;
    protected ICollideEventListener CachedListener
    {
        get
        {
            if (!tryFindingListener)
            {
                // The flag is set before the lookup, so a missing listener is also remembered;
                // subclasses can clear the protected flag to look again.
                tryFindingListener = true;
                cachedListener = parentListener.GetComponent<ICollideEventListener>();
            }
            return cachedListener;
        }
    }

    [HideInInspector]
    public bool isEnableCollide = true;
    void OnTriggerEnter(Collider other)
    {
        if (isEnableCollide == false)
        {
            return;
        }


        if (Utils.IsParent(transform, other.transform))
        {
            return;
        }

        if (CachedListener != null)
        {
            CachedListener.OnCollideEnter(other, transform);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (isEnableCollide == false)
        {
            return;
        }

        if (Utils.IsParent(transform, other.transform))
        {
            return;
        }

        if (CachedListener != null)
        {
            CachedListener.OnCollideExit(other, transform);
        }
    }
}
