/*
 * Drives the player's main camera. Each frame it rebuilds the field of view from a base value, a
 * temporary widening multiplier and a zoom factor, and it fades full-screen blend effects for hits
 * and pickups. A small trigger sphere on the head detects entering and leaving Water-layer
 * colliders and switches the character between Diving and Swimming, and the character-state event
 * turns the underwater blend on or off. Input, pickup and character-state handlers are attached
 * only while the component is enabled. The game-state handler stays attached for the component's
 * whole life, so pausing and unpausing can toggle it.
 */
namespace FPS
{
	using UnityEngine;
	using QUARILOR.InputSystem;
	using FPS.Events;

	public class FPSCameraController : Singleton<FPSCameraController>
	{
        #region Member Variables

        [SerializeField]
		private Camera m_Camera;
		[SerializeField]
		private Camera m_WeaponCamera;

		private FPSCharacterController m_CharacterController;

		private Transform m_CameraTransform;
		private Transform m_WeaponCameraTransform;

		public SphereCollider m_HeadCollider;
		public Rigidbody m_Rigidbody;

        #region Field of View variables

        /// <summary>
        /// Base FOV before the multiplier and zoom are applied. Start overwrites it with the
        /// camera's own field of view, so this default only holds until then.
        /// </summary>
        private float m_CurrentFOV = FOV_DEFAULT;

        public const float FOV_MIN = 60f;
        public const float FOV_MAX = 120f;
        public const float FOV_DEFAULT = 100f;

		/// <summary>
		/// Current and target widening multiplier. UpdateFOV moves the current value toward the
		/// target and, once they meet, sets the target back to 1, so any widening is a pulse that
		/// eases back.
		/// </summary>
		private float m_FovMultiplier = 1f;
		private float m_TargetFovMultiplier = 1f;
		private float m_FovMultiplierSpeed = DEFAULT_FOV_MULTIPLIER_SPEED;
		
		/// <summary>
		/// Current and target zoom factor. The field of view is divided by the current value, so a
		/// factor of 2 halves it.
		/// </summary>
		private float m_FovZoomFactor = 1f;
		private float m_TargetFovZoomFactor = 1f;
		private float m_FovZoomSpeed = DEFAULT_FOV_ZOOM_SPEED;
		
		private const float DEFAULT_FOV_MULTIPLIER_SPEED = 1f;
		private const float DEFAULT_FOV_ZOOM_SPEED = 1f;

		#endregion
		
		#region Graphical Variables
		
		public Colorful.Blend m_CFXBlendUnderwater;
		public Colorful.Blend m_CFXBlendHit;
		public Colorful.Blend m_CFXBlendPickup;
		
        #endregion
		#endregion

		#region Public accessors

		public Camera Camera
        {
			get
            {
				return m_Camera;
            }
        }

		public Camera WeaponCamera
        {
			get
            {
				return m_WeaponCamera;
            }
        }

		public Transform CameraTransform
        {
			get
            {
				return m_CameraTransform;
            }
        }

		public Transform WeaponCameraTransform
        {
			get
            {
				return m_WeaponCameraTransform;
            }
        }

		#endregion
		
		#region private Methods

		void Awake()
		{
			m_CharacterController = FPSCharacterController.Instance;
			
			m_CameraTransform = m_Camera.transform;
			m_WeaponCameraTransform = m_WeaponCamera.transform;
			
			if (m_HeadCollider == null)
			{
				m_HeadCollider = GetComponent<SphereCollider>();
			}

			// A tiny trigger sphere makes the head register water only when the camera itself
			// crosses the surface. Unity sends trigger messages only when a Rigidbody is involved,
			// and making it kinematic keeps physics from moving the head.
			m_HeadCollider.isTrigger = true;
			m_HeadCollider.radius = 0.05f;
			
			if (m_Rigidbody == null)
			{
				m_Rigidbody = GetComponent<Rigidbody>();
			}
			
			m_Rigidbody.isKinematic = true;

			// Kept from Awake to OnDestroy, since pausing disables this controller and this handler
			// must enable it again.
			EventManager.GameEvents.SetGameStateEvent += GameEvents_SetGameStateEvent;
		}

