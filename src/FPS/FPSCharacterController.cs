/*
 * Drives a first-person character each frame. Update first calls UpdateInput, which turns the body
 * by look yaw, clamps camera pitch, eases a body-local velocity toward an input-scaled target and
 * moves the Unity CharacterController. Update then places the camera and weapon roots, decays the
 * bunny-hop multiplier and plays step sounds. Input events and trigger contacts request states
 * through SetCharacterState. That method checks the request, resizes the capsule, swaps per-state
 * settings, forwards the state to FPSCharacterPhysics and raises SetCharacterStateEvent. Ground
 * hits from the physics component reset jumps and play landing sounds, and surface changes choose
 * the audio collection.
 */
using UnityEngine;

using QUARILOR.InputSystem;

using Sirenix.OdinInspector;

using FPS.Audio;

using System.Collections.Generic;




namespace FPS
{
	public class FPSCharacterController : Singleton<FPSCharacterController>
	{
		/// <summary>
		/// Reads the transform cached in Awake, so it is not usable before Awake has run.
		/// </summary>
		public Vector3      Position                      { get { return transform.position; } }


		public FPSCharacterPhysics      CharacterPhysics    { get { return m_Physics; } }
		public FPSCharacterAnimations   CharacterAnimations { get { return m_Animations; } }


		public Transform       WeaponRoot         { get { return m_WeaponRoot; } }
		public Transform       WeaponRootAnimated { get { return m_WeaponRootAnimated; } }

		/// <summary>
		/// Update adds this offset to the computed camera pose; the weapon offset below is the
		/// whole local pose of WeaponRootAnimated.
		/// </summary>
		public PSR             CameraOffset       { get { return m_CameraOffset; } }
		public PSR             WeaponRootOffset   { get { return m_WeaponRootOffset; } }


		public CharacterController UnityCharacterController { get { return m_CharacterController; } }
	


        //Settings

        public void ApplySettings(FPSCharacterState characterState)
		{
			// States with no entry in m_SettingList fall back to the default asset.
			FPSCharacterSettingsSO      characterSettings = m_DefaultSettings;

			if (m_SettingsDict.ContainsKey(characterState)) { characterSettings = m_SettingsDict[characterState]; }

			m_Settings = characterSettings;
		}



		//Input

		public Vector3	InputLookVector { get { return m_InputLookVector; } }

		public Vector3	InputMoveVector { get { return m_InputMoveVector; } }



		//Movement

		public Vector3	MoveDirection { get { return m_MoveDirection; } }

		/// <summary>
		/// Speed of the smoothed body-local velocity, measured before m_OverallSpeedMultiplier is
		/// applied.
		/// </summary>
		public float	MoveMomentum  { get { return m_MoveDirection.magnitude; } }



        //Audio

		private void SelectAudioCollection(SurfaceType surfaceType)
		{
			AudioClipCollection   audioClipCollection;
            // The lowercased enum name is the lookup key, e.g. SurfaceType.Water gives "water"; if
            // no collection matches, the previous one stays selected.
            if (m_AudioClipCollectionManager.GetCollection(surfaceType.ToString().ToLower(), out audioClipCollection)) { m_AudioClipCollection = audioClipCollection; }
		}



		//Character State

		public FPSCharacterState CharacterState { get { return m_CharacterState; } }

		public FPSCharacterState CharacterStateLast { get { return m_CharacterStateLast; } }


		public delegate void    CharacterStateEventHandler(FPSCharacterState characterState);
		/// <summary>
		/// Raised last in SetCharacterState, after capsule, settings and physics already reflect
		/// the new state.
		/// </summary>
		public event            CharacterStateEventHandler SetCharacterStateEvent;


		private PSR	m_CameraOffset     = new PSR();
		private PSR	m_WeaponRootOffset = new PSR();

		[SerializeField]
		private float m_CrouchHeight = 0.5f;

		[SerializeField]
		private float m_CrouchRadius = 0.25f;


