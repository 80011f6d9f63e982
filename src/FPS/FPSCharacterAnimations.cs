/*
 * Builds the per-frame procedural offsets for a first-person character's camera and weapon root.
 * Each Update clears the controller's CameraOffset and WeaponRootOffset, then adds each enabled
 * layer in turn: movement tilt, sine bobbing, weapon sway from look input, jump animations,
 * decaying recoil and camera shake. Recoil kicks come from the weapon-fired event, and the weapon
 * jump animation restarts on the controller's jump event; both are subscribed in OnEnable and
 * removed in OnDisable. Shake is driven by a coroutine started through StartCameraShake and timed
 * out inside Update. Because the offsets are rebuilt from zero every frame, the layers only sum
 * within a frame and never build up across frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using System.Linq;
using FPS.Events;

namespace FPS
{
    public class FPSCharacterAnimations : MonoBehaviour
    {
        /// <summary>
        /// Filled from the singleton in Awake when left unassigned; every other method uses it
        /// without a null check.
        /// </summary>
        public FPSCharacterController m_CharacterController;

        [Title("Camera Tilting")]
        public bool m_CameraTiltingEnabled = true;
        public float m_CameraTiltAngle = 3f;
        public float m_CameraTiltSpeed = 10f;
        /// <summary>
        /// Only z (roll) is used; it persists between frames so LerpAngle can ease toward the
        /// target tilt.
        /// </summary>
        Vector3 m_CameraTiltRotation = Vector3.zero;

        [Title("Camera Bobbing")]
        public bool m_CameraBobbingEnabled = true;
        public PSR m_CameraBobStrength = new PSR();
        public PSR m_CameraBobSpeed = new PSR();
        /// <summary>
        /// Recomputed in full each frame while bobbing is on, and cleared when bobbing is disabled.
        /// </summary>
        PSR m_CameraBob = new PSR();

        [Title("Weapon Bobbing")]
        public bool m_WeaponBobbingEnabled = true;
        public PSR m_WeaponBobStrength = new PSR();
        public PSR m_WeaponBobSpeed = new PSR();
        PSR m_WeaponBob = new PSR();

        [Title("Weapon Look")]
        public bool m_WeaponLookEnabled = true;
        public PSR m_WeaponLook = new PSR();
        /// <summary>
        /// Smoothed sway that is actually applied to the weapon root; it persists across frames so
        /// the Lerp in Update can ease toward each new target.
        /// </summary>
        PSR m_WeaponLookValue = new PSR();
        [SerializeField] float m_WeaponLookSpeed = 1;
        [SerializeField] float m_WeaponLookResetSpeed = 1;
        [SerializeField] bool m_WeaponLookSmooth = true;
        /// <summary>
        /// Current Lerp rate for the sway: eased toward the look input magnitude while looking, and
        /// snapped back to m_WeaponLookSpeed when input stops.
        /// </summary>
        float m_WeaponLookSpeedValue;

        [Title("Camera Recoil")]
        public bool m_CameraRecoilEnabled = true;
        public float m_CameraRecoilPositionResetSpeed = 10;
        public float m_CameraRecoilRotationResetSpeed = 10;
        /// <summary>
        /// Set to a random kick by the weapon-fired handler and eased back toward zero in every
        /// Update.
        /// </summary>
        PSR m_CameraRecoil = new PSR();

        [Title("Weapon Recoil")]
        public bool m_WeaponRecoilEnabled = true;
        public float m_WeaponRecoilPositionResetSpeed = 10;
        public float m_WeaponRecoilRotationResetSpeed = 10;
        PSR m_WeaponRecoil = new PSR();

        [Title("Camera Jump Animation - CHECK")]
        public bool m_CameraJumpAnimationEnabled = true;
        public FuckerClass m_CameraJumpAnimation;

        [Title("Weapon Jump Animation - CHECK")]
        public bool m_WeaponJumpAnimationEnabled = true;
        public FuckerClass m_WeaponJumpAnimation;

        /// <summary>
        /// Written by the ShakyCam coroutine and read only while m_CamShakeEnabled is true.
        /// </summary>
        Vector3 m_CameraShakePosition = Vector3.zero;
        Vector3 m_CameraShakeRotation = Vector3.zero;

        Vector3 m_InputLookVector = Vector3.zero;
        /// <summary>
        /// Smoothed copy of the raw look input, used instead of the raw value when
        /// m_WeaponLookSmooth is set.
        /// </summary>
        Vector3 m_InputLookVectorSmooth = Vector3.zero;


        WeaponData.VisualCameraRecoil m_CameraRecoilData;
        WeaponData.VisualWeaponRecoil m_WeaponRecoilData;


        /// <summary>
        /// Runs before OnEnable, so the singleton fallback is in place before the event
        /// subscriptions dereference the controller.
        /// </summary>
        void Awake()
        {
           
            if (m_CharacterController == null)
            {
                m_CharacterController = Singleton<FPSCharacterController>.Instance;
            }
        }

        void Start()
        {
           
        }

        void OnEnable()
        {
            m_CharacterController.JumpEvent += M_CharacterController_JumpEvent;
            FPS.Events.EventManager.WeaponEvents.PlayerWeaponFiredEvent += WeaponEvents_PlayerWeaponFiredEvent;
        }

        void OnDisable()
        {
            m_CharacterController.JumpEvent -= M_CharacterController_JumpEvent;
            FPS.Events.EventManager.WeaponEvents.PlayerWeaponFiredEvent -= WeaponEvents_PlayerWeaponFiredEvent;
        }

        /// <summary>
        /// Restarts only the weapon jump animation; the camera jump animation keeps running from
        /// its own state.
        /// </summary>
        void M_CharacterController_JumpEvent(bool isGrounded)
        {
            m_WeaponJumpAnimation.Reset();
        }

        /// <summary>
        /// Each shot replaces, rather than adds to, the current recoil. Every axis gets a fresh
        /// random value from the weapon data's min (x) to max (y) range, and rotations are negated,
        /// so a pitch range of 2 to 4 becomes -2 to -4 degrees. The enable flags only stop new
        /// kicks; Update keeps decaying and applying any kick already set.
        /// </summary>
        void WeaponEvents_PlayerWeaponFiredEvent(Weapon weapon)
        {
            if (m_CameraRecoilEnabled)
            {
                m_CameraRecoilData = weapon.Data.CameraRecoil;
                m_CameraRecoil.Position = new Vector3(Random.Range(m_CameraRecoilData.m_PosX.x, m_CameraRecoilData.m_PosX.y), Random.Range(m_CameraRecoilData.m_PosY.x, m_CameraRecoilData.m_PosY.y), Random.Range(weapon.Data.CameraRecoil.m_PosZ.x, weapon.Data.CameraRecoil.m_PosZ.y));
                m_CameraRecoil.EulerAngles = new Vector3(Random.Range(m_CameraRecoilData.m_RotX.x, m_CameraRecoilData.m_RotX.y), Random.Range(m_CameraRecoilData.m_RotY.x, m_CameraRecoilData.m_RotY.y), Random.Range(m_CameraRecoilData.m_RotZ.x, m_CameraRecoilData.m_RotZ.y)) * -1;
            }

            if (m_WeaponRecoilEnabled)
            {
                m_WeaponRecoilData = weapon.Data.WeaponRecoil;
                m_WeaponRecoil.Position = new Vector3(Random.Range(m_WeaponRecoilData.m_PosX.x, m_WeaponRecoilData.m_PosX.y), Random.Range(m_WeaponRecoilData.m_PosY.x, m_WeaponRecoilData.m_PosY.y), Random.Range(m_WeaponRecoilData.m_PosZ.x, m_WeaponRecoilData.m_PosZ.y));
                m_WeaponRecoil.EulerAngles = new Vector3(Random.Range(m_WeaponRecoilData.m_RotX.x, m_WeaponRecoilData.m_RotX.y), Random.Range(m_WeaponRecoilData.m_RotY.x, m_WeaponRecoilData.m_RotY.y), Random.Range(m_WeaponRecoilData.m_RotZ.x, m_WeaponRecoilData.m_RotZ.y)) * -1;
            }
        }

        /// <summary>
        /// The look vector for the unused position seed comes from the character controller, while
        /// the raw and smoothed input that drive the sway come from the input controller.
        /// </summary>
        void Update()
        {
            Vector3 l_inputLookVector = m_CharacterController.InputLookVector;
            Vector3 l_inputMoveVector = m_CharacterController.InputMoveVector;
            float l_inputMoveMagnitude = l_inputMoveVector.magnitude;

            m_InputLookVector = FPSControllers.InputController.LookVector;
            // With t = 10 * deltaTime, each frame at 60 fps closes about a sixth of the gap to the
            // raw input. Lerp clamps t at 1, so a very long frame snaps straight to the raw input.
            m_InputLookVectorSmooth = Vector3.Lerp(m_InputLookVectorSmooth, m_InputLookVector, 10 * Time.deltaTime);

            // Both offsets are rebuilt from nothing each frame; without this clear, the Add calls
            // below would accumulate without bound.
            m_CharacterController.CameraOffset.Clear();
            m_CharacterController.WeaponRootOffset.Clear();

            if (m_CameraTiltingEnabled)
            {
                // The target roll is the tilt angle against the strafe input: with
                // m_CameraTiltAngle 3 and full right strafe (x = 1), the camera eases toward -3
                // degrees. LerpAngle takes the short way round across 0/360.
                m_CameraTiltRotation.z = Mathf.LerpAngle(m_CameraTiltRotation.z, m_CameraTiltAngle * l_inputMoveVector.x * -1 * 1, m_CameraTiltSpeed * Time.deltaTime);
                m_CharacterController.CameraOffset.AddEulerAngles(m_CameraTiltRotation);
            }
            else
            {
                m_CameraTiltRotation = Vector3.zero;
            }

            if (m_CameraBobbingEnabled)
            {
                // Each axis is an independent sine wave with its own speed and strength. It is
                // scaled by the move input magnitude and the controller's overall speed
                // multiplier, so it drops straight to zero when the player stops. For example,
                // speed 10 and strength 0.05 swing between -0.05 and 0.05 with a period of about
                // 0.63 seconds.
                m_CameraBob.Position = new Vector3
                (
                    Mathf.Sin(Time.time * m_CameraBobSpeed.Position.x) * m_CameraBobStrength.Position.x * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_CameraBobSpeed.Position.y) * m_CameraBobStrength.Position.y * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_CameraBobSpeed.Position.z) * m_CameraBobStrength.Position.z * l_inputMoveMagnitude
                )
                * m_CharacterController.m_OverallSpeedMultiplier;
                m_CameraBob.EulerAngles = new Vector3
                (
                    Mathf.Sin(Time.time * m_CameraBobSpeed.EulerAngles.x) * m_CameraBobStrength.EulerAngles.x * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_CameraBobSpeed.EulerAngles.y) * m_CameraBobStrength.EulerAngles.y * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_CameraBobSpeed.EulerAngles.z) * m_CameraBobStrength.EulerAngles.z * l_inputMoveMagnitude
                )
                * m_CharacterController.m_OverallSpeedMultiplier;
                m_CharacterController.CameraOffset.Add(m_CameraBob);
            }
            else
            {
                m_CameraBob.Clear();
            }

            // Uses the same scheme as the camera bob, with separate speeds and strengths applied
            // to the weapon root.
            if (m_WeaponBobbingEnabled)
            {
                m_WeaponBob.Position = new Vector3
                (
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.Position.x) * m_WeaponBobStrength.Position.x * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.Position.y) * m_WeaponBobStrength.Position.y * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.Position.z) * m_WeaponBobStrength.Position.z * l_inputMoveMagnitude
                )
                * m_CharacterController.m_OverallSpeedMultiplier;
                m_WeaponBob.EulerAngles = new Vector3
                (
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.EulerAngles.x) * m_WeaponBobStrength.EulerAngles.x * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.EulerAngles.y) * m_WeaponBobStrength.EulerAngles.y * l_inputMoveMagnitude,
                    Mathf.Sin(Time.time * m_WeaponBobSpeed.EulerAngles.z) * m_WeaponBobStrength.EulerAngles.z * l_inputMoveMagnitude
                )
                * m_CharacterController.m_OverallSpeedMultiplier;
                m_CharacterController.WeaponRootOffset.Add(m_WeaponBob);
            }
            else
            {
                m_WeaponBob.Clear();
            }

            if (m_WeaponLookEnabled)
            {
                Vector3 l_positionValue = new Vector3(l_inputLookVector.x, l_inputLookVector.y, 0);
                Vector3 l_rotationValue = new Vector3(-l_inputLookVector.y, l_inputLookVector.x, -l_inputLookVector.x);

                l_positionValue = Vector3.Scale(l_positionValue, m_WeaponLook.Position);

                #region New Look
                l_rotationValue = Vector3.zero;



                // Input is clamped to -1..1 per axis below, so the configured m_WeaponLook values
                // are the largest sway on each axis.
                Vector3 input = m_WeaponLookSmooth ? m_InputLookVectorSmooth : m_InputLookVector;

                // pitch (tilt up and down)
                l_rotationValue.x = m_WeaponLook.EulerAngles.x * Mathf.Clamp(input.y, -1f, 1f) * -1;

                // yaw (peek left and right)
                l_rotationValue.y = m_WeaponLook.EulerAngles.y * Mathf.Clamp(input.x, -1f, 1f);

                // roll (banking into a turn)
                l_rotationValue.z = m_WeaponLook.EulerAngles.z * Mathf.Clamp(input.x, -1f, 1f) * -1;
                #endregion

                #region Calculate Speed
                // While looking, the sway rate eases (factor deltaTime) toward the input
                // magnitude, capped at m_WeaponLookSpeed. When input is zero, it jumps to
                // m_WeaponLookSpeed, so the weapon returns to rest at the full rate.
                if (input.magnitude > 0)
                {
                    m_WeaponLookSpeedValue = Mathf.Lerp(m_WeaponLookSpeedValue, Mathf.Min(input.magnitude, m_WeaponLookSpeed), Time.deltaTime);
                }
                else
                {
                    m_WeaponLookSpeedValue = m_WeaponLookSpeed;
                }
                #endregion

                // Position sway follows the same clamped input as the rotation sway, on x and y
                // only.
                l_positionValue.x = m_WeaponLook.Position.x * Mathf.Clamp(input.x, -1f, 1f);
                l_positionValue.y = m_WeaponLook.Position.y * Mathf.Clamp(input.y, -1f, 1f);
                l_positionValue.z = 0;

                // Eases the applied sway toward the target by m_WeaponLookSpeedValue * deltaTime
                // per frame.
                m_WeaponLookValue.EulerAngles = Vector3.Lerp(m_WeaponLookValue.EulerAngles, l_rotationValue, m_WeaponLookSpeedValue * Time.deltaTime);
                m_WeaponLookValue.Position = Vector3.Lerp(m_WeaponLookValue.Position, l_positionValue, m_WeaponLookSpeedValue * Time.deltaTime);

                m_CharacterController.WeaponRootOffset.Add(m_WeaponLookValue);
            }
            else
            {
                // Clearing drops any leftover sway, so re-enabling starts from rest.
                m_WeaponLookValue.Clear();
            }

            #region Jump Animations
            if (m_CameraJumpAnimationEnabled)
            {
                // The values are read before the animation's Update call, so the offset applied
                // this frame is the one computed on the previous frame.
                m_CharacterController.CameraOffset.AddPosition(m_CameraJumpAnimation.PositionValues);
                m_CharacterController.CameraOffset.AddEulerAngles(m_CameraJumpAnimation.RotationValues);

                m_CameraJumpAnimation.Update();
            }

            if (m_WeaponJumpAnimationEnabled)
            {
                m_CharacterController.WeaponRootOffset.AddPosition(m_WeaponJumpAnimation.PositionValues);
                m_CharacterController.WeaponRootOffset.AddEulerAngles(m_WeaponJumpAnimation.RotationValues);

                m_WeaponJumpAnimation.Update();
            }

            // Recoil decays every frame even when its flag is off, so a kick already in progress
            // still settles. With reset speed 10 at 60 fps, about a sixth of the remaining kick is
            // removed each frame.
            m_CameraRecoil.Position = Vector3.Lerp(m_CameraRecoil.Position, Vector3.zero, m_CameraRecoilPositionResetSpeed * Time.deltaTime);
            m_CameraRecoil.EulerAngles = Vector3.Lerp(m_CameraRecoil.EulerAngles, Vector3.zero, m_CameraRecoilRotationResetSpeed * Time.deltaTime);
            m_CharacterController.CameraOffset.Add(m_CameraRecoil);

            m_WeaponRecoil.Position = Vector3.Lerp(m_WeaponRecoil.Position, Vector3.zero, m_WeaponRecoilPositionResetSpeed * Time.deltaTime);
            m_WeaponRecoil.EulerAngles = Vector3.Lerp(m_WeaponRecoil.EulerAngles, Vector3.zero, m_WeaponRecoilRotationResetSpeed * Time.deltaTime);
            m_CharacterController.WeaponRootOffset.Add(m_WeaponRecoil);

            #endregion

            #region Camera Shake

            // The shake position is added and counted down here. The coroutine keeps writing
            // random shake positions until StopCameraShake clears the flag, and it exits on its
            // next check after the current wait.
            if (m_CamShakeEnabled)
            {
                m_CharacterController.CameraOffset.AddPosition(m_CameraShakePosition);

                // The check runs before the countdown, so the shake stops on the first frame after
                // the duration is spent. A duration of zero or less still shows one frame of
                // shake.
                if (t_CamShakeDuration <= 0f)
                {
                    StopCameraShake();
                }

                t_CamShakeDuration -= Time.deltaTime;
            }
            #endregion
        }

        /// <summary>
        /// Remaining shake time in seconds; set by StartCameraShake and counted down in Update.
        /// </summary>
        float t_CamShakeDuration;
        bool m_CamShakeEnabled = false;
        /// <summary>
        /// Handle kept so StopCameraShake can stop the running shake coroutine.
        /// </summary>
        Coroutine m_ShakyCam;

        /// <summary>
        /// Picks a new random offset in -intensity..intensity on each axis every interval seconds
        /// while the flag is set; Update applies whichever value is current. With interval 0.03, a
        /// 0.5 second shake gets about 17 offsets.
        /// </summary>
        IEnumerator ShakyCam(float intensity = 0.2f, float interval = 0.03f)
        {
            while (m_CamShakeEnabled)
            {
                float l_Intensity = intensity;
                m_CameraShakePosition.x = Random.Range(-l_Intensity, l_Intensity);
                m_CameraShakePosition.y = Random.Range(-l_Intensity, l_Intensity);
                m_CameraShakePosition.z = Random.Range(-l_Intensity, l_Intensity);

                yield return new WaitForSeconds(interval);
            }
            yield return null;
        }

        /// <summary>
        /// A call made while a shake is running is ignored, so it neither extends the duration nor
        /// changes the intensity.
        /// </summary>
        public void StartCameraShake(float duration, float intensity = 0.2f, float interval = 0.03f)
        {
            if (m_CamShakeEnabled)
                return;
            m_CamShakeEnabled = true;

            t_CamShakeDuration = duration;
            m_ShakyCam = StartCoroutine(ShakyCam(intensity, interval));
        }

        /// <summary>
        /// Clearing the flag stops Update from applying the shake from the next check onward.
        /// m_CameraShakePosition keeps its last value but is not read again until a new shake
        /// overwrites it.
        /// </summary>
        public void StopCameraShake()
        {
            m_CamShakeEnabled = false;
            if (m_ShakyCam != null)
            {
                StopCoroutine(m_ShakyCam);
            }
        }

        public void UpateShakyCam()
        {

        }
    }
}
