// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, SpriteRenderer, LineRenderer): nothing is drawn;
// renderers hold their materials, sprite or line points.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];

        // The materials this renderer copied for itself when its materials were read.
        private readonly List<Material> m_OwnMaterials = new List<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The first material slot, shared with whoever else uses the material.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        /// <summary>A copy of the slot array; the materials in it are shared.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>
        /// As in the engine, reading gives this renderer's own copies: each slot holding a material the renderer did
        /// not copy itself is first replaced with a copy named "... (Instance)".
        /// </summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Material material = m_Materials[i];
                    if (material != null && !m_OwnMaterials.Contains(material))
                    {
                        Material copy = new Material(material);
                        copy.name = material.name + " (Instance)";
                        m_OwnMaterials.Add(copy);
                        m_Materials[i] = copy;
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        /// <summary>Lighting is not computed: nothing to update.</summary>
        public void UpdateGIMaterials()
        {
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        /// <summary>Setting it drops points past the count or adds points at the origin.</summary>
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count > value)
                {
                    m_Positions.RemoveAt(m_Positions.Count - 1);
                }
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        /// <summary>For tests: the point at index.</summary>
        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }
}