		/// <summary>
		/// Awake keys each asset by its CharacterState, so every state may appear once; a duplicate
		/// makes Dictionary.Add throw.
		/// </summary>
		public List<FPSCharacterSettingsSO>	m_SettingList  = new List<FPSCharacterSettingsSO>();
		private Dictionary<FPSCharacterState, FPSCharacterSettingsSO>	m_SettingsDict = new Dictionary<FPSCharacterState, FPSCharacterSettingsSO>();



		private QUARILOR.InputSystem.InputController m_InputController;

		/// <summary>
		/// Hides Component.transform with a reference cached in Awake.
		/// </summary>
		private new Transform transform;

		[SerializeField]
		private FPSCharacterPhysics m_Physics;

		[SerializeField]
		private FPSCharacterAnimations m_Animations;

		[SerializeField]
		private Camera          m_Camera;
		private Transform       m_CameraTransform;

		[SerializeField]
		private Transform       m_WeaponRoot;

		[SerializeField]
		private Transform       m_WeaponRootAnimated;

		[SerializeField]
		private Vector3         m_WeaponRootPosition;

		[SerializeField]
		private WeaponPositionType  m_WeaponPosition;

		public enum WeaponPositionType
		{
			Right,
			Left,
			Center
		}


		[Header("Character Controller")]

		[SerializeField]
		private CharacterController m_CharacterController;

		/// <summary>
		/// Captured from the CharacterController in Awake so that leaving Crouching or Diving can
		/// restore the standing capsule.
		/// </summary>
		[SerializeField, ReadOnly]
		private float m_DefaultHeight;

		[SerializeField, ReadOnly]
		private float m_DefaultRadius;


		[Header("Movement Settings")]

		[SerializeField]
		private FPSCharacterSettingsSO m_DefaultSettings;

		/// <summary>
		/// Per-state speeds, drags and accelerations read by UpdateInput; ApplySettings replaces it
		/// on each accepted state change.
		/// </summary>
		[SerializeField, ReadOnly]
		private FPSCharacterSettingsSO m_Settings;


		[Header("Other Settings")]

		[SerializeField]
		private bool    m_ToggleWalk   = true;

		[SerializeField]
		private bool    m_ToggleCrouch = true;


		[SerializeField]
		private float   m_JumpForce = 20.0f;

		[SerializeField]
		private bool    m_DoubleJump = true;

		/// <summary>
		/// Jumps since the last ground hit: reset to 0 on landing and when climbing starts, set to
		/// 1 on entering Swimming or Diving.
		/// </summary>
		[SerializeField]
		private int     m_JumpCount;


		[Header("Bunny Hop")]
		[SerializeField]
		private float	m_MoveSpeedMultiplier    = 1.0f;

		[SerializeField]
		private float	m_MoveSpeedMultiplierAdd = 0.1f;

		[SerializeField]
		private float	m_MoveSpeedMultiplierMax = 1.5f;

		[SerializeField]
		private float	m_MoveSpeedMultiplierDrag = 2.0f;


		[Title("Audio")]
		public AudioClipCollectionManager   m_AudioClipCollectionManager;
		public AudioClipCollection          m_AudioClipCollection;


		[SerializeField, ReadOnly]
		private FPSCharacterState   m_CharacterStateLast;

		[SerializeField, ReadOnly]
		private FPSCharacterState   m_CharacterState;



        //Input



		private Vector3	m_InputLookVector = Vector3.zero;
		private Vector3	m_InputMoveVector = Vector3.zero;


		/// <summary>
		/// Smoothed velocity in body-local axes: x strafe, y vertical, z forward.
		/// </summary>
		[SerializeField, ReadOnly, GUIColor(0, 1, 0.5f)]
		private Vector3	m_MoveDirection = Vector3.zero;

        /// <summary>
        /// Rebuilt each UpdateInput from the move input and the active settings; zero axes let drag
        /// act on that axis.
        /// </summary>
        private Vector3 m_TargetMoveDirection = Vector3.zero;

        /// <summary>
        /// Only x (pitch) changes here, clamped to [-90, 90]; yaw is applied to the body transform
        /// instead.
        /// </summary>
        public Vector3	m_CameraRotation = Vector3.zero;

