using UnityEngine;

namespace QUARILOR.InputSystem
{
    /// <summary>
    /// One input action. The asset is named like its button or axis in the input settings, since
    /// InputController reads the input by the asset's name.
    /// </summary>
    [CreateAssetMenu(fileName = "InputAction", menuName = "QUARILOR/Input System/Input Action", order = 0)]
    public class InputAction : ScriptableObject
    {
        [SerializeField] private InputActionType m_InputActionType = InputActionType.None;
        public InputActionType InputActionType { get { return m_InputActionType; } }
    }
}
