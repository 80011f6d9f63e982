/*
 * Polls Unity's legacy Input each frame into move and look vectors and button states, and raises
 * static events for them. Update reads the joystick axes first and falls back to keyboard and
 * mouse axes only when those are all zero. It remembers which device last gave input and shapes
 * look values for that device. Button events fire only when an action's state changes, and Start
 * must have filled the action dictionary before any are reported.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace QUARILOR.InputSystem
{
    public enum InputDeviceType
    {
        Unknown,
        Keyboard,
        Mouse,
        Joystick
    }

    public class InputController : Singleton<InputController>
    {
        [SerializeField] private List<InputAction> m_InputActionList = new List<InputAction>();
        /// <summary>
        /// Keyed by the InputActionType each InputInfo takes from its action; filled once in Start.
        /// </summary>
        private Dictionary<InputActionType, InputInfo> m_InputActionDict = new Dictionary<InputActionType, InputInfo>();

        /// <summary>
        /// Stays Unknown until the first nonzero axis, then keeps its last value while input is
        /// idle.
        /// </summary>
        [SerializeField, ReadOnly] private InputDeviceType m_InputDeviceType;

        [SerializeField] private bool m_InvertVerticalLookAxis;
        [SerializeField, Range(0f, 10f)] private float m_LookSensitivity = 1f;
        [SerializeField, Range(0f, 10f)] private float m_LookSensitivityHorizontal = 1f;
        [SerializeField, Range(0f, 10f)] private float m_LookSensitivityVertical = 1f;

        [SerializeField, ReadOnly] private Vector3 m_MoveVectorRaw = Vector3.zero;
        [SerializeField, ReadOnly] private Vector3 m_MoveVector = Vector3.zero;

        [SerializeField, ReadOnly] private Vector3 m_LookVectorRaw = Vector3.zero;
        [SerializeField, ReadOnly] private Vector3 m_LookVector = Vector3.zero;
        /// <summary>
        /// Keeps the eased joystick look across frames; the mouse branch leaves it alone, so after
        /// a switch back the joystick resumes from its old value.
        /// </summary>
        private Vector3 m_JoystickLookEased = Vector3.zero;

        public Vector3 MoveVectorRaw { get { return m_MoveVectorRaw; } }
        public Vector3 MoveVector { get { return m_MoveVector; } }

        public Vector3 LookVectorRaw { get { return m_LookVectorRaw; } }
        public Vector3 LookVector { get { return m_LookVector; } }

        public delegate void InputEventHandler(InputInfo inputInfo);
        public delegate void InputStringHandler(string inputString);

        public static event InputEventHandler InputEvent;
        public static event InputEventHandler ButtonPressedEvent;
        public static event InputEventHandler ButtonReleasedEvent;

        public static event InputStringHandler AnyKeyEvent;
        public static event InputStringHandler AnyKeyDownEvent;
        
        /// <summary>
        /// The events are static, so this drops every subscriber, whichever object it is on; each
        /// must subscribe again once the controller is re-enabled.
        /// </summary>
        private void OnDisable()
        {
            InputEvent = null;
            ButtonPressedEvent = null;
            ButtonReleasedEvent = null;

            AnyKeyEvent = null;
            AnyKeyDownEvent = null;
        }

        private void Start()
        {
            foreach(InputAction inputAction in m_InputActionList)
            {
                InputInfo inputInfo = new InputInfo(inputAction);
                // Add throws ArgumentException if two actions give the same InputActionType.
                m_InputActionDict.Add(inputInfo.InputActionType, inputInfo);
            }
        }

        private void Update()
        {         
            m_MoveVectorRaw.x = Input.GetAxis("Horizontal Joystick");
            m_MoveVectorRaw.y = Input.GetAxis("Vertical Joystick");

            m_LookVectorRaw.x = Input.GetAxisRaw("Horizontal Look Joystick");
            m_LookVectorRaw.y = Input.GetAxisRaw("Vertical Look Joystick");

            // Move uses smoothed GetAxis while look uses GetAxisRaw. Any nonzero joystick axis
            // claims the device, and the keyboard and mouse axes are read only when all four are
            // zero.
            if (m_MoveVectorRaw.magnitude > 0.0f || m_LookVectorRaw.sqrMagnitude > 0.0f)
            {
                m_InputDeviceType = InputDeviceType.Joystick;
            }
            else
            {
                m_MoveVectorRaw.x = Input.GetAxis("Horizontal");
                m_MoveVectorRaw.y = Input.GetAxis("Vertical");

                m_LookVectorRaw.x = Input.GetAxisRaw("Horizontal Look");
                m_LookVectorRaw.y = Input.GetAxisRaw("Vertical Look");

                if (m_MoveVectorRaw.magnitude > 0.0f || m_LookVectorRaw.sqrMagnitude > 0.0f)
                {
                    // Keyboard and mouse axes both select Mouse; if all eight axes are zero, the
                    // device type from earlier frames is kept.
                    m_InputDeviceType = InputDeviceType.Mouse;
                }
            }

            // Applied to the raw vector, so LookVectorRaw also reports the inverted value.
            if(m_InvertVerticalLookAxis)
            {
                m_LookVectorRaw.y *= -1.0f;
            }

            switch (m_InputDeviceType)
            {
                case InputDeviceType.Mouse:
                    m_MoveVector = m_MoveVectorRaw;
                    // For example, raw (2, 1) with LookSensitivity 1.5, horizontal 2 and vertical
                    // 1 gives (6, 1.5).
                    m_LookVector = m_LookVectorRaw * m_LookSensitivity;
                    m_LookVector.x *= m_LookSensitivityHorizontal;
                    m_LookVector.y *= m_LookSensitivityVertical;
                    break;

                case InputDeviceType.Joystick:
                    m_MoveVector = m_MoveVectorRaw;
                    // Eases look toward the target at 50 units per second, about 0.83 per frame at
                    // 60 fps; the eased vector is kept apart, so the scaling below is applied once.
                    m_JoystickLookEased = Vector3.MoveTowards(m_JoystickLookEased, m_LookVectorRaw * m_LookSensitivity, 50f * Time.deltaTime);
                    m_LookVector = m_JoystickLookEased;
                    m_LookVector.x *= m_LookSensitivityHorizontal;
                    m_LookVector.y *= m_LookSensitivityVertical * 0.75f;
                    break;
                default:
                    break;
            }


            foreach (InputInfo inputInfo in m_InputActionDict.Values)
            {
                // An action counts as held if its button is down or its axis is nonzero; each
                // action asset's name must be an axis defined in the Input Manager.
                bool isPressed = Input.GetButton(inputInfo.InputAction.name) || Input.GetAxis(inputInfo.InputAction.name) != 0.0f;
                inputInfo.AxisValue = Input.GetAxis(inputInfo.InputAction.name);

                // AxisValue is refreshed every frame, but events fire only on the frame the held
                // state changes, with the specific event raised before InputEvent.
                if (isPressed)
                {
                    if (!inputInfo.IsPressed)
                    {
                        inputInfo.IsPressed = true;
                        ButtonPressedEvent?.Invoke(inputInfo);
                        InputEvent?.Invoke(inputInfo);
                    }
                }
                else
                {
                    if (inputInfo.IsPressed)
                    {
                        inputInfo.IsPressed = false;
                        ButtonReleasedEvent?.Invoke(inputInfo);
                        InputEvent?.Invoke(inputInfo);
                    }
                }
            }

            // AnyKeyEvent fires every frame a key is held and passes only the characters typed
            // that frame, which can be empty; AnyKeyDownEvent fires only on the frame a key goes
            // down.
            if(Input.anyKey)
            {
                AnyKeyEvent?.Invoke(Input.inputString);
            }

            if (Input.anyKeyDown)
            {
                AnyKeyDownEvent?.Invoke(Input.inputString);
            }
        }

        /// <summary>
        /// Reports the state as of the latest Update; types that were never registered, and calls
        /// made before Start, give false.
        /// </summary>
        public bool ButtonPressed(InputActionType key)
        {
            return m_InputActionDict.ContainsKey(key) && m_InputActionDict[key].IsPressed;
        }
    }
}
