using QUARILOR.Pooling;
using Sirenix.OdinInspector;
using System.Collections;
using ThreeEyedGames;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Handles the Decal.cs component (Decal System by ThreeEyedGames) as a fading sprite
    /// (Mostly to read data from the PoolObject and fade out from there)
    /// </summary>
    public class Decal : MonoBehaviour
    {
        /// <summary>
        /// Wraps the decal fade so pooled decals fade over their pool lifetime.
        /// </summary>
        [SerializeField, Required] private ThreeEyedGames.Decal m_Decal;
        private PoolObject m_PoolObject;
        [SerializeField] private float m_Lifetime;
        [SerializeField] private bool m_FadeOut;

        void OnEnable()
        {
            // Stops an earlier fade when a pooled decal is reused.
            StopAllCoroutines();
            
            m_Decal.Fade = 1f;
            float delay = 0;
            if (m_PoolObject == null)
            {
                m_PoolObject = GetComponent<PoolObject>();
            }
            
            // Defaults to 5 seconds when there is no PoolObject.
            delay = (m_PoolObject == null) ? 5f : m_PoolObject.Lifetime;
            
            StartCoroutine(FadeOut(delay));
        }

        IEnumerator FadeOut(float delay)
        {
            // Holds for the first half of the lifetime, then fades over the second half. A
            // lifetime of 10 holds for 5 and fades over 5. A lifetime of zero divides by zero
            // here.
            delay *= 0.5f;
            yield return new WaitForSeconds(delay);
            // Runs until the object is disabled.
            while (true) {
                m_Decal.Fade = Mathf.MoveTowards(m_Decal.Fade, 0f, (1f/delay) * Time.deltaTime);
                yield return null;
            }
        }
    }
}
