using UnityEngine;

public class AnimatorTools : MonoBehaviour
{
    public static Animator OverrideAnimationClip(Animator animator, string originalAnimationClipName, AnimationClip animationClip)
    {
        // Wraps the animator's current controller in a new override controller and assigns it
        // back to the animator.
        var overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        OverrideAnimationClip (overrideController, originalAnimationClipName, animationClip);
        animator.runtimeAnimatorController = overrideController;
        return animator;
    }
    
    public static Animator OverrideAnimationClip(AnimatorOverrideController overrideController, string originalAnimationClipName, AnimationClip animationClip)
    {
        // Indexer looks the clip up by its name.
        overrideController[originalAnimationClipName] = animationClip;

        // Returns null in every case.
        return null;
    }
}
