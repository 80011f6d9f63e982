/*
 * Sets every listed object active or inactive according to Value, which defaults to false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class SetActiveActionData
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

    [CreateAssetMenu(fileName = "SetActive", menuName = "FPS/FightLogic/Handler Actions/SetActive", order = 0)]
    public class SetActiveAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            SetActiveActionData data = (SetActiveActionData)(object)actionData;
            foreach (var target in data.TargetList)
            {
                // Unity's null test skips empty slots and destroyed objects, so one missing target
                // does not stop the rest. A duplicate entry is simply set twice.
                if (target != null)
                {
                    target.SetActive(data.Value);
                }
            }
        }
    }
}
