/*
 * Every frame, copies a FightLogic's state to the UI: rounded health as text, and health and armor
 * as fractions of their maxima. For example, 50 health of 100 fills half the bar.
 */
namespace FPS
{
	using UnityEngine;
	using UnityEngine.UI;
	
	
	public class FightLogicUI : MonoBehaviour
	{
		public Text m_HitPoints;
	
		public Image m_ImageHealth;
		public Image m_ImageArmor;

		public FightLogic m_FightLogic;

		void Start()
		{
			
		}
	
		// Update is called once per frame
		void Update()
		{
			m_HitPoints.text = m_FightLogic.HealthRounded.ToString();
			m_ImageHealth.fillAmount = m_FightLogic.Health / m_FightLogic.Data.HealthMax;
			m_ImageArmor.fillAmount = m_FightLogic.Armor / m_FightLogic.Data.ArmorMax;
		}
	}
}
