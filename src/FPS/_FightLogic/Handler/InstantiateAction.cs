/*
 * Spawns a list of prefabs at a transform, with an optional world-space offset, an optional parent
 * and a spawn-once limit.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class InstantiateActionData
    {
        public Transform Transform { get { return m_Transform; } }
        public bool SetAsParent { get { return m_SetAsParent; } }
        public Vector3 PositionOffset { get { return m_PositionOffset; } }
        public List<PrefabType> Prefabs { get { return m_Prefabs; } }
        public bool SpawnOnce { get { return m_SpawnOnce; } }
        /// <summary>Set by the first spawn; the handler clears it when it is enabled again.</summary>
        public bool HasSpawned { get; set; }

        #region
        [SerializeField, Required]
        Transform m_Transform;
        [SerializeField]
        private bool m_SetAsParent;
        [SerializeField]
        private Vector3 m_PositionOffset = Vector3.zero;
        [SerializeField]
        private List<PrefabType> m_Prefabs = default;
        [SerializeField]
        private bool m_SpawnOnce = true;
        #endregion
    }

    [CreateAssetMenu(fileName = "InstantiateAction", menuName = "FPS/FightLogic/Handler Actions/Instantiate", order = 0)]
    public class InstantiateAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            // Throws if the data is of another type.
            InstantiateActionData data = (InstantiateActionData)(object)actionData;
            // With SpawnOnce, later executions spawn nothing.
            if (data.SpawnOnce && data.HasSpawned)
            {
                return;
            }
            // Set on every run but read only when SpawnOnce is on. As a plain auto-property it is
            // not serialized by Unity, so it starts false.
            data.HasSpawned = true;
            // The offset is added in world space and does not turn with the anchor: an anchor at
            // (0,0,0) facing any direction with offset (0,1,0) spawns at (0,1,0).
            Vector3 position = data.Transform.position + data.PositionOffset;
            Quaternion rotation = data.Transform.rotation;
            // All prefabs in the list share this one position, rotation and parent.
            Transform parent = data.SetAsParent ? data.Transform : null;
            foreach (var item in data.Prefabs)
            {
                item.Instantiate(position, rotation, parent);
            }
        }
    }
}