		/// <summary>
		/// Eye height target is half the current capsule height, so it follows crouch and dive
		/// resizing.
		/// </summary>
		private Vector3	m_CameraTargetPosition = Vector3.zero;

		private Vector3	m_CameraPosition = Vector3.zero;


		[SerializeField, GUIColor(0, 1, 0)]
		private Vector3	m_CurrentMoveDirection  = Vector3.zero;

		/// <summary>
		/// Applied to the movement step only in Default and Running.
		/// </summary>
		public float	m_OverallSpeedMultiplier = 1.0f;


		private float	m_MoveInputMagnitude;
		private float	m_MoveInputMagnitudeSmooth;


		private void Awake()
		{
			UnityEngine.Cursor.visible   = false;
			UnityEngine.Cursor.lockState = CursorLockMode.Locked;


			// Cached for polling LookVector, MoveVector and held buttons in UpdateInput.
			m_InputController = Singleton<QUARILOR.InputSystem.InputController>.Instance;


			transform = base.transform;


			m_CameraTransform = m_Camera.transform;


			// Falls back to a CharacterController on the same object when none is assigned.
			if (m_CharacterController == null) { m_CharacterController = GetComponent<CharacterController>(); }

            m_DefaultHeight = m_CharacterController.height;
            m_DefaultRadius = m_CharacterController.radius;


			foreach (var characterSettings in m_SettingList) { m_SettingsDict.Add(characterSettings.CharacterState, characterSettings); }
			
			m_Settings = m_DefaultSettings;
		}


		/// <summary>
		/// Mirrors the authored weapon position to the chosen side. For an authored local x of 0.3,
		/// Left gives -0.3, Center gives 0 and Right keeps 0.3.
		/// </summary>
		private void Start()
		{
			m_CameraTransform = m_Camera.transform;

			m_WeaponRootPosition = m_WeaponRoot.localPosition;

			switch (m_WeaponPosition)
			{
				case WeaponPositionType.Left:
					m_WeaponRootPosition.x *= -1;
					break;

				case WeaponPositionType.Center:
					m_WeaponRootPosition.x  = 0;
					break;
			}

			m_WeaponRoot.localPosition = m_WeaponRootPosition;
		}


		private void OnEnable()
		{
			// OnDisable removes exactly these handlers, so a disabled controller reacts to no
			// physics or input events.
			m_Physics.GroundHitEvent += M_Physics_GroundHitEvent;
			m_Physics.SurfaceTypeChangedEvent += M_Physics_SurfaceTypeChangedEvent;


			InputController.InputEvent        += InputController_InputEvent;
			InputController.ButtonPressedEvent  += InputController_ButtonPressedEvent;
			InputController.ButtonReleasedEvent += InputController_ButtonReleasedEvent;
		}


		private void OnDisable()
		{
			m_Physics.GroundHitEvent -= M_Physics_GroundHitEvent;
			m_Physics.SurfaceTypeChangedEvent -= M_Physics_SurfaceTypeChangedEvent;


			InputController.InputEvent        -= InputController_InputEvent;
			InputController.ButtonPressedEvent  -= InputController_ButtonPressedEvent;
			InputController.ButtonReleasedEvent -= InputController_ButtonReleasedEvent;
		}


		/// <summary>
		/// A landing ends climbing and re-enables both jumps. Outside water, "land" plays above a
		/// force of 10, and "land_pain" plays above 95% of terminal velocity. For example, with a
		/// terminal velocity of 50 a force of 48 exceeds 47.5, so both sounds play.
		/// </summary>
		private void M_Physics_GroundHitEvent(float downForce)
		{
			if (m_CharacterState == FPSCharacterState.Climbing)
			{
				SetCharacterState(FPSCharacterState.Default);
			}

			m_JumpCount = 0;

			if (m_Physics.m_CurrentSurfaceType != SurfaceType.Water)
			{
				if (downForce > 10.0f) { m_AudioClipCollection.Play("land"); }

				if (downForce > m_Physics.m_TerminalVelocity*0.95f) { m_AudioClipCollection.Play("land_pain"); }
			}
		}


