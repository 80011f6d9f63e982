/*
 * Pairs the Trigger handler action with its data type. Execute only runs the base and casts the
 * argument, which throws if it is not a TriggerActionData.
 */
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class TriggerActionData
    {
        #region
        #endregion
    }

    [CreateAssetMenu(fileName = "TriggerAction", menuName = "FPS/FightLogic/Handler Actions/Trigger", order = 0)]
    public class TriggerAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {

            base.Execute(actionData);
            TriggerActionData data = (TriggerActionData)(object)actionData;
        }
    }
}
