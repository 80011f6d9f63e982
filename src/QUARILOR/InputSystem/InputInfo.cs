namespace QUARILOR.InputSystem
{
    /// <summary>
    /// Runtime state of one input action, updated by InputController each frame and passed to its
    /// events.
    /// </summary>
    public class InputInfo
    {
        private InputAction m_InputAction;

        public InputAction InputAction { get { return m_InputAction; } }
        public InputActionType InputActionType { get { return m_InputAction.InputActionType; } }

        public bool IsPressed { get; set; }
        public float AxisValue { get; set; }

        public InputInfo(InputAction inputAction)
        {
            m_InputAction = inputAction;
        }

        /// <summary>
        /// True when this is the input of the given action type.
        /// </summary>
        public bool Equals(InputActionType inputActionType)
        {
            return InputActionType == inputActionType;
        }
    }
}
