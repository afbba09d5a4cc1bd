// Stand-in for the engine's Renderer, MeshRenderer, Material and Shader: nothing is drawn; a
// renderer holds its enabled flag and its material, reading .material gives the renderer its own
// copy (as the engine does), and a material holds the properties set on it by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material materialValue;
        private bool ownsMaterial;

        public bool enabled { get; set; } = true;

        /// <summary>The material as the scene assigns it, shared with other renderers until .material is read.</summary>
        public Material sharedMaterial
        {
            get { return materialValue; }
            set
            {
                materialValue = value;
                ownsMaterial = false;
            }
        }

        /// <summary>This renderer's own material: the first read replaces the shared one with a copy.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && materialValue != null)
                {
                    materialValue = new Material(materialValue);
                    ownsMaterial = true;
                }
                return materialValue;
            }
            set { sharedMaterial = value; }
        }
    }

    /// <summary>The renderer a scene object with a mesh carries; the host adds it where the scene has one.</summary>
    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the material and its properties.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name + " (Instance)";
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; private set; }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        /// <summary>The value last set, or 0 for a property never set.</summary>
        public float GetFloat(string propertyName)
        {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        /// <summary>The colour last set, or clear black for a property never set.</summary>
        public Color GetColor(string propertyName)
        {
            Color value;
            return colors.TryGetValue(propertyName, out value) ? value : default(Color);
        }
    }

    public sealed class Shader : Object
    {
        private Shader(string name)
        {
            this.name = name;
        }

        /// <summary>No shaders are compiled here: any name gives a shader of that name.</summary>
        public static Shader Find(string name)
        {
            return new Shader(name);
        }
    }
}
