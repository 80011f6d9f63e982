using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Static helpers for gameplay checks; no instance state is used.
    /// </summary>
    public class FPSHelper : MonoBehaviour
    {
        /// <summary>
        /// Returns true when something other than obj2 blocks the line from obj1. A zero distance
        /// means the full gap between the two.
        /// </summary>
        public static bool CheckCover(Transform obj1, Transform obj2, float distance = 0f)
        {
            Debug.Log("CheckCover");
            if (distance == 0)
            {
                distance = Vector3.Distance(obj1.position, obj2.position);
            }

            RaycastHit hit;
            // Only the Default layer is tested, and trigger colliders never block.
            if (Physics.Raycast(obj1.position, obj2.position - obj1.position, out hit, distance, 1 << LayerMask.NameToLayer("Default"), QueryTriggerInteraction.Ignore))
            {
                if (hit.transform != obj2)
                {
                    Debug.Log("There is something in the way [" + hit.transform.gameObject.name + "], ignore explosion damage");
                    return true;
                }
            }
            return false;
        }

    }
}
