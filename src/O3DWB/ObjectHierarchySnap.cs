/*
 * Moves a root object so that a pivot point, which keeps its offset from the root, lands on a
 * destination point.
 */
using UnityEngine;

namespace O3DWB
{
    public static class ObjectHierarchySnap
    {
        public static void Snap(GameObject root, Vector3 pivotPoint, Vector3 destPoint)
        {
            Transform rootTransform = root.transform;
            // Example: root (2,0,0), pivot (1,0,0), dest (5,0,0) gives delta (1,0,0), so the root
            // moves to (6,0,0).
            Vector3 delta = rootTransform.position - pivotPoint;
            rootTransform.position = destPoint + delta;
        }
    }
}
