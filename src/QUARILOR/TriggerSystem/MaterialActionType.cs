/*
 * Empty asset type whose name alone selects a MaterialAction's mode.
 */
using UnityEngine;

namespace QUARILOR.TriggerSystem {
    [CreateAssetMenu(fileName = "MaterialActionType", menuName = "QUARILOR/Trigger System/Handler Actions/Material Action Type", order = 0)]
    public class MaterialActionType : ScriptableObject { }
}
