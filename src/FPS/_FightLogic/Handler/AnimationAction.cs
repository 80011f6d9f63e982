/*
 * Pairs the Animation handler action with its data type. Execute only runs the base and casts the
 * argument, which throws if it is not an AnimationActionData.
 */
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class AnimationActionData
    {
        #region
        #endregion
    }

    [CreateAssetMenu(fileName = "AnimationAction", menuName = "FPS/FightLogic/Handler Actions/Animation", order = 0)]
    public class AnimationAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            AnimationActionData data = (AnimationActionData)(object)actionData;

        }
    }
}
