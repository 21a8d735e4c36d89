// Stand-in helper (not a Unity type) playing Unity's input module for one pointer: it delivers presses,
// clicks and drags to the IPointer*/IDrag* handlers as ExecuteEvents does, and holds Input's mouse button 0 meanwhile.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // How long Drag holds still after the press before moving, as a finger does before pulling an item out.
        private const float HoldSeconds = 0.3f;

        // The UI element the pointer is over while a gesture runs (target, then dropOn); null when off the UI
        // or between gestures. EventSystem.IsPointerOverGameObject reads it.
        internal static GameObject OverUI;

        // Press and release on target: PointerDown, a frame, PointerUp and PointerClick, a frame.
        // False (nothing delivered) when target is inactive or does not take raycasts.
        public static bool Click(GameObject target)
        {
            return Press(target, 0f);
        }

        // Press on target, the press frame and frames for that long, then release (PointerUp, and PointerClick
        // as on any release).
        public static bool Press(GameObject target, float seconds)
        {
            if (!CanHit(target))
            {
                return false;
            }
            try
            {
                PointerEventData e = PressDown(target);
                Engine.Frame();
                if (seconds > 0f)
                {
                    Engine.Run(seconds);
                }
                Release(e);
            }
            finally
            {
                OverUI = null;
            }
            return true;
        }

        // Press on target, hold, then move in steps with a frame after each: two short steps upward over target,
        // then three across to the UI element dropOn (null: off the UI), over dropOn from the first of those.
        // BeginDrag comes with the first step, Drag with every step; on release PointerUp, PointerClick only if
        // the release is over what took the press, then EndDrag with pointerCurrentRaycast.gameObject == dropOn.
        public static bool Drag(GameObject target, GameObject dropOn)
        {
            if (!CanHit(target))
            {
                return false;
            }
            try
            {
                PointerEventData e = PressDown(target);
                Engine.Run(HoldSeconds);
                Vector2 start = e.position;
                Vector2 lift = start + new Vector2(0f, 24f);
                Vector2 end = dropOn != null ? ScreenPoint(dropOn) : start + new Vector2(0f, 200f);
                Vector2[] steps =
                {
                    start + new Vector2(0f, 12f), lift,
                    Vector2.Lerp(lift, end, 1f / 3f), Vector2.Lerp(lift, end, 2f / 3f), end
                };
                for (int i = 0; i < steps.Length; i++)
                {
                    MoveTo(e, steps[i], i < 2 ? target : dropOn);
                    DragStep(e);
                    Engine.Frame();
                }
                Release(e);
            }
            finally
            {
                OverUI = null;
            }
            return true;
        }

        // The pointer lands on target: the down handler up the chain takes the press (else the click handler).
        private static PointerEventData PressDown(GameObject target)
        {
            PointerEventData e = new PointerEventData(EventSystem.current);
            e.button = PointerEventData.InputButton.Left;
            MoveTo(e, ScreenPoint(target), target);
            e.delta = Vector2.zero;
            e.pressPosition = e.position;
            e.eligibleForClick = true;
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, e, (h, d) => h.OnPointerDown(d));
            e.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(target);
            e.pointerDrag = GetEventHandler<IDragHandler>(target);
            return e;
        }

        private static void DragStep(PointerEventData e)
        {
            if (e.pointerDrag == null)
            {
                return;
            }
            if (!e.dragging)
            {
                Execute<IBeginDragHandler>(e.pointerDrag, e, (h, d) => h.OnBeginDrag(d));
                e.dragging = true;
            }
            // A drag taken by another object than the press cancels the press, as in Unity.
            if (e.pointerPress != e.pointerDrag)
            {
                Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
                e.eligibleForClick = false;
                e.pointerPress = null;
            }
            Execute<IDragHandler>(e.pointerDrag, e, (h, d) => h.OnDrag(d));
        }

        // Unity's release order: PointerUp, PointerClick (same object under the pointer), EndDrag; then a frame.
        private static void Release(PointerEventData e)
        {
            Input.SetMouse(0, false, new Vector3(e.position.x, e.position.y, 0f));
            Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(e.pointerCurrentRaycast.gameObject);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
            {
                Execute<IPointerClickHandler>(e.pointerPress, e, (h, d) => h.OnPointerClick(d));
            }
            e.eligibleForClick = false;
            e.pointerPress = null;
            if (e.pointerDrag != null && e.dragging)
            {
                Execute<IEndDragHandler>(e.pointerDrag, e, (h, d) => h.OnEndDrag(d));
            }
            e.pointerDrag = null;
            e.dragging = false;
            Engine.Frame();
        }

        private static void MoveTo(PointerEventData e, Vector2 position, GameObject over)
        {
            e.delta = position - e.position;
            e.position = position;
            e.pointerCurrentRaycast = new RaycastResult { gameObject = over };
            e.pointerEnter = over;
            OverUI = over;
            Input.SetMouse(0, true, new Vector3(position.x, position.y, 0f));
        }

        // UI elements sit in screen space (as on a screen-space overlay canvas): position x,y is the screen point.
        private static Vector2 ScreenPoint(GameObject go)
        {
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        // Unity's raycast hands the pointer to the topmost raycast target under it: target takes it unless a
        // raycast target covering the screen (not one of target's own children) is drawn above it.
        private static bool CanHit(GameObject target)
        {
            if (!Reaches(target))
            {
                return false;
            }
            List<Transform> drawn = DrawOrder();
            for (int i = drawn.IndexOf(target.transform) + 1; i < drawn.Count; i++)
            {
                if (drawn[i].GetComponents<UI.Graphic>().Length > 0 && !Within(drawn[i], target.transform)
                    && CoversScreen(drawn[i]) && Reaches(drawn[i].gameObject))
                {
                    return false;
                }
            }
            return true;
        }

        // A raycast reaches target unless it or a parent is scaled to nothing, its own Graphic ignores raycasts
        // or a CanvasGroup above blocks them.
        private static bool Reaches(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            Vector3 scale = target.transform.lossyScale;
            if (scale.x == 0f || scale.y == 0f)
            {
                return false;
            }
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is UI.Graphic g && (!g.raycastTarget || !g.enabled))
                {
                    return false;
                }
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is CanvasGroup group && group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // The active objects in the order they are drawn: each root in creation order, a parent before its
        // children; what sits under a Canvas with overrideSorting comes after the rest of its sortingOrder.
        private static List<Transform> DrawOrder()
        {
            return Engine.s_Objects.Where(go => go.transform.parent == null)
                .SelectMany(go => go.GetComponentsInChildren<Transform>())
                .OrderBy(t => Sorting(t)).ToList();
        }

        private static (int, int) Sorting(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (Canvas canvas in t.GetComponents<Canvas>())
                {
                    if (canvas.enabled && canvas.overrideSorting)
                    {
                        return (canvas.sortingOrder, 1);
                    }
                }
            }
            return (0, 0);
        }

        // t is parent or lies below it.
        private static bool Within(Transform t, Transform parent)
        {
            for (; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        // A rectangle stretched over its parent, and that one over its own, up to the UI root, covers the screen.
        private static bool CoversScreen(Transform t)
        {
            for (RectTransform rect = t as RectTransform; rect != null; rect = rect.parent as RectTransform)
            {
                if (rect.anchorMin != Vector2.zero || rect.anchorMax != Vector2.one)
                {
                    return false;
                }
            }
            return true;
        }

        // ExecuteEvents.Execute: every active, enabled component of go implementing T gets the event.
        private static bool Execute<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call) where T : class
        {
            List<T> handlers = Handlers<T>(go);
            foreach (T h in handlers)
            {
                try
                {
                    call(h, e);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            return handlers.Count > 0;
        }

        // ExecuteEvents.ExecuteHierarchy: the first object from go up its parents that handles T.
        private static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, e, call))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // ExecuteEvents.GetEventHandler: the first object from go up its parents that could handle T.
        private static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go == null)
            {
                return list;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    list.Add(h);
                }
            }
            return list;
        }
    }
}
