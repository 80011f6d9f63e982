/*
 * Ties the player's singleton controllers together and reacts to their events. Awake caches the
 * character, camera and UI singletons, and OnEnable relies on them to hook character-state,
 * ground-hit, damage, death and button events, which OnDisable unhooks in the same way. A landing
 * passes the physics' downward speed into fall damage, while damage and death play clips from the
 * audio collection. Each frame Update fits the collider to the Unity character controller, pins
 * this object under the character, and drains or refills oxygen depending on whether the character
 * is diving.
 */
using UnityEngine;
using FPS;
using FPS.Audio;
using Sirenix.OdinInspector;
using QUARILOR.InputSystem;

/// <summary>
/// FPS Player Controller to the FPS Engine.
/// </summary>
public class FPSPlayerController : Singleton<FPSPlayerController>
{
    #region === INSPECTOR ===

    /// <summary>
    /// Does the player take fall damage?
    /// </summary>
    [Title("Player Settings")]
    public bool m_TakesFallDamage = true;

    /// <summary>
    /// Multiplier for fall damage.
    /// </summary>
    public float m_FallDamageMultiplier = 0.5f;

    /// <summary>
    /// Oxygen is refilled to this value in any frame the character is not diving. It drains at one
    /// unit per second, so 100 gives 100 seconds underwater before drowning damage starts.
    /// </summary>
    public float m_OxygenAmountMax = 100f;

    /// <summary>
    /// Cache transform.
    /// </summary>
    [HideInInspector]
    public Transform transform;

    /// <summary>
    /// FPS Controller.
    /// </summary>
    private FPSCharacterController m_CharacterController;

    /// <summary>
    /// FPS Camera Controller.
    /// </summary>
    private FPSCameraController m_CameraController;

    /// <summary>
    /// FPS Player Controller UI
    /// </summary>
    private FPSPlayerControllerUI m_PlayerControllerUI;

    /// <summary>
    /// FightLogic on the character controller.
    /// </summary>
    public FightLogic FightLogic => m_FightLogic;
    [SerializeField]
    private FightLogic m_FightLogic;

    /// <summary>
    /// Collider for the player controller.
    /// </summary>
    [SerializeField]
    private CapsuleCollider m_Collider;

    /// <summary>
    /// Current oxygen, moved toward zero by Update while diving.
    /// </summary>
    public float m_OxygenAmount;

    [Title("Audio")]
    /// <summary>
    /// Audio clip collection manager.
    /// </summary>
    public AudioClipCollectionManager m_AudioClipCollectionManager;
    /// <summary>
    /// Audio clip collection.
    /// </summary>
    public AudioClipCollection m_AudioClipCollection;

    [Title("Damage Dealers")]
    /// <summary>
    /// Damage dealer.
    /// </summary>
    public DamageDealer m_DamageDealerDrowning;

    [Title("Inventory")]
    [SerializeField]
    private ItemInventory m_ItemInventory;

    #endregion

    /// <summary>
    /// Adds the pickup's item type to the inventory and returns true on every call that finishes.
    /// </summary>
    public bool PickupItem(ItemPickupData data)
    {
        print("i got item fuck yeas");
        m_ItemInventory.AddItem(data.ItemType);
        return true;
    }

    public ItemInventory ItemInventory => m_ItemInventory; 

    #region === UNITY ===

    /// <summary>
    /// Unity runs Awake before OnEnable on the same component, which OnEnable depends on because it
    /// subscribes through m_CharacterController.
    /// </summary>
    private void Awake()
    {
        transform = base.transform;
        m_CharacterController = Singleton<FPSCharacterController>.Instance;
        m_CameraController = Singleton<FPSCameraController>.Instance;
        m_PlayerControllerUI = Singleton<FPSPlayerControllerUI>.Instance;

        // Disable damage dealers at start.
        m_DamageDealerDrowning.enabled = false;
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        m_CharacterController.SetCharacterStateEvent += M_FPSController_SetCharacterStateEvent;
        m_CharacterController.CharacterPhysics.GroundHitEvent += M_Physics_GroundHitEvent;
        m_FightLogic.DamageTakenEvent += M_FightLogic_DamageTakenEvent;
        m_FightLogic.DeathEvent += M_FightLogic_OnDeathEvent;

        InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
    }   