		private void M_Physics_SurfaceTypeChangedEvent(SurfaceType surfaceType)
		{
            SelectAudioCollection(m_Physics.m_CurrentSurfaceType);
		}


		/// <summary>
		/// Jump acts only on press. Crouch and Walk either toggle on press or hold. With toggling,
		/// pressing while already in that state returns to Default and releases are ignored.
		/// Without toggling, press enters the state and release returns to Default.
		/// </summary>
		private void InputController_InputEvent(InputInfo inputInfo)
		{
            if (inputInfo.Equals(InputActionType.Jump)) { if (inputInfo.IsPressed) { Jump(); } return; }

			if (inputInfo.Equals(InputActionType.Crouch))
			{
				if (inputInfo.IsPressed)
				{
					if (m_ToggleCrouch)
					{
						if (m_CharacterState == FPSCharacterState.Crouching)
						{
							SetCharacterState(FPSCharacterState.Default);
						}
						else
						{
							SetCharacterState(FPSCharacterState.Crouching);
						}

						return;
					}

					SetCharacterState(FPSCharacterState.Crouching);
				}
				else
				{
					if (m_ToggleCrouch == false) { SetCharacterState(FPSCharacterState.Default); }
				}

				return;
			}

			if (inputInfo.Equals(InputActionType.Walk))
			{
				if (inputInfo.IsPressed)
				{
					if (m_ToggleWalk)
					{
						if (m_CharacterState == FPSCharacterState.Walking)
						{
							SetCharacterState(FPSCharacterState.Default);
						}
						else
						{
							SetCharacterState(FPSCharacterState.Walking);
						}

						return;
					}

					SetCharacterState(FPSCharacterState.Walking);
				}
				else
				{
					if (m_ToggleWalk == false) { SetCharacterState(FPSCharacterState.Default); }
				}

				return;
			}
		}


		private void InputController_ButtonPressedEvent(InputInfo inputInfo)
        {
		}


		private void InputController_ButtonReleasedEvent(InputInfo inputInfo)
        {
		}


		/// <summary>
		/// Every state change goes through here. A refused request changes nothing and raises no
		/// event. Re-requesting the current state still reapplies everything, overwrites the last
		/// state and raises the event.
		/// </summary>
		public void SetCharacterState(FPSCharacterState state)
		{
            if (CheckCharacterStateRequest(state) == false) { return; }

			// OnTriggerExit reads the previous state to decide whether leaving water should launch
			// the character out.
			m_CharacterStateLast = m_CharacterState;
			m_CharacterState = state;

			switch (state)                  //special states
			{
				// Climbing starts from rest without gravity. Swimming and Diving leave gravity to
				// Update, and every other state turns it back on.
				case FPSCharacterState.Climbing:
					m_MoveDirection = Vector3.zero;
                    m_TargetMoveDirection = Vector3.zero;
                    m_JumpCount     = 0;
					m_Physics.SetGravityEnabled(false);
					break;

				case FPSCharacterState.Swimming:
					m_JumpCount = 1;
					break;

				case FPSCharacterState.Diving:
					m_JumpCount = 1;
					break;

				default:
					m_Physics.SetGravityEnabled(true);
					break;
			}


			// Crouching and Diving share the reduced capsule; every other state restores the size
			// captured in Awake.
			m_CharacterController.height = (state == FPSCharacterState.Crouching || state == FPSCharacterState.Diving) ? m_CrouchHeight : m_DefaultHeight;		//NOTE: This might cause the character to "hover" above the ground

			m_CharacterController.radius = (state == FPSCharacterState.Crouching || state == FPSCharacterState.Diving) ? m_CrouchRadius : m_DefaultRadius;


			// The controller's settings and the physics settings are swapped for the same state,
			// controller first.
			ApplySettings(state);
			m_Physics.ApplySettings(m_CharacterState);



			if (SetCharacterStateEvent != null) { SetCharacterStateEvent.Invoke(m_CharacterState); }
		}


