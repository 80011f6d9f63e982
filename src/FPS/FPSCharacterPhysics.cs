using System;
using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// FPSEngine's character physics which handles gravity, force and updating the FPSCharacterController.
    /// </summary>
    public class FPSCharacterPhysics : MonoBehaviour
    {
        #region === VARIABLES === 

        /// <summary>
        /// This character's Transform.
        /// </summary>
        private Transform transform;

        /// <summary>
        /// All movement-releated data represented as a dictionary where the key is an FPSCharacterState.
        /// </summary>
        private Dictionary<FPSCharacterState, FPSCharacterPhysicsSettings> m_SettingsDict = new Dictionary<FPSCharacterState, FPSCharacterPhysicsSettings>();

        /// <summary>
        /// The physics layer that the character will be set to.
        /// </summary>
        private const string LAYER_NAME = "Player";


        #endregion

        #region === INSPECTOR ===

        /// <summary>
        /// Mass of the character.
        /// </summary>
        public float m_Mass = 100.0f;

        /// <summary>
        /// Gravity of the character.
        /// </summary>
        public float m_Gravity = -8.0f;

        /// <summary>
        /// Drag of the character.
        /// </summary>
        public float m_Drag = 1.0f;

        /// <summary>
        /// Settings to apply when character is in different states.
        /// </summary>
        public List<FPSCharacterPhysicsSettings> m_Settings = new List<FPSCharacterPhysicsSettings>();

        /// <summary>
        /// The CharacterController added to this GameObject.
        /// </summary>
        private CharacterController m_CharacterController;

        /// <summary>
        /// The current force his character has. Updated to move the character.
        /// </summary>
        [HideInInspector]
        public Vector3 m_CurrentForce = Vector3.zero;

        /// <summary>
        /// When true, the vertical force is held at zero instead of falling; SetGravityEnabled is
        /// the only place it changes.
        /// </summary>
        private bool m_IgnoreGravity;

        /// <summary>
        /// Is this character currently on the ground?
        /// </summary>
        public bool m_IsGrounded = true;

        /// <summary>
        /// Currently active surface type.
        /// </summary>
        public SurfaceType m_CurrentSurfaceType;

        /// <summary>
        /// Last ground hit.
        /// </summary>
        private RaycastHit groundHit;

        /// <summary>
        /// Surface info of the surface below the character.
        /// </summary>
        public SurfaceInfo m_SurfaceInfo;

        /// <summary>
        /// Surface type whose effects are currently applied.
        /// </summary>
        private SurfaceType currentSurfaceType;

        #endregion

        #region === EVENTS ===

        public delegate void GroundHitEventHandler(float downForce);
        public delegate void SurfaceTypeEventHandler(SurfaceType surfaceType);

        public event GroundHitEventHandler GroundHitEvent;

        public event SurfaceTypeEventHandler SurfaceTypeChangedEvent;

        #endregion

        /// <summary>
        /// Apply move settings based on state.
        /// </summary>
        /// <param name="characterState">Settings set to apply</param>
        public void ApplySettings(FPSCharacterState characterState)
        {
            // States with no settings entry fall back to Default, which Awake always adds, so the
            // lookup below cannot miss after Awake.
            if (!m_SettingsDict.ContainsKey(characterState))
            {
                characterState = FPSCharacterState.Default;
            }

            ApplySettings(m_SettingsDict[characterState]);
        }

        /// <summary>
        ///  Apply move settings based settings instance.
        /// </summary>
        /// <param name="settings">Settings to apply</param>
        public void ApplySettings(FPSCharacterPhysicsSettings settings)
        {
            m_Mass = settings.m_Mass;
            m_Gravity = settings.m_Gravity;
            m_Drag = settings.m_Drag;
        }
        
        public void SetGravityEnabled(bool value)
        {
            // Already in the requested state, so nothing changes and any upward force is kept.
            if (m_IgnoreGravity == !value)
            {
                return;
            }

            m_IgnoreGravity = !value;

            if (m_IgnoreGravity)
            {
                // Turning gravity off cancels any rise or fall still in progress.
                m_CurrentForce.y = 0f;
            }
        }

        /// <summary>
        /// Unity Awake.
        /// </summary>
        private void Awake()
        {
            transform = base.transform;
            // Needs the FPSCharacterController singleton to exist first; Update reads height,
            // radius and skin width from this controller.
            m_CharacterController = Singleton<FPSCharacterController>.Instance.UnityCharacterController;

            // The inspector values become the Default entry, so ApplySettings(Default) restores
            // the starting mass, gravity and drag.
            FPSCharacterPhysicsSettings defaultSettings = new FPSCharacterPhysicsSettings(FPSCharacterState.Default, m_Mass, m_Gravity, m_Drag);
            m_SettingsDict.Add(defaultSettings.m_CharacterState, defaultSettings);

            foreach (FPSCharacterPhysicsSettings settings in m_Settings)
            {
                // CheckAgainst runs before the entry is stored; adding two entries with the same
                // state, or one for Default, throws on the dictionary Add.
                settings.CheckAgainst(defaultSettings);
                m_SettingsDict.Add(settings.m_CharacterState, settings);
            }
        }

        /// <summary>
        /// Mass value for the current FPSCharacterPhysics in terms of normalized underwater values. (1 = water weight, 0.1 = air weight)
        /// </summary>
        [HideInInspector]
        public float m_MassNormalized;

        /// <summary>
        /// Produces a force that opposes motion experienced by an object that is moving through a fluid medium, with a magnitude typically dependant of the square of velocity
        /// </summary>
        [HideInInspector]
        public float m_DragNormalized;
        
        /// <summary>
        /// The maximum speed a falling FPSCharacterPhysics object can reach due to gravity.
        /// </summary>
        [HideInInspector]
        public float m_TerminalVelocity;
        
        private bool m_ForwardHit;
        public bool ForwardHit => m_ForwardHit;

        /// <summary>
        /// Unity Update.
        /// </summary>
        private void Update()
        {
            // Check surface type.
            CheckSurfaceType();

            #region === SURFACES ===

            // Set hit raycast
            RaycastHit hit;
            // The ray starts near the bottom of the capsule, raised by stepOffset, so steps the
            // controller can climb are not reported as a forward hit.
            Ray ray = new Ray(transform.position - new Vector3(0.0f, m_CharacterController.height * 0.5f - m_CharacterController.stepOffset, 0.0f), transform.forward);
            Debug.DrawRay(ray.origin, ray.direction * 2.0f, Color.green);

            // Did we hit a WALL?
            if (Physics.Raycast(ray, out hit, m_CharacterController.radius + m_CharacterController.skinWidth, 1 << LayerMask.NameToLayer("Default"), QueryTriggerInteraction.Ignore))
            {
                // Remember when we hit something forward.
                m_ForwardHit = true;
            }
            else
            {
                // Recomputed every frame, so ForwardHit only reflects the current frame.
                m_ForwardHit = false;
            }

            #endregion

            // Is this character grounded?
            CheckIsGrounded();

            // Check mass, normalized to water.
            m_MassNormalized = m_Mass * 0.1f;

            // Check drag.
            m_DragNormalized = Mathf.Max(0.05f, m_Drag);

            // Check terminal velocity.
            m_TerminalVelocity = Mathf.Sqrt(2 * m_MassNormalized * Mathf.Abs(m_Gravity) / (1.2f * m_DragNormalized));
            
            // Move the force downwards.
            if (m_CurrentForce.y > 0)
            {
                // Move towards ground based on this character's mass and gravity value.
                m_CurrentForce.y = Mathf.MoveTowards(m_CurrentForce.y, 0, Mathf.Abs(m_Gravity) * m_MassNormalized  * Time.deltaTime);
            }
            else if (m_IgnoreGravity)
            {
                // Only reached when the force is not upward, so a jump still rises while gravity
                // is ignored.
                m_CurrentForce.y = 0f;
            }
            else if (m_IsGrounded)
            {
                // Standing on ground clears downward force, so falling speed does not build up
                // while grounded.
                m_CurrentForce.y = 0f;
            }
            else
            {
                // Move towards ground based on this terminal velocity.
                m_CurrentForce.y = Mathf.MoveTowards(m_CurrentForce.y, -m_TerminalVelocity, Mathf.Abs(m_Gravity) * m_MassNormalized * (0.05f / m_DragNormalized) * Time.deltaTime);
            }
            
            // Clamp force on the y axis.
            m_CurrentForce.y = Mathf.Max(m_CurrentForce.y, -m_TerminalVelocity);

            // Move the character forward with the set force.
            m_CharacterController.Move(m_CurrentForce * Time.deltaTime);
        }

        /// <summary>
        /// Add a force in the forward direction.
        /// </summary>
        /// <param name="force">Force to add.</param>
        public void AddForce(Vector3 force)
        {
            // The force persists across frames; only the vertical part is changed by Update, so
            // horizontal force stays until the caller changes it.
            m_CurrentForce += force;
        }

        /// <summary>
        /// Add a jump force in the y direction.
        /// </summary>
        /// <param name="force">Force to add.</param>
        public void AddJumpForce(float force, bool resetForce = true)
        {
            // Clearing first makes the jump height independent of any fall in progress.
            if (resetForce)
            {
                m_CurrentForce.y = 0f;
            }
            AddForce(new Vector3(0.0f, force, 0.0f));
        }

        /// <summary>
        /// Check if this character is currently grounded.
        /// </summary>
        private void CheckIsGrounded()
        {
            // Cast hit for ground.
            RaycastHit groundHit;

            // Cast ray down for the ground.
            Ray ray = new Ray(transform.position, Vector3.down);

            // Sphere cast distance.
            float sphereCastDistance = m_CharacterController.height / 2.0f + m_CharacterController.skinWidth * 2.0f - m_CharacterController.radius;
            // The cast length is from the centre toward the feet, with twice the skin width as
            // margin, less the sphere radius.
            Debug.DrawRay(ray.origin, ray.direction * sphereCastDistance, Color.red);

            // Set hit layer.
            int hitLayer = 1 << LayerMask.NameToLayer("Default");

            // Did the raycast hit?
            if (Physics.SphereCast(ray, m_CharacterController.radius, out groundHit, sphereCastDistance, hitLayer, QueryTriggerInteraction.Ignore))
            {
                // Execute ground hit event if necessary.
                if (!m_IsGrounded)
                {
                    // Execute event.
                    GroundHitEvent(Mathf.Abs(m_CurrentForce.y));

                    // Check surface type.
                    CheckSurfaceType();
                }
                
                // Grounded!
                m_IsGrounded = true;
            }
            else
            {
                // Not grounded!
                m_IsGrounded = false;
            }

            // Remember ground hit raycast.
            this.groundHit = groundHit;
        }

        /// <summary>
        /// Check the surface type we are standing on now.
        /// </summary>
        private void CheckSurfaceType()
        {
            // Cast ray down for the ground.
            Ray ray = new Ray(transform.position + new Vector3(0f, m_CharacterController.height * 0.5f, 0f), Vector3.down);

            // Increase the returned float to detect a better surface - BUT - This can detect undwanted surfaces when jumping through the air.
            float surfaceCheckRayDistance = m_CharacterController.height + 0.25f;

            // Did the raycast hit something?
            RaycastHit groundHit;
            // The Player layer is excluded so the ray does not hit the character; triggers are
            // included so water volumes count.
            if (Physics.Raycast(ray, out groundHit, surfaceCheckRayDistance, ~(1 << LayerMask.NameToLayer(LAYER_NAME)), QueryTriggerInteraction.Collide))
            {
                // Remember surface details while pointing towards it.
                m_SurfaceInfo = groundHit.transform.GetComponent<SurfaceInfo>();
                if (m_SurfaceInfo != null && m_SurfaceInfo.SurfaceTypeData != null)
                {
                    SetSurfaceType(m_SurfaceInfo.SurfaceTypeData.SurfaceType);
                }
                else if (groundHit.transform.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    // Hit water.
                    SetSurfaceType(SurfaceType.Water);
                }
                else
                {
                    // Default to ground.
                    SetSurfaceType(SurfaceType.Default);
                }

                // A second lookup drives surface effects apart from the SurfaceType event above.
                SurfaceInfo surfaceInfo = groundHit.transform.GetComponent<SurfaceInfo>();

                // Check the surface info.
                if (surfaceInfo != null)
                {
                    // Effects are reapplied only when the surface type changes, not every frame on
                    // the same surface.
                    if (surfaceInfo.SurfaceTypeData != null && currentSurfaceType != surfaceInfo.SurfaceTypeData.SurfaceType)
                    {
                        // When surfaceData assigned, check it.
                        ResetSurfaceType();
                        // Set after ResetSurfaceType, which would otherwise overwrite it with
                        // Default.
                        currentSurfaceType = surfaceInfo.SurfaceTypeData.SurfaceType;

                        // Check effects.
                        SurfaceHelper.CheckEffects(surfaceInfo, gameObject, FPSControllers.PlayerController.FightLogic);
                    }
                }
                else
                {
                    // Exit surface when not pointing to any surface info.
                    ResetSurfaceType();
                }
            }
            else
            {
                // Reset the surface type.
                ResetSurfaceType();
            }
        }

        /// <summary>
        /// Reset the surface type.
        /// </summary>
        private void ResetSurfaceType()
        {
            // Remove effects from last surface.
            SurfaceHelper.SurfaceUntouched(FPSControllers.PlayerController.FightLogic);

            // Default to ground.
            currentSurfaceType = SurfaceType.Default;
        }

        /// <summary>
        /// Attempted to set the current surface type.
        /// </summary>
        /// <param name="surfaceType">Surface to attempt to set to.</param>
        private void SetSurfaceType(SurfaceType surfaceType)
        {
            // Prevent multiple sound effects of the same kind.
            if (m_CurrentSurfaceType == surfaceType)
            {
                // Ignore.
                return;
            }

            // Got a different surface type.
            m_CurrentSurfaceType = surfaceType;
            // Fires only on a change; it throws if nobody is subscribed.
            SurfaceTypeChangedEvent(m_CurrentSurfaceType);
        }

        /// <summary>
        /// Entering water rechecks the surface at once instead of waiting for the next Update.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            // Convert layer ID to name.
            string otherLayerName = LayerMask.LayerToName(other.gameObject.layer);

            // Determine which layer we collided with.
            if (otherLayerName == "Water")
            {
                // Entered liquid!
                CheckSurfaceType();
            }
        }
    }
}
