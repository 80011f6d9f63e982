using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Static helpers for gameplay checks; no instance state is used.
    /// </summary>
    public class FPSHelper : MonoBehaviour
    {
        /// <summary>
        /// Returns true when something other than target blocks the line from origin. A zero distance
        /// means the full gap between the two.
        /// </summary>
        public static bool CheckCover(Transform origin, Transform target, float distance = 0f)
        {
            Debug.Log("CheckCover");
            if (distance == 0)
            {
                distance = Vector3.Distance(origin.position, target.position);
            }

            RaycastHit hit;
            // Only the Default layer is tested, and trigger colliders never block.
            if (Physics.Raycast(origin.position, target.position - origin.position, out hit, distance, 1 << LayerMask.NameToLayer("Default"), QueryTriggerInteraction.Ignore))
            {
                if (hit.transform != target)
                {
                    Debug.Log("There is something in the way [" + hit.transform.gameObject.name + "], ignore explosion damage");
                    return true;
                }
            }
            return false;
        }

    }
}
