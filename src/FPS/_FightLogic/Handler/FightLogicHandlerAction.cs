/*
 * Base type for handler action assets; its Execute does nothing until overridden.
 */
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class FightLogicHandlerActionSet
    {

    }

    public class FightLogicHandlerAction : ScriptableObject
    {
        public virtual void Execute<T>(T actionData) { }
    }
}
