/*
 * Builds a per-object animator override at startup. Awake wraps the serialized default controller
 * in an AnimatorOverrideController and reads its clip pairs. It replaces the override side of each
 * pair whose original clip name matches a configured entry, then applies the list and hands the
 * controller to the Animator. The static OverrideClip does the same name-matched swap for one clip
 * on an existing override controller. Matching is by clip name, not by reference.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationClipOverride
{
    [SerializeField]
    private string m_ID = "";
    [SerializeField]
    private string m_StateName = "";
    [SerializeField]
    private AnimationClip m_OriginalClip = null;
    [SerializeField]
    private AnimationClip m_OverrideClip = null;


    public AnimationClip OriginalClip
    {
        get
        {
            return m_OriginalClip;
        }
    }

    public AnimationClip OverrideClip
    {
        get
        {
            return m_OverrideClip;
        }
    }

    public string StateName
    {
        get
        {
            return m_StateName;
        }
    }
}

public class AnimationOverride : MonoBehaviour
{
    [SerializeField]
    private Animator m_Animator = null;

    [SerializeField]
    private RuntimeAnimatorController m_DefaultAnimatorController = null;

    [SerializeField]
    private List<AnimationClipOverride> m_AnimClipOverrides = new List<AnimationClipOverride>();


    /// <summary>
    /// Runs when the component is added or reset in the editor; it takes the Animator from this
    /// GameObject and the default controller from that Animator, but only for fields still empty.
    /// </summary>
    private void Reset()
    {
        if (m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
        }

        if (m_DefaultAnimatorController == null && m_Animator != null)
        {
            m_DefaultAnimatorController = m_Animator.runtimeAnimatorController;
        }
    }

    void Awake()
    {
        // Built from the serialized default rather than the Animator's current controller, so each
        // Awake starts from the base clips.
        AnimatorOverrideController overrideController = new AnimatorOverrideController(m_DefaultAnimatorController);
        var overridesList = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        // Fills the list with one pair per original clip; the value side holds that clip's current
        // override.
        overrideController.GetOverrides(overridesList);

        // If two entries name the same original clip, the later entry's override is the one left
        // in the pair.
        foreach (AnimationClipOverride animOverride in m_AnimClipOverrides)
        {
            for (int i = 0; i < overridesList.Count; i++)
            {
                KeyValuePair<AnimationClip, AnimationClip> pair = overridesList[i];

                // check if original clip set, name matches and override clip available
                if (animOverride.OriginalClip != null && pair.Key.name == animOverride.OriginalClip.name && animOverride.OverrideClip != null)
                {
                    // swap clip to the new animation clip
                   
                    overridesList[i] = new KeyValuePair<AnimationClip, AnimationClip>(pair.Key, animOverride.OverrideClip);
                }
            }
        }

        // Edits to the list take effect only once applied back to the controller.
        overrideController.ApplyOverrides(overridesList);

        // Without an Animator, the override controller is built but never assigned.
        if (m_Animator != null)
        {
            m_Animator.runtimeAnimatorController = overrideController;
        }
    }

    /// <summary>
    /// Every clip in aoc whose name equals animationName gets newClip as its override; with no
    /// match, the list is applied unchanged.
    /// </summary>
    public static void OverrideClip(AnimatorOverrideController aoc, string animationName, AnimationClip newClip)
    {
        var overridesList = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        aoc.GetOverrides(overridesList);

        for (int i = 0; i < overridesList.Count; i++)
        {
            KeyValuePair<AnimationClip, AnimationClip> pair = overridesList[i];

            // check if name matches
            if (pair.Key.name == animationName)
            {
                // swap clip to the new animation clip
                print("FOUND! " + animationName);
                
                overridesList[i] = new KeyValuePair<AnimationClip, AnimationClip>(pair.Key, newClip);
            }
        }

        aoc.ApplyOverrides(overridesList);
    }


}
