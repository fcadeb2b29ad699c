/*
 * Turns Unity input into camera axes once per frame. UpdateAxisinput reads keyboard axes, mouse
 * drag, gamepad stick, scroll wheel, keys and triggers into static fields, and the getters return
 * those fields until the next call. The connection getters change static state when read:
 * IsGamePadConnected also marks the player as using a controller and resets the disconnect flags
 * on a new connection.
 */
using System;
using System.Linq;
using Assets.Camera;
using UnityEngine;

namespace Assets.Utilities
{
    public static class InputMapper
    {
        /// <summary>
        /// These strings are passed to Input.GetAxis as axis names, so they must match the
        /// project's input settings.
        /// </summary>
        public static class XboxController
        {
            public static string A = "A";
            public static string B = "B";
            public static string X = "X";
            public static string Y = "Y";

            public static string RightStickXAxis = "RightStickX";
            public static string RightStickYAxis = "RightStickY";

            public static string RightTrigger = "RightTrigger";
            public static string LeftTrigger = "LeftTrigger";

            public static string DPadXAxis = "DPadXAxis";
            public static string DPadYAxis = "DPadYAxis";
            public static string Start = "StartButton";
            public static string Back = "BackButton";
            public static string LeftBumper = "LeftBumper";
            public static string RightBumper = "RightBumper";
            public static string XboxButton = "HomeButton";
        }

        static readonly float m_Repeat = .5f;
        private static bool m_HasGamePadBeenConneced;
        private static bool m_HasGamePadBeenDisconeected;
        private static Vector3 m_DragOrigin;
        private static Vector3 m_AxisInput;
        private static Vector2 m_LastPoint;
        private static bool m_WasLastTouchMultiTouch;
        private static Vector3 m_HorizontalVertical;
        private static float m_TimeForNextUpdate;

        public static bool DisconnectWarningShown { get; set; }
        public static bool IsPlayingWithController { get; set; }

        public static bool IsGamePadConnected
        {
            get
            {
                // Unity keeps empty names for disconnected joysticks, so any non-empty name counts
                // as connected.
                var isConnected = Input.GetJoystickNames().Any(n => !string.IsNullOrEmpty(n));

                if (isConnected)
                {
                    IsPlayingWithController = true;
                }

                if (isConnected && !m_HasGamePadBeenConneced)
                {
                    m_HasGamePadBeenConneced = true;
                    m_HasGamePadBeenDisconeected = false;
                    DisconnectWarningShown = false;
                }

                return isConnected;
            }
        }



        public static bool HasGamePadJustBeenDisconnected
        {
            get
            {
                // Once all names are empty after a connection, this stays true on every read until
                // SetControllerAsDisconnected clears the connected flag. An empty name list also
                // counts as all empty.
                if (Input.GetJoystickNames().All(n => string.IsNullOrEmpty(n))
                    && m_HasGamePadBeenConneced)
                {
                    m_HasGamePadBeenDisconeected = true;
                }
                else
                {
                    m_HasGamePadBeenDisconeected = false;
                }
                return m_HasGamePadBeenDisconeected;
            }
        }

        public static void SetControllerAsDisconnected()
        {
            m_HasGamePadBeenConneced = false;
        }

        public static bool IsMouseConnected { get { return Input.mousePresent; } }

        public static bool UpdateAxisinput()
        {
            float TouchSensitivty = 2;
            float horizontal = 0;
            float vertical = 0;
            float upDown = 0;
            float rotatedHorizontal = 0;
            float rotatedVertical = 0;

            rotatedHorizontal = Input.GetAxis("Horizontal");
            rotatedVertical = Input.GetAxis("Vertical");
            // Horizontal and Vertical are updated even on the frame that returns false.
            m_HorizontalVertical = new Vector3(rotatedHorizontal, rotatedVertical, 0);

            if (IsMouseConnected)
            {
                // The press frame only records the drag origin and returns false, leaving the
                // previous axis values in place.
                if (Input.GetMouseButtonDown(0))
                {
                     m_DragOrigin = Input.mousePosition;
                     return false;
                }
                if (Input.GetMouseButton(0))
                {
                    // The drag is measured from the press point, turned into viewport fractions,
                    // doubled and negated. On a camera covering a 1920-pixel-wide screen, a
                    // 192-pixel drag to the right gives 0.1, then horizontal -0.2.
                    var dragDelta = MobileCamera.Current.MainCamera.ScreenToViewportPoint(Input.mousePosition - m_DragOrigin);
                    var move = new Vector3(dragDelta.x * TouchSensitivty, 0, dragDelta.y * TouchSensitivty);
                    horizontal = -move.x;
                    vertical = -move.z;
                }
            }

            // A connected gamepad's right stick replaces any mouse drag values.
            if (IsGamePadConnected)
            {
                horizontal = Input.GetAxis(XboxController.RightStickXAxis);
                vertical = Input.GetAxis(XboxController.RightStickYAxis);
            }

            upDown = -Input.mouseScrollDelta.y;

            // Key and trigger presses override the scroll value. The left trigger or minus check
            // runs last, so it wins when both are held.
            if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Equals) 
                || Input.GetAxis(XboxController.RightTrigger) != 0)
                upDown = -0.5f;
            
            if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus)
                || Input.GetAxis(XboxController.LeftTrigger) != 0)
                upDown = 0.5f;

            m_AxisInput = new Vector3(horizontal, upDown, vertical);

            // When the horizontal axis is at rest (within 0.1 of zero), the debounce time is
            // reset, so the next push reports on the following frame.
            if (Math.Abs(Horizontal) <= .1f)
            {
                m_TimeForNextUpdate = Time.time;
            }
           
            return true;
        }

        /// <summary>
        /// Returns Horizontal at most once per 0.5 s while the axis is held, and 0 in between;
        /// pushed at 10.0 s, it next reports after 10.5 s.
        /// </summary>
        public static float HorizontalDebounced
        {
            get
            {
                if (Time.time > m_TimeForNextUpdate)
                {
                    m_TimeForNextUpdate = Time.time + m_Repeat;
                    return Horizontal;
                }
                return 0;
            }
        }


        public static float XAxisValue
        {
            get { return m_AxisInput.x; }
        }
        public static float ZAxisValue
        {
            get { return m_AxisInput.z; }
        }
        public static float YAxisValue
        {
            get { return m_AxisInput.y; }
        }


        public static float Horizontal
        {
            get { return m_HorizontalVertical.x; }
        }

        public static float Vertical
        {
            get { return m_HorizontalVertical.y; }
        }
    }
}
