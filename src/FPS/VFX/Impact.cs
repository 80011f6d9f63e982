/*
 * On each enable, gives the hit effect a random roll, plays its sound and lights its light for
 * m_LightLifetime seconds.
 */
using UnityEngine;

namespace FPS.VFX
{
    public class Impact : MonoBehaviour
    {
        [SerializeField] private AudioSource m_AudioSource;
        [SerializeField] private Light m_Light;
        [SerializeField] private float m_LightLifetime = 1;

        private void OnEnable()
        {
            var euler = this.transform.eulerAngles;
            euler.z = Random.Range(0f, 360f);
            transform.localEulerAngles = euler;
            this.m_AudioSource.Play();
            this.m_Light.enabled = true;
            // Invoke finds DisableLight by its name as a string, so renaming the method stops the
            // light from turning off.
            Invoke("DisableLight", this.m_LightLifetime);
        }

        private void DisableLight()
        {
            this.m_Light.enabled = false;
        }
    }
}
