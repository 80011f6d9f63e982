/*
 * Pairs the Material handler action with its data type. Execute only runs the base and casts the
 * argument, which throws if it is not a MaterialActionData.
 */
using UnityEngine;

namespace FPS._FightLogic.Handler
{

    [System.Serializable]
    public class MaterialActionData
    {
        #region
        #endregion
    }

    [CreateAssetMenu(fileName = "MaterialAction", menuName = "FPS/FightLogic/Handler Actions/Material", order = 0)]
    public class MaterialAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            MaterialActionData data = (MaterialActionData)(object)actionData;

        }
    }
}
