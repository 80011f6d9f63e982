/*
 * Changes renderer materials when a trigger fires. In Awake, TriggerMaterialHandler fills each
 * action's missing renderers and original material from its own fields. When the trigger fires, it
 * raises TriggerEvent and then runs every action in list order. Execute applies the texture swap
 * to the materials of each renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using QUARILOR.TriggerSystem;

namespace FPS.Triggers
{
    [System.Serializable]
    public class TriggerMaterialHandlerAction : TriggerHandlerAction
    {
        public enum TriggerMaterialHandlerActionType
        {
            SwapMaterials,
            SwapTextures,
            SetEmissionColor
        }

        [HideInInspector] public TriggerMaterialHandler handler;
        public List<Renderer> m_Renderers;
        public Material m_OriginalMaterial;

        [Space] public TriggerMaterialHandlerActionType m_ActionType;
        [Title("Swap Material")] public bool m_SwapMaterial;
        public Material m_NewMaterial;

        [Title("Swap Texture")] public bool m_SwapTexture;
        public Texture m_NewTexture;
        public string m_MaterialPropertyName = "_MainTex";

        [Title("SetEmission")] public bool m_SetEmission;
        public Color m_EmissionColor = Color.white;
        public float m_EmissionStrengthGI = 1f;

        public override void Execute()
        {
            base.Execute();

            if (m_Renderers.Count == 0)
            {
                return;
            }

            foreach (Renderer r in m_Renderers)
            {
                Material[] sharedMaterials = r.sharedMaterials;
                // Reading materials gives this renderer its own material instances, so the new
                // texture affects only these renderers and not other objects sharing the asset.
                Material[] materials = r.materials;

                if (m_SwapTexture)
                {
                    // The loop runs over the shared array's length. The instance array has the
                    // same count, so the same index addresses the matching slot.
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        Material sharedMat = sharedMaterials[i];
                        Debug.Log(" mat name " + sharedMat.name);
                        materials[i].SetTexture(m_MaterialPropertyName, m_NewTexture);
                    }
                }
            }
        }
    }

    public class TriggerMaterialHandler : TriggerHandlerEvenOlder
    {
        [SerializeField] public List<TriggerMaterialHandlerAction> m_Actions =
            new List<TriggerMaterialHandlerAction>();

        [HeaderAttribute("TriggerMaterialHandler")]
        public List<Renderer> m_Renderers;
        public Material m_OriginalMaterial;
        [HideInInspector] public Texture m_LastTexture;

        protected override void Awake()
        {
            base.Awake();

            foreach (TriggerMaterialHandlerAction action in this.m_Actions)
            {
                // An empty list is replaced by the handler's own list object, so such actions
                // share it and a change made through one is seen by all.
                if (action.m_Renderers.Count == 0)
                    action.m_Renderers = this.m_Renderers;

                if (action.m_OriginalMaterial == null)
                    action.m_OriginalMaterial = this.m_OriginalMaterial;

                action.handler = this;
            }
        }

        protected override void OnTriggerEvent()
        {
            // TriggerEvent listeners run before the actions.
            base.OnTriggerEvent();
            foreach (var action in m_Actions)
            {
                action.Execute();
            }
        }
    }
}