		/// <summary>
		/// While diving, only Swimming is accepted, so even Default or Diving is refused. Leaving
		/// Crouching for any other state requires standing-height head space. Every other request
		/// passes.
		/// </summary>
		private bool CheckCharacterStateRequest(FPSCharacterState stateRequest)
		{
			if (stateRequest != FPSCharacterState.Swimming && m_CharacterState == FPSCharacterState.Diving) { return false; }

			if (stateRequest != FPSCharacterState.Crouching)
            {
				switch(m_CharacterState)
                {
					case FPSCharacterState.Crouching:  return CheckHeadSpace(m_DefaultHeight);
                
					default: return true;
                }				
			}

			return true;
		}


		private bool CheckHeadSpace(float distance)
		{
			// Every layer but the character's own.
			if (Physics.Raycast(transform.position, Vector3.up, distance, ~(1 << gameObject.layer), QueryTriggerInteraction.Ignore))
            {
				// Any hit, other than a trigger or the character's own layer, within the distance
				// above the position counts as blocked.
				GameLog.DebugLogError("No head space ["+distance+"]");
				return false;
            }

			return true;
		}


		/// <summary>
		/// Movement input is consumed before the camera and weapon are posed, so both use this
		/// frame's body rotation and capsule height.
		/// </summary>
		private void Update()
		{
			UpdateInput();


			//Camera

			m_CameraTargetPosition = new Vector3(0, m_CharacterController.height/2.0f, 0);

			// Eases toward the eye height at 5 per second, so with deltaTime 0.02 each frame
			// closes 10% of the gap and crouching lowers the view gradually.
			m_CameraPosition = Vector3.Lerp(m_CameraPosition, m_CameraTargetPosition, 5.0f*Time.deltaTime);

			m_CameraTransform.localPosition = m_CameraPosition +m_CameraOffset.Position;
			// Pitch from UpdateInput plus the external offset; yaw comes from the parent body.
			m_CameraTransform.localRotation = Quaternion.Euler(m_CameraRotation +m_CameraOffset.EulerAngles);
            

			//Weapon

			m_WeaponRootAnimated.localPosition =                                           m_WeaponRootOffset.Position;
            // The animated weapon root's local pose is exactly the offset, so a zero offset leaves
            // it at its parent's origin.
            m_WeaponRootAnimated.localRotation = Quaternion.Euler(Vector3.zero         +   m_WeaponRootOffset.EulerAngles);
			

            //Movement

            if (m_Physics.m_IsGrounded || m_CharacterState != FPSCharacterState.Default)
            {
                // The bunny-hop bonus bleeds off on the ground or in any non-Default state, but is
                // kept while airborne in Default. Example: 1.5 with drag 2 and deltaTime 0.02
                // becomes 1.48.
                m_MoveSpeedMultiplier = Mathf.Lerp(m_MoveSpeedMultiplier, 1.0f, m_MoveSpeedMultiplierDrag * Time.deltaTime);
            }


			// In water, gravity acts only while there is no move input, vertical input from Jump
			// or Crouch included.
			if (m_CharacterState == FPSCharacterState.Swimming || m_CharacterState == FPSCharacterState.Diving) { if (m_InputMoveVector.magnitude > 0) { m_Physics.SetGravityEnabled(false); } else { m_Physics.SetGravityEnabled(true); } }


			if (m_CharacterState == FPSCharacterState.Default || m_CharacterState == FPSCharacterState.Running || m_CharacterState == FPSCharacterState.Walking || m_CharacterState == FPSCharacterState.Crouching)
            {
                if (m_Physics.m_IsGrounded)
				{
					if (m_MoveDirection.magnitude > 0)
					{
						// The step countdown drains by speed times time and resets to 10, so at
						// speed 5 a footstep plays about every 2 seconds and at speed 10 about
						// every second.
						t_StepInterval -= m_MoveDirection.magnitude * Time.deltaTime;

						if (t_StepInterval < 0)
						{
							t_StepInterval = 10.0f;
							m_AudioClipCollection.Play("footsteps");
						}
					}
				}
			}

            // Swimming and diving drain the same countdown, so time left over from walking carries
            // into the first stroke sound.
            if (m_CharacterState == FPSCharacterState.Swimming && m_MoveDirection.magnitude > 0)
			{
				{
					if (m_MoveDirection.magnitude > 0) { t_StepInterval -= m_MoveDirection.magnitude * Time.deltaTime; }

					if (t_StepInterval < 0)
					{
						t_StepInterval = 10.0f;
						m_AudioClipCollection.Play("swimming");
					}
				}
			}

			if (m_CharacterState == FPSCharacterState.Diving && m_MoveDirection.magnitude > 0)
			{
				{
					if (m_MoveDirection.magnitude > 0) { t_StepInterval -= m_MoveDirection.magnitude * Time.deltaTime; }

					if (t_StepInterval < 0)
					{
						t_StepInterval = 10.0f;
						m_AudioClipCollection.Play("diving");
					}
				}
			}

		}
		/// <summary>
		/// Shared countdown for footstep, swimming and diving sounds.
		/// </summary>
		public float t_StepInterval;