		// Use this for initialization
		void Start()
		{
			// Takes the camera's inspector FOV as the base that UpdateFOV builds on every frame.
			m_CurrentFOV = m_Camera.fieldOfView;
		}

		void OnEnable()
		{
			// Each subscription here is removed in OnDisable, so a paused (disabled) controller
			// ignores input, pickups and character-state changes.
			Singleton<FPSCharacterController>.Instance.SetCharacterStateEvent += M_CharacterController_SetCharacterStateEvent;
			
			InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
			
			EventManager.PickupEvents.PickupEvent += PickupEvents_PickupEvent;	
		}

		void OnDisable()
		{
			Singleton<FPSCharacterController>.Instance.SetCharacterStateEvent -= M_CharacterController_SetCharacterStateEvent;

			InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;

			EventManager.PickupEvents.PickupEvent -= PickupEvents_PickupEvent;
		}

		void OnDestroy()
		{
			EventManager.GameEvents.SetGameStateEvent -= GameEvents_SetGameStateEvent;
		}

		void GameEvents_SetGameStateEvent(GameState state)
		{
			// Every state except Paused re-enables the controller, which re-subscribes through
			// OnEnable.
			this.enabled = state != GameState.Paused;
		}
		
		void M_CharacterController_SetCharacterStateEvent(FPSCharacterState state)
		{
			// Diving turns the underwater blend fully on, and any other state turns it off.
			if (state == FPSCharacterState.Diving)
			{
				m_CFXBlendUnderwater.Amount = 1f;
			}
			else
			{
				m_CFXBlendUnderwater.Amount = 0f;
			}
		}

		void InputController_ButtonPressedEvent (InputInfo inputInfo)
		{
			// Each press of the night-vision action passes the negation of the current flag.
			if (inputInfo.Equals(InputActionType.NightVision))
			{
				ActivateNightVision(!m_NightVisionActive);
			}
		}

		void PickupEvents_PickupEvent(PickupData data)
		{
			ShowPickupFX();
		}
		
		// Update is called once per frame
		void Update()
		{
			UpdateFOV();
			UpdateFX();
		}
		
		#endregion

		#region Properties

		public float FieldOfView
        {
			get
            {
				return m_CurrentFOV;
            }
			// Sets the base value and the camera together. On the next Update, the multiplier and
			// zoom are applied on top of this new base.
			set
            {
				m_CurrentFOV = value;
				m_Camera.fieldOfView = m_CurrentFOV;
            }
        }
		
		/// <summary>
		/// Worked example: base 100, multiplier 1.2 and zoom 2 give 100 × 1.2 / 2 = 60. The
		/// multiplier is clamped to at least 1, so it can only widen. The zoom factor is clamped to
		/// at least 0.5, so unzooming can at most double the base.
		/// </summary>
		private void UpdateFOV()
		{
			float fov = m_CurrentFOV;
			
			// When the multiplier has reached its target, the target falls back to 1. The
			// following frames ease the multiplier back down at m_FovMultiplierSpeed units per
			// second.
			if (m_FovMultiplier == m_TargetFovMultiplier)
			{
				m_TargetFovMultiplier = 1f;
			}
			else
			{
				m_FovMultiplier = Mathf.MoveTowards(m_FovMultiplier, m_TargetFovMultiplier, m_FovMultiplierSpeed * Time.deltaTime);
			}
			fov *= Mathf.Max(1f, m_FovMultiplier);
			
			// Lerp with speed × deltaTime closes a fraction of the remaining gap each frame, so
			// zooming slows as it nears the target instead of moving at a fixed rate.
			m_FovZoomFactor = Mathf.Lerp(m_FovZoomFactor, m_TargetFovZoomFactor, m_FovZoomSpeed * Time.deltaTime);
			fov *= 1f / Mathf.Max(0.5f, m_FovZoomFactor);

			m_Camera.fieldOfView = fov;
        }
	
