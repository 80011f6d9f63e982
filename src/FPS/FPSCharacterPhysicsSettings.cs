/*
 * Holds mass, gravity and drag for one character state and can copy another instance. CheckAgainst
 * replaces every field left at zero with the default instance's value.
 */
using UnityEngine;

using Sirenix.OdinInspector;





namespace FPS
{
	[System.Serializable]
	public class FPSCharacterPhysicsSettings
	{
		public FPSCharacterState m_CharacterState;

		public float m_Mass;
		public float m_Gravity;
		public float m_Drag;

		public FPSCharacterPhysicsSettings() { }

        public FPSCharacterPhysicsSettings(FPSCharacterPhysicsSettings data) : this(data.m_CharacterState, data.m_Mass, data.m_Gravity, data.m_Drag) { }

        public FPSCharacterPhysicsSettings(FPSCharacterState characterState, float mass, float gravity, float drag)
		{
			this.m_CharacterState = characterState;

			this.m_Mass      = mass;
			this.m_Gravity   = gravity;
			this.m_Drag      = drag;
		}


		/// <summary>
		/// Zero means "use default". For example, mass 0 and drag 3 against defaults of 80 and 1
		/// give mass 80 and drag 3, so an explicit zero cannot be kept.
		/// </summary>
		public void CheckAgainst(FPSCharacterPhysicsSettings defaultSettings)
		{
						 if (m_Mass      == 0) { m_Mass      = defaultSettings.m_Mass; }

			          if (m_Gravity   == 0) { m_Gravity   = defaultSettings.m_Gravity; }

						 if (m_Drag      == 0) { m_Drag      = defaultSettings.m_Drag; }
		}
	}
}