    /// <summary>
    /// Removes exactly the handlers that OnEnable added, so none of them stay attached to these
    /// sources while this component is disabled.
    /// </summary>
    private void OnDisable()
    {
        m_CharacterController.SetCharacterStateEvent -= M_FPSController_SetCharacterStateEvent;
        m_CharacterController.CharacterPhysics.GroundHitEvent -= M_Physics_GroundHitEvent;
        m_FightLogic.DamageTakenEvent -= M_FightLogic_DamageTakenEvent;
        m_FightLogic.DeathEvent -= M_FightLogic_OnDeathEvent;

        InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
    }

    /// <summary>
    /// On Interact, casts a one-meter ray from the camera, skipping this object's own layer but
    /// hitting triggers, and logs the name of whatever it hits.
    /// </summary>
    private void InputController_ButtonPressedEvent(InputInfo inputInfo)
    {
        // Interact.
        if (inputInfo.Equals(InputActionType.Interact))
        {
            // Raycast for the object the player is looking at.
            if (Physics.Raycast(new Ray(m_CameraController.transform.position, m_CameraController.transform.forward),
                out RaycastHit hit, 1.0f, ~(1 << this.gameObject.layer), QueryTriggerInteraction.Collide))
            {
                GameLog.DebugLogError("hiot ob " + hit.transform.name);
                
            }
        }
    }

    private void M_FPSController_SetCharacterStateEvent(FPSCharacterState characterState)
    {
    }

    /// <summary>
    /// The physics raises GroundHitEvent on the frame it goes from airborne to grounded, passing
    /// the absolute vertical force. Divers are exempt. With the physics defaults (mass 100, gravity
    /// -8, drag 1), terminal velocity is about 11.55 and the threshold is about 10.97. Landing at
    /// 11.5 therefore deals 5.75 damage at the 0.5 multiplier. Because the fall speed is clamped to
    /// terminal velocity, only falls that come close to it do any harm.
    /// </summary>
    private void M_Physics_GroundHitEvent(float downForce)
    {
        if (m_TakesFallDamage)
        {
            // Divers take no fall damage.
            if (m_CharacterController.CharacterState == FPSCharacterState.Diving)
            {
                return;
            }
            else
            {
                float damage = downForce;
                float terminalVelocity = m_CharacterController.CharacterPhysics.m_TerminalVelocity * 0.95f;
                if (damage > terminalVelocity)
                {
                    FightLogicHelper.Attack(m_FightLogic, new DamageData(damage * m_FallDamageMultiplier));
                }
            }
        }
    }
    #endregion

    #region === QUARILOR ===

    /// <summary>
    /// Picks the "drown" clip while diving and "pain" otherwise, then shows the camera hit effect.
    /// </summary>
    private void M_FightLogic_DamageTakenEvent(DamageInfo damageInfo)
    {
        GameLog.DebugLog("take damage", "#fff");

        // Play sound.
        if(m_CharacterController.CharacterState == FPSCharacterState.Diving)
        {
            m_AudioClipCollection.Play("drown");
        }
        else
        {
            m_AudioClipCollection.Play("pain");
        }

        m_CameraController.ShowHitFX();
    }

    /// <summary>
    /// Disabling the character controller component stops its Unity updates after death.
    /// </summary>
    private void M_FightLogic_OnDeathEvent()
    {
        m_AudioClipCollection.Play("death");
        m_CharacterController.enabled = false;
    }
    #endregion

    // Placed on the bottom for better finding.
    private void Update()
    {
        // Copied every frame, so the collider follows any height change on the Unity controller.
        // The radius stays fixed at 0.5.
        m_Collider.height = m_CharacterController.UnityCharacterController.height;
        m_Collider.radius = 0.5f;

        // Set parent to character controller transform.
        transform.parent = m_CharacterController.transform;
        // Reparenting every frame and zeroing the local pose keeps this object exactly on the
        // character controller's transform.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // Oxygen handling.
        if (FPSControllers.CharacterController.CharacterState == FPSCharacterState.Diving)
        {
            // Take away oxygen.
            m_OxygenAmount = Mathf.MoveTowards(m_OxygenAmount, 0f, Time.deltaTime);
            // The exact comparison works because MoveTowards lands exactly on its target. The
            // dealer then stays enabled until the character leaves the diving state.
            if (m_OxygenAmount == 0f)
            {
                // Activate damage!
                m_DamageDealerDrowning.enabled = true;
            }
        }
        else
        {
            // Give back oxygen..
            m_OxygenAmount = m_OxygenAmountMax;

            // Deactivate damage!
            m_DamageDealerDrowning.enabled = false;
        }
    }

}
