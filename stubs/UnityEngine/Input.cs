// Stand-in for UnityEngine.Input (Unity engine): keys and buttons set through the hooks SetKey/SetMouse; mouse button 0
// is also one finger (touch 0), as Unity derives the mouse from touches on a phone. Changes take effect from the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Held state and the frames in which it last went down and up.
        private class ButtonState
        {
            public bool held;
            public int downFrame = -1;
            public int upFrame = -1;

            public void Set(bool down)
            {
                if (held == down)
                {
                    return;
                }
                held = down;
                if (down)
                {
                    downFrame = Time.frameCount + 1;
                }
                else
                {
                    upFrame = Time.frameCount + 1;
                }
            }
        }

        private static readonly Dictionary<KeyCode, ButtonState> s_Keys = new Dictionary<KeyCode, ButtonState>();
        private static readonly ButtonState[] s_Mouse = { new ButtonState(), new ButtonState(), new ButtonState() };
        private static Vector3 s_MousePosition;
        private static Vector3 s_MouseMovedFrom;
        private static int s_MouseMoveFrame = -1;

        static Input()
        {
            Engine.OnReset += Clear;
        }

        public static bool multiTouchEnabled { get; set; } = true;

        // Stand-in hook (not Unity): press or release a key.
        public static void SetKey(KeyCode key, bool down)
        {
            ButtonState state;
            if (!s_Keys.TryGetValue(key, out state))
            {
                state = new ButtonState();
                s_Keys[key] = state;
            }
            state.Set(down);
        }

        // Stand-in hook (not Unity): press, move or release a mouse button (0 left, 1 right, 2 middle) at a screen position.
        public static void SetMouse(int button, bool down, Vector3 position)
        {
            if (position != s_MousePosition)
            {
                s_MouseMovedFrom = s_MousePosition;
                s_MousePosition = position;
                s_MouseMoveFrame = Time.frameCount + 1;
            }
            s_Mouse[button].Set(down);
        }

        public static bool GetKey(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && state.held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && state.downFrame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && state.upFrame == Time.frameCount;
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return s_Mouse[button].held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Mouse[button].downFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_Mouse[button].upFrame == Time.frameCount;
        }

        // The finger is down while button 0 is held, and still counted in the frame it lifts (phase Ended).
        public static int touchCount
        {
            get
            {
                ButtonState finger = s_Mouse[0];
                return finger.held || finger.upFrame == Time.frameCount ? 1 : 0;
            }
        }

        public static Touch[] touches
        {
            get { return touchCount == 1 ? new[] { GetTouch(0) } : new Touch[0]; }
        }

        // As in Unity, asking for a touch that is not there throws.
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            ButtonState finger = s_Mouse[0];
            bool moved = s_MouseMoveFrame == Time.frameCount;
            TouchPhase phase;
            if (finger.downFrame == Time.frameCount)
            {
                phase = TouchPhase.Began;
            }
            else if (!finger.held)
            {
                phase = TouchPhase.Ended;
            }
            else
            {
                phase = moved ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            Touch touch = new Touch();
            touch.fingerId = 0;
            touch.position = new Vector2(s_MousePosition.x, s_MousePosition.y);
            touch.deltaPosition = moved && phase != TouchPhase.Began
                ? new Vector2(s_MousePosition.x - s_MouseMovedFrom.x, s_MousePosition.y - s_MouseMovedFrom.y)
                : Vector2.zero;
            touch.phase = phase;
            return touch;
        }

        private static void Clear()
        {
            s_Keys.Clear();
            for (int i = 0; i < s_Mouse.Length; i++)
            {
                s_Mouse[i] = new ButtonState();
            }
            s_MousePosition = Vector3.zero;
            s_MouseMovedFrom = Vector3.zero;
            s_MouseMoveFrame = -1;
            multiTouchEnabled = true;
        }
    }
}
