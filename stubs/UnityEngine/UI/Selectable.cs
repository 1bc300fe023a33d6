// Stand-in for UnityEngine.UI.Selectable (Unity engine): base of the interactive widgets; interactable unless switched off here or by a parent CanvasGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // False when switched off, or when a CanvasGroup on this object or a parent is not interactable
        // (up to a group that ignores its parents).
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                        continue;
                    if (!group.interactable)
                        return false;
                }
            }
            return true;
        }

        // Active in the scene and enabled, as UIBehaviour.IsActive in Unity.
        protected bool IsUsable()
        {
            return isActiveAndEnabled && IsInteractable();
        }
    }
}
