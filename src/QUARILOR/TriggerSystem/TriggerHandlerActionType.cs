using UnityEngine;

namespace QUARILOR.TriggerSystem {
	/// <summary>
	/// Empty marker asset; TriggerHandlerActionManager reads only its name, which must equal one
	/// of its ACTION_TYPE_STR_* constants.
	/// </summary>
	[CreateAssetMenu(fileName = "TriggerHandlerActionType", menuName = "QUARILOR/Trigger System/Handler Actions/Handler Action Type", order = 0)]
	public class TriggerHandlerActionType : ScriptableObject { }
}
