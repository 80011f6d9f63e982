/*
 * Trigger-handler action that either swaps one material slot or sets a texture on one material of
 * each listed MeshRenderer. The mode is the name of a MaterialActionType asset, compared against
 * two fixed strings. The same name drives the Odin inspector groups, so only the fields for the
 * chosen mode are shown. m_MaterialIndex picks the slot in every renderer's materials array.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QUARILOR.TriggerSystem {
    [System.Serializable]
    public class MaterialAction : TriggerHandlerAction
    {
        private const string TYPESTR_SET_MATERIAL = "SetMaterial";
        private const string TYPESTR_SET_TEXTURE = "SetTexture";

        /// <summary>
        /// The asset's name is the mode key. Any other name makes Execute do nothing beyond the
        /// base call.
        /// </summary>
        private string m_MaterialActionTypeStr { get { return m_MaterialActionType.name; } }

        [SerializeField] private List<MeshRenderer> m_MeshRendererList = new List<MeshRenderer>();
        [SerializeField] [LabelText("Material Action")] private MaterialActionType m_MaterialActionType;
        [SerializeField] private int m_MaterialIndex = 0;

        private const string GROUP_SET_MATERIAL = "SetMaterial/SetMaterial";
        [ShowIfGroup("SetMaterial", Value = TYPESTR_SET_MATERIAL, Condition = "m_MaterialActionTypeStr")]
        [BoxGroup(GROUP_SET_MATERIAL, showLabel: false)]
        [SerializeField] private Material m_NewMaterial;

        private const string GROUP_SET_TEXTURE = "SetTexture/SetTexture";
        [ShowIfGroup("SetTexture", Value = TYPESTR_SET_TEXTURE, Condition = "m_MaterialActionTypeStr")]
        [BoxGroup(GROUP_SET_TEXTURE, showLabel: false)]
        [SerializeField] private Texture m_NewTexture;
        [BoxGroup(GROUP_SET_TEXTURE, showLabel: false)]
        [SerializeField] private string m_TextureProperty = "_MainTex";

        public override void Execute() {
            base.Execute();

            switch (m_MaterialActionTypeStr)
            {
                case TYPESTR_SET_MATERIAL:
                    {
                        Debug.Log("fuck yea");
                       foreach (MeshRenderer meshRenderer in m_MeshRendererList) {
                            // The materials array is copied out, edited and assigned back, because
                            // Unity returns a copy and editing that copy alone doesn't reach the
                            // renderer.
                            Material[] materials = meshRenderer.materials;
                            // Each renderer gets its own new Material copied from m_NewMaterial,
                            // so later edits on one renderer don't reach the others or the asset.
                            materials[m_MaterialIndex] = new Material(m_NewMaterial);
                            meshRenderer.materials = materials;
                        }
                        break;
                    }
                case TYPESTR_SET_TEXTURE:
                    {
                        foreach (MeshRenderer meshRenderer in m_MeshRendererList)
                        {
                            // Reading materials gives per-renderer instances, so the texture
                            // changes on those instances and not on the shared asset.
                            meshRenderer.materials[m_MaterialIndex].SetTexture(m_TextureProperty, m_NewTexture);
                        }
                        break;
                    }
            }
        }
    }
}