		private void UpdateInput()
		{
			//input

			m_InputLookVector = m_InputController.LookVector;


			//Camera

			transform.Rotate(Vector3.up * m_InputLookVector.x);

			// Mouse y is negated so that moving up pitches the camera up, which is a negative x
			// rotation in Unity.
			m_CameraRotation.x += -m_InputLookVector.y;

			// Wraps large angles into the negative range before clamping, e.g. 350 becomes -10
			// rather than clamping to 90.
			if (m_CameraRotation.x > 180.0f) { m_CameraRotation.x -= 360.0f; }

			m_CameraRotation.x = Mathf.Clamp(m_CameraRotation.x, -90, 90);



			//Movement

			m_InputMoveVector = m_InputController.MoveVector;

			// The 2D stick or keys map y to forward z, leaving y free for vertical swimming input.
			m_InputMoveVector.z =  m_InputMoveVector.y;
			m_InputMoveVector.y =  0;			

			if (m_CharacterState == FPSCharacterState.Swimming || m_CharacterState == FPSCharacterState.Diving)
			{					
				if (m_InputController.ButtonPressed(InputActionType.Jump))   { m_InputMoveVector.y = 1; }
				// Crouch is checked after Jump, so holding both swims downward.
				if (m_InputController.ButtonPressed(InputActionType.Crouch)) { m_InputMoveVector.y = -1; }
			}

            // Strafe uses StrafeSpeed, while forward and vertical use MoveSpeed times the
            // bunny-hop multiplier. Example: forward input 1, MoveSpeed 6 and multiplier 1.2 give
            // a target z of 7.2.
            m_TargetMoveDirection        =  m_InputMoveVector;
			m_TargetMoveDirection.x      *= m_Settings.StrafeSpeed;
			m_TargetMoveDirection.y      *= m_Settings.MoveSpeed    * m_MoveSpeedMultiplier;
			m_TargetMoveDirection.z      *= m_Settings.MoveSpeed    * m_MoveSpeedMultiplier;


			// Drag pulls idle axes to zero only on the ground, in water or on a ladder, so
			// airborne momentum on released axes is kept.
			if (m_Physics.m_IsGrounded || m_CharacterState == FPSCharacterState.Swimming || m_CharacterState == FPSCharacterState.Diving || m_CharacterState == FPSCharacterState.Climbing)
            {
				if (m_TargetMoveDirection.z == 0) { m_MoveDirection.z = Mathf.Lerp(m_MoveDirection.z, 0, m_Settings.MoveDrag * Time.deltaTime); }

                if (m_TargetMoveDirection.y == 0) { m_MoveDirection.y = Mathf.Lerp(m_MoveDirection.y, 0, m_Settings.MoveDrag * Time.deltaTime); }

                if (m_TargetMoveDirection.x == 0) { m_MoveDirection.x = Mathf.Lerp(m_MoveDirection.x, 0, m_Settings.StrafeDrag * Time.deltaTime); }
            }

			// Outside water and climbing this vertical velocity is always zero.
			if (m_CharacterState != FPSCharacterState.Swimming && m_CharacterState != FPSCharacterState.Diving && m_CharacterState != FPSCharacterState.Climbing) { m_MoveDirection.y = 0; }
            


			switch (m_CharacterState)
            {
				// While climbing, forward speed is also dragged toward zero, so with input it
				// settles below its target.
				case FPSCharacterState.Climbing: m_MoveDirection.z = Mathf.Lerp(m_MoveDirection.z, 0, m_Settings.MoveDrag * Time.deltaTime); break;
			}
			



			// Acceleration toward the target is skipped only when airborne while crouching, so
			// Default, Walking and Running still have air control.
			if (m_Physics.m_IsGrounded || m_CharacterState != FPSCharacterState.Crouching)
			{ 
				if (m_TargetMoveDirection.z != 0) { m_MoveDirection.z = Mathf.Lerp(m_MoveDirection.z, m_TargetMoveDirection.z, m_Settings.MoveAcceleration   * Time.deltaTime); }

				if (m_TargetMoveDirection.y != 0) { m_MoveDirection.y = Mathf.Lerp(m_MoveDirection.y, m_TargetMoveDirection.y, m_Settings.MoveAcceleration   * Time.deltaTime); }

				if (m_TargetMoveDirection.x != 0) { m_MoveDirection.x = Mathf.Lerp(m_MoveDirection.x, m_TargetMoveDirection.x, m_Settings.StrafeAcceleration * Time.deltaTime); }
            }
            

			// Camera pitch relative to the body: looking straight up gives -90, so dividing by -90
			// yields +1 up and -1 down.
			float verticalAngle = Vector3.SignedAngle(transform.forward, m_CameraTransform.forward, transform.right);

			Vector3 moveDirection = m_MoveDirection;

			// The overall multiplier speeds up only Default and Running; other states move at
			// their settings' pace.
			float deltaTime = (m_CharacterState == FPSCharacterState.Default || m_CharacterState == FPSCharacterState.Running) ? Time.deltaTime * m_OverallSpeedMultiplier : Time.deltaTime;


			switch (m_CharacterState)
            {
				default:

				// Velocity is body-local, so it is rotated into world space before moving.
				m_CharacterController.Move(transform.TransformDirection(moveDirection) * deltaTime);

				break;

                case FPSCharacterState.Swimming:
                case FPSCharacterState.Diving:

				moveDirection = m_MoveDirection;

				// Forward swimming follows the camera's full direction, so looking down while
				// moving forward dives.
				m_CharacterController.Move(m_CameraTransform.forward * moveDirection.z * deltaTime);

				moveDirection.z = 0;

				break;
                
				case FPSCharacterState.Climbing:

				// Climbing converts forward speed into vertical speed by look pitch. Example: z 2
				// while looking up 45° gives y 1 on free-climb surfaces, keeping strafe and
				// forward, and y 4 on ladders, which drop strafe and forward.
				if (m_FreeClimb)
				{

				moveDirection.y = moveDirection.z * (verticalAngle / -90);           //player must be facing 90 degrees on the vertical axis

				}
				else
				{

                moveDirection.x = 0                              ;
                moveDirection.y = moveDirection.z * (verticalAngle / -90) * 4;
                moveDirection.z = 0                              ;

				}


				m_CharacterController.Move(transform.TransformDirection(moveDirection) * deltaTime);

				break;
			}
		}


