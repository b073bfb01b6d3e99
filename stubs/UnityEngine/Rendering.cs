// Stand-in for Unity's rendering objects: cameras, renderers, materials with a property table, shaders and textures; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!cache.TryGetValue(name, out Shader s) || s == null)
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

        // Blank placeholder (Resources).
        internal Material() : this(Shader.Find("Standard"))
        {
        }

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

        public bool HasProperty(string name) => props.ContainsKey(name);
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : default;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> p in mat.props)
            {
                props[p.Key] = p.Value;
            }
        }

        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => m_Materials = new[] { value };
        }

        // Unity's rule: reading materials gives this renderer its own copies on first use.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Own(i);
                }
                return sharedMaterials;
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get => m_Materials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m != null && m.owner != this)
            {
                m_Materials[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
            }
            return m;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
