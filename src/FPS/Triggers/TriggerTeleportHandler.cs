using UnityEngine;

namespace FPS.Triggers
{
    /// <summary>
    /// Moves the player to the target while the trigger stays active, after a warm-up that counts
    /// down in real frame time.
    /// </summary>
    public class TriggerTeleportHandler : TriggerHandlerEvenOlder
    {
        public Transform m_Target;
        float m_WarmupTime = 1f;
        float t_WarmupTimer;

        protected override void OnTriggerEvent()
        {
            base.OnTriggerEvent();
            // The warm-up starts each time the trigger fires.
            t_WarmupTimer = m_WarmupTime;
        }

        protected override void Update()
        {
            base.Update();

            if (this.m_Trigger.IsTriggered)
            {
                // The warm-up set when the trigger fired counts down first.
                if (this.t_WarmupTimer > 0f)
                {
                    t_WarmupTimer -= Time.deltaTime;
                }
                else
                {
                    // After the warm-up this runs every frame while the trigger stays active, so
                    // the player is held at the target until the trigger clears.
                    Teleport();
                }
            }
        }

        private void Teleport()
        {
            if (m_Target == null)
                return;

            FPSCharacterController.Instance.transform.position = m_Target.transform.position;
            FPSCharacterController.Instance.transform.rotation = m_Target.transform.rotation;
        }
    }
}
