/*
 * Pairs one action asset with one data object per action kind and forwards the matching data when
 * executed. Dispatch keys on the asset's Unity object name, not its C# type, so an asset must be
 * named exactly as one of the constants to do anything. The same name drives the inspector, which
 * shows only the data field for that kind.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    /// <summary>
    /// manages the actions + custom data of a fight logic action
    /// </summary>
    [System.Serializable]
    public class FightLogicHandlerActionManager
    {
        #region consts
        /// <summary>
        /// These strings must equal the action asset names. Renaming an asset without changing its
        /// constant makes Execute a silent no-op.
        /// </summary>
        public const string ACTION_TYPE_STR_SET_ACTIVE = "SetActive";
        public const string ACTION_TYPE_STR_PLAY_AUDIO = "PlayAudio";
        public const string ACTION_TYPE_STR_INSTANTIATE = "Instantiate";
        public const string ACTION_TYPE_STR_ANIMATION = "Animation";
        public const string ACTION_TYPE_STR_MATERIAL = "Material";
        public const string ACTION_TYPE_STR_TRIGGER = "Trigger";
        public const string ACTION_TYPE_STR_RB = "AddRigidbody";
        #endregion

        #region getters/setters
        /// <summary>
        /// Empty when no action is assigned, which matches no case.
        /// </summary>
        string m_ActionTypeStr => m_Action != null ? m_Action.name : string.Empty;
        #endregion

        #region editor fields
        /// <summary>
        /// One action asset can be shared by many managers. Its data lives here, so each manager
        /// keeps its own targets and its own spawn-once flag.
        /// </summary>
        [SerializeField, GUIColor(0.0f, 1f, 0.0f, 1.0f)]
        FightLogicHandlerAction m_Action = default;
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_SET_ACTIVE, true)]
        SetActiveActionData m_SetActiveActionData = new SetActiveActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_PLAY_AUDIO, true)]
        PlayAudioActionData m_PlayAudioActionData = new PlayAudioActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_INSTANTIATE, true)]
        InstantiateActionData m_InstantiateAction = new InstantiateActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_ANIMATION, true)]
        AnimationActionData m_AnimationAction = new AnimationActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_MATERIAL, true)]
        MaterialActionData m_MaterialAction = new MaterialActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_TRIGGER, true)]
        TriggerActionData m_TriggerAction = new TriggerActionData();
        [SerializeField, ShowIf(nameof(m_ActionTypeStr), ACTION_TYPE_STR_RB, true)]
        AddRigidbodyActionData m_RigidbodyAction = new AddRigidbodyActionData();
        #endregion
        #region
        /// <summary>Lets a spawn-once Instantiate spawn again.</summary>
        public void ResetSpawned()
        {
            // Only the Instantiate data carries run-time state, so it is the only field reset.
            m_InstantiateAction.HasSpawned = false;
        }

        public void Execute()
        {
            if (m_Action == null)
            {
                return;
            }
            // Each case passes its own data object, which the action casts back to its type. An
            // unknown name matches no case and does nothing, with no warning.
            switch (m_ActionTypeStr)
            {
                case ACTION_TYPE_STR_SET_ACTIVE:
                    m_Action.Execute(m_SetActiveActionData);
                    break;
                case ACTION_TYPE_STR_PLAY_AUDIO:
                    m_Action.Execute(m_PlayAudioActionData);
                    break;
                case ACTION_TYPE_STR_INSTANTIATE:
                    m_Action.Execute(m_InstantiateAction);
                    break;
                case ACTION_TYPE_STR_ANIMATION:
                    m_Action.Execute(m_AnimationAction);
                    break;
                case ACTION_TYPE_STR_MATERIAL:
                    m_Action.Execute(m_MaterialAction);
                    break;
                case ACTION_TYPE_STR_TRIGGER:
                    m_Action.Execute(m_TriggerAction);
                    break;
                case ACTION_TYPE_STR_RB:
                    m_Action.Execute(m_RigidbodyAction);
                    break;
            }
        }
        #endregion
    }
}