		/// <summary>
		/// A speed of zero or less applies the multiplier at once. The next UpdateFOV then sees it
		/// at its target and eases it back to 1 at the default speed of 1 per second. For example,
		/// MultiplyFieldOfView(1.3) widens a 100 FOV to 130 for one frame and returns over about
		/// 0.3 seconds.
		/// </summary>
		public void MultiplyFieldOfView(float multiplier, float speed = 0f)
		{
			m_TargetFovMultiplier = multiplier;
		
			m_FovMultiplierSpeed = speed;
			if (speed <= 0f)
			{
				m_FovMultiplier = multiplier;
				m_FovMultiplierSpeed = DEFAULT_FOV_MULTIPLIER_SPEED;
			}
		}
		
		/// <summary>
		/// Follows the same pattern as MultiplyFieldOfView, except that the zoom factor stays at
		/// its target until ResetZoom or another Zoom call.
		/// </summary>
		public void Zoom(float magnification, float speed = 0f)
		{
			m_TargetFovZoomFactor = magnification;
			
			m_FovZoomSpeed = speed;
			if (speed <= 0f)
			{
				m_FovZoomFactor = magnification;
				m_FovZoomSpeed = DEFAULT_FOV_ZOOM_SPEED;
			}
		}
		
		/// <summary>
		/// Snaps straight back with no easing.
		/// </summary>
		public void ResetZoom()
		{
			m_TargetFovZoomFactor = 1f;
			m_FovZoomFactor = 1f;
			m_FovZoomSpeed = DEFAULT_FOV_ZOOM_SPEED;
		}

        #endregion

        #region VFX

        void OnTriggerEnter(Collider other)
		{
			string layerName = LayerMask.LayerToName(other.gameObject.layer);
			// Only a collider on the layer named Water counts; any other trigger the head touches
			// is ignored.
			if (layerName == "Water")
			{
				GameLog.DebugLogHeureka("head under water");
				m_CharacterController.SetCharacterState(FPSCharacterState.Diving);
				m_CharacterController.m_AudioClipCollection.Play("water_down");
			}
		}
		
		void OnTriggerExit(Collider other)
		{
			string layerName = LayerMask.LayerToName(other.gameObject.layer);
			if (layerName == "Water")
			{
				GameLog.DebugLogHeureka("head over water");
				// Leaving water surfaces the character only when it was Diving. A head exit in any
				// other state plays no sound and changes nothing.
				if (m_CharacterController.CharacterState == FPSCharacterState.Diving)
				{
					GameLog.DebugLogHeureka("head over water 2");
					m_CharacterController.m_AudioClipCollection.Play("water_up");
					m_CharacterController.SetCharacterState(FPSCharacterState.Swimming);
				}
			}
		}
		
		public void ShowHitFX()
		{
			m_CFXBlendHit.Amount = 1f;
		}
		
		public void ShowPickupFX()
		{
			m_CFXBlendPickup.Amount = .2f;
		}
		
		private void UpdateFX()
		{
			// Both effects decay toward 0, and the pickup flash fades five times faster. At 60
			// fps, a pickup value of 0.2 drops to about 0.183 after one frame, while a hit value
			// of 1 drops to about 0.983.
			m_CFXBlendHit.Amount = Mathf.Lerp(m_CFXBlendHit.Amount, 0f, 1f * Time.deltaTime);
			m_CFXBlendPickup.Amount = Mathf.Lerp(m_CFXBlendPickup.Amount, 0f, 5f * Time.deltaTime);
		}
		
		#endregion

		#region Night Vision
		
		private bool m_NightVisionActive = false;
		
		private void ActivateNightVision(bool activate)
		{
		}

        #endregion
    }
}
