// Stand-in for Unity's rendering objects: cameras, renderers, materials with a property table, shaders and sprites; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            // In this stub any name gives a shader, made once and then cached per name, unlike
            // Unity, whose Shader.Find gives null for a shader it cannot find.
            if (!cache.TryGetValue(name, out Shader s))
            {
                cache[name] = s = new Shader { name = name };
            }
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object> { { "_Color", Color.white } };
        internal Renderer owner;

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            props = new Dictionary<string, object>(source.props);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : default;

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> p in mat.props)
            {
                props[p.Key] = p.Value;
            }
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        public Material sharedMaterial => m_Materials.Length > 0 ? m_Materials[0] : null;

        // Unity's rule: reading materials gives this renderer its own copies on first use.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Material m = m_Materials[i];
                    if (m != null && m.owner != this)
                    {
                        m_Materials[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
                    }
                }
                return sharedMaterials;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