        /// <summary>
        /// Raised before the force is applied, with whether the character was grounded, so
        /// listeners can tell a ground jump from an air jump.
        /// </summary>
        public delegate void    JumpEventHandler(bool isGrounded);
        public event            JumpEventHandler JumpEvent;


        [SerializeField, ReadOnly]
        private bool m_CheckCliming = true; // Disables climbing if false. Used to prevent ceiling wallclimbs.


		/// <summary>
		/// Airborne jumps need m_DoubleJump. The jump is refused when the count already exceeds 1
		/// with double jump on, or when upward force exceeds a quarter of the jump force (5 for
		/// 20), or when there is no 2-unit head space. In water it only sets the count to 1. It
		/// returns true only when force was applied.
		/// </summary>
		private bool Jump(float forceMultiplier = 1.0f, bool playAudio = true)
		{
			if (m_DoubleJump == false && m_Physics.m_IsGrounded == false) { return false; }			

            if (m_DoubleJump && m_JumpCount > 1 || m_Physics.m_CurrentForce.y > m_JumpForce*0.25f) { return false; }

			if (CheckHeadSpace(2.0f) == false) { GameLog.DebugLogError("You are not allowed to jump here"); return false; }


			if (m_CharacterState == FPSCharacterState.Swimming || m_CharacterState == FPSCharacterState.Diving) { m_JumpCount = 1; return false; }


			// The jump continues even if this state request is refused, e.g. when crouched under
			// something lower than standing height.
			SetCharacterState(FPSCharacterState.Default);
			if (JumpEvent != null) { JumpEvent.Invoke(m_Physics.m_IsGrounded); }


			//Bunny Hop

			m_MoveSpeedMultiplier        = Mathf.Min(m_MoveSpeedMultiplier + m_MoveSpeedMultiplierAdd, m_MoveSpeedMultiplierMax);

			m_Physics.AddJumpForce(m_JumpForce * forceMultiplier, true);

			// Ground jump takes the count from 0 to 1 and an air jump from 1 to 2, after which
			// double jump is refused until landing.
			m_JumpCount++;

			if (playAudio) { m_AudioClipCollection.Play("jump"); }

			return true;
		}



