/*
 * Turns each listed object into a loose physics body: its mesh collider is made convex, a
 * Rigidbody that uses gravity is found or added, and the object is detached from its parent and
 * pushed with a random impulse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class AddRigidbodyActionData
    {
        public List<GameObject> TargetList { get { return m_TargetList; } }
        public bool Value { get { return m_Value; } }

        #region
        [SerializeField]
        List<GameObject> m_TargetList = new List<GameObject>();
        [SerializeField]
        bool m_Value = false;
        #endregion
    }

    [CreateAssetMenu(fileName = "AddRigidbodyAction", menuName = "FPS/FightLogic/Handler Actions/AddRigidbodyAction", order = 0)]
    public class AddRigidbodyAction : FightLogicHandlerAction
    {
        /// <summary>
        /// The argument must be an AddRigidbodyActionData, or the cast throws. Each target needs a
        /// MeshCollider. Unity requires convex mesh colliders on non-kinematic rigidbodies, so the
        /// collider is made convex before the body is used. Unparenting stops the object from
        /// following its former parent's transform.
        /// </summary>
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            foreach (var target in ((AddRigidbodyActionData)(object)actionData).TargetList)
            {
                MeshCollider mc = target.GetComponent<MeshCollider>();
                mc.convex = true;
                Rigidbody rb = target.GetComponent<Rigidbody>();
                if (rb == null)
                {
                    rb = target.AddComponent<Rigidbody>();
                }
                rb.useGravity = true;
                target.transform.parent = null;
                rb.AddForce(Random.Range(-2.0f, 2.0f), Random.Range(1, 2), Random.Range(-2.0f, 2.0f), ForceMode.Impulse);
            }
        }
    }
}
