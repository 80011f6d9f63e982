/*
 * Scene singleton that copies each controller singleton's Instance into a static property, giving
 * other code one place to reach them. Awake resolves the controllers first and then initializes
 * the settings asset. The Inspector button reruns the same lookup. The properties hold whatever
 * each Instance returned at that moment, so a controller created later is only seen after
 * InitControllers runs again.
 */
using QUARILOR.AssetsManager;
using QUARILOR.InputSystem;
using QUARILOR.TextManager;
using FPS.Audio;
using FPS.Events;
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Main manager where all controllers live.
    /// </summary>
    public class FPSControllers : Singleton<FPSControllers>
    {
        [TitleGroup("Controller Prefabs")]
        [SerializeField] private GameController m_GameControllerPrefab;
        [SerializeField] private FPSCharacterController m_CharacterControllerPrefab;
        [SerializeField] private FPSPlayerController m_PlayerControllerPrefab;
        [SerializeField] private InputController m_InputControllerPrefab;
        [SerializeField] private UIController m_UIControllerPrefab;
        [SerializeField] private WeaponController m_WeaponControllerPrefab;
        [SerializeField] private AudioController m_AudioControllerPrefab;
        [SerializeField] private MapController m_MapControllerPrefab;
        [SerializeField] private AssetsManager m_AssetsManagerPrefab;
        [SerializeField] private TextManagerGS m_TextManagerPrefab;
        [SerializeField] private VFXController m_FXControllerPrefab;
        [SerializeField] private EnemyController m_EnemyControllerPrefab;
        /// <summary>
        /// Root transform field that nothing assigns.
        /// </summary>
        private Transform m_RootTransform;

        // Public properties
        public static GameController GameController { get; private set; }
        /// <summary>
        /// The setters are private, so these change only inside InitControllers.
        /// </summary>
        public static InputController InputController { get; private set; }
        public static FPSCharacterController CharacterController { get; private set; }
        /// <summary>
        /// Unlike the others, the camera controller has no prefab field here; only its Instance is
        /// read.
        /// </summary>
        public static FPSCameraController CameraController { get; private set; }
        public static FPSPlayerController PlayerController { get; private set; }
        public static WeaponController WeaponController { get; private set; }
        public static AudioController AudioController { get; private set; }
        public static UIController UIController { get; private set; }
        public static MapController MapController { get; private set; }
        public static VFXController FXController { get; private set; }
        public static EnemyController EnemyController { get; private set; }
        [SerializeField] private FPSSettings m_FPSSettings;

        /// <summary>
        /// Inspector button, also called from Awake. Every controller singleton named here must
        /// resolve its Instance by this point, or the matching property stays unset.
        /// </summary>
        [Button("Init Controllers", ButtonSizes.Gigantic), GUIColor(0f, 1f, 0f, 1f)]
        void InitControllers()
        {
            // Inside this class the property shares its type's name. C# resolves
            // GameController.Instance to the type's static member, and the same applies to the
            // other same-named pairs below.
            GameController = GameController.Instance;
            InputController = InputController.Instance;
            CharacterController = FPSCharacterController.Instance;
            CameraController = FPSCameraController.Instance;
            PlayerController = FPSPlayerController.Instance;
            WeaponController = WeaponController.Instance;
            AudioController = AudioController.Instance;
            UIController = UIController.Instance;
            MapController = MapController.Instance;
            // The property is named FXController but holds the VFXController singleton.
            FXController = VFXController.Instance;
            EnemyController = EnemyController.Instance;
        }

        void Awake()
        {
            InitControllers();

            // Runs after the static references are filled. An unassigned m_FPSSettings throws a
            // NullReferenceException here.
            m_FPSSettings.Init();
        }
    }
}
