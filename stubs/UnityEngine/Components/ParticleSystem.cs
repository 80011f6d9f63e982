// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles; the system holds its emission switch.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EmissionEnabled = true;

        /// <summary>A handle on the system's emission settings, as in the engine.</summary>
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A struct, as in the engine; its setter writes through to the system it came from.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }
        }
    }
}