		/// <summary>
		/// Water is recognised by layer name but ladders by tag; entering a ladder re-arms the
		/// one-shot climb check.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			string   layerName = LayerMask.LayerToName(other.gameObject.layer);

			if (layerName == "Water") { m_AudioClipCollection.Play("water_in"); }

			string   tag = other.tag;

			if (tag == "Ladder" || tag == "Freeclimb")
            {
				m_CheckCliming = true;
			}
		}


		/// <summary>
		/// Starts climbing once per entry: after switching, m_CheckCliming stays false until the
		/// next OnTriggerEnter on a ladder.
		/// </summary>
		private void OnTriggerStay(Collider other)
		{
			string   tag       = other.tag;

			if (tag == "Ladder" || tag == "Freeclimb")
            {
				if (m_CheckCliming)
                {
                    Ray ray = new Ray(m_CameraTransform.position, m_CameraTransform.forward);
                    Physics.Raycast(ray, 2, 1 << LayerMask.GetMask("Ladder", "Freeclimb"));
                    SetCharacterState(FPSCharacterState.Climbing);
                    // Set after the state change and before UpdateInput reads it, selecting the
                    // free-climb or ladder mapping.
                    m_FreeClimb = other.tag == "Freeclimb";
                    m_CheckCliming = false;
                }				
			}
		}


		[HideInInspector]
		public bool m_FreeClimb;


		private void OnTriggerExit(Collider other)
		{
			string   layerName = LayerMask.LayerToName(other.gameObject.layer);

			if (layerName == "Water")
			{
				// Leaving water right after swimming or diving forces Default and jumps, so the
				// character hops out over the edge.
				if (m_CharacterStateLast == FPSCharacterState.Swimming || m_CharacterStateLast == FPSCharacterState.Diving)
				{
					SetCharacterState(FPSCharacterState.Default);
					Jump(1, true);
				}

				m_AudioClipCollection.Play("water_out");
			}



			string   tag = other.tag;

			if (tag != "Water")
			{
				if (tag == "Ladder" || tag == "Freeclimb")
                {
					// Leaving a ladder returns to Default and keeps climbing disarmed until the
					// next trigger entry.
					SetCharacterState(FPSCharacterState.Default);
					m_CheckCliming = false;
				}
			}
		}
	}
}
