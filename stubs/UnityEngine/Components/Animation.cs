// Stand-in for the Unity engine (UnityEngine.Animator, AnimationClip, RuntimeAnimatorController,
// AnimatorOverrideController): nothing is animated; they keep the state played, the parameters set and the clip overrides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        private float m_Length;

        private AnimationClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length => m_Length;

        /// <summary>For the host: a placeholder clip of the given length in seconds.</summary>
        public static AnimationClip Create(string name, float length)
        {
            return new AnimationClip { name = name, m_Length = length };
        }
    }

    /// <summary>A controller is the list of clips its states use; the host sets them.</summary>
    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        /// <summary>The clips of the controller (the setter is for the host; Unity's is read-only).</summary>
        public virtual AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_AnimationClips.Clone(); }
            set { m_AnimationClips = value ?? new AnimationClip[0]; }
        }
    }

    /// <summary>Overrides clips of a controller, keyed by the original clip.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly RuntimeAnimatorController m_Controller;
        private readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            // Overriding an override controller overrides the controller underneath it.
            var overrideController = controller as AnimatorOverrideController;
            m_Controller = overrideController != null ? overrideController.m_Controller : controller;
        }

        private AnimationClip[] OriginalClips => m_Controller != null ? m_Controller.animationClips : new AnimationClip[0];

        /// <summary>The clips in use: each original clip or its override.</summary>
        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClip[] clips = OriginalClips;
                for (int i = 0; i < clips.Length; i++)
                {
                    clips[i] = GetOverride(clips[i]) ?? clips[i];
                }
                return clips;
            }
        }

        /// <summary>Get: the override of the original clip with this name, else that original clip. Set: overrides it.</summary>
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip original = FindOriginal(name);
                if (original == null)
                {
                    return null;
                }
                return GetOverride(original) ?? original;
            }
            set
            {
                AnimationClip original = FindOriginal(name);
                if (original != null)
                {
                    SetOverride(original, value);
                }
            }
        }

        private AnimationClip GetOverride(AnimationClip original)
        {
            AnimationClip clip;
            return original != null && m_Overrides.TryGetValue(original, out clip) ? clip : null;
        }

        /// <summary>Fills the list with one (original, override or null) pair per original clip.</summary>
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (AnimationClip original in OriginalClips)
            {
                overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(original, GetOverride(original)));
            }
        }

        /// <summary>Stores each pair whose key is an original clip of the controller.</summary>
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            var originals = new List<AnimationClip>(OriginalClips);
            foreach (KeyValuePair<AnimationClip, AnimationClip> pair in overrides)
            {
                if (pair.Key != null && originals.Contains(pair.Key))
                {
                    SetOverride(pair.Key, pair.Value);
                }
            }
        }

        private AnimationClip FindOriginal(string name)
        {
            foreach (AnimationClip clip in OriginalClips)
            {
                if (clip != null && clip.name == name)
                {
                    return clip;
                }
            }
            return null;
        }

        private void SetOverride(AnimationClip original, AnimationClip clip)
        {
            if (clip == null)
            {
                m_Overrides.Remove(original);
            }
            else
            {
                m_Overrides[original] = clip;
            }
        }
    }

    /// <summary>Records the state last played and the parameters set; there is no state machine.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        // Runtime state, not copied by Instantiate.
        [NonSerialized] private string m_CurrentStateName;
        [NonSerialized] private float m_Speed = 1f;

        /// <summary>Setting another controller resets the state and the parameters, as in the engine.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (m_Controller == value)
                {
                    return;
                }
                m_Controller = value;
                m_CurrentStateName = null;
                m_Bools.Clear();
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        /// <summary>For tests: the name of the state last played or cross-faded to (null before any).</summary>
        public string currentStateName => m_CurrentStateName;

        public void Play(string stateName)
        {
            m_CurrentStateName = stateName;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            m_CurrentStateName = stateName;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        /// <summary>A trigger is a bool parameter that stays set, since no transition consumes it.</summary>
        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
        }
    }
}
