// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine) and the touch input module behind it: the stand-in-only
// static helpers below let the host deliver a player's finger (press, move, release, tap, drag, typing) to UI objects,
// sending the handler calls in the order Unity's EventSystem does.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Unity's default pixelDragThreshold: a drag starts once the finger is this far from where it pressed.
        const float DragThreshold = 10f;

        static PointerEventData s_Pointer;
        static bool s_Pressed;
        static readonly List<GameObject> s_Hovered = new List<GameObject>();
        static bool s_Reached;

        // ---- Stand-in only (not Unity API): the host's pointer input ----

        // Press and release on the target at its transform position (screen space for UI objects).
        // True if any handler received one of the calls.
        public static bool Tap(GameObject target)
        {
            return Tap(target, DefaultPosition(target));
        }

        public static bool Tap(GameObject target, Vector2 position)
        {
            s_Reached = false;
            PointerDown(target, position);
            PointerUp(target, position);
            return s_Reached;
        }

        // Press on `from`, move to `to` and release there. Without positions the two transform positions are used;
        // when they lie closer than the drag threshold the finger is taken to travel twice the threshold to the right.
        public static bool Drag(GameObject from, GameObject to)
        {
            Vector2 a = DefaultPosition(from);
            Vector2 b = DefaultPosition(to);
            if ((b - a).magnitude < DragThreshold)
                b = a + new Vector2(DragThreshold * 2f, 0f);
            return Drag(from, to, a, b, 4);
        }

        // The finger moves in `steps` equal moves; it is over `from` until the last move, which ends over `to`.
        public static bool Drag(GameObject from, GameObject to, Vector2 fromPosition, Vector2 toPosition, int steps = 4)
        {
            s_Reached = false;
            if (steps < 1)
                steps = 1;
            PointerDown(from, fromPosition);
            for (int i = 1; i <= steps; i++)
                PointerMove(i < steps ? from : to, Vector2.Lerp(fromPosition, toPosition, (float)i / steps));
            PointerUp(to, toPosition);
            return s_Reached;
        }

        // Type text into the InputField on the target and finish editing (as with the keyboard's Done key):
        // onValueChanged if the text changed, then onEndEdit. False if there is no usable InputField.
        public static bool Type(GameObject target, string text)
        {
            target = Hittable(target);
            if (target == null)
                return false;
            InputField field = target.GetComponent<InputField>();
            if (field == null || !field.isActiveAndEnabled || !field.IsInteractable())
                return false;
            field.TypeAndEndEdit(text);
            return true;
        }

        // The finger touches the screen over `over` (null: over nothing).
        public static void PointerDown(GameObject over, Vector2 position)
        {
            if (s_Pressed)
                PointerUp(over, position);
            over = Hittable(over);
            PointerEventData e = Pointer();
            e.button = PointerEventData.InputButton.Left;
            e.delta = position - e.position;
            e.position = position;
            e.pressPosition = position;
            e.eligibleForClick = true;
            e.dragging = false;

            s_Pressed = true;
            Input.SetMousePosition(new Vector3(position.x, position.y, 0f));

            EnterAndExit(e, over);
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(over, e, (h, d) => h.OnPointerDown(d));
            if (pressed == null)
                pressed = GetEventHandler<IPointerClickHandler>(over);
            e.pointerPress = pressed;
            e.pointerDrag = GetEventHandler<IDragHandler>(over);
        }

        // The finger moves to `position`, now over `over`.
        public static void PointerMove(GameObject over, Vector2 position)
        {
            over = Hittable(over);
            PointerEventData e = Pointer();
            e.delta = position - e.position;
            e.position = position;
            Input.SetMousePosition(new Vector3(position.x, position.y, 0f));

            EnterAndExit(e, over);
            if (!s_Pressed || e.pointerDrag == null || e.delta.sqrMagnitude == 0f)
                return;
            if (!e.dragging && (e.pressPosition - position).sqrMagnitude >= DragThreshold * DragThreshold)
                e.dragging = true;
            if (e.dragging)
            {
                // Once dragging, a pressed object that is not the dragged one is released and can no longer be clicked.
                if (e.pointerPress != e.pointerDrag)
                {
                    Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
                    e.eligibleForClick = false;
                    e.pointerPress = null;
                }
                Execute<IDragHandler>(e.pointerDrag, e, (h, d) => h.OnDrag(d));
            }
        }

        // The finger leaves the screen at `position`, over `over`.
        public static void PointerUp(GameObject over, Vector2 position)
        {
            if (!s_Pressed)
                return;
            over = Hittable(over);
            PointerEventData e = Pointer();
            e.delta = position - e.position;
            e.position = position;
            Input.SetMousePosition(new Vector3(position.x, position.y, 0f));

            Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(over);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
                Execute<IPointerClickHandler>(e.pointerPress, e, (h, d) => h.OnPointerClick(d));
            e.eligibleForClick = false;
            e.pointerPress = null;

            e.dragging = false;
            e.pointerDrag = null;
            s_Pressed = false;
            // A lifted finger is over nothing.
            EnterAndExit(e, null);
        }

        // ---- dispatch, as Unity's ExecuteEvents ----

        static PointerEventData Pointer()
        {
            if (s_Pointer == null)
                s_Pointer = new PointerEventData(null);
            return s_Pointer;
        }

        static Vector2 DefaultPosition(GameObject go)
        {
            if (go == null)
                return Vector2.zero;
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        // The object the finger can hit: active, and not under a CanvasGroup that lets rays through.
        static GameObject Hittable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                    return null;
            }
            return go;
        }

        static bool IsValidHandler<T>(Component c)
        {
            if (!(c is T))
                return false;
            Behaviour b = c as Behaviour;
            return b == null || b.isActiveAndEnabled;
        }

        // Calls the handler on every active and enabled component of `target` that implements T; true if there was one.
        static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            if (target == null)
                return false;
            var handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c != null && IsValidHandler<T>(c))
                    handlers.Add(c as T);
            }
            foreach (T h in handlers)
            {
                s_Reached = true;
                try
                {
                    call(h, data);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            return handlers.Count > 0;
        }

        // Sends to the nearest object from `root` upwards that handles T; returns that object (null if none).
        static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null)
                Execute<T>(handler, data, call);
            return handler;
        }

        static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c != null && IsValidHandler<T>(c))
                        return t.gameObject;
                }
            }
            return null;
        }

        // Exit to the objects the pointer left and enter to the ones it came over, each up to their common parent.
        static void EnterAndExit(PointerEventData e, GameObject newEnter)
        {
            if (newEnter == null || e.pointerEnter == null)
            {
                s_Hovered.Clear();
                if (newEnter == null)
                {
                    e.pointerEnter = null;
                    return;
                }
            }
            if (e.pointerEnter == newEnter)
                return;
            Transform common = CommonRoot(e.pointerEnter, newEnter);
            if (e.pointerEnter != null)
            {
                for (Transform t = e.pointerEnter.transform; t != null && t != common; t = t.parent)
                    s_Hovered.Remove(t.gameObject);
            }
            e.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, e, (x, d) => x.OnPointerEnter(d));
                s_Hovered.Add(t.gameObject);
            }
        }

        static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null)
                return null;
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
            {
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                {
                    if (ta == tb)
                        return ta;
                }
            }
            return null;
        }
    }
}
