using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// FPS Character controller state.
    /// </summary>
    [CreateAssetMenu(menuName = "FPS/Character Controller/Settings", fileName = "FPSCharacterSettingsSO", order = 0)]
    public class FPSCharacterSettingsSO : ScriptableObject
    {
        /// <summary>
        /// Return character state.
        /// </summary>
        public FPSCharacterState CharacterState => m_CharacterState;
        /// <summary>
        /// The serialized field behind CharacterState; the getter only reads it.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character state for settings set.
        /// </summary>
        private FPSCharacterState m_CharacterState;

        /// <summary>
        /// Return movement speed.
        /// </summary>
        public float MoveSpeed => m_MoveSpeed;
        /// <summary>
        /// The serialized field behind MoveSpeed.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character movement speed.
        /// </summary>
        private float m_MoveSpeed;

        /// <summary>
        /// Return move acceleration.
        /// </summary>
        public float MoveAcceleration => m_MoveAcceleration;
        /// <summary>
        /// The serialized field behind MoveAcceleration.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character movement acceleration.
        /// </summary>
        private float m_MoveAcceleration;

        /// <summary>
        /// Return move drag.
        /// </summary>
        public float MoveDrag => m_MoveDrag;
        /// <summary>
        /// The serialized field behind MoveDrag.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character movement drag.
        /// </summary>
        private float m_MoveDrag;

        /// <summary>
        /// Return strafe speed.
        /// </summary>
        public float StrafeSpeed => m_StrafeSpeed;
        /// <summary>
        /// The serialized field behind StrafeSpeed.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character strafe speed.
        /// </summary>
        private float m_StrafeSpeed;

        /// <summary>
        /// Return strafe acceleration.
        /// </summary>
        public float StrafeAcceleration => m_StrafeAcceleration;
        /// <summary>
        /// The serialized field behind StrafeAcceleration.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character strafe acceleration.
        /// </summary>
        private float m_StrafeAcceleration;
        
        /// <summary>
        /// Return strafe drag.
        /// </summary>
        public float StrafeDrag => m_StrafeDrag;
        /// <summary>
        /// The serialized field behind StrafeDrag.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// Character strafe drag.
        /// </summary>
        private float m_StrafeDrag;

    }
}
